using System;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout.MakeAcyclic;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.Leveling
{
	internal class HLVGraph : HMAGraph
	{
		internal HLVGraph()
		{
		}

        /// <summary>
        /// For each group start feeding the target that source does not already hang from, an extra
        /// edge with minimum span Int32.MinValue is added from source to it.
        /// </summary>
        public void AddEdgeWithGroupCheck(HLVEdge edge, HLVNode source, HLVNode target)
		{
			HLVEdgeIterator edges = target.GetInEdges();
			while (edges.HasNext())
			{
				HLVEdge otherEdge = edges.Next();
				HLVNode otherNode = otherEdge.GetHLVSource();
				if (otherNode.IsPropagationGroupStartNode() && !BelongsToSameGroup(source, otherNode))
				{
					// The new edge is added while the target's in-edges are iterated; it goes to
					// otherNode, not the target, so that list is not changed.
					otherEdge = new HLVEdge(0);
					otherEdge.SetMinSpan(System.Int32.MinValue);
					AddEdge(otherEdge, source, otherNode);
				}
			}
			AddEdge(edge, source, target);
		}

        private bool BelongsToSameGroup(HLVNode node, HLVNode groupStartNode)
		{
			// Only direct predecessors are checked; a deeper path to the group start is not seen.
			HLVEdgeIterator edges = node.GetInEdges();
			while (edges.HasNext())
			{
				if (edges.Next().GetHLVSource() == groupStartNode)
				{
					return true;
				}
			}
			return false;
		}
		
		public virtual void  UpdatePropagationFlags()
		{
			HLVNodeIterator nodes = GetNodes(false);
			while (nodes.HasNext())
			{
                nodes.Next().UpdatePropagationFlags();
			}
		}

        public HLVNodeIterator GetNodes(bool backwards)
		{
			return new HLVGraphNodeIterator(this, backwards);
		}
		
		public HLVEdgeIterator GetEdges(bool backwards)
		{
			return new HLVGraphEdgeIterator(this, backwards);
		}
	}

    /// <summary> Iterator for edges contained in an HLVGraph object.												
    /// Directions can
    /// either be HNormal (to traverse the list in order) or HBackward (to traverse the
    /// list in reverse order).
    /// </summary>
    sealed internal class HLVGraphEdgeIterator : HTBaseEdgeIterator, HLVEdgeIterator
    {
        /// <summary>
        /// Next and Prev only cast, so every edge in an HLVGraph must be an HLVEdge.
        /// </summary>
        internal HLVGraphEdgeIterator(HLVGraph graph, bool backwards) : base(graph, backwards)
        {
        }

        public HLVEdge Next()
        {
            return (HLVEdge) NextBaseEdge();
        }

        public HLVEdge Prev()
        {
            return (HLVEdge) PrevBaseEdge();
        }
    }

    /// <summary> Iterator for nodes contained in an HLVGraph object.												
    /// Directions can
    /// either be HNormal (to traverse the list in order) or HBackward (to traverse the
    /// list in reverse order).
    /// </summary>
    sealed internal class HLVGraphNodeIterator : HTBaseNodeIterator, HLVNodeIterator
    {
        /// <summary>
        /// Next and Prev only cast, so every node in an HLVGraph must be an HLVNode.
        /// </summary>
        internal HLVGraphNodeIterator(HLVGraph graph, bool backwards) : base(graph, backwards)
        {
        }

        public HLVNode Next()
        {
            return (HLVNode) NextBaseNode();
        }

        public HLVNode Prev()
        {
            return (HLVNode) PrevBaseNode();
        }
    }
}
