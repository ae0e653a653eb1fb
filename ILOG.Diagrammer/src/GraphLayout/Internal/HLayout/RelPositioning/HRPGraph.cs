using System.Collections;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout.MakeAcyclic;
    
namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.RelPositioning
{
	/// <summary> Graph class for relative positioning.  Provides methods for inserting
	/// paired or single equivalent nodes and edges.  Nodes which are marked
	/// with a specified priority are inserted in the same order as they
	/// appear in the node lists.
	/// 
	/// Because some of the algorithms are recursive in nature and need to
	/// have temporary information stored for each node, generic integer
	/// and boolean tags are provided.
	/// 
    /// </summary>
    internal class HRPGraph : HMAGraph
    {
        internal HRPGraph() : base()
        {
        }

        /// <summary>
        /// Self edges and edges between a node and one of its ancestors are dropped, since the
        /// ancestor relation already fixes their order.
        /// </summary>
        public virtual void AddEdge(float priority, bool unbreakable, HRPNode source, HRPNode target)
        {
            // If both nodes are identical - skip this edge.
            if (source == target)
                return ;
            // If both nodes are _not_ in the same corner, move the source
            // and target nodes up the hierarchy so that both are directly
            // below the lowest common ancestor of both nodes.
            if (source.GetParent() != target.GetParent())
            {
                // Marking the source chain lets the target walk up until it meets the first marked
                // ancestor; the mark is removed right after so later calls start clean.
                source.Mark();
                HRPNode lca = target.GetMarkedAncestor(); // lca = LowestCommonAncestor
                source.Unmark();
                // If one node contains the other there is no pair of siblings to order, so no edge
                // is added.
                if (source == lca)
                {
                    return ;
                }
                if (target == lca)
                    return ;
                // move the source node up the hierarchy until it is
                // directly below the lowest common ancestor
                while (source.GetParent() != lca)
                {
                    // After both loops source and target are siblings under lca, so the edge
                    // constrains their corner.
                    source = source.GetParent();
                }
                // move the target node second up the hierarchy while
                // it is below the lowest common ancestor
                while (target.GetParent() != lca)
                    target = target.GetParent();
            }
            // If both nodes are neighbored (= in all inner corners),
            // delete all edges between them, since these orders are
            // fixed by the neighboring anyway.		
            if (source.IsNeighbored())
            {
                // Neighboring implies a left-right order, because in
                // all inner corners there are only four nodes, and
                // two of them must be the corner sides.  Since all
                // four are in a chain, the neighboring has left-right
                // orientation.
                
                // Furthermore, the neighboring in all corners produces
                // an embedding which is unique: it's the current one.
                // Hence, no other relative position can be imposed
                // under neighboring of all corners.
                if (!source.HasOrderedNeighbors())
                {
                    // Making the corner ordered means, that it can accept
                    // precedence edges.  Thus, we move the leftmost node
                    // in the corner left chain to the south west corner.
                    HRPNode leftNode = source.GetLeftmostOrExtremeNeighbor(); // get left end of corner
                    // Walk the chain from its left end until source or target is met; whichever
                    // comes first decides the orientation.
                    HRPNode node = leftNode, prevNode = null;
                    while (node != source && node != target)
                    {
                        // The opposite neighbour of the one just visited continues the walk along
                        // the chain; null is used at the start.
                        int index = node.GetOppositeNeighborIndex(prevNode);
                        prevNode = node;
                        node = node.GetNeighbor(index);
                    }
                    // move the leftmost neighbor to the left end of the corner
                    if (node == source)
                        leftNode.SetRightNeighbor(leftNode.GetOppositeNeighbor(null));
                    else
                        leftNode.SetLeftNeighbor(leftNode.GetOppositeNeighbor(null));
                    // We don't need to insert an edge, because the above does
                    // the job already.
                    return ;
                }
            }
            else
            {
                // Add an ordinary precedence edge.
                HMAEdge edge = new HMAEdge(priority);
                // Unbreakable edges must not be reversed when cycles are broken.
                if (unbreakable)
                    edge.MakeUnbreakable();
                AddEdge(edge, source, target);
                return ;
            }
        }
		
		/// <summary>
		/// Many-to-many precedence is reduced to one edge by collapsing each set into a helper node
		/// joined by unbreakable zero-priority edges.
		/// </summary>
		public virtual void  AddEdge(float priority, ArrayList source, ArrayList target)
		{
			// Handle empty sets.
			if (source.Count == 0)
			{
				// An empty side imposes no order, so nothing is added.
				return ;
			}
			if (target.Count == 0)
			{
				return ;
			}
			// Make any set into a single node, if required.
			// Source
			HRPNode sourceNode = (HRPNode) source[0];
			// Both helper nodes take the parent of the first source node, so all nodes are
			// expected to share one parent.
			HRPNode parent = sourceNode.GetParent();
			HRPNode newSourceNode, newTargetNode, node;
			HMAEdge edge;
			if (source.Count == 1)
			{
				newSourceNode = sourceNode;
			}
			else
			{
				// Helper node id is 0; edges run from every source into it, keeping each source
				// before it.
				newSourceNode = new HRPNode(0);
				newSourceNode.SetParent(parent);
				AddNode(newSourceNode);
				for (IJavaStyleEnumerator sources = TranslateUtil.Collection2JavaStyleEnum(source); sources.HasMoreElements(); )
				{
					node = (HRPNode) sources.NextElement();
					edge = new HMAEdge(0);
					edge.MakeUnbreakable();
					AddEdge(edge, node, newSourceNode);
				}
			}
			// Target
			if (target.Count == 1)
			{
				newTargetNode = (HRPNode) target[0];
			}
			else
			{
				newTargetNode = new HRPNode(0);
				newTargetNode.SetParent(parent);
				AddNode(newTargetNode);
				for (IJavaStyleEnumerator targets = TranslateUtil.Collection2JavaStyleEnum(target); targets.HasMoreElements(); )
				{
					node = (HRPNode) targets.NextElement();
					edge = new HMAEdge(0);
					edge.MakeUnbreakable();
					// Edges run from the target helper to each target, so the helper precedes all
					// targets.
					AddEdge(edge, newTargetNode, node);
				}
			}
			// Only this edge carries the given priority; the helper edges use 0.
			AddEdge(new HMAEdge(priority), newSourceNode, newTargetNode);
		}
		
		public virtual void  Init(HRPNode westNode, HRPNode eastNode)
		{
			// The count is read before the glue node is added, so the glue node gets the old node
			// count as its number.
			int totalNumNodes = GetNumberOfNodes();
			// Create a glue node and a glue corner
            HRPNode glueNode = new HRPNode(totalNumNodes);
            HRPNode glueCorner = glueNode;
			AddNode(glueNode);
            
			// With no east or west node the glue node itself is the corner that receives all other
			// nodes.
			if (eastNode != null || westNode != null)
			{
				// The active corner's number excludes the east and west nodes, e.g. 10 nodes with
				// both given makes it 8.
				if (eastNode != null)
					totalNumNodes--;
				if (westNode != null)
					totalNumNodes--;
				// Create an "active" corner which contain all unplaced nodes
				glueCorner = new HRPNode(totalNumNodes);
				AddNode(glueCorner);
				glueCorner.SetParent(glueNode);
			}
			HRPNodeIterator nodes = GetNodes(false);
			while (nodes.HasNext())
			{
				HRPNode node = nodes.Next();
				// Every remaining node moves under the active corner; the glue, corner, east and
				// west nodes are excluded to avoid self parenting.
				if (node != glueNode && node != glueCorner && node != eastNode && node != westNode)
					node.SetParent(glueCorner);
			}
			
			// Insert east and west nodes into the glue node
			if (westNode != null)
			{
				westNode.SetParent(glueNode);
				// West sits left of the corner and east right of it, forming the chain west,
				// corner, east.
				Neighbor(westNode, glueCorner, true);
			}
			if (eastNode != null)
			{
				eastNode.SetParent(glueNode);
				Neighbor(glueCorner, eastNode, true);
			}
		}
		
		internal virtual bool CanNeighbor(HRPNode node1, HRPNode node2, bool node1IsLeft)
		{
			// With left-right orientation the backward order is refused before the undirected
			// checks run.
			if (node1IsLeft)
			{
				HRPNode node1RightNeighbor = node1.GetRightNeighbor();
				HRPNode node2LeftNeighbor = node2.GetLeftNeighbor();
				// Allow repeated neighboring in < direction.
				if (node1RightNeighbor == node2)
					return true;
				// Disallow neighboring nodes in the backward order.
				if (node1.GetLeftNeighbor() == node2)
					return false;
				// Don't neighbor nodes with ordered neighbors, since
				// these have already implicit edges between them.
				if (node1.HasOrderedNeighbors() && node1RightNeighbor != null)
					return false;
				if (node2.HasOrderedNeighbors() && node2LeftNeighbor != null)
					return false;
			}
			// Allow repeated neighboring.
			if (node1.GetNeighbor(0) == node2)
				return true;
			// Each node holds at most two neighbours; a node with both slots used cannot join
			// another pair.
			if (node1.GetNeighbor(1) == node2)
				return true;
			// Allow neighboring only if one of the nodes is not involved
			// in a corner already (since this is not allowed).
			if (node1.GetNeighbor(0) != null && node1.GetNeighbor(1) != null)
				return false;
			if (node2.GetNeighbor(0) != null && node2.GetNeighbor(1) != null)
				return false;
            // Refusing already chained nodes keeps the neighbour chain free of cycles.
            return !node1.IsThisOrChainedNeighbor(node2);
		}
		
		internal virtual void  Neighbor(HRPNode node1, HRPNode node2, bool node1IsLeft)
		{
			// Always set directed reference of node1 to node2,
			// since corners store directed references.			
			node1.SetNeighbor(node2);
			if (node1IsLeft)
			{
				// Store the traversal-oriented reference of node2 to
				// node1 only if node1 is *not* off the corner chain,
				// otherwise it might be overwritten if there are some
				// temporarily cut off nodes.
				node2.SetLeftNeighbor(node1);
			}
			else
			{
				node2.SetNeighbor(node1);
			}
		}
		
		internal virtual void  AssignPositions(int position, HRPNode leftmostCorner)
		{
			// Positions run consecutively from the given start along the chain, e.g. start 5 over
			// three nodes gives 5, 6, 7.
			HRPNodeIterator nbrChain = leftmostCorner.GetNeighborChain();
			while (nbrChain.HasNext())
			{
				nbrChain.Next().SetPositionNumber(position++);
			}
		}
		
		public HRPNodeIterator GetNodes(bool backwards)
		{
			return new HRPGraphNodeIterator(this, backwards);
		}
		
		public HMAEdgeIterator GetEdges(bool backwards)
		{
			return new HRPGraphEdgeIterator(this, backwards);
		}
	}
}
