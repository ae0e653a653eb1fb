using ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.MakeAcyclic
{
	/// <summary> Base class for graphs to be used as input to make-acyclic and to hierarchical
	/// level assignment. This class provides methods for temporarily removing
	/// nodes and edges from a given graph.
	/// </summary>
	internal class HMAGraph : HTBaseGraph
	{
		
		protected internal HTBaseNode _firstRemovedNode;
		protected internal HTBaseEdge _firstRemovedEdge;
		internal bool _nodeEdgeDataValid;
		
		internal HMAGraph()
		{
			_firstRemovedNode = null;
			_firstRemovedEdge = null;
			_nodeEdgeDataValid = false;
		}

        public override void RemoveNode(HTBaseNode node)
		{
			base.RemoveNode(node);
			// Removed nodes are pushed on the front of a separate chain headed by
			// _firstRemovedNode, so they are restored in reverse removal order.
			node.InsertBefore(null, _firstRemovedNode);
			_firstRemovedNode = node;
		}
		
		public override void RemoveEdge(HTBaseEdge edge)
		{
			base.RemoveEdge(edge);
			// Same stack discipline as for nodes: the most recently removed edge heads the chain.
			edge.InsertBefore(null, _firstRemovedEdge);
			_firstRemovedEdge = edge;
		}
		
		/// <summary> Empties the list of temporarily removed nodes. 
		/// </summary>
		public void  EmptyTemporaryRemovedNodes()
		{
			// Only the head is dropped; the removed nodes stay detached and can no longer be
			// restored.
			_firstRemovedNode = null;
		}
		
		/// <summary> Empties the list of temporarily removed edges. 
		/// </summary>
		public void  EmptyTemporaryRemovedEdges()
		{
			_firstRemovedEdge = null;
		}

        /// <summary> Restores any nodes that have been temporarily removed
        /// from the graph. This method also empties the list of
        /// temporarily removed nodes.
        /// </summary>
        public void RestoreTemporaryRemovedNodes()
		{
			HTBaseNodeIterator node = new HTBaseNodeIterator(_firstRemovedNode);
			// The head is cleared before iterating because AddNode may relink the nodes; the
			// iterator already holds the start.
			_firstRemovedNode = null;
			while (node.HasNext())
			{
				HTBaseNode baseNode = node.NextBaseNode();
				// The node must be unlinked from the removed chain before AddNode puts it back
				// into the graph's list.
				baseNode.Remove();
				AddNode(baseNode);
			}
		}
		
		/// <summary> Restores any edges that have been temporarily removed
		/// from the graph. This method also empties the list of
		/// temporarily removed edges.
		/// 
        /// </summary>
        public void RestoreTemporaryRemovedEdges(bool withSelfLoops)
		{
			// The iterator captures the chain before the head is reset, so self loops skipped
			// below can start a new chain.
			HTBaseEdgeIterator edge = new HTBaseEdgeIterator(_firstRemovedEdge);
			_firstRemovedEdge = null;
			while (edge.HasNext())
			{
				HTBaseEdge baseEdge = edge.NextBaseEdge();
				if (withSelfLoops || !baseEdge.IsSelfLoop())
				{
					baseEdge.Remove();
					AddEdge(baseEdge);
				}
				else if (_firstRemovedEdge == null)
					_firstRemovedEdge = baseEdge;
			}
		}
		
		/// <summary> Gets an iterator through all nodes of this graph.
		/// 
		/// Direction can be either <CODE>NORMAL</CODE> or <CODE>BACKWARD</CODE>
		/// </summary>
		/// <returns>HMANodeIterator
		/// </returns>
		internal HMANodeIterator GetNodes(bool backwards)
		{
			return new HMAGraphNodeIterator(this, backwards);
		}
		
		/// <summary> Gets an iterator through all edges of this graph.  Direction can be
		/// either <CODE>NORMAL</CODE> or <CODE>BACKWARD</CODE>.
		/// 
        /// </summary>
        internal HMAEdgeIterator GetEdges(bool backwards)
		{
			return new HMAGraphEdgeIterator(this, backwards);
		}

        /// <summary> Checks if the edge data is valid right now.
        /// </summary>
        internal bool IsNodeEdgeDataValid()
		{
			return _nodeEdgeDataValid;
		}
		
		/// <summary> Clears the edge data of all nodes. If this is done, the node data
		/// structures are inconsistent with the current graph.
		/// </summary>
		internal void  ClearNodeEdgeData()
		{
			HMANodeIterator nodes = GetNodes(false);
			while (nodes.HasNext())
			{
				nodes.Next().ClearEdgeData();
			}
			// Node data is invalid after clearing until RecalcNodeEdgeData runs again; SetPriority
			// checks this flag.
			_nodeEdgeDataValid = false;
		}
		
		/// <summary> Computes the edge data (directed and fast data structures) for all
		/// nodes of this graph, if this is not yet done.
		/// </summary>
		internal void  RecalcNodeEdgeData()
		{
			// Clearing first means an edge is never counted twice when recalculating.
			ClearNodeEdgeData();
			HMAEdgeIterator edges = GetEdges(false);
			while (edges.HasNext())
			{
				HMAEdge edge = edges.Next();
				// Each edge is added to its source's out data and its target's in data, keeping
				// both sides consistent.
				edge.GetHMASource().AddOutEdgeData(edge);
				edge.GetHMATarget().AddInEdgeData(edge);
			}
			_nodeEdgeDataValid = true;
		}
	}
}
