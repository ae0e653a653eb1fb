using System;
using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// Container of the data to import into a project: model elements, relationships, type shortcuts, typed views, stored procedure calls, table
	/// valued function calls, typed lists, derived models with their documents and, optionally, relational model data with the mappings onto it. Filled by an importer, imported by the DataImportEngine.
	/// </summary>
	[Serializable]
	public class ImportableData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableData"/> class.
		/// </summary>
		public ImportableData()
		{
			this.Entities = new List<ImportableEntity>();
			this.ValueTypes = new List<ImportableValueType>();
			this.Relationships = new List<ImportableRelationship>();
			this.InheritanceEdges = new List<ImportableInheritanceEdge>();
			this.TypeShortcuts = new List<ImportableTypeShortcut>();
			this.DBData = new List<ImportableDBData>();
			this.MappingData = new List<ImportableMappingData>();
			this.TypedViews = new List<ImportableTypedView>();
			this.SPCalls = new List<ImportableSPCall>();
			this.TvfCalls = new List<ImportableTvfCall>();
			this.TypedLists = new List<ImportableTypedList>();
			this.DerivedModels = new List<ImportableDerivedModel>();
			this.RootDocuments = new List<ImportableRootDocumentDefinition>();
		}

		#region Class Property Declarations
		/// <summary>Gets the entities to import.</summary>
		public List<ImportableEntity> Entities { get; private set; }
		/// <summary>Gets the value types to import.</summary>
		public List<ImportableValueType> ValueTypes { get; private set; }
		/// <summary>Gets the normal and indirect relationships to import.</summary>
		public List<ImportableRelationship> Relationships { get; private set; }
		/// <summary>Gets the inheritance edges to import.</summary>
		public List<ImportableInheritanceEdge> InheritanceEdges { get; private set; }
		/// <summary>Gets the type shortcuts to import.</summary>
		public List<ImportableTypeShortcut> TypeShortcuts { get; private set; }
		/// <summary>Gets the relational model data to import, one element per database.</summary>
		public List<ImportableDBData> DBData { get; private set; }
		/// <summary>Gets the mapping data to import, one element per database.</summary>
		public List<ImportableMappingData> MappingData { get; private set; }
		/// <summary>Gets the typed views to import. Their mappings are in MappingData.</summary>
		public List<ImportableTypedView> TypedViews { get; private set; }
		/// <summary>Gets the stored procedure calls to import. Their mappings are in MappingData.</summary>
		public List<ImportableSPCall> SPCalls { get; private set; }
		/// <summary>Gets the table valued function calls to import. Their mappings are in MappingData.</summary>
		public List<ImportableTvfCall> TvfCalls { get; private set; }
		/// <summary>Gets the typed lists to import.</summary>
		public List<ImportableTypedList> TypedLists { get; private set; }
		/// <summary>Gets the derived models to import.</summary>
		public List<ImportableDerivedModel> DerivedModels { get; private set; }
		/// <summary>Gets the root documents to import into derived models.</summary>
		public List<ImportableRootDocumentDefinition> RootDocuments { get; private set; }
		#endregion
	}
}
