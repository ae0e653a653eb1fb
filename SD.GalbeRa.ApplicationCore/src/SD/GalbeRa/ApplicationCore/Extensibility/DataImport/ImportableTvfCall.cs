using System;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// container for TvfCalls used in import of DB model
	/// </summary>
	[Serializable]
	public class ImportableTvfCall : ImportableGroupableModelElement
	{
		/// <summary>
		/// Initializes a new instance of the 'ImportableTvfCall' class.
		/// </summary>
		public ImportableTvfCall()
		{
		}
		
		/// <summary>
		/// Gets or sets the element returned from the table valued function.
		/// </summary>
		/// <remarks>Can be a single value or a resultset as configured in the table-valued function</remarks>
		public ImportableGroupableModelElement ReturnElement { get; set; }
	}
}
