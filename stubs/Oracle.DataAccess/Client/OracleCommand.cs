// Stand-in for Oracle.DataAccess.Client.OracleCommand of the Oracle Data Provider for .NET: a command executed on PostgreSQL through
// Npgsql. The SQL is the Oracle SQL of the caller, with its :name bind variables; what PostgreSQL 15 refuses of it is bridged here: a
// derived table without an alias gets one. Errors of the server come back as OracleException.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Npgsql;

namespace Oracle.DataAccess.Client
{
	/// <summary>
	/// A SQL statement to execute on the database.
	/// </summary>
	public sealed class OracleCommand : DbCommand
	{
		#region Class Member Declarations
		private readonly NpgsqlCommand _command;
		private OracleConnection _connection;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="commandText">The SQL to execute.</param>
		public OracleCommand(string commandText) : this(commandText, null)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="commandText">The SQL to execute.</param>
		/// <param name="connection">The connection to execute it on.</param>
		public OracleCommand(string commandText, OracleConnection connection)
		{
			_command = new NpgsqlCommand();
			this.Parameters = new OracleParameterCollection();
			this.CommandText = commandText;
			this.Connection = connection;
			this.CommandType = CommandType.Text;
		}


		/// <summary>
		/// Executes the command and returns the reader over its resultset.
		/// </summary>
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return this.Execute(() => _command.ExecuteReader(behavior));
		}


		/// <summary>
		/// Executes the command and returns the number of rows affected.
		/// </summary>
		public override int ExecuteNonQuery()
		{
			return this.Execute(() => _command.ExecuteNonQuery());
		}


		/// <summary>
		/// Executes the command and returns the first column of the first row of its resultset.
		/// </summary>
		public override object ExecuteScalar()
		{
			return this.Execute(() => _command.ExecuteScalar());
		}


		/// <summary>
		/// Cancels the execution of the command.
		/// </summary>
		public override void Cancel()
		{
			_command.Cancel();
		}


		/// <summary>
		/// Prepares the command on the server.
		/// </summary>
		public override void Prepare()
		{
			this.Execute(() => { _command.Prepare(); return 0; });
		}


		/// <summary>
		/// Creates a parameter for this command.
		/// </summary>
		protected override DbParameter CreateDbParameter()
		{
			return new OracleParameter();
		}


		/// <summary>
		/// Hands the SQL, the parameters and the settings of this command on to the Npgsql command and runs the execution specified with it.
		/// Errors of the server are thrown as OracleException.
		/// </summary>
		private T Execute<T>(Func<T> execution)
		{
			_command.Connection = (_connection == null) ? null : _connection.PostgreSqlConnection;
			_command.CommandText = AddAliasesToDerivedTables(this.CommandText);
			_command.CommandTimeout = this.CommandTimeout;
			_command.Parameters.Clear();
			foreach(OracleParameter parameter in this.Parameters)
			{
				_command.Parameters.Add(new NpgsqlParameter(parameter.ParameterName, parameter.Value ?? DBNull.Value) { Direction = parameter.Direction });
			}
			try
			{
				return execution();
			}
			catch(NpgsqlException ex)
			{
				throw new OracleException(ex);
			}
		}


		/// <summary>
		/// Gives each derived table in the SQL specified without an alias an alias: Oracle allows 'SELECT * FROM (SELECT ...) ORDER BY ...',
		/// PostgreSQL 15 requires 'FROM (SELECT ...) alias'. Text in quotes is skipped.
		/// </summary>
		/// <param name="sql">The SQL.</param>
		/// <returns>the SQL with an alias after every derived table which had none</returns>
		internal static string AddAliasesToDerivedTables(string sql)
		{
			if(string.IsNullOrEmpty(sql))
			{
				return sql ?? string.Empty;
			}
			var closingParenthesesOfDerivedTables = new List<int>();
			var openParentheses = new Stack<Tuple<int, bool>>();
			for(int i = 0; i < sql.Length; i++)
			{
				char current = sql[i];
				if((current == '\'') || (current == '"'))
				{
					int closing = sql.IndexOf(current, i + 1);
					i = (closing < 0) ? sql.Length : closing;
					continue;
				}
				if(current == '(')
				{
					// a derived table: '(' after FROM, followed by SELECT.
					bool followsFrom = sql.Substring(0, i).TrimEnd().EndsWith("FROM", StringComparison.OrdinalIgnoreCase);
					bool holdsSelect = sql.Substring(i + 1).TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase);
					openParentheses.Push(Tuple.Create(i, followsFrom && holdsSelect));
				}
				else if((current == ')') && (openParentheses.Count > 0) && openParentheses.Pop().Item2)
				{
					string rest = sql.Substring(i + 1).TrimStart();
					string nextWord = rest.Split(new[] { ' ', '\t', '\r', '\n', ')', ';', ',' }, 2)[0].ToUpperInvariant();
					if((nextWord.Length == 0) || (Array.IndexOf(new[] { "ORDER", "WHERE", "GROUP", "UNION", "HAVING", "MINUS", "INTERSECT", "CONNECT", "START" }, nextWord) >= 0))
					{
						closingParenthesesOfDerivedTables.Add(i);
					}
				}
			}
			var toReturn = new StringBuilder(sql);
			// inserted from the end, so an inserted alias doesn't move the positions still to insert at.
			for(int j = closingParenthesesOfDerivedTables.Count - 1; j >= 0; j--)
			{
				toReturn.Insert(closingParenthesesOfDerivedTables[j] + 1, " AS derived_table_" + (j + 1));
			}
			return toReturn.ToString();
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the SQL to execute.
		/// </summary>
		public override string CommandText { get; set; }

		/// <summary>
		/// Gets or sets the time in seconds the execution may take.
		/// </summary>
		public override int CommandTimeout { get; set; }

		/// <summary>
		/// Gets or sets the type of the command. Only Text is handed on.
		/// </summary>
		public override CommandType CommandType { get; set; }

		/// <summary>
		/// Gets or sets the connection to execute the command on.
		/// </summary>
		public new OracleConnection Connection
		{
			get { return _connection; }
			set { _connection = value; }
		}

		/// <summary>
		/// Gets the parameters of the command.
		/// </summary>
		public new OracleParameterCollection Parameters { get; private set; }

		/// <summary>
		/// Gets or sets how the results are applied to a row.
		/// </summary>
		public override UpdateRowSource UpdatedRowSource { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the command is visible in a designer.
		/// </summary>
		public override bool DesignTimeVisible { get; set; }

		/// <summary>
		/// Gets or sets the connection to execute the command on.
		/// </summary>
		protected override DbConnection DbConnection
		{
			get { return _connection; }
			set { _connection = (OracleConnection)value; }
		}

		/// <summary>
		/// Gets the parameters of the command.
		/// </summary>
		protected override DbParameterCollection DbParameterCollection
		{
			get { return this.Parameters; }
		}

		/// <summary>
		/// Gets or sets the transaction the command is executed in: a transaction of the Npgsql connection.
		/// </summary>
		protected override DbTransaction DbTransaction
		{
			get { return _command.Transaction; }
			set { _command.Transaction = (NpgsqlTransaction)value; }
		}
		#endregion
	}
}
