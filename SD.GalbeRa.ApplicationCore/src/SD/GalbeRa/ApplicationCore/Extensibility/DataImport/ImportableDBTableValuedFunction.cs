using System;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// container for table-valued functions used in import of DB model
	/// </summary>
	[Serializable]
	public class ImportableDBTableValuedFunction : ImportableDBTarget
	{
		/// <summary>
		/// Initializes a new instance of the 'ImportableDBTableValuedFunction' class.
		/// </summary>
		public ImportableDBTableValuedFunction() : base(DBDriverCore.DBElementType.TableValuedFunction)
		{
		}
		
		/// <summary>
		/// Gets or sets the resultset for the table-valued function.
		/// </summary>
		public ImportableDBResultset Resultset { get; set; }
	}
}
