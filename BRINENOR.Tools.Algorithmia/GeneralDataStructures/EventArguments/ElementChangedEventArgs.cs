using System;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments
{
	/// <summary>
	/// Event arguments for an event which signals that an element has changed.
	/// </summary>
	/// <typeparam name="TChangeType">The type of the value which describes the change.</typeparam>
	/// <typeparam name="TElement">The type of the element which changed.</typeparam>
	public class ElementChangedEventArgs<TChangeType, TElement> : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ElementChangedEventArgs{TChangeType, TElement}"/> class.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		/// <param name="involvedElement">The element which changed.</param>
		public ElementChangedEventArgs(TChangeType typeOfChange, TElement involvedElement)
		{
			this.TypeOfChange = typeOfChange;
			this.InvolvedElement = involvedElement;
		}

		/// <summary>
		/// Gets the type of change.
		/// </summary>
		public TChangeType TypeOfChange { get; private set; }

		/// <summary>
		/// Gets the element which changed.
		/// </summary>
		public TElement InvolvedElement { get; private set; }
	}
}
