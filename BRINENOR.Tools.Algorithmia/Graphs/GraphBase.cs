using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.Commands;

namespace BRINENOR.Tools.Algorithmia.Graphs
{
	/// <summary>
	/// Graph of vertices and edges, directed or non-directed. If the graph is commandified, every addition and removal is done through a command,
	/// so it can be undone and redone. Derived classes can act on changes by overriding the On* methods; these raise the graph's events.
	/// </summary>
	/// <typeparam name="TVertex">The type of the vertices.</typeparam>
	/// <typeparam name="TEdge">The type of the edges.</typeparam>
	public abstract class GraphBase<TVertex, TEdge>
		where TEdge : Edge<TVertex>
	{
		#region Class Member Declarations
		private readonly HashSet<TVertex> _vertices;
		private readonly HashSet<TEdge> _edges;
		// per vertex the edges which start at it (non-directed: all edges connected to it)
		private readonly Dictionary<TVertex, HashSet<TEdge>> _edgesFromVertex;
		// per vertex the edges which end at it (non-directed: all edges connected to it)
		private readonly Dictionary<TVertex, HashSet<TEdge>> _edgesToVertex;
		private readonly object _syncRoot;
		#endregion

		#region Events
		/// <summary>
		/// Raised when a vertex has been added.
		/// </summary>
		public event EventHandler<GraphChangeEventArgs<TVertex>> VertexAdded;
		/// <summary>
		/// Raised when a vertex has been removed.
		/// </summary>
		public event EventHandler<GraphChangeEventArgs<TVertex>> VertexRemoved;
		/// <summary>
		/// Raised when an edge is about to be added.
		/// </summary>
		public event EventHandler<GraphChangeEventArgs<TEdge>> EdgeAdding;
		/// <summary>
		/// Raised when an edge has been added.
		/// </summary>
		public event EventHandler<GraphChangeEventArgs<TEdge>> EdgeAdded;
		/// <summary>
		/// Raised when an edge is about to be removed.
		/// </summary>
		public event EventHandler<GraphChangeEventArgs<TEdge>> EdgeRemoving;
		/// <summary>
		/// Raised when an edge has been removed.
		/// </summary>
		public event EventHandler<GraphChangeEventArgs<TEdge>> EdgeRemoved;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphBase{TVertex, TEdge}"/> class.
		/// </summary>
		/// <param name="isDirected">If true, edges go from their start vertex to their end vertex only.</param>
		/// <param name="isSynchronized">If true, access to the graph's data is synchronized on SyncRoot.</param>
		/// <param name="isCommandified">If true, additions and removals are done through commands, so they can be undone.</param>
		protected GraphBase(bool isDirected, bool isSynchronized, bool isCommandified)
		{
			this.IsDirected = isDirected;
			this.IsSynchronized = isSynchronized;
			this.IsCommandified = isCommandified;
			_vertices = new HashSet<TVertex>();
			_edges = new HashSet<TEdge>();
			_edgesFromVertex = new Dictionary<TVertex, HashSet<TEdge>>();
			_edgesToVertex = new Dictionary<TVertex, HashSet<TEdge>>();
			_syncRoot = new object();
		}


		#region Public methods
		/// <summary>
		/// Adds the vertex to the graph.
		/// </summary>
		/// <param name="vertex">The vertex.</param>
		/// <returns>true if the vertex was added, false if it was already in the graph</returns>
		public bool Add(TVertex vertex)
		{
			if(vertex == null)
			{
				throw new ArgumentNullException("vertex");
			}
			if(this.Contains(vertex))
			{
				return false;
			}
			this.PerformChange(() => this.AddVertexCore(vertex), () => this.RemoveVertexCore(vertex), "Add vertex to graph");
			return true;
		}


		/// <summary>
		/// Adds the edge to the graph. Its vertices are added first if they're not in the graph. The edge is only added if
		/// ValidateEdgeForAddition returns true.
		/// </summary>
		/// <param name="edge">The edge.</param>
		/// <returns>true if the edge was added, false otherwise</returns>
		public bool Add(TEdge edge)
		{
			if(edge == null)
			{
				throw new ArgumentNullException("edge");
			}
			if(this.Contains(edge))
			{
				return false;
			}
			bool added = false;
			this.PerformChange(() =>
				{
					added = false;
					this.Add(edge.StartVertex);
					this.Add(edge.EndVertex);
					if(!this.ValidateEdgeForAddition(edge, edge.StartVertex, edge.EndVertex))
					{
						return;
					}
					this.OnEdgeAdding(edge);
					this.PerformChange(() => this.AddEdgeCore(edge), () => this.RemoveEdgeCore(edge), "Add edge to graph");
					added = true;
				}, null, "Add edge and its vertices to graph");
			return added;
		}


		/// <summary>
		/// Removes the vertex and all edges connected to it from the graph.
		/// </summary>
		/// <param name="vertex">The vertex.</param>
		/// <returns>true if the vertex was removed, false if it wasn't in the graph</returns>
		public bool Remove(TVertex vertex)
		{
			if((vertex == null) || !this.Contains(vertex))
			{
				return false;
			}
			this.PerformChange(() =>
				{
					foreach(TEdge edge in this.GetEdgesFromStartVertex(vertex).Union(this.GetEdgesToEndVertex(vertex)).ToList())
					{
						this.Remove(edge);
					}
					// removing the edges can have removed the vertex as orphan.
					if(this.Contains(vertex))
					{
						this.PerformChange(() => this.RemoveVertexCore(vertex), () => this.AddVertexCore(vertex), "Remove vertex from graph");
					}
				}, null, "Remove vertex and its edges from graph");
			return true;
		}


		/// <summary>
		/// Removes the edge from the graph. If RemoveOrphanedVerticesOnEdgeRemoval is true, its vertices are removed too when they have no edges left.
		/// </summary>
		/// <param name="edge">The edge.</param>
		/// <returns>true if the edge was removed, false if it wasn't in the graph</returns>
		public bool Remove(TEdge edge)
		{
			if((edge == null) || !this.Contains(edge))
			{
				return false;
			}
			this.PerformChange(() =>
				{
					this.OnEdgeRemoving(edge);
					this.PerformChange(() => this.RemoveEdgeCore(edge), () => this.AddEdgeCore(edge), "Remove edge from graph");
					if(this.RemoveOrphanedVerticesOnEdgeRemoval)
					{
						foreach(TVertex vertex in new[] { edge.StartVertex, edge.EndVertex }.Distinct())
						{
							if(this.Contains(vertex) && this.IsOrphan(vertex))
							{
								this.Remove(vertex);
							}
						}
					}
				}, null, "Remove edge from graph and orphaned vertices");
			return true;
		}


		/// <summary>
		/// Determines whether the graph contains the vertex.
		/// </summary>
		public bool Contains(TVertex vertex)
		{
			return (vertex != null) && this.PerformSynced(() => _vertices.Contains(vertex));
		}


		/// <summary>
		/// Determines whether the graph contains the edge.
		/// </summary>
		public bool Contains(TEdge edge)
		{
			return (edge != null) && this.PerformSynced(() => _edges.Contains(edge));
		}


		/// <summary>
		/// Determines whether the graph contains an edge from the start vertex to the end vertex (non-directed: between the two vertices).
		/// </summary>
		public bool ContainsEdge(TVertex startVertex, TVertex endVertex)
		{
			return this.GetEdges(startVertex, endVertex).Any();
		}


		/// <summary>
		/// Gets the edges from the start vertex to the end vertex (non-directed: between the two vertices).
		/// </summary>
		public IEnumerable<TEdge> GetEdges(TVertex startVertex, TVertex endVertex)
		{
			var comparer = EqualityComparer<TVertex>.Default;
			return this.GetEdgesFromStartVertex(startVertex).Where(e => (comparer.Equals(e.StartVertex, startVertex) && comparer.Equals(e.EndVertex, endVertex)) ||
																		(!this.IsDirected && comparer.Equals(e.StartVertex, endVertex) && comparer.Equals(e.EndVertex, startVertex)))
									.ToList();
		}


		/// <summary>
		/// Gets the edges which start at the vertex (non-directed: all edges connected to the vertex). The set returned is a copy.
		/// </summary>
		public HashSet<TEdge> GetEdgesFromStartVertex(TVertex vertex)
		{
			return this.GetEdgesOfVertex(_edgesFromVertex, vertex);
		}


		/// <summary>
		/// Gets the edges which end at the vertex (non-directed: all edges connected to the vertex). The set returned is a copy.
		/// </summary>
		public HashSet<TEdge> GetEdgesToEndVertex(TVertex vertex)
		{
			return this.GetEdgesOfVertex(_edgesToVertex, vertex);
		}


		/// <summary>
		/// Gets per vertex connected to the vertex specified by an edge starting at the vertex specified (non-directed: by any edge) the
		/// edges which connect the two.
		/// </summary>
		/// <param name="vertex">The vertex.</param>
		public Dictionary<TVertex, HashSet<TEdge>> GetAdjacencyListForVertex(TVertex vertex)
		{
			var toReturn = new Dictionary<TVertex, HashSet<TEdge>>();
			var comparer = EqualityComparer<TVertex>.Default;
			foreach(TEdge edge in this.GetEdgesFromStartVertex(vertex))
			{
				TVertex neighbor = comparer.Equals(edge.StartVertex, vertex) ? edge.EndVertex : edge.StartVertex;
				HashSet<TEdge> edges;
				if(!toReturn.TryGetValue(neighbor, out edges))
				{
					edges = new HashSet<TEdge>();
					toReturn.Add(neighbor, edges);
				}
				edges.Add(edge);
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the vertices in a new list, obtained under synchronization if the graph is synchronized.
		/// </summary>
		public List<TVertex> GetVerticesSyncedAsList()
		{
			return this.PerformSynced(() => _vertices.ToList());
		}


		/// <summary>
		/// Gets the edges in a new list, obtained under synchronization if the graph is synchronized.
		/// </summary>
		public List<TEdge> GetEdgesSyncedAsList()
		{
			return this.PerformSynced(() => _edges.ToList());
		}


		/// <summary>
		/// Gets the vertices which have no edges.
		/// </summary>
		public List<TVertex> GetOrphanedVertices()
		{
			return this.PerformSynced(() => _vertices.Where(this.IsOrphan).ToList());
		}


		/// <summary>
		/// Determines whether the graph is connected, i.e. every vertex can be reached from every other vertex when edge directions are ignored.
		/// An empty graph is connected.
		/// </summary>
		public bool IsConnected()
		{
			List<TVertex> vertices = this.GetVerticesSyncedAsList();
			if(vertices.Count <= 1)
			{
				return true;
			}
			var visited = new HashSet<TVertex>();
			var toVisit = new Stack<TVertex>();
			toVisit.Push(vertices[0]);
			visited.Add(vertices[0]);
			while(toVisit.Count > 0)
			{
				TVertex current = toVisit.Pop();
				foreach(TEdge edge in this.GetEdgesFromStartVertex(current).Union(this.GetEdgesToEndVertex(current)))
				{
					foreach(TVertex neighbor in new[] { edge.StartVertex, edge.EndVertex })
					{
						if(visited.Add(neighbor))
						{
							toVisit.Push(neighbor);
						}
					}
				}
			}
			return visited.Count == vertices.Count;
		}
		#endregion


		#region Overridable methods
		/// <summary>
		/// Validates whether the edge can be added to the graph. Called after the vertices of the edge have been added.
		/// </summary>
		/// <param name="edgeToAdd">The edge to add.</param>
		/// <param name="startVertex">The start vertex.</param>
		/// <param name="endVertex">The end vertex.</param>
		/// <returns>true if the edge can be added, false otherwise</returns>
		protected virtual bool ValidateEdgeForAddition(TEdge edgeToAdd, TVertex startVertex, TVertex endVertex)
		{
			return true;
		}


		/// <summary>
		/// Called when a vertex has been added. Raises VertexAdded.
		/// </summary>
		protected virtual void OnVertexAdded(TVertex vertex)
		{
			this.RaiseEvent(this.VertexAdded, vertex);
		}


		/// <summary>
		/// Called when a vertex has been removed. Raises VertexRemoved.
		/// </summary>
		protected virtual void OnVertexRemoved(TVertex vertex)
		{
			this.RaiseEvent(this.VertexRemoved, vertex);
		}


		/// <summary>
		/// Called when an edge is about to be added. Raises EdgeAdding.
		/// </summary>
		protected virtual void OnEdgeAdding(TEdge edge)
		{
			this.RaiseEvent(this.EdgeAdding, edge);
		}


		/// <summary>
		/// Called when an edge has been added. Raises EdgeAdded.
		/// </summary>
		protected virtual void OnEdgeAdded(TEdge edge)
		{
			this.RaiseEvent(this.EdgeAdded, edge);
		}


		/// <summary>
		/// Called when an edge is about to be removed. Raises EdgeRemoving.
		/// </summary>
		protected virtual void OnEdgeRemoving(TEdge edge)
		{
			this.RaiseEvent(this.EdgeRemoving, edge);
		}


		/// <summary>
		/// Called when an edge has been removed. Raises EdgeRemoved.
		/// </summary>
		protected virtual void OnEdgeRemoved(TEdge edge)
		{
			this.RaiseEvent(this.EdgeRemoved, edge);
		}
		#endregion


		#region Private methods
		/// <summary>
		/// Performs the change through a command if this graph is commandified, otherwise directly.
		/// </summary>
		private void PerformChange(Action doAction, Action undoAction, string description)
		{
			if(this.IsCommandified)
			{
				CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(new Command<TVertex>(doAction, undoAction, description));
			}
			else
			{
				doAction();
			}
		}


		private T PerformSynced<T>(Func<T> toPerform)
		{
			if(this.IsSynchronized)
			{
				lock(_syncRoot)
				{
					return toPerform();
				}
			}
			return toPerform();
		}


		private void PerformSynced(Action toPerform)
		{
			this.PerformSynced(() =>
				{
					toPerform();
					return true;
				});
		}


		private HashSet<TEdge> GetEdgesOfVertex(Dictionary<TVertex, HashSet<TEdge>> edgesPerVertex, TVertex vertex)
		{
			return this.PerformSynced(() =>
				{
					HashSet<TEdge> edges;
					if((vertex == null) || !edgesPerVertex.TryGetValue(vertex, out edges))
					{
						return new HashSet<TEdge>();
					}
					return new HashSet<TEdge>(edges);
				});
		}


		private bool IsOrphan(TVertex vertex)
		{
			HashSet<TEdge> edges;
			return (!_edgesFromVertex.TryGetValue(vertex, out edges) || (edges.Count <= 0)) &&
				   (!_edgesToVertex.TryGetValue(vertex, out edges) || (edges.Count <= 0));
		}


		private void AddVertexCore(TVertex vertex)
		{
			this.PerformSynced(() =>
				{
					_vertices.Add(vertex);
					_edgesFromVertex[vertex] = new HashSet<TEdge>();
					_edgesToVertex[vertex] = new HashSet<TEdge>();
				});
			this.OnVertexAdded(vertex);
		}


		private void RemoveVertexCore(TVertex vertex)
		{
			this.PerformSynced(() =>
				{
					_vertices.Remove(vertex);
					_edgesFromVertex.Remove(vertex);
					_edgesToVertex.Remove(vertex);
				});
			this.OnVertexRemoved(vertex);
		}


		private void AddEdgeCore(TEdge edge)
		{
			this.PerformSynced(() =>
				{
					_edges.Add(edge);
					_edgesFromVertex[edge.StartVertex].Add(edge);
					_edgesToVertex[edge.EndVertex].Add(edge);
					if(!this.IsDirected)
					{
						_edgesFromVertex[edge.EndVertex].Add(edge);
						_edgesToVertex[edge.StartVertex].Add(edge);
					}
				});
			this.OnEdgeAdded(edge);
		}


		private void RemoveEdgeCore(TEdge edge)
		{
			this.PerformSynced(() =>
				{
					_edges.Remove(edge);
					foreach(TVertex vertex in new[] { edge.StartVertex, edge.EndVertex })
					{
						HashSet<TEdge> edges;
						if(_edgesFromVertex.TryGetValue(vertex, out edges))
						{
							edges.Remove(edge);
						}
						if(_edgesToVertex.TryGetValue(vertex, out edges))
						{
							edges.Remove(edge);
						}
					}
				});
			this.OnEdgeRemoved(edge);
		}


		private void RaiseEvent<T>(EventHandler<GraphChangeEventArgs<T>> handler, T involvedElement)
		{
			if(this.SuppressEvents || (handler == null))
			{
				return;
			}
			handler(this, new GraphChangeEventArgs<T>(involvedElement));
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the vertices of this graph.
		/// </summary>
		public IEnumerable<TVertex> Vertices
		{
			get { return _vertices; }
		}

		/// <summary>
		/// Gets the edges of this graph.
		/// </summary>
		public IEnumerable<TEdge> Edges
		{
			get { return _edges; }
		}

		/// <summary>
		/// Gets the number of vertices.
		/// </summary>
		public int VertexCount
		{
			get { return this.PerformSynced(() => _vertices.Count); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the graph's events are suppressed. The On* methods are still called.
		/// </summary>
		public bool SuppressEvents { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether vertices which have no edges left after an edge removal are removed as well.
		/// </summary>
		public bool RemoveOrphanedVerticesOnEdgeRemoval { get; set; }

		/// <summary>
		/// Gets a value indicating whether the edges of this graph go from their start vertex to their end vertex only.
		/// </summary>
		public bool IsDirected { get; private set; }

		/// <summary>
		/// Gets a value indicating whether access to the graph's data is synchronized on SyncRoot.
		/// </summary>
		public bool IsSynchronized { get; private set; }

		/// <summary>
		/// Gets a value indicating whether additions and removals are done through commands.
		/// </summary>
		public bool IsCommandified { get; private set; }

		/// <summary>
		/// Gets the object to synchronize access to the graph on.
		/// </summary>
		public object SyncRoot
		{
			get { return _syncRoot; }
		}
		#endregion
	}
}
