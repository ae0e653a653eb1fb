namespace BRINENOR.Tools.Algorithmia.Graphs
{
	/// <summary>
	/// Edge between two vertices of a graph.
	/// </summary>
	/// <typeparam name="TVertex">The type of the vertices.</typeparam>
	public class Edge<TVertex>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Edge{TVertex}"/> class.
		/// </summary>
		/// <param name="startVertex">The start vertex.</param>
		/// <param name="endVertex">The end vertex.</param>
		/// <param name="isDirected">If true, the edge goes from the start vertex to the end vertex, otherwise it goes both ways.</param>
		public Edge(TVertex startVertex, TVertex endVertex, bool isDirected)
		{
			this.StartVertex = startVertex;
			this.EndVertex = endVertex;
			this.IsDirected = isDirected;
		}

		/// <summary>
		/// Gets the start vertex.
		/// </summary>
		public TVertex StartVertex { get; private set; }

		/// <summary>
		/// Gets the end vertex.
		/// </summary>
		public TVertex EndVertex { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this edge goes from the start vertex to the end vertex only.
		/// </summary>
		public bool IsDirected { get; private set; }
	}
}
