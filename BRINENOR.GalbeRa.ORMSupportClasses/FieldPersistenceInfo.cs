using System;
using System.ComponentModel;

namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// Where and how a field is stored: the table or view and the column the field is mapped onto.
	/// </summary>
	public class FieldPersistenceInfo : IFieldPersistenceInfo
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="sourceObjectName">Name of the table or view which holds the column.</param>
		/// <param name="sourceColumnName">Name of the column.</param>
		/// <param name="sourceColumnDbType">The db type of the column, as the value of the provider's database specific type enum.</param>
		/// <param name="sourceColumnMaxLength">The maximum length of the column's values.</param>
		/// <param name="sourceColumnIsNullable">if set to <c>true</c> the column can hold NULL.</param>
		/// <param name="sourceColumnPrecision">The precision of the column.</param>
		/// <param name="sourceColumnScale">The scale of the column.</param>
		/// <param name="actualDotNetType">The .NET type of the column's values.</param>
		/// <param name="typeConverterToUse">The type converter which converts the field's values to actualDotNetType, or null.</param>
		public FieldPersistenceInfo(string sourceObjectName, string sourceColumnName, int sourceColumnDbType, int sourceColumnMaxLength,
			bool sourceColumnIsNullable, byte sourceColumnPrecision, byte sourceColumnScale, Type actualDotNetType, TypeConverter typeConverterToUse)
		{
			this.SourceObjectName = sourceObjectName;
			this.SourceColumnName = sourceColumnName;
			this.SourceColumnDbType = sourceColumnDbType;
			this.SourceColumnMaxLength = sourceColumnMaxLength;
			this.SourceColumnIsNullable = sourceColumnIsNullable;
			this.SourceColumnPrecision = sourceColumnPrecision;
			this.SourceColumnScale = sourceColumnScale;
			this.ActualDotNetType = actualDotNetType;
			this.TypeConverterToUse = typeConverterToUse;
		}

		/// <summary>Gets the name of the table or view which holds the column.</summary>
		public string SourceObjectName { get; private set; }
		/// <summary>Gets the name of the column.</summary>
		public string SourceColumnName { get; private set; }
		/// <summary>Gets the db type of the column, as the value of the provider's database specific type enum.</summary>
		public int SourceColumnDbType { get; private set; }
		/// <summary>Gets the maximum length of the column's values.</summary>
		public int SourceColumnMaxLength { get; private set; }
		/// <summary>Gets a value indicating whether the column can hold NULL.</summary>
		public bool SourceColumnIsNullable { get; private set; }
		/// <summary>Gets the precision of the column.</summary>
		public byte SourceColumnPrecision { get; private set; }
		/// <summary>Gets the scale of the column.</summary>
		public byte SourceColumnScale { get; private set; }
		/// <summary>Gets the .NET type of the column's values.</summary>
		public Type ActualDotNetType { get; private set; }
		/// <summary>Gets the type converter which converts the field's values to the column's .NET type, or null.</summary>
		public TypeConverter TypeConverterToUse { get; private set; }
	}
}
