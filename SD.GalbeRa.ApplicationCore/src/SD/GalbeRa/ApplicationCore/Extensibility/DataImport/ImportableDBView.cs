using System;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// container for views used in import of DB model
	/// </summary>
	[Serializable]
	public class ImportableDBView : ImportableDBTarget
	{
		/// <summary>
		/// Initializes a new instance of the 'ImportableDBView' class.
		/// </summary>
		public ImportableDBView() : base(DBDriverCore.DBElementType.View)
		{
		}
	}
}
