using System;
using System.Collections.Generic;
using System.Linq;

namespace BRINENOR.Tools.Algorithmia.Graphs.Algorithms
{
	/// <summary>
	/// Sorts the vertices of a directed graph topologically. By default an edge A->B means A depends on B, so B is sorted before A. If
	/// directionMeansOrder is set, an edge A->B means A comes before B.
	/// </summary>
	/// <typeparam name="TVertex">The type of the vertices.</typeparam>
	/// <typeparam name="TEdge">The type of the edges.</typeparam>
	public class TopologicalSorter<TVertex, TEdge>
		where TEdge : Edge<TVertex>
	{
		#region Class Member Declarations
		private readonly DirectedGraph<TVertex, TEdge> _graph;
		private readonly bool _directionMeansOrder;
		private readonly List<TVertex> _sortResults;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="TopologicalSorter{TVertex, TEdge}"/> class. An edge A->B means B is sorted before A.
		/// </summary>
		/// <param name="graph">The graph to sort.</param>
		public TopologicalSorter(DirectedGraph<TVertex, TEdge> graph)
			: this(graph, false)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="TopologicalSorter{TVertex, TEdge}"/> class.
		/// </summary>
		/// <param name="graph">The graph to sort.</param>
		/// <param name="directionMeansOrder">If true, an edge A->B means A is sorted before B, otherwise B is sorted before A.</param>
		public TopologicalSorter(DirectedGraph<TVertex, TEdge> graph, bool directionMeansOrder)
		{
			if(graph == null)
			{
				throw new ArgumentNullException("graph");
			}
			_graph = graph;
			_directionMeansOrder = directionMeansOrder;
			_sortResults = new List<TVertex>();
		}


		/// <summary>
		/// Sorts the vertices of the graph. The result is in SortResults.
		/// </summary>
		/// <exception cref="InvalidOperationException">When the graph has a cycle and SeeCycleCreatingEdgesAsNonExistend is false.</exception>
		public void Sort()
		{
			_sortResults.Clear();
			var done = new HashSet<TVertex>();
			var inProgress = new List<TVertex>();
			foreach(TVertex vertex in _graph.GetVerticesSyncedAsList())
			{
				this.Visit(vertex, done, inProgress);
			}
			if(_directionMeansOrder)
			{
				_sortResults.Reverse();
			}
		}


		/// <summary>
		/// Visits the vertex: all vertices it has an edge to are added to the results before the vertex itself.
		/// </summary>
		private void Visit(TVertex vertex, HashSet<TVertex> done, List<TVertex> inProgress)
		{
			if(done.Contains(vertex))
			{
				return;
			}
			inProgress.Add(vertex);
			foreach(TEdge edge in _graph.GetEdgesFromStartVertex(vertex))
			{
				int cycleStart = inProgress.IndexOf(edge.EndVertex);
				if(cycleStart >= 0)
				{
					if(this.SeeCycleCreatingEdgesAsNonExistend)
					{
						continue;
					}
					throw new InvalidOperationException(string.Format("The graph contains a cycle: {0} -> {1}",
																	 string.Join(" -> ", inProgress.Skip(cycleStart).Select(v => v.ToString())), edge.EndVertex));
				}
				this.Visit(edge.EndVertex, done, inProgress);
			}
			inProgress.RemoveAt(inProgress.Count - 1);
			done.Add(vertex);
			_sortResults.Add(vertex);
		}


		/// <summary>
		/// Gets the sorted vertices, after Sort has been called.
		/// </summary>
		public List<TVertex> SortResults
		{
			get { return _sortResults; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether edges which would close a cycle are ignored. If false, a cycle makes Sort throw.
		/// </summary>
		public bool SeeCycleCreatingEdgesAsNonExistend { get; set; }
	}
}
