using ILOG.Diagrammer.GraphLayout.Internal.HLayout;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout.MakeAcyclic;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.RelPositioning
{
	/// <summary>
	/// Sequence the hierarchy core.
	/// </summary>
	sealed internal class HRPSolving : GraphBase.Algorithm
	{
	  internal HRPNode _rootOfNesting;
	  internal PriorityQueue _queue;
	  /*****************************************************************************/

	  internal HRPSolving(HRPGraph graph, ILOG.Diagrammer.GraphLayout.GraphLayout layout,
	                      PercCompleteController percController)
	  {
	    Init(graph, layout, percController);
	    // The queue is created after Init, so the queue's own sizing must be done by the
	    // Init(HRPGraph) overload.
	    _queue = new HRPSolvePriorityQueue();
	  }

	  // Reinit the algorithm with a new graph
	  public void Init(HRPGraph graph)
	  {
	    _graph = graph;
	    _rootOfNesting = null;
	    HRPNodeIterator nodes = GetGraph().GetNodes(false);
	    while (nodes.HasNext())
	    {
	      HRPNode node = nodes.Next();
	      node.Init();
	    }
	    _queue.Init(GetGraph().GetNumberOfNodes());
	  }

	  // Sequence the nodes of the graph.
	  public override void Run()
	  {
	    // Each step depends on the one before it. The chain removes nodes and edges while it is
	    // built, so they must be restored before position numbers are stored.
	    CollectStartNodes();
	    CreateOrderingChain();
	    GetGraph().RestoreTemporaryRemovedNodes();
	    GetGraph().RestoreTemporaryRemovedEdges(false);
	    StorePositionNumbers(_rootOfNesting, 0);
	    AddPercPoints(1);
	    LayoutStepPerformed();
	  }

	  /*****************************************************************************/
	  // auxiliary methods for Run()

	  private HRPGraph GetGraph()
	  {
	    return (HRPGraph)_graph;
	  }

	  private void CollectStartNodes()
	  {
	    HRPGraph graph = GetGraph();
	    // insert all nodes with indegree = 0 in increasing baryCenter order
	    HRPNodeIterator nodes = graph.GetNodes(false);
	    while (nodes.HasNext())
	    {
	      HRPNode node = nodes.Next();
	      // Sources seed the topological sort. The single node without a parent becomes the root
	      // of the nesting tree.
	      if (node.GetIndegree() == 0)
	      {
	        _queue.Add(node);
	      }
	      if (node.GetParent() == null)
	      {
	        _rootOfNesting = node;
	      }
	    }
	    AddPercPoints(1);
	    LayoutStepPerformed();
	  }

	  // Generates a total ordering for the children of the nodes in the queue while performing a
	  // topological sorting of the nodes in the queue.
	  private void CreateOrderingChain()
	  {
	    HRPGraph graph = GetGraph();
	    while (!_queue.IsEmpty())
	    {
	      // The smallest barycenter is taken first, so among ready nodes the order follows
	      // barycenters.
	      HRPNode node = (HRPNode)_queue.PopMin();
	      HRPNode parent = node.GetParent();
	      // If the node has a parent node, then the node is a nested node.
	      // Nested nodes are not ordered when the ordering chains are built
	      // because they are not permuted during the crossing minimization.
	      if (parent != null)
	      {
	        // If the node is part of a neighbor chain then ordering of the chain is performed.
	        if (node.IsNeighbored())
	        {
	          CreateOrderingForNeighborChain(node);
	        }
	        else
	        {
	          parent.AppendToOrder(node);
	        }
	      }
	      HMAEdgeIterator edges = node.GetOutEdges();
	      while (edges.HasNext())
	      {
	        HMAEdge edge = edges.Next();
	        HRPNode target = (HRPNode)edge.GetHMATarget();
	        // Removing the edge lowers the target's indegree; it joins the queue once no incoming
	        // edges remain.
	        graph.RemoveEdge(edge);
	        // when a node becomes a source its is added to the queue
	        if (target != node && target.GetIndegree() == 0)
	        {
	          _queue.Add(target);
	        }
	      }
	      graph.RemoveNode(node);
	    }
	    AddPercPoints(1);
	    LayoutStepPerformed();
	  }

	  // Ordering of neighbor chains
	  private void CreateOrderingForNeighborChain(HRPNode node)
	  {
	    // If the node is already in the order of the parent, than the neighbor chain
	    // must not be ordered. It has been ordered when order chain was created
	    // for the previous child in the order of the parent.
	    HRPNode parent = node.GetParent();
	    // A chain is ordered all at once for its first member.
	    // When the node is already in the parent's order, this chain has already been appended.
	    if (IsInOrder(parent, node))
	    {
	      return;
	    }
	    // Find the extreme neighbor which is not a neighbor of the parent node.
	    // It may be that the node itself is this neighbor
	    // There are at most two extreme neighbors.
	    // Either of them may be chosen.
	    HRPNode extremeNeighbor = node.GetLeftmostOrExtremeNeighbor();

	    HRPNodeIterator neighborChain;
	    // Case 1: the neighbor chain is already ordered
	    if (extremeNeighbor.HasOrderedNeighbors())
	    {
	      neighborChain = extremeNeighbor.GetNeighborChain();
	      while (neighborChain.HasNext())
	      {
	        parent.AppendToOrder((HRPNode)neighborChain.Next());
	      }
	    }
	    // Case 2: the neighboring chain is not ordered
	    else
	    {
	      // Build the array of the barycenters of the neighbor chain starting at the extreme neighbor
	      float[] baryCenters = new float[parent.GetNumberOfChildren()];
	      int i = 0;
	      neighborChain = extremeNeighbor.GetNeighborChain();
	      while (neighborChain.HasNext())
	      {
	        baryCenters[i++] = ((HRPNode)neighborChain.Next()).GetBaryCenter();
	      }
	      System.Array.Resize(ref baryCenters, i);
	      int inversions = NumberOfInversions(baryCenters);
	      int nonInversions = NumberOfNonInversions(baryCenters);
	      // Case 2a: Ordering in chain building order
	      if (inversions < nonInversions)
	      {
	        neighborChain = extremeNeighbor.GetNeighborChain();
	        while (neighborChain.HasNext())
	        {
	          parent.AppendToOrder(neighborChain.Next());
	        }
	      }
	      // Case 2b: Ordering in reverse order
	      else
	      {
	        // Starts from the opposite end of the chain, which appends the chain reversed.
	        neighborChain = extremeNeighbor.GetExtremeNeighbor(extremeNeighbor.GetOppositeNeighborIndex(null)).GetNeighborChain();
	        while (neighborChain.HasNext())
	        {
	          parent.AppendToOrder(neighborChain.Next());
	        }
	      }
	    }
	  }

	  private static bool IsInOrder(HRPNode parent, HRPNode node)
	  {
	    HRPNode child = parent.GetFirstChildInOrder();
	    while (child != null)
	    {
	      if (child == node)
	      {
	        return true;
	      }
	      child = child.GetSiblingInOrder();
	    }
	    return false;
	  }

	  private int NumberOfInversions(float[] array)
	  {
	    int numberOfInversions = 0;
	    // O(N^2)
	    for (int i = 0; i < array.Length; i++)
	    {
	      for (int j = i + 1; j < array.Length; j++)
	      {
	        if (array[i] > array[j])
	        {
	          numberOfInversions++;
	        }
	      }
	    }
	    return numberOfInversions;
	  }

	  private int NumberOfNonInversions(float[] array)
	  {
	    int numberOfInversions = 0;
	    // O(N^2)
	    for (int i = 0; i < array.Length;i++)
	    {
	      for (int j = i + 1; j < array.Length; j++)
	      {
	        if (array[i] < array[j])
	        {
	          numberOfInversions++;
	        }
	      }
	    }
	    return numberOfInversions;
	  }

	  /// store the ordering in the position numbers of the nodes
	  private void StorePositionNumbers(HRPNode node, int number)
	  {
	    while (node != null)
	    {
	      node.SetPositionNumber(number);
	      StorePositionNumbers(node.GetFirstChildInOrder(), number);
	      // Siblings are numbered one after another. Each one advances the number by the count of
	      // nodes it represents, and children share their parent's starting number.
	      number += node.GetNumberOfRepresentedNodes();
	      node = node.GetSiblingInOrder();
	    }
	  }
	}
}
