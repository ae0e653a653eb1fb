using System;
using System.Collections.Generic;
using System.Data;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// Interface for relational model elements which can be the target of a mapping of a project element: tables, views, stored 
	/// procedures, resultsets and table valued functions.
	/// </summary>
	public interface IProjectElementMapTargetElement
	{
		/// <summary>
		/// Finds the field with the name specified, case sensitive.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns>the field or null if not found</returns>
		IProjectElementFieldMapTargetElement FindFieldByName(string fieldName);
		/// <summary>
		/// Finds the field with the name specified.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="caseInsensitive">if set to true, the names are compared case insensitive.</param>
		/// <returns>the field or null if not found</returns>
		IProjectElementFieldMapTargetElement FindFieldByName(string fieldName, bool caseInsensitive);

		/// <summary>
		/// Gets the type of the element.
		/// </summary>
		ProjectElementMapTargetElementType ElementType { get; }
		/// <summary>
		/// Gets the schema containing the element.
		/// </summary>
		DBSchema ContainingSchema { get; }
		/// <summary>
		/// Gets the name of the element.
		/// </summary>
		string Name { get; }
		/// <summary>
		/// Gets the full name of the element: schema.name
		/// </summary>
		string FullName { get; }
		/// <summary>
		/// Gets the full name of the element including the catalog: catalog.schema.name
		/// </summary>
		string FullNameWithCatalog { get; }
		/// <summary>
		/// Gets the full name of the element including the catalog as used in xml: catalog:schema:name
		/// </summary>
		string FullNameForXmlWithCatalog { get; }
		/// <summary>
		/// Gets the fields of the element (for a stored procedure or table valued function: its parameters).
		/// </summary>
		IReadOnlyList<IProjectElementFieldMapTargetElement> Fields { get; }
		/// <summary>
		/// Gets the fields which form the primary key of the element. Empty for elements without a primary key.
		/// </summary>
		IReadOnlyList<IProjectElementFieldMapTargetElement> PrimaryKeyFields { get; }
		/// <summary>
		/// Gets the unique constraints of the element. Empty for elements without unique constraints.
		/// </summary>
		IReadOnlyList<DBUniqueConstraint> UniqueConstraints { get; }
		/// <summary>
		/// Gets the custom properties of the element.
		/// </summary>
		Dictionary<string, string> CustomProperties { get; }
		/// <summary>
		/// Gets the ID of the driver of the database the element is in.
		/// </summary>
		string DriverID { get; }
		/// <summary>
		/// Gets a value indicating whether the element is marked for deletion.
		/// </summary>
		bool MarkedForDeletion { get; }
	}


	/// <summary>
	/// Interface for relational model elements which can be the target of a mapping of a field of a project element: table fields, view
	/// fields, resultset fields and parameters.
	/// </summary>
	public interface IProjectElementFieldMapTargetElement
	{
		/// <summary>
		/// Gets the name of the field.
		/// </summary>
		string FieldName { get; }
		/// <summary>
		/// Gets the full name of the field: full name of its parent.fieldname
		/// </summary>
		string FullName { get; }
		/// <summary>
		/// Gets the element the field is in.
		/// </summary>
		IProjectElementMapTargetElement Parent { get; }
		/// <summary>
		/// Gets the type definition of the field.
		/// </summary>
		DBTypeDefinition TypeDefinition { get; }
		/// <summary>
		/// Gets the db type of the field as string.
		/// </summary>
		string DbTypeAsString { get; }
		/// <summary>
		/// Gets the .NET type of the field as string.
		/// </summary>
		string NETTypeAsString { get; }
		/// <summary>
		/// Gets the length of the field.
		/// </summary>
		int Length { get; }
		/// <summary>
		/// Gets the precision of the field.
		/// </summary>
		int Precision { get; }
		/// <summary>
		/// Gets the scale of the field.
		/// </summary>
		int Scale { get; }
		/// <summary>
		/// Gets a value indicating whether the field is nullable.
		/// </summary>
		bool IsNullable { get; }
		/// <summary>
		/// Gets a value indicating whether the field is an identity field.
		/// </summary>
		bool IsIdentity { get; }
		/// <summary>
		/// Gets a value indicating whether the field is part of the primary key.
		/// </summary>
		bool IsPrimaryKey { get; }
		/// <summary>
		/// Gets a value indicating whether the field is part of a foreign key.
		/// </summary>
		bool IsForeignKey { get; }
		/// <summary>
		/// Gets a value indicating whether the field is a computed field.
		/// </summary>
		bool IsComputed { get; }
		/// <summary>
		/// Gets the position of the field in its parent, 1 based.
		/// </summary>
		int OrdinalPosition { get; }
		/// <summary>
		/// Gets the sequence which is the default value of the field, if any.
		/// </summary>
		DBSequence DefaultSequence { get; }
		/// <summary>
		/// Gets the direction of the field: Input for fields, the parameter direction for parameters.
		/// </summary>
		ParameterDirection Direction { get; }
		/// <summary>
		/// Gets the custom properties of the field.
		/// </summary>
		Dictionary<string, string> CustomProperties { get; }
		/// <summary>
		/// Gets a value indicating whether the field is marked for deletion.
		/// </summary>
		bool MarkedForDeletion { get; }
	}


	/// <summary>
	/// Interface for relational model elements which can be renamed; a rename of an element which exists in the database has to be 
	/// exported as DDL SQL.
	/// </summary>
	public interface IDBRenameableElement
	{
		/// <summary>
		/// Gets the name of the element in the database, before it was renamed. Empty if it wasn't renamed.
		/// </summary>
		string OriginalName { get; }
		/// <summary>
		/// Gets a value indicating whether the element was renamed since it was last synced with the database.
		/// </summary>
		bool IsRenamed { get; }
	}
}
