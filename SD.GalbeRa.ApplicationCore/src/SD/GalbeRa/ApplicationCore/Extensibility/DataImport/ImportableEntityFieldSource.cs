using System;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// The source for a field in a documentdefinition
	/// </summary>
	[Serializable]
	public class ImportableEntityFieldSource : ImportableIDocumentFieldSource
	{
		#region Properties
		/// <summary>
		/// Gets the Type of the source.
		/// </summary>
		public DocumentFieldSourceType SourceType
		{ 
			// Fixed value with no setter: this source type is always EntityField.
			get
			{
				return DocumentFieldSourceType.EntityField;
			} 
		}
		/// <summary>
		/// Gets or sets the context of the source.
		/// </summary>
		public ImportableReferencedElement SourceElement { get; set; }


		/// <summary>
		/// Gets or sets the source field.
		/// </summary>
		public ImportableField SourceField { get; set; }
		#endregion
	}
}
