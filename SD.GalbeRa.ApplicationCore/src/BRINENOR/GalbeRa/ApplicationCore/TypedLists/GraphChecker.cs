namespace BRINENOR.GalbeRa.ApplicationCore.TypedLists
{
	/// <summary>
	/// Checks whether the aliases connected by typed list relations form a single connected graph.
	/// </summary>
	public class GraphChecker
	{
		#region Class Member Declarations
		private System.Collections.ArrayList _aliasesInGraph;
		private bool[,] _adjacencyMatrix;
		private int[] _visited;
		private int _currentNodeNo;
		private int _V; //number of nodes.
		#endregion
		
		/// <summary>
		/// CTor
		/// </summary>
		public GraphChecker(int numberOfNodes)
		{
			// allocate data structure
			_aliasesInGraph = new System.Collections.ArrayList(numberOfNodes);
			_adjacencyMatrix = new bool[numberOfNodes, numberOfNodes];
			_visited = new int[numberOfNodes];

			for(int i = 0; i < numberOfNodes; i++)
			{
				_visited[i]  = -1;
				_adjacencyMatrix[i,i] = false;
			}
			_V = numberOfNodes;
		}
		
		/// <summary>
		/// Adds the edge implied by the two aliases, at the given entityReferenceNo to the checker.
		/// </summary>
		/// <param name="relation">relation to add</param>
		public void AddEdge(TypedListRelation relation)
		{
			// Each alias gets one index, in order of first appearance; later relations reuse it,
			// so a node never appears twice in the matrix.
			int index = _aliasesInGraph.IndexOf( relation.AliasStartEntity );
			if( index == -1)
			{
				index = _aliasesInGraph.Add( relation.AliasStartEntity );
			}
			int index2 = _aliasesInGraph.IndexOf( relation.AliasEndEntity );
			if( index2 == -1)
			{
				index2 = _aliasesInGraph.Add( relation.AliasEndEntity );
			}

			// The edge is set both ways because a relation joins its two aliases regardless of
			// direction, so the search can walk it either way.
			_adjacencyMatrix[index, index2] = true;
			_adjacencyMatrix[index2, index] = true;
		}


		/// <summary>
		/// Determines if the graph is fully connected, ie. contains only one path. 
		/// </summary>
		/// <returns>true if all nodes are reachable from the first node visited</returns>
		public bool DetermineIfGraphIsConnected()
		{
			// The value stored in _visited is the order in which nodes are reached; only whether
			// it is still -1 matters to the check.
			_currentNodeNo = 0; 
			int routeCount = 0;
			// Every node not reached from an earlier start begins a new component, so the count of
			// starts is the number of separate parts of the graph.
			for(int nextNodeNo = 0; nextNodeNo < _V; nextNodeNo++)
			{
				if(_visited[nextNodeNo] == -1)
				{
					// node wasn't visited, start a new path here.
					Visit(nextNodeNo);
					routeCount++;
					// Once a second component is found the answer is known to be false, so the
					// remaining nodes are not searched.
					if(routeCount > 1)
					{
						// found more than 1 route.
						break;
					}
				}
			}
			// With zero nodes no search starts and the result is false. Nodes counted in the
			// constructor but never named by any relation stay unvisited and show up as separate
			// components.
			return (routeCount == 1);
		}

		/// <summary>
		/// Visits the node specified and, recursively, all not yet visited nodes adjacent to it.
		/// </summary>
		/// <param name="nodeNo">the node to visit</param>
		private void Visit(int nodeNo)
		{
			// The node is marked before its neighbours are searched, so a cycle such as A-B-A
			// stops at A instead of recursing forever.
			_visited[nodeNo] = _currentNodeNo;
			_currentNodeNo++;

			for(int target=0; target < _V; target++)
			{
				if(_adjacencyMatrix[nodeNo,target])
				{
					if(_visited[target] < 0) // not visited yet.
					{
						Visit(target);
					}
				}
			}
		}
	}
}
