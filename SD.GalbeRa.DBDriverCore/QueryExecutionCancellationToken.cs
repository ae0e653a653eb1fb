using System;
using System.Data.Common;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// Token to cancel the execution of SQL queries by DBDriverBase.ExecuteSqlString: aborting it cancels the command being executed.
	/// </summary>
	public class QueryExecutionCancellationToken
	{
		#region Events
		/// <summary>
		/// Raised when AbortActiveCommand has completed.
		/// </summary>
		public event EventHandler AbortCompleted;
		#endregion

		#region Class Member Declarations
		private readonly object _semaphore = new object();
		private DbCommand _activeCommand;
		#endregion


		/// <summary>
		/// Aborts the command being executed, if any: it's cancelled and no further queries are executed. Raises AbortCompleted.
		/// </summary>
		public void AbortActiveCommand()
		{
			DbCommand toCancel;
			lock(_semaphore)
			{
				this.IsAborted = true;
				toCancel = _activeCommand;
			}
			if(toCancel != null)
			{
				toCancel.Cancel();
			}
			this.AbortCompleted?.Invoke(this, EventArgs.Empty);
		}


		/// <summary>
		/// Sets the command being executed. Null when no command is executed.
		/// </summary>
		internal void SetActiveCommand(DbCommand activeCommand)
		{
			lock(_semaphore)
			{
				_activeCommand = activeCommand;
			}
		}


		/// <summary>
		/// Gets a value indicating whether the execution has been aborted.
		/// </summary>
		internal bool IsAborted { get; private set; }
	}
}
