using System;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace BRINENOR.Tools.Algorithmia.GeneralInterfaces
{
	/// <summary>
	/// Interface for elements which signal in detail what has changed.
	/// </summary>
	/// <typeparam name="TChangeType">The type of the value which describes the change.</typeparam>
	/// <typeparam name="TElement">The type of the element.</typeparam>
	public interface IDetailedNotifyElementChanged<TChangeType, TElement>
	{
		/// <summary>
		/// Raised when the element has changed.
		/// </summary>
		event EventHandler<ElementChangedEventArgs<TChangeType, TElement>> DetailedElementChanged;
	}
}
