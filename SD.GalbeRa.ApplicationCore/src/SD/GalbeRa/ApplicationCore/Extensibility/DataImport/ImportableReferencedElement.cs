using System;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// Container for Entities or valueTypes referenced by fields in a documentdefinition
	/// </summary>
	[Serializable]
	public class ImportableReferencedElement
	{
		/// <summary>
		/// Gets or sets the referenced entity
		/// </summary>
		public ImportableReferencedEntity ReferencedEntity { get; set; }


		/// <summary>
		/// Gets or sets the referenced valuetype
		/// </summary>
		public ImportableReferencedValueType ReferenceValueType { get; set; }
	}
}
