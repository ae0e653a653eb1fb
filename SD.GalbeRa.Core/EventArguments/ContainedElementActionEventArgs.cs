using System;

namespace SD.GalbeRa.Core.EventArguments
{
	/// <summary>
	/// Event arguments for an action (add, change, remove) on an element contained in a database's relational model data. The event 
	/// arguments of the element itself are passed along: ContainerEventArgs with the element for additions and removals, 
	/// ElementChangedEventArgs for changes.
	/// </summary>
	public class ContainedElementActionEventArgs : EventArgs
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="typeOfContainedElement">The type of the element the action was on.</param>
		/// <param name="relatedEventArgs">The event arguments of the element the action was on.</param>
		public ContainedElementActionEventArgs(ContainedElementType typeOfContainedElement, EventArgs relatedEventArgs)
		{
			this.TypeOfContainedElement = typeOfContainedElement;
			this.RelatedEventArgs = relatedEventArgs;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the type of the element the action was on.
		/// </summary>
		public ContainedElementType TypeOfContainedElement { get; private set; }

		/// <summary>
		/// Gets the event arguments of the element the action was on.
		/// </summary>
		public EventArgs RelatedEventArgs { get; private set; }

		/// <summary>
		/// Gets or sets the ID of the driver of the database the element is in. Set by the container of the database's catalogs.
		/// </summary>
		public string DriverID { get; set; }
		#endregion
	}
}
