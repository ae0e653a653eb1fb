using System;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Interface definition for a GalbeRa project element. Elements are for example: Fields, Entities, HelperClasses, Relations, etc.
	/// </summary>
	public interface IProjectElement
	{
		/// <summary>
		/// Fires when the element is marked for deletion.
		/// </summary>
		event EventHandler ElementMarkedForDeletion;

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		ProjectElementType TypeOfElement	{ get;}

		/// <summary>
		/// Gets the name of the element.
		/// </summary>
		string ElementName					{ get;}

		/// <summary>
		/// Gets the name of the element in the target.
		/// </summary>
		string ElementTargetName			{ get;}

	}
}
