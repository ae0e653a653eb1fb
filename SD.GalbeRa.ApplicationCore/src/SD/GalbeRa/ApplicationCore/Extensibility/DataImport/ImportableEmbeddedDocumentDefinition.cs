using System;
using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// DocumentDefinition representing an embedded document
	/// </summary>
	[Serializable]
	public class ImportableEmbeddedDocumentDefinition : ImportableDocumentDefinitionBase, ImportableIDocumentFieldSource
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableEmbeddedDocumentDefinition"/> class.
		/// </summary>
		public ImportableEmbeddedDocumentDefinition()
		{
			// Subtypes go into a List, so order is kept and duplicates are allowed; the setter is
			// private, so the list itself is never replaced.
			this.SetOfSubtypes = new List<ImportableEmbeddedDocumentDefinition>();
		}
		#endregion


		#region Properties
		/// <summary>
		/// Gets or sets Type of the source.
		/// </summary>
		public DocumentFieldSourceType SourceType { get; set; }
		/// <summary>
		/// Gets set of subtypes for documentdefinition
		/// </summary>
		public List<ImportableEmbeddedDocumentDefinition> SetOfSubtypes { get; private set; }
		#endregion
	}
}
