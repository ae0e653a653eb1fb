using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// The results of the execution of SQL queries by DBDriverBase.ExecuteSqlString: per query its result, and the exception which stopped
	/// the execution, if any.
	/// </summary>
	public class SqlExecutionResult
	{
		/// <summary>
		/// CTor
		/// </summary>
		public SqlExecutionResult()
		{
			this.QueryResults = new List<SqlQueryExecutionResult>();
			this.FlattenedResultsetTables = new Dictionary<string, DataTable>();
			this.FlattenedSchemaTables = new Dictionary<string, DataTable>();
		}


		/// <summary>
		/// Collects the resultset tables and schema tables of all query results in FlattenedResultsetTables and FlattenedSchemaTables, 
		/// under a unique name per table: 'Query n - Resultset m' and 'Query n - Schema m'.
		/// </summary>
		public void FlattenResults()
		{
			this.FlattenedResultsetTables.Clear();
			this.FlattenedSchemaTables.Clear();
			for(int queryIndex = 0; queryIndex < this.QueryResults.Count; queryIndex++)
			{
				var result = this.QueryResults[queryIndex];
				for(int tableIndex = 0; tableIndex < result.ResultsetTables.Count; tableIndex++)
				{
					this.FlattenedResultsetTables[string.Format("Query {0} - Resultset {1}", queryIndex + 1, tableIndex + 1)] = result.ResultsetTables[tableIndex];
				}
				for(int tableIndex = 0; tableIndex < result.SchemaTables.Count; tableIndex++)
				{
					this.FlattenedSchemaTables[string.Format("Query {0} - Schema {1}", queryIndex + 1, tableIndex + 1)] = result.SchemaTables[tableIndex];
				}
			}
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the results per query, in the order of execution.
		/// </summary>
		public List<SqlQueryExecutionResult> QueryResults { get; private set; }

		/// <summary>
		/// Gets or sets the exception which stopped the execution (e.g. the connection couldn't be opened), or null.
		/// </summary>
		public Exception ExceptionCaughtDuringExecution { get; set; }

		/// <summary>
		/// Gets the resultset tables of all queries, per name. Filled by FlattenResults.
		/// </summary>
		public Dictionary<string, DataTable> FlattenedResultsetTables { get; private set; }

		/// <summary>
		/// Gets the schema tables (the column descriptions of the resultsets) of all queries, per name. Filled by FlattenResults.
		/// </summary>
		public Dictionary<string, DataTable> FlattenedSchemaTables { get; private set; }
		#endregion
	}


	/// <summary>
	/// The result of the execution of one SQL query.
	/// </summary>
	public class SqlQueryExecutionResult
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="query">The query executed.</param>
		public SqlQueryExecutionResult(string query)
		{
			this.Query = query;
			this.Message = string.Empty;
			this.ResultsetTables = new List<DataTable>();
			this.SchemaTables = new List<DataTable>();
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the query executed.
		/// </summary>
		public string Query { get; private set; }

		/// <summary>
		/// Gets or sets the message about the execution, e.g. the number of rows affected.
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// Gets or sets the exception thrown by the query, or null.
		/// </summary>
		public Exception ExceptionCaughtDuringExecution { get; set; }

		/// <summary>
		/// Gets the resultsets returned by the query.
		/// </summary>
		public List<DataTable> ResultsetTables { get; private set; }

		/// <summary>
		/// Gets the schema tables of the resultsets returned by the query.
		/// </summary>
		public List<DataTable> SchemaTables { get; private set; }
		#endregion
	}
}
