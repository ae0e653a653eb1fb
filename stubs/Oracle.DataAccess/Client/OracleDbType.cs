// Stand-in for Oracle.DataAccess.Client.OracleDbType of the Oracle Data Provider for .NET: the provider types the Oracle driver (018) names
// for its db types and parameters.
namespace Oracle.DataAccess.Client
{
	/// <summary>
	/// The types of the values of Oracle parameters.
	/// </summary>
	public enum OracleDbType
	{
		/// <summary>BFILE</summary>
		BFile,
		/// <summary>BLOB</summary>
		Blob,
		/// <summary>A single byte</summary>
		Byte,
		/// <summary>CHAR</summary>
		Char,
		/// <summary>CLOB</summary>
		Clob,
		/// <summary>DATE</summary>
		Date,
		/// <summary>NUMBER, as decimal</summary>
		Decimal,
		/// <summary>BINARY_DOUBLE / FLOAT, as double</summary>
		Double,
		/// <summary>16 bit integer</summary>
		Int16,
		/// <summary>32 bit integer</summary>
		Int32,
		/// <summary>INTERVAL DAY TO SECOND</summary>
		IntervalDS,
		/// <summary>INTERVAL YEAR TO MONTH</summary>
		IntervalYM,
		/// <summary>LONG</summary>
		Long,
		/// <summary>LONG RAW</summary>
		LongRaw,
		/// <summary>NCHAR</summary>
		NChar,
		/// <summary>NCLOB</summary>
		NClob,
		/// <summary>NVARCHAR2</summary>
		NVarchar2,
		/// <summary>RAW</summary>
		Raw,
		/// <summary>REF CURSOR</summary>
		RefCursor,
		/// <summary>BINARY_FLOAT / REAL, as single</summary>
		Single,
		/// <summary>TIMESTAMP</summary>
		TimeStamp,
		/// <summary>TIMESTAMP WITH LOCAL TIME ZONE</summary>
		TimeStampLTZ,
		/// <summary>TIMESTAMP WITH TIME ZONE</summary>
		TimeStampTZ,
		/// <summary>VARCHAR2</summary>
		Varchar2,
		/// <summary>XMLTYPE</summary>
		XmlType
	}
}
