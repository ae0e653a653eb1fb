using System;
using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// Container for entities referenced by fields in a documentdefinition
	/// </summary>
	[Serializable]
	public class ImportableReferencedEntity
	{
		/// <summary>
		/// Initializes a new instance of the ImportableReferencedEntity class
		/// </summary>
		public ImportableReferencedEntity()
		{
			// Created empty so a reference without navigators has an empty path rather than null;
			// the list keeps the order of the navigators as added.
			this.SourcePath = new List<ImportableNavigator>();
		}


		/// <summary>
		/// Gets or sets the Entity
		/// </summary>
		public ImportableEntity Entity { get; set; }


		/// <summary>
		/// Gets the navigator containing source for the entity
		/// </summary>
		public List<ImportableNavigator> SourcePath { get; private set; }
	}
}
