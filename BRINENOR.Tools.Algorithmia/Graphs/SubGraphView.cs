using System;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;

namespace BRINENOR.Tools.Algorithmia.Graphs
{
	/// <summary>
	/// View on a main graph which contains a subset of its vertices and edges. Vertices and edges removed from the main graph are removed from
	/// the view; derived classes decide with HandleEdgeAddedToMainGraph what to do with edges added to the main graph.
	/// </summary>
	/// <typeparam name="TVertex">The type of the vertices.</typeparam>
	/// <typeparam name="TEdge">The type of the edges.</typeparam>
	public class SubGraphView<TVertex, TEdge> : GraphBase<TVertex, TEdge>, INotifyAsRemoved, IDisposable
		where TEdge : Edge<TVertex>
	{
		#region Events
		/// <summary>
		/// Raised when the last vertex has been removed from this view.
		/// </summary>
		public event EventHandler IsEmpty;

		/// <summary>
		/// Raised when this view has been marked as removed.
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SubGraphView{TVertex, TEdge}"/> class, which isn't commandified.
		/// </summary>
		/// <param name="mainGraph">The main graph.</param>
		public SubGraphView(GraphBase<TVertex, TEdge> mainGraph)
			: this(mainGraph, false)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="SubGraphView{TVertex, TEdge}"/> class.
		/// </summary>
		/// <param name="mainGraph">The main graph.</param>
		/// <param name="isCommandified">If true, additions to and removals from this view are done through commands, so they can be undone.</param>
		public SubGraphView(GraphBase<TVertex, TEdge> mainGraph, bool isCommandified)
			: base(mainGraph == null || mainGraph.IsDirected, false, isCommandified)
		{
			if(mainGraph == null)
			{
				throw new ArgumentNullException("mainGraph");
			}
			this.MainGraph = mainGraph;
			this.MainGraph.VertexRemoved += this.MainGraph_VertexRemoved;
			this.MainGraph.EdgeAdded += this.MainGraph_EdgeAdded;
			this.MainGraph.EdgeRemoved += this.MainGraph_EdgeRemoved;
		}


		/// <summary>
		/// Marks this view as removed: raises HasBeenRemoved.
		/// </summary>
		public void MarkAsRemoved()
		{
			this.HasBeenRemoved.RaiseEvent(this);
		}


		/// <summary>
		/// Disposes this view: it's detached from the main graph.
		/// </summary>
		public void Dispose()
		{
			this.OnDisposing();
		}


		/// <summary>
		/// Called when this view is disposed. Detaches this view from the main graph.
		/// </summary>
		protected virtual void OnDisposing()
		{
			this.MainGraph.VertexRemoved -= this.MainGraph_VertexRemoved;
			this.MainGraph.EdgeAdded -= this.MainGraph_EdgeAdded;
			this.MainGraph.EdgeRemoved -= this.MainGraph_EdgeRemoved;
		}


		/// <summary>
		/// Called when an edge has been added to the main graph. Does nothing by default.
		/// </summary>
		/// <param name="edgeAdded">The edge added.</param>
		protected virtual void HandleEdgeAddedToMainGraph(TEdge edgeAdded)
		{
		}


		/// <summary>
		/// Called when an edge which is in this view has been removed from the main graph. Removes the edge from this view.
		/// </summary>
		/// <param name="edgeRemoved">The edge removed.</param>
		protected virtual void HandleEdgeRemovedFromMainGraph(TEdge edgeRemoved)
		{
			this.Remove(edgeRemoved);
		}


		/// <summary>
		/// Called when a vertex has been removed. Raises IsEmpty when it was the last one.
		/// </summary>
		protected override void OnVertexRemoved(TVertex vertex)
		{
			base.OnVertexRemoved(vertex);
			if(this.VertexCount <= 0)
			{
				this.IsEmpty?.Invoke(this, EventArgs.Empty);
			}
		}


		private void MainGraph_VertexRemoved(object sender, GraphChangeEventArgs<TVertex> e)
		{
			this.Remove(e.InvolvedElement);
		}


		private void MainGraph_EdgeAdded(object sender, GraphChangeEventArgs<TEdge> e)
		{
			this.HandleEdgeAddedToMainGraph(e.InvolvedElement);
		}


		private void MainGraph_EdgeRemoved(object sender, GraphChangeEventArgs<TEdge> e)
		{
			if(this.Contains(e.InvolvedElement))
			{
				this.HandleEdgeRemovedFromMainGraph(e.InvolvedElement);
			}
		}


		/// <summary>
		/// Gets the main graph this view is a view on.
		/// </summary>
		public GraphBase<TVertex, TEdge> MainGraph { get; private set; }
	}
}
