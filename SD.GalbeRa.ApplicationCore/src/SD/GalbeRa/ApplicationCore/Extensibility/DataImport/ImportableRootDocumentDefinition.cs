using System;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// Container for RootDocumentDefinition used in import
	/// </summary>
	[Serializable]
	public class ImportableRootDocumentDefinition : ImportableDocumentDefinitionBase
	{

		/// <summary>
		/// Gets or sets the DerivedModel the documentdefinition is contained in.
		/// </summary>
		public ImportableDerivedModel ContainingModel { get; set; }


		/// <summary>
		/// Gets or sets the DestinationDerivedModelName
		/// </summary>
		public string DestinationDerivedModelName { get; set; }
	}
}
