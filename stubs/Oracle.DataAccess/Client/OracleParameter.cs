// Stand-in for Oracle.DataAccess.Client.OracleParameter and OracleParameterCollection of the Oracle Data Provider for .NET: the parameters of
// a command, bound by name to the command's :name bind variables and handed on to Npgsql when the command is executed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Oracle.DataAccess.Client
{
	/// <summary>
	/// A parameter of a command.
	/// </summary>
	public sealed class OracleParameter : DbParameter
	{
		/// <summary>
		/// CTor
		/// </summary>
		public OracleParameter()
		{
			this.ParameterName = string.Empty;
			this.SourceColumn = string.Empty;
			this.Direction = ParameterDirection.Input;
			this.SourceVersion = DataRowVersion.Current;
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="parameterName">The name of the parameter, without ':'.</param>
		/// <param name="oracleDbType">The type of the value.</param>
		/// <param name="value">The value.</param>
		/// <param name="direction">The direction.</param>
		public OracleParameter(string parameterName, OracleDbType oracleDbType, object value, ParameterDirection direction) : this()
		{
			this.ParameterName = parameterName;
			this.OracleDbType = oracleDbType;
			this.Value = value;
			this.Direction = direction;
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="parameterName">The name of the parameter, without ':'.</param>
		/// <param name="oracleDbType">The type of the value.</param>
		/// <param name="size">The size of the value.</param>
		/// <param name="direction">The direction.</param>
		/// <param name="isNullable">if set to true, the value can be null.</param>
		/// <param name="precision">The precision of the value.</param>
		/// <param name="scale">The scale of the value.</param>
		/// <param name="sourceColumn">The column of a DataTable the value is read from.</param>
		/// <param name="sourceVersion">The version of the row the value is read from.</param>
		/// <param name="value">The value.</param>
		public OracleParameter(string parameterName, OracleDbType oracleDbType, int size, ParameterDirection direction, bool isNullable, byte precision, byte scale,
							   string sourceColumn, DataRowVersion sourceVersion, object value)
			: this(parameterName, oracleDbType, value, direction)
		{
			this.Size = size;
			this.IsNullable = isNullable;
			this.Precision = precision;
			this.Scale = scale;
			this.SourceColumn = sourceColumn;
			this.SourceVersion = sourceVersion;
		}


		/// <summary>
		/// Resets the type of the value.
		/// </summary>
		public override void ResetDbType()
		{
			this.DbType = DbType.String;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the type of the value.
		/// </summary>
		public OracleDbType OracleDbType { get; set; }

		/// <summary>
		/// Gets or sets the ADO.NET type of the value.
		/// </summary>
		public override DbType DbType { get; set; }

		/// <summary>
		/// Gets or sets the direction.
		/// </summary>
		public override ParameterDirection Direction { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the value can be null.
		/// </summary>
		public override bool IsNullable { get; set; }

		/// <summary>
		/// Gets or sets the name of the parameter.
		/// </summary>
		public override string ParameterName { get; set; }

		/// <summary>
		/// Gets or sets the size of the value.
		/// </summary>
		public override int Size { get; set; }

		/// <summary>
		/// Gets or sets the column of a DataTable the value is read from.
		/// </summary>
		public override string SourceColumn { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the source column can be null.
		/// </summary>
		public override bool SourceColumnNullMapping { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public override object Value { get; set; }
		#endregion
	}


	/// <summary>
	/// The parameters of a command.
	/// </summary>
	public sealed class OracleParameterCollection : DbParameterCollection
	{
		private readonly List<OracleParameter> _parameters = new List<OracleParameter>();


		/// <summary>
		/// Adds the parameter specified.
		/// </summary>
		/// <returns>the parameter added</returns>
		public OracleParameter Add(OracleParameter parameter)
		{
			_parameters.Add(parameter);
			return parameter;
		}


		/// <summary>
		/// Adds the parameter specified.
		/// </summary>
		/// <returns>the index of the parameter</returns>
		public override int Add(object value)
		{
			this.Add((OracleParameter)value);
			return _parameters.Count - 1;
		}


		/// <summary>
		/// Adds the parameters specified.
		/// </summary>
		public override void AddRange(Array values)
		{
			foreach(var value in values)
			{
				this.Add(value);
			}
		}


		/// <summary>
		/// Removes all parameters.
		/// </summary>
		public override void Clear()
		{
			_parameters.Clear();
		}


		/// <summary>
		/// Determines whether the parameter specified is in this collection.
		/// </summary>
		public override bool Contains(object value)
		{
			return _parameters.Contains(value as OracleParameter);
		}


		/// <summary>
		/// Determines whether a parameter with the name specified is in this collection.
		/// </summary>
		public override bool Contains(string value)
		{
			return this.IndexOf(value) >= 0;
		}


		/// <summary>
		/// Copies the parameters to the array specified.
		/// </summary>
		public override void CopyTo(Array array, int index)
		{
			((ICollection)_parameters).CopyTo(array, index);
		}


		/// <summary>
		/// Gets the enumerator over the parameters.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			return _parameters.GetEnumerator();
		}


		/// <summary>
		/// Gets the index of the parameter specified.
		/// </summary>
		public override int IndexOf(object value)
		{
			return _parameters.IndexOf(value as OracleParameter);
		}


		/// <summary>
		/// Gets the index of the parameter with the name specified.
		/// </summary>
		public override int IndexOf(string parameterName)
		{
			return _parameters.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
		}


		/// <summary>
		/// Inserts the parameter specified at the index specified.
		/// </summary>
		public override void Insert(int index, object value)
		{
			_parameters.Insert(index, (OracleParameter)value);
		}


		/// <summary>
		/// Removes the parameter specified.
		/// </summary>
		public override void Remove(object value)
		{
			_parameters.Remove(value as OracleParameter);
		}


		/// <summary>
		/// Removes the parameter at the index specified.
		/// </summary>
		public override void RemoveAt(int index)
		{
			_parameters.RemoveAt(index);
		}


		/// <summary>
		/// Removes the parameter with the name specified.
		/// </summary>
		public override void RemoveAt(string parameterName)
		{
			_parameters.RemoveAt(this.IndexOf(parameterName));
		}


		/// <summary>
		/// Gets the parameter at the index specified.
		/// </summary>
		protected override DbParameter GetParameter(int index)
		{
			return _parameters[index];
		}


		/// <summary>
		/// Gets the parameter with the name specified.
		/// </summary>
		protected override DbParameter GetParameter(string parameterName)
		{
			return _parameters[this.IndexOf(parameterName)];
		}


		/// <summary>
		/// Replaces the parameter at the index specified.
		/// </summary>
		protected override void SetParameter(int index, DbParameter value)
		{
			_parameters[index] = (OracleParameter)value;
		}


		/// <summary>
		/// Replaces the parameter with the name specified.
		/// </summary>
		protected override void SetParameter(string parameterName, DbParameter value)
		{
			_parameters[this.IndexOf(parameterName)] = (OracleParameter)value;
		}


		/// <summary>
		/// Gets the number of parameters.
		/// </summary>
		public override int Count
		{
			get { return _parameters.Count; }
		}

		/// <summary>
		/// Gets the object to synchronize access to this collection with.
		/// </summary>
		public override object SyncRoot
		{
			get { return ((ICollection)_parameters).SyncRoot; }
		}
	}
}
