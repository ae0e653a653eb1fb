namespace BRINENOR.Tools.Algorithmia.Graphs
{
	/// <summary>
	/// Edge which goes from its start vertex to its end vertex.
	/// </summary>
	/// <typeparam name="TVertex">The type of the vertices.</typeparam>
	public class DirectedEdge<TVertex> : Edge<TVertex>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DirectedEdge{TVertex}"/> class.
		/// </summary>
		/// <param name="startVertex">The start vertex.</param>
		/// <param name="endVertex">The end vertex.</param>
		public DirectedEdge(TVertex startVertex, TVertex endVertex)
			: base(startVertex, endVertex, true)
		{
		}
	}
}
