using System;
using SD.GalbeRa.Core.EventArguments;

namespace SD.GalbeRa.Core.GeneralDataStructures
{
	/// <summary>
	/// Interface for elements which report the actions (add, change, remove) on themselves and on the elements they contain, e.g. the catalogs
	/// of the relational model data. Used by NotifyingKeyedCommandifiedList to pass these events on.
	/// </summary>
	public interface INotifyContainedElementAction
	{
		/// <summary>
		/// Raised when this element or an element contained in it changed.
		/// </summary>
		event EventHandler<ContainedElementActionEventArgs> ContainedElementChanged;
		/// <summary>
		/// Raised when an element was added to this element or to an element contained in it.
		/// </summary>
		event EventHandler<ContainedElementActionEventArgs> ContainedElementAdded;
		/// <summary>
		/// Raised when an element was removed from this element or from an element contained in it.
		/// </summary>
		event EventHandler<ContainedElementActionEventArgs> ContainedElementRemoved;

		/// <summary>
		/// Gets the type of this element, as reported in the event arguments.
		/// </summary>
		ContainedElementType TypeOfContainedElement { get; }
	}
}
