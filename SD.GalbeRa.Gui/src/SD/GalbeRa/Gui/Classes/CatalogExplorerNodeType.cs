namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Enumeration of possible node types.
	/// </summary>
	public enum CatalogExplorerNodeType
	{
		/// <summary>
		/// Root element of the meta data retrieved.
		/// </summary>
		MetaDataRoot = 0,

		/// <summary>
		/// Root element for database.
		/// </summary>
		DatabaseRoot,

		/// <summary>
		/// Root element for system sequences
		/// </summary>
		SystemSequencesRoot,

		/// <summary>
		/// Sequence element, TMSSequence
		/// </summary>
		SystemSequence,

		/// <summary>
		/// Catalog element, TMSCatalog
		/// </summary>
		Catalog,

		/// <summary>
		/// Root element for schemas.
		/// </summary>
		SchemasRoot,

		/// <summary>
		/// Schema element, TMSCatalog
		/// </summary>
		Schema,

		/// <summary>
		/// Root element for sequences
		/// </summary>
		SequencesRoot,

		/// <summary>
		/// Sequence element, TMSSequence
		/// </summary>
		Sequence,

		/// <summary>
		/// Root element for tables.
		/// </summary>
		TablesRoot,

		/// <summary>
		/// Table element, TMSCatalogEntity
		/// </summary>
		Table,

		/// <summary>
		/// Root element for views.
		/// </summary>
		ViewsRoot,

		/// <summary>
		/// View element, TMSCatalogEntity
		/// </summary>
		View,

		/// <summary>
		/// Root element for stored procedures
		/// </summary>
		StoredProceduresRoot,

		/// <summary>
		/// Stored Procedure element, TMSStoredProcedure
		/// </summary>
		StoredProcedure,

		/// <summary>
		/// Root element for column element containers. 
		/// </summary>
		TableFieldsRoot,

		/// <summary>
		/// Normal field element, TMSCatalogField
		/// </summary>
		TableField,

		/// <summary>
		/// Root element for view column element containers.
		/// </summary>
		ViewFieldsRoot,

		/// <summary>
		/// View field element, TMSCatalogField
		/// </summary>
		ViewField,

		/// <summary>
		/// Root element for parameter element containers. 
		/// </summary>
		ParametersRoot,

		/// <summary>
		/// Parameter element, TMSCatalogField
		/// </summary>
		Parameter,

		/// <summary>
		/// Root element for fk element containers. 
		/// </summary>
		ForeignKeysRoot,

		/// <summary>
		/// Foreign key element, TMSForeignKey
		/// </summary>
		ForeignKey,
		
		/// <summary>
		/// Pair of pk/fk field element, TMSForeignKey
		/// </summary>
		ForeignKeyFieldPair,

		/// <summary>
		/// Root element for uc element containers.
		/// </summary>
		UniqueConstraintsRoot,
		
		/// <summary>
		/// UniqueConstraint (index) element, TMSUniqueConstraint
		/// </summary>
		UniqueConstraint,

		/// <summary>
		/// Column which is part of a index element, TMSCatalogField
		/// </summary>
		UniqueConstraintField,

		/// <summary>
		/// Root element for resultsets
		/// </summary>
		ResultsetsRoot,
		
		/// <summary>
		/// resultset element
		/// </summary>
		Resultset,
		
		/// <summary>
		/// Root element for result fields.
		/// </summary>
		ResultsetFieldsRoot,

		/// <summary>
		/// Result field, TMSResultsetField.
		/// </summary>
		ResultsetField,

		/// <summary>
		/// Root element for table valued functions
		/// </summary>
		TableValuedFunctionsRoot,

		/// <summary>
		/// Table valued function element, TMSTableValuedFunction
		/// </summary>
		TableValuedFunction,

		/// <summary>
		/// Table valued function resultset element, TMSTableValuedFunctionResultset
		/// </summary>
		TableValuedFunctionResultset,

		/// <summary>
		/// Root element for tvf resultsets
		/// </summary>
		TableValuedFunctionResultsetsRoot,

		/// <summary>
		/// ON UPDATE action in foreign key.
		/// </summary>
		ForeignKeyUpdateRuleAction,

		/// <summary>
		/// ON DELETE action in foreign key
		/// </summary>
		ForeignKeyDeleteRuleAction,
	}
}
