using System;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.MetaData
{
	/// <summary>
	/// Simple class doing the actual query execution. Meant to be used in separate thread as fire and forget,
	/// the controller passively waits on query execution and sets the result afterwards.
	/// </summary>
	public class QueryExecutionController
	{
		#region Properties
		/// <summary>
		/// Gets or sets the active catalog.
		/// </summary>
		/// <value>The active catalog.</value>
		public string ActiveCatalog
		{
			get; set;
		}


		/// <summary>
		/// Gets or sets the query execution results.
		/// </summary>
		/// <value>The query execution results.</value>
		public SqlExecutionResult ExecutionResults
		{
			get; set;
		}


		/// <summary>
		/// Gets or sets the SQL queries to execute.
		/// </summary>
		/// <value>The queries to execute.</value>
		public string SqlQueriesToExecute
		{
			get; set;
		}


		/// <summary>
		/// Gets or sets a value indicating whether to use a transaction.
		/// </summary>
		/// <value><c>true</c> if  [use transaction]; otherwise, <c>false</c>.</value>
		public bool UseTransaction
		{
			get; set;
		}


		/// <summary>
		/// Gets or sets a value indicating whether this execution is a batchrun, with more than 1 statement
		/// </summary>
		/// <value><c>true</c> if this execution is a batchrun, with more than 1 statement.</value>
		public bool IsBatch { get; set; }


		/// <summary>
		/// Gets or sets the driver to use.
		/// </summary>
		/// <value>The driver to use.</value>
		public DBDriverBase DriverToUse
		{
			get; set;
		}
		
		/// <summary>
		/// Gets or sets the cancellation token which is associated with the query execution.
		/// </summary>
		/// <value>The cancellation token.</value>
		public QueryExecutionCancellationToken CancellationToken
		{
			get; set;
		}


		/// <summary>
		/// Gets or sets the query execution start time.
		/// </summary>
		/// <value>The start time.</value>
		public DateTime StartTime
		{
			get; set;
		}


		/// <summary>
		/// Gets or sets query execution end time.
		/// </summary>
		/// <value>The end time.</value>
		public DateTime EndTime
		{
			get; set;
		}
		#endregion


		/// <summary>
		/// Executes this controller instance. This will blocking execute the query given and will set the
		/// execution results and the start and end times.
		/// </summary>
		public void Execute()
		{
			// Without a driver the method returns at once and leaves ExecutionResults, StartTime
			// and EndTime at their previous values, so a caller cannot tell a skipped run from an
			// earlier one by these properties alone.
			if(DriverToUse == null)
			{
				return;
			}
			// Local wall-clock time; the duration is EndTime minus StartTime, e.g. 10:00:01.200 to
			// 10:00:03.700 gives 2.5 seconds.
			this.StartTime = DateTime.Now;
			// The call blocks until the driver returns; the cancellation token is passed through
			// so the driver can stop early, and whatever it returns is stored as is.
			this.ExecutionResults = DriverToUse.ExecuteSqlString(this.CancellationToken, this.SqlQueriesToExecute, this.ActiveCatalog, this.UseTransaction, this.IsBatch);
			// EndTime is set only when the driver call returns; if it throws, EndTime keeps its
			// previous value while StartTime has already been updated.
			this.EndTime = DateTime.Now;
		}
	}
}
