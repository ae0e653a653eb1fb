// Stand-in for CoreLab.MySql's MySqlParameter (the CoreLab MySql client isn't available): the two constructors the MySql query engine (020)
// calls and the members of IDbDataParameter. It wraps a MySqlConnector.MySqlParameter, which is sealed, and hands every member on to it.
using System.Data;
using MySqlConnector;

namespace CoreLab.MySql
{
	/// <summary>
	/// A parameter of a MySql command.
	/// </summary>
	public sealed class MySqlParameter : IDbDataParameter
	{
		private readonly MySqlConnector.MySqlParameter _parameter;

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="type">The MySql type of the parameter.</param>
		public MySqlParameter(string parameterName, MySqlType type)
		{
			_parameter = new MySqlConnector.MySqlParameter(parameterName, (MySqlDbType)type);
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="type">The MySql type of the parameter.</param>
		/// <param name="size">The maximum size of the value.</param>
		/// <param name="direction">The direction.</param>
		/// <param name="isNullable">if set to <c>true</c> the value can be NULL.</param>
		/// <param name="precision">The precision of the value.</param>
		/// <param name="scale">The scale of the value.</param>
		/// <param name="sourceColumn">The source column.</param>
		/// <param name="sourceVersion">The source version.</param>
		/// <param name="value">The value.</param>
		public MySqlParameter(string parameterName, MySqlType type, int size, ParameterDirection direction, bool isNullable, byte precision, byte scale,
			string sourceColumn, DataRowVersion sourceVersion, object value)
		{
			_parameter = new MySqlConnector.MySqlParameter(parameterName, (MySqlDbType)type, size, direction, isNullable, precision, scale, sourceColumn,
				sourceVersion, value);
		}


		/// <summary>Gets or sets the DbType of the parameter.</summary>
		public DbType DbType
		{
			get { return _parameter.DbType; }
			set { _parameter.DbType = value; }
		}

		/// <summary>Gets or sets the direction of the parameter.</summary>
		public ParameterDirection Direction
		{
			get { return _parameter.Direction; }
			set { _parameter.Direction = value; }
		}

		/// <summary>Gets a value indicating whether the parameter accepts NULL.</summary>
		public bool IsNullable
		{
			get { return _parameter.IsNullable; }
		}

		/// <summary>Gets or sets the name of the parameter.</summary>
		public string ParameterName
		{
			get { return _parameter.ParameterName; }
			set { _parameter.ParameterName = value; }
		}

		/// <summary>Gets or sets the source column of the parameter.</summary>
		public string SourceColumn
		{
			get { return _parameter.SourceColumn; }
			set { _parameter.SourceColumn = value; }
		}

		/// <summary>Gets or sets the source version of the parameter.</summary>
		public DataRowVersion SourceVersion
		{
			get { return _parameter.SourceVersion; }
			set { _parameter.SourceVersion = value; }
		}

		/// <summary>Gets or sets the value of the parameter.</summary>
		public object Value
		{
			get { return _parameter.Value; }
			set { _parameter.Value = value; }
		}

		/// <summary>Gets or sets the precision of the value.</summary>
		public byte Precision
		{
			get { return _parameter.Precision; }
			set { _parameter.Precision = value; }
		}

		/// <summary>Gets or sets the scale of the value.</summary>
		public byte Scale
		{
			get { return _parameter.Scale; }
			set { _parameter.Scale = value; }
		}

		/// <summary>Gets or sets the maximum size of the value.</summary>
		public int Size
		{
			get { return _parameter.Size; }
			set { _parameter.Size = value; }
		}
	}
}
