// Stand-in for Oracle.DataAccess.Client.OracleConnection of the Oracle Data Provider for .NET: a connection to a PostgreSQL database through
// Npgsql, opened with a connection string in Oracle's form (data source=host[:port]/database; user id; password). 'user id=/' asks for the
// operating system's authentication: no user name and password are sent, so Npgsql's defaults (PGUSER, the user of the process) apply.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Oracle.DataAccess.Client
{
	/// <summary>
	/// A connection to the database.
	/// </summary>
	public sealed class OracleConnection : DbConnection
	{
		#region Class Member Declarations
		private string _connectionString;
		private readonly NpgsqlConnection _connection;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public OracleConnection() : this(string.Empty)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="connectionString">The connection string, in Oracle's form.</param>
		public OracleConnection(string connectionString)
		{
			_connection = new NpgsqlConnection();
			this.ConnectionString = connectionString;
		}


		/// <summary>
		/// Opens the connection.
		/// </summary>
		public override void Open()
		{
			try
			{
				_connection.Open();
			}
			catch(NpgsqlException ex)
			{
				throw new OracleException(ex);
			}
		}


		/// <summary>
		/// Closes the connection.
		/// </summary>
		public override void Close()
		{
			_connection.Close();
		}


		/// <summary>
		/// Makes the database specified the database of this connection.
		/// </summary>
		public override void ChangeDatabase(string databaseName)
		{
			_connection.ChangeDatabase(databaseName);
		}


		/// <summary>
		/// Translates a connection string in Oracle's form into the form of Npgsql.
		/// </summary>
		/// <param name="connectionString">The connection string in Oracle's form.</param>
		/// <returns>the connection string for Npgsql</returns>
		private static string TranslateConnectionString(string connectionString)
		{
			var oracleForm = new DbConnectionStringBuilder { ConnectionString = connectionString ?? string.Empty };
			var toReturn = new NpgsqlConnectionStringBuilder();
			object value;
			if(oracleForm.TryGetValue("data source", out value))
			{
				// host[:port][/database]
				var dataSource = value.ToString().Trim();
				int slashIndex = dataSource.IndexOf('/');
				if(slashIndex >= 0)
				{
					toReturn.Database = dataSource.Substring(slashIndex + 1);
					dataSource = dataSource.Substring(0, slashIndex);
				}
				int colonIndex = dataSource.LastIndexOf(':');
				if(colonIndex >= 0)
				{
					toReturn.Port = int.Parse(dataSource.Substring(colonIndex + 1));
					dataSource = dataSource.Substring(0, colonIndex);
				}
				toReturn.Host = dataSource;
			}
			if(oracleForm.TryGetValue("user id", out value) && (value.ToString() != "/"))
			{
				toReturn.Username = value.ToString();
				if(oracleForm.TryGetValue("password", out value))
				{
					toReturn.Password = value.ToString();
				}
			}
			if(oracleForm.TryGetValue("persist security info", out value))
			{
				toReturn.PersistSecurityInfo = Convert.ToBoolean(value);
			}
			return toReturn.ConnectionString;
		}


		/// <summary>
		/// Starts a transaction.
		/// </summary>
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return _connection.BeginTransaction(isolationLevel);
		}


		/// <summary>
		/// Creates a command on this connection.
		/// </summary>
		protected override DbCommand CreateDbCommand()
		{
			return new OracleCommand(string.Empty, this);
		}


		/// <summary>
		/// Releases the connection.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				_connection.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the connection string, in Oracle's form.
		/// </summary>
		public override string ConnectionString
		{
			get { return _connectionString; }
			set
			{
				_connection.ConnectionString = TranslateConnectionString(value);
				_connectionString = value ?? string.Empty;
			}
		}

		/// <summary>
		/// Gets the name of the database connected to.
		/// </summary>
		public override string Database
		{
			get { return _connection.Database; }
		}

		/// <summary>
		/// Gets the server connected to.
		/// </summary>
		public override string DataSource
		{
			get { return _connection.DataSource; }
		}

		/// <summary>
		/// Gets the version of the server connected to.
		/// </summary>
		public override string ServerVersion
		{
			get { return _connection.ServerVersion; }
		}

		/// <summary>
		/// Gets the state of the connection.
		/// </summary>
		public override ConnectionState State
		{
			get { return _connection.State; }
		}

		/// <summary>
		/// Gets the Npgsql connection the work is handed on to.
		/// </summary>
		internal NpgsqlConnection PostgreSqlConnection
		{
			get { return _connection; }
		}
		#endregion
	}
}
