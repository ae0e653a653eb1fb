using System;
using System.ComponentModel;

namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// Where and how a field is stored: the table or view and the column the field is mapped onto.
	/// </summary>
	public interface IFieldPersistenceInfo
	{
		/// <summary>
		/// Gets the name of the table or view which holds the column.
		/// </summary>
		string SourceObjectName { get; }
		/// <summary>
		/// Gets the name of the column.
		/// </summary>
		string SourceColumnName { get; }
		/// <summary>
		/// Gets the db type of the column, as the value of the database specific type enum of the ADO.NET provider.
		/// </summary>
		int SourceColumnDbType { get; }
		/// <summary>
		/// Gets the maximum length of the column's values.
		/// </summary>
		int SourceColumnMaxLength { get; }
		/// <summary>
		/// Gets a value indicating whether the column can hold NULL.
		/// </summary>
		bool SourceColumnIsNullable { get; }
		/// <summary>
		/// Gets the precision of the column.
		/// </summary>
		byte SourceColumnPrecision { get; }
		/// <summary>
		/// Gets the scale of the column.
		/// </summary>
		byte SourceColumnScale { get; }
		/// <summary>
		/// Gets the .NET type of the column's values.
		/// </summary>
		Type ActualDotNetType { get; }
		/// <summary>
		/// Gets the type converter which converts the field's values to the column's .NET type, or null if the field's values have that type.
		/// </summary>
		TypeConverter TypeConverterToUse { get; }
	}
}
