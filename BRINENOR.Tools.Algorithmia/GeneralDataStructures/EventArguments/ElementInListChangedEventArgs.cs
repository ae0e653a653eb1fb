namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments
{
	/// <summary>
	/// Event arguments for an event which signals that an element inside a list has changed.
	/// </summary>
	/// <typeparam name="TChangeType">The type of the value which describes the change.</typeparam>
	/// <typeparam name="TElement">The type of the element which changed.</typeparam>
	public class ElementInListChangedEventArgs<TChangeType, TElement> : ElementChangedEventArgs<TChangeType, TElement>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ElementInListChangedEventArgs{TChangeType, TElement}"/> class.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		/// <param name="involvedElement">The element in the list which changed.</param>
		public ElementInListChangedEventArgs(TChangeType typeOfChange, TElement involvedElement)
			: base(typeOfChange, involvedElement)
		{
		}
	}
}
