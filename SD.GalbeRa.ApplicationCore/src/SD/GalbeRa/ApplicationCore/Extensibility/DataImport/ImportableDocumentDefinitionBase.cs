using System;
using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// Base class for documents to be imported
	/// </summary>
	[Serializable]
	public abstract class ImportableDocumentDefinitionBase
	{
		#region Ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="Extensibility.DataImport.ImportableDocumentDefinitionBase"/> class.
		/// </summary>
		protected ImportableDocumentDefinitionBase()
		{
			// A HashSet, so adding the same field instance twice keeps only one copy; order is not
			// kept.
			this.Fields = new HashSet<ImportableDocumentField>();
		}
		#endregion


		#region Properties
		/// <summary>
		/// Gets List with fields for documentdefinitions
		/// </summary>
		public HashSet<ImportableDocumentField> Fields { get; private set; }


		/// <summary>
		/// Gets or sets name of the documentDefinition
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Gets or sets the root element of the document
		/// </summary>
		public ImportableReferencedElement RootElement { get; set; }
		#endregion
	}
}
