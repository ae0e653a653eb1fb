using System;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// The type of a relational model element which can be the target of a mapping.
	/// </summary>
	public enum ProjectElementMapTargetElementType
	{
		/// <summary>
		/// A table
		/// </summary>
		Table,
		/// <summary>
		/// A view
		/// </summary>
		View,
		/// <summary>
		/// A stored procedure
		/// </summary>
		StoredProcedure,
		/// <summary>
		/// A resultset of a stored procedure
		/// </summary>
		StoredProcedureResultset,
		/// <summary>
		/// A table valued function
		/// </summary>
		TableValuedFunction,
		/// <summary>
		/// The resultset of a table valued function
		/// </summary>
		TableValuedFunctionResultset,
		/// <summary>
		/// A view with parameters (a table valued function used as view)
		/// </summary>
		ViewParameterized,
		/// <summary>
		/// A user defined view
		/// </summary>
		Udv,
		/// <summary>
		/// A sequence
		/// </summary>
		Sequence,
		/// <summary>
		/// A target which isn't a database object, e.g. a class
		/// </summary>
		NonMappedType,
		/// <summary>
		/// A scalar function
		/// </summary>
		FunctionScalar
	}


	/// <summary>
	/// The types of relational model elements, used to filter elements, e.g. the new elements for a DDL SQL script.
	/// </summary>
	[Flags]
	public enum DBElementType
	{
		/// <summary>
		/// Catalog
		/// </summary>
		DBCatalog = 1,
		/// <summary>
		/// Schema
		/// </summary>
		Schema = 2,
		/// <summary>
		/// Table
		/// </summary>
		Table = 4,
		/// <summary>
		/// View
		/// </summary>
		View = 8,
		/// <summary>
		/// Stored procedure
		/// </summary>
		StoredProcedure = 16,
		/// <summary>
		/// Table valued function
		/// </summary>
		TableValuedFunction = 32,
		/// <summary>
		/// Resultset of a stored procedure or table valued function
		/// </summary>
		Resultset = 64,
		/// <summary>
		/// Sequence
		/// </summary>
		Sequence = 128,
		/// <summary>
		/// Field of a table
		/// </summary>
		TableField = 256,
		/// <summary>
		/// Primary key constraint
		/// </summary>
		PrimaryKeyConstraint = 512,
		/// <summary>
		/// Foreign key constraint
		/// </summary>
		ForeignKeyConstraint = 1024,
		/// <summary>
		/// Unique constraint
		/// </summary>
		UniqueConstraint = 2048,
		/// <summary>
		/// All element types
		/// </summary>
		AllSupported = DBCatalog | Schema | Table | View | StoredProcedure | TableValuedFunction | Resultset | Sequence | TableField | PrimaryKeyConstraint |
					   ForeignKeyConstraint | UniqueConstraint
	}


	/// <summary>
	/// The functionality aspects a database supports, reported by its driver in DBDriverBase.RdbmsFunctionalityAspects.
	/// </summary>
	public enum RdbmsFunctionalityAspect
	{
		/// <summary>
		/// The database has schemas
		/// </summary>
		SupportsSchemas,
		/// <summary>
		/// The database has more than one catalog
		/// </summary>
		SupportsMultipleCatalogs,
		/// <summary>
		/// The database has sequences
		/// </summary>
		SupportsSequences,
		/// <summary>
		/// A sequence can be the default value of a field
		/// </summary>
		SupportsSequenceAsDefault,
		/// <summary>
		/// Foreign key constraints can have a delete rule action
		/// </summary>
		SetsDataAccessRulesForDeleteOnCreatedNewFks,
		/// <summary>
		/// Foreign key constraints can have an update rule action
		/// </summary>
		SetsDataAccessRulesForUpdateOnCreatedNewFks,
		/// <summary>
		/// View definitions can contain inner joins
		/// </summary>
		SupportsInnerJoinsInViewDefinitions,
		/// <summary>
		/// Tables can alternatively be mapped to per-entity views
		/// </summary>
		AllowsAlternativeTableMappingToPerEntityViews,
		/// <summary>
		/// Foreign key constraints read from the database have an update rule action
		/// </summary>
		ReferentialActionOnUpdateExists,
		/// <summary>
		/// Foreign key constraints read from the database have a delete rule action
		/// </summary>
		ReferentialActionOnDeleteExists,
		/// <summary>
		/// Foreign key constraints of the database restrict updates of the referenced fields: their update rule action is used
		/// </summary>
		UpdateRestrictingForeignKeys,
		/// <summary>
		/// Foreign key constraints of the database restrict deletes of the referenced rows: their delete rule action is used
		/// </summary>
		DeleteRestrictingForeignKeys,
		/// <summary>
		/// The database has stored procedures
		/// </summary>
		StoredProcedureSupport,
		/// <summary>
		/// The database supports transactions
		/// </summary>
		TransactionsManagement,
		/// <summary>
		/// The database executes batches of update statements (Oracle)
		/// </summary>
		BatchUpdatesOracleOnly,
		/// <summary>
		/// The fields of a query's resultset can be retrieved by evaluating the query (SQL Server)
		/// </summary>
		RetrieveFieldInfoFromEvaluatedQuerySQLServerOnly
	}


	/// <summary>
	/// The elements of the connection information of a database.
	/// </summary>
	public enum ConnectionElement
	{
		/// <summary>
		/// The catalog to connect to initially.
		/// </summary>
		InitialCatalog,
		/// <summary>
		/// The name of the catalog the meta-data was retrieved from.
		/// </summary>
		OriginalCatalog,
		/// <summary>
		/// The name of the schema. Not stored in a project.
		/// </summary>
		SchemaName,
		/// <summary>
		/// The user name to connect with.
		/// </summary>
		UserName,
		/// <summary>
		/// The password to connect with.
		/// </summary>
		Password,
		/// <summary>
		/// The server (data source) to connect to.
		/// </summary>
		ServerName,
		/// <summary>
		/// If present, the operating system's authentication is used to connect instead of the user name and password.
		/// </summary>
		WindowsSecurity
	}


	/// <summary>
	/// The type of the relationship a foreign key constraint defines, seen from the foreign key side.
	/// </summary>
	public enum DBRelationshipType
	{
		/// <summary>
		/// m:1: many rows of the fk side refer to one row of the pk side
		/// </summary>
		ManyToOne,
		/// <summary>
		/// 1:1: the foreign key fields are unique in the fk side
		/// </summary>
		OneToOne,
		/// <summary>
		/// m:n: the fk side is an intermediate table between two tables
		/// </summary>
		ManyToMany
	}


	/// <summary>
	/// Change types of a catalog
	/// </summary>
	public enum DBCatalogChangeType
	{
		/// <summary>The name changed</summary>
		Name,
		/// <summary>The sync source changed</summary>
		SyncSourceChanged,
		/// <summary>The catalog was refreshed from the database</summary>
		DatabaseRefreshed,
		/// <summary>The marked for deletion flag changed</summary>
		MarkedForDeletion
	}


	/// <summary>
	/// Change types of a schema
	/// </summary>
	public enum DBSchemaChangeType
	{
		/// <summary>The name changed</summary>
		Name,
		/// <summary>The sync source changed</summary>
		SyncSourceChanged,
		/// <summary>The marked for deletion flag changed</summary>
		MarkedForDeletion
	}


	/// <summary>
	/// Change types of a table
	/// </summary>
	public enum DBTableChangeType
	{
		/// <summary>The name changed</summary>
		Name,
		/// <summary>The primary key constraint changed (fields or name)</summary>
		PrimaryKeyConstraint,
		/// <summary>A foreign key constraint was added, removed or changed</summary>
		ForeignKeyConstraint,
		/// <summary>A unique constraint was added, removed or changed</summary>
		UniqueConstraint,
		/// <summary>The marked for deletion flag changed</summary>
		MarkedForDeletion
	}


	/// <summary>
	/// Change types of a table field
	/// </summary>
	public enum DBTableFieldChangeType
	{
		/// <summary>The name changed</summary>
		Name,
		/// <summary>The type definition (type, length, precision, scale) changed</summary>
		TypeDefinition,
		/// <summary>The nullability changed</summary>
		IsNullable,
		/// <summary>The identity flag changed</summary>
		IsIdentity,
		/// <summary>The default value or default sequence changed</summary>
		DefaultValue,
		/// <summary>The marked for deletion flag changed</summary>
		MarkedForDeletion
	}


	/// <summary>
	/// Change types of the other relational model elements (views, procedures, functions, sequences, constraints)
	/// </summary>
	public enum DBElementChangeType
	{
		/// <summary>The name changed</summary>
		Name,
		/// <summary>A property other than the name changed</summary>
		Definition
	}
}
