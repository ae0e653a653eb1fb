/*
 * Names the kinds of node that can appear in the project explorer tree, covering the project,
 * model elements and their fields, relationships, catalogs, typed lists and views, and stored
 * procedure and table valued function calls.
 */
namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Type of treenode in the project explorer
	/// </summary>
	internal enum ProjectExplorerNodeType
	{
		/// <summary>
		/// Dummy is 0, so an unassigned field or a default(ProjectExplorerNodeType) reads as Dummy.
		/// </summary>
		Dummy = 0,
		Project,
		EntityModel,
		EntitiesRoot,
		ValueTypesRoot,
		EntityDefinition,
		ValueTypeDefinition,
		Group,
		EntityFieldsRoot,
		EntityFieldDefinition,
		NavigatorsRoot,
		Navigator,
		ValueTypeFieldsRoot,
		ValueTypeFieldDefinition,
		RelationshipsRoot,
		Relationship,
		SubtypesRoot,
		Subtype,
		InheritedFieldDefinition,
		ForfsRoot,
		Forf,
		MetaDataRoot,
		CatalogsRoot,
		Catalog,
		TypedListsRoot,
		TypedListDefinition,
		TypedListFieldsRoot,
		TypedListFieldDefinition,
		TypedViewsRoot,
		TypedViewDefinition,
		TypedViewFieldsRoot,
		TypedViewFieldDefinition,
		SPCallsRoot,
		SPCallDefinition,
		SPCallParametersRoot,
		SPCallParameterDefinition,
		Framework,
		ModelViewsRoot,
		ModelView,
		FieldRelationship,
		TvfCallsRoot,
		TvfCallDefinition,
		TvfCallParametersRoot,
		TvfCallParameterDefinition,
		TvfCallReturnElementRoot,
		TvfCallReturnElement,
		DerivedModelsRoot,
		DerivedModel,
		RootDocument,
		DocumentField,
		EmbeddedDocument,
		/// <summary>
		/// Later members take consecutive values in declaration order, so inserting one shifts
		/// every following value.
		/// </summary>
		EmbeddedDocumentSubtype
	}
}
