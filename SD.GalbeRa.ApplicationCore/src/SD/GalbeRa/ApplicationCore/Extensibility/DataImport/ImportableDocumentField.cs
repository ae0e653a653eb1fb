using System;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// Container for fields in documentdefinitions
	/// </summary>
	[Serializable]
	public class ImportableDocumentField
	{
		/// <summary>
		/// Gets or sets the source for the field
		/// </summary>
		public ImportableIDocumentFieldSource Source { get; set; }


		/// <summary>
		/// Gets or sets the name of the field
		/// </summary>
		public string Name { get; set; }
	}
}
