using System;
using System.Collections;

namespace ILOG.Diagrammer.GraphLayout.Internal.RowColumnGrid
{
	/// <summary>
	/// A row (or column) of a given graph (row- or column-alignment)
	/// </summary>
	sealed internal class Row
	{
	  /// <summary>
	  /// Limit on how many nodes GetNextNode2 scans ahead to find one that fits.
	  /// </summary>
	  private const int MAX_STEPS = 40;
	  /// <summary>
	  /// Matches the alignment codes returned by the graph; any other value keeps the near (top or
	  /// left) position.
	  /// </summary>
	  private const int ALIGNMENT_MIDDLE = 0;
	  private const int HORIZONTAL_ALIGNMENT_FAR = 2;
	  private const int VERTICAL_ALIGNMENT_FAR = 4;
	  private float _maxHeight;
	  private float _totalWidth;
	  private ArrayList _nodes = new ArrayList(50);

	  internal Row()
	  {
	  }

	  internal int Size()
	  {
	    if (_nodes == null)
	    {
	      return 0;
	    }
	    return _nodes.Count;
	  }

	  /// <summary>
	  /// Clear the state of this row
	  /// </summary>
	  internal void Clear()
	  {
	    _nodes.Clear();
	    _totalWidth = 0;
	    _maxHeight = 0;
	  }

	  /// <summary>
	  /// Add a node to this row, updating the node list, max height and total width as needed
	  /// </summary>
	  internal void AddNode(GraphOnRowsOrColumns graph, Object node,
	                        Internal.InternalRect nodeBox, float hOffset)
	  {
	    _nodes.Add(node);
	    // assume that height is proportional to vertical size of bounding box
	    float height = graph.GetHeight(nodeBox);
	    if (height > _maxHeight)
	    {
	      _maxHeight = height;
	    }
	    _totalWidth += graph.GetWidth(nodeBox);
	    // A gap is added only between nodes, so n nodes get n-1 offsets.
	    if (Size() > 1)
	    {
	      _totalWidth += hOffset;
	    }
	  }

	  internal Object ElementAt(int i)
	  {
	    if (_nodes == null)
	    {
	      return null;
	    }
	    return _nodes[i];
	  }

	  internal void RemoveElementAt(int i)
	  {
	    if (_nodes != null && i >= 0 && i < _nodes.Count)
	    {
	      _nodes.RemoveAt(i);
	    }
	  }

	  internal void RemoveElement(Object node)
	  {
	    if (_nodes != null)
	    {
	      ILOG.Diagrammer.GraphLayout.Internal.TranslateUtil.Remove(_nodes, node);
	    }
	  }

	  /// <summary>
	  /// Compute the max height of this row
	  /// </summary>
	  internal float GetMaxHeight()
	  {
	    return _maxHeight;
	  }

	  /// <summary>
	  /// Compute the total width of this row
	  /// </summary>
	  internal float GetTotalWidth()
	  {
	    return _totalWidth;
	  }

	  /// <summary>
	  /// Layout step to fill the current row with nodes.
	  /// Returns the index of next node to examine.
	  /// </summary>
	  internal int FillWithNodes(ArrayList floatingNodes, GraphOnRowsOrColumns graph, int startIndex,
	                             float hOffset, float availableWidthOnRow, bool redraw)
	  {
	    int maxIndex = floatingNodes.Count;

	    // Determine which nodes are placed on that row.
	    int indexNode = startIndex;
	    // With no comparator, node order may change, so the best-fitting node is pulled forward.
	    // With a comparator, strict order is kept.
	    bool byOrder = graph.GetNodeComparator() != Internal.Graph.NO_ORDERING;
	    object node;
	    // At least one node per row is allowed even when the configured maximum is 0 or less.
	    for (int maxNumberOfNodesPerRow = System.Math.Max(1, graph.GetMaxNumberOfNodesPerRowOrColumn());
	         indexNode < maxIndex && Size() < maxNumberOfNodesPerRow && GetTotalWidth() < availableWidthOnRow;
	         indexNode++)
	    {
	      // line up the nodes on the row
	      node = byOrder
	                 ? GetNextNode1(indexNode, graph, floatingNodes, hOffset, availableWidthOnRow, maxNumberOfNodesPerRow)
	                 : GetNextNode2(indexNode, graph, floatingNodes, hOffset, availableWidthOnRow, maxNumberOfNodesPerRow);
	      if (node == null)
	      {
	        break;
	      }

	      // We found the candidate node
	      AddNode(graph, node, graph.GetNodeBox(node), hOffset);
	    }
	    // The loop stops when the row is full or no node fits, and the next row starts from here.
	    return indexNode; // next state
	  }

	  /// <summary>
	  /// Find the first node that fits in remaining space.
	  /// </summary>
	  private Object GetNextNode1(int indexNode, GraphOnRowsOrColumns graph, ArrayList floatingNodes,
	                             float hOffset, float availableWidthOnRow, int maxNumberOfNodesPerRow)
	  {
	    Object node = floatingNodes[indexNode];
	    if (Size() < maxNumberOfNodesPerRow)
	    {
	      if (GetTotalWidth() + graph.GetNodeWidth(node) +
      	    ((Size() > 0) ? hOffset : 0) <= availableWidthOnRow)
	      {
	        return node; // first found
	      }
	    }
	    // An empty row always takes the node even if it is too wide, so filling always makes
	    // progress.
	    return ((Size() > 0) ? null : node);
	  }

	  /// <summary>
	  /// Pick the best node (looking ahead on the next MAX_STEP nodes).
	  /// </summary>
	  private Object GetNextNode2(int indexNode, GraphOnRowsOrColumns graph, ArrayList floatingNodes,
	                             float hOffset, float availableWidthOnRow, int maxNumberOfNodesPerRow)
	  {
	    int maxIndex = System.Math.Min(floatingNodes.Count, indexNode + Row.MAX_STEPS);
	    Object node;
	    float totalWidth1 = GetTotalWidth();
	    for (int indexNode2 = indexNode; indexNode2 < maxIndex; indexNode2++)
	    {
	      node = floatingNodes[indexNode2];
	      if (Size() < maxNumberOfNodesPerRow)
	      {
	        if (totalWidth1 + graph.GetNodeWidth(node) +
      	      ((Size() > 0) ? hOffset : 0) <= availableWidthOnRow)
	        {
	          // swap
	          if (indexNode2 != indexNode)
	          {
	            // The chosen node is moved to indexNode in the caller's list, which changes the
	            // order the remaining nodes are visited in.
	            SwapNodes(floatingNodes, indexNode2, indexNode);
	          }
	          return floatingNodes[indexNode]; // second found
	        }
	      }
	    }
	    // An oversized node is forced into an empty row, so the loop never stalls on a node too
	    // wide for any row.
	    return ((Size() > 0) ? null : floatingNodes[indexNode]);
	  }

	  private void SwapNodes(ArrayList vectNodes, int loc1, int loc2)
	  {
	    object tmpNode = vectNodes[loc1];
	    vectNodes[loc1] = vectNodes[loc2];
	    vectNodes[loc2] = tmpNode;
	  }

	  /// <summary>
	  /// Actually layout nodes in this row
	  /// </summary>
	  internal void Layout(GraphOnRowsOrColumns graph, float startX, float yRow,
	                       float hOffset, int globalVertAlignment, bool isReversedOrder, bool redraw)
	  {
	    int numberOfNodes = Size();
	    if (numberOfNodes < 1)
	    {
	      return;
	    }

	    // iterate on each node and seek its position component
	    float x = startX;
	    object node;
	    Internal.InternalRect nodeBox;
	    if (isReversedOrder)
	    {
	      for (int i = 0; i < numberOfNodes; i++)
	      {
	        node = _nodes[i];
	        nodeBox = graph.GetNodeBox(node);
	        // In reversed order, startX is the right edge and nodes are placed leftwards.
	        x -= graph.GetWidth(nodeBox);
	        MoveNode(graph, node, nodeBox, x, yRow, redraw);
	        x -= hOffset;
	      }
	    }
	    else
	    {
	      for (int i = 0; i < numberOfNodes; i++)
	      {
	        node = _nodes[i];
	        nodeBox = graph.GetNodeBox(node);
	        MoveNode(graph, node, nodeBox, x, yRow, redraw);
	        x += graph.GetWidth(nodeBox) + hOffset;
	      }
	    }
	  }

	  private void MoveNode(GraphOnRowsOrColumns graph, Object node,
	                        Internal.InternalRect nodeBox, float x, float yRow, bool redraw)
	  {
	    // Compute x and y ; these are x and y node coordinates
	    float ax = x;
	    float ay = yRow;
	    // In inverted coordinates, x and y are swapped when the node is moved, and horizontal
	    // alignment is applied along the row's height axis.
	    if (graph.IsInvertedCoords())
	    {
	      /* real body is (y..y+height, x..x+width), not (x..x+width, y..y+height)! */
	      int horzAlignment = graph.GetHorizontalAlignment(node);
	      switch (horzAlignment)
	      {
	        case ALIGNMENT_MIDDLE:
	          ay += (_maxHeight - graph.GetHeight(nodeBox))*.5f;
	          break;
	        case HORIZONTAL_ALIGNMENT_FAR:
	          ay += _maxHeight - graph.GetHeight(nodeBox);
	          break;
	      }
	      graph.MoveNode(node, ay, ax, redraw);
	    }
	    else
	    {
	      int vertAlignment = graph.GetVerticalAlignment(node);
	      switch (vertAlignment)
	      {
	        case ALIGNMENT_MIDDLE:
	          ay += (_maxHeight - graph.GetHeight(nodeBox))*.5f;
	          break;
	        case VERTICAL_ALIGNMENT_FAR:
	          ay += _maxHeight - graph.GetHeight(nodeBox);
	          break;
	      }
	      graph.MoveNode(node, ax, ay, redraw);
	    }
	  }
	}
}
