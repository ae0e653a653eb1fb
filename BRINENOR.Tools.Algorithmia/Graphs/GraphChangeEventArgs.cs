using System;

namespace BRINENOR.Tools.Algorithmia.Graphs
{
	/// <summary>
	/// Event arguments for the events which signal a change of the vertices or edges of a graph.
	/// </summary>
	/// <typeparam name="T">The type of the vertex or edge involved.</typeparam>
	public class GraphChangeEventArgs<T> : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GraphChangeEventArgs{T}"/> class.
		/// </summary>
		/// <param name="involvedElement">The vertex or edge involved.</param>
		public GraphChangeEventArgs(T involvedElement)
		{
			this.InvolvedElement = involvedElement;
		}

		/// <summary>
		/// Gets the vertex or edge involved.
		/// </summary>
		public T InvolvedElement { get; private set; }
	}
}
