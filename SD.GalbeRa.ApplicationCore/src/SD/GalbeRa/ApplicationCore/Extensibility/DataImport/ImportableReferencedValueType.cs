using System;
using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// Container for valuetypes referenced by fields in a documentdefinition
	/// </summary>
	[Serializable]
	public class ImportableReferencedValueType
	{
		/// <summary>
		/// Initializes a new instance of the ImportableReferencedValueType class
		/// </summary>
		public ImportableReferencedValueType()
		{
			// Created empty, never null; entries stay in the order they were added.
			this.SourcePath = new List<ImportableField>();
		}


		/// <summary>
		/// Gets or sets the valuetype
		/// </summary>
		public ImportableValueType ValueType { get; set; }

		/// <summary>
		/// Gets the path to the valuetype
		/// </summary>
		public List<ImportableField> SourcePath { get; private set; }
	}
}
