using System;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments
{
	/// <summary>
	/// Event arguments for an event which signals that an element has been removed from a collection.
	/// </summary>
	/// <typeparam name="T">The type of the element removed.</typeparam>
	public class CollectionElementRemovedEventArgs<T> : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CollectionElementRemovedEventArgs{T}"/> class.
		/// </summary>
		/// <param name="involvedElement">The element removed.</param>
		/// <param name="index">The index the element had in the collection.</param>
		public CollectionElementRemovedEventArgs(T involvedElement, int index)
		{
			this.InvolvedElement = involvedElement;
			this.Index = index;
		}

		/// <summary>
		/// Gets the element which was removed.
		/// </summary>
		public T InvolvedElement { get; private set; }

		/// <summary>
		/// Gets the index the element had in the collection before it was removed.
		/// </summary>
		public int Index { get; private set; }
	}
}
