using System;
using SD.GalbeRa.ApplicationCore.EntityModel;

namespace SD.GalbeRa.ApplicationCore.EventArguments
{
	/// <summary>
	/// EventArgs class for the UniqueConstraintListChanged event in the EntityDefinition class
	/// </summary>
	[Serializable]
	public class UniqueConstraintListChangedEventArgs : EventArgs
	{
		#region	Class Property Declarations
		/// <summary>
		/// Property for the unique constraint from the set of constraints which has triggered this.
		/// </summary>
		public UniqueConstraint InvolvedUniqueConstraint { get; set; }
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="involvedUniqueConstraint">Involved unique constraint.</param>
		public UniqueConstraintListChangedEventArgs(UniqueConstraint involvedUniqueConstraint)
		{
			// Stored as given; null is not rejected.
			this.InvolvedUniqueConstraint = involvedUniqueConstraint;
		}
	}
}
