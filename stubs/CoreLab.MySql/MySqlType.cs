// Stand-in for CoreLab.MySql's MySqlType (the CoreLab MySql client isn't available): the types of MySql parameters which the MySql query
// engine (020) uses. Each member has the value of its MySqlConnector.MySqlDbType, to which MySqlParameter hands it on.
using MySqlConnector;

namespace CoreLab.MySql
{
	/// <summary>
	/// The MySql types of parameters.
	/// </summary>
	public enum MySqlType
	{
		/// <summary>VARCHAR</summary>
		VarChar = (int)MySqlDbType.VarChar,
		/// <summary>TINYINT UNSIGNED</summary>
		UByte = (int)MySqlDbType.UByte,
		/// <summary>SMALLINT</summary>
		Int16 = (int)MySqlDbType.Int16,
		/// <summary>INT</summary>
		Int32 = (int)MySqlDbType.Int32,
		/// <summary>BIGINT</summary>
		Int64 = (int)MySqlDbType.Int64,
		/// <summary>FLOAT</summary>
		Float = (int)MySqlDbType.Float,
		/// <summary>DOUBLE</summary>
		Double = (int)MySqlDbType.Double,
		/// <summary>DECIMAL</summary>
		Decimal = (int)MySqlDbType.Decimal,
		/// <summary>DATETIME</summary>
		DateTime = (int)MySqlDbType.DateTime,
		/// <summary>BLOB</summary>
		Blob = (int)MySqlDbType.Blob
	}
}
