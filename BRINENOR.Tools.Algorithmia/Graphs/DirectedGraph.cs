using System;
using System.Collections.Generic;

namespace BRINENOR.Tools.Algorithmia.Graphs
{
	/// <summary>
	/// Graph whose edges go from their start vertex to their end vertex.
	/// </summary>
	/// <typeparam name="TVertex">The type of the vertices.</typeparam>
	/// <typeparam name="TEdge">The type of the edges.</typeparam>
	public class DirectedGraph<TVertex, TEdge> : GraphBase<TVertex, TEdge>
		where TEdge : Edge<TVertex>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DirectedGraph{TVertex, TEdge}"/> class, which isn't synchronized nor commandified.
		/// </summary>
		public DirectedGraph()
			: this(false, false)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DirectedGraph{TVertex, TEdge}"/> class, which isn't synchronized.
		/// </summary>
		/// <param name="isCommandified">If true, additions and removals are done through commands, so they can be undone.</param>
		public DirectedGraph(bool isCommandified)
			: this(false, isCommandified)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DirectedGraph{TVertex, TEdge}"/> class.
		/// </summary>
		/// <param name="isSynchronized">If true, access to the graph's data is synchronized on SyncRoot.</param>
		/// <param name="isCommandified">If true, additions and removals are done through commands, so they can be undone.</param>
		public DirectedGraph(bool isSynchronized, bool isCommandified)
			: base(true, isSynchronized, isCommandified)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DirectedGraph{TVertex, TEdge}"/> class, which isn't synchronized nor commandified.
		/// </summary>
		/// <param name="edgeProducerFunc">The func which produces a new edge from a start vertex and an end vertex.</param>
		public DirectedGraph(Func<TVertex, TVertex, TEdge> edgeProducerFunc)
			: this(false, false)
		{
			this.EdgeProducerFunc = edgeProducerFunc;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DirectedGraph{TVertex, TEdge}"/> class as a copy of the graph specified, which isn't
		/// synchronized nor commandified.
		/// </summary>
		/// <param name="graphToCopy">The graph to copy the vertices and edges of.</param>
		/// <param name="edgeProducerFunc">The func which produces a new edge from a start vertex and an end vertex.</param>
		public DirectedGraph(DirectedGraph<TVertex, TEdge> graphToCopy, Func<TVertex, TVertex, TEdge> edgeProducerFunc)
			: this(edgeProducerFunc)
		{
			if(graphToCopy == null)
			{
				throw new ArgumentNullException("graphToCopy");
			}
			foreach(TVertex vertex in graphToCopy.GetVerticesSyncedAsList())
			{
				this.Add(vertex);
			}
			foreach(TEdge edge in graphToCopy.GetEdgesSyncedAsList())
			{
				this.Add(edge);
			}
		}


		/// <summary>
		/// Produces the transitive closure of this graph: a copy of this graph with an edge from every vertex to every vertex reachable from it.
		/// The new edges are produced by EdgeProducerFunc.
		/// </summary>
		/// <returns>New graph with the transitive closure of this graph</returns>
		/// <exception cref="InvalidOperationException">When EdgeProducerFunc isn't set.</exception>
		public virtual DirectedGraph<TVertex, TEdge> TransitiveClosure()
		{
			if(this.EdgeProducerFunc == null)
			{
				throw new InvalidOperationException("To produce the transitive closure of this graph, EdgeProducerFunc has to be set.");
			}
			var toReturn = new DirectedGraph<TVertex, TEdge>(this, this.EdgeProducerFunc);
			foreach(TVertex startVertex in this.GetVerticesSyncedAsList())
			{
				// all vertices reachable from the start vertex.
				var reached = new HashSet<TVertex>();
				var toVisit = new Stack<TVertex>();
				toVisit.Push(startVertex);
				while(toVisit.Count > 0)
				{
					foreach(TEdge edge in this.GetEdgesFromStartVertex(toVisit.Pop()))
					{
						if(reached.Add(edge.EndVertex))
						{
							toVisit.Push(edge.EndVertex);
						}
					}
				}
				foreach(TVertex endVertex in reached)
				{
					if(!toReturn.ContainsEdge(startVertex, endVertex))
					{
						toReturn.Add(this.EdgeProducerFunc(startVertex, endVertex));
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Gets or sets the func which produces a new edge from a start vertex and an end vertex.
		/// </summary>
		public Func<TVertex, TVertex, TEdge> EdgeProducerFunc { get; set; }
	}
}
