using System;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing;

namespace SD.GalbeRa.Core.GeneralDataStructures
{
	/// <summary>
	/// Base class of the objects which collect data entered by the user in a property grid, e.g. the source location of an importer or the 
	/// connection elements of a database driver. The grid edits the property bag created by CreatePropertyBagForProperties.
	/// </summary>
	public abstract class DataCollectorBase
	{
		/// <summary>
		/// Raised when the collected data changed.
		/// </summary>
		public event EventHandler DataCollectionChanged;


		/// <summary>
		/// Creates the property bag with the properties to edit, bound to the data collected by this instance.
		/// </summary>
		/// <returns>the property bag to bind to a property grid</returns>
		public abstract PropertyBag CreatePropertyBagForProperties();


		/// <summary>
		/// Raises DataCollectionChanged.
		/// </summary>
		protected void OnDataCollectionChanged()
		{
			this.DataCollectionChanged?.Invoke(this, EventArgs.Empty);
		}


		/// <summary>
		/// Gets a value indicating whether the data needed has been collected.
		/// </summary>
		public abstract bool IsReady { get; }
	}
}
