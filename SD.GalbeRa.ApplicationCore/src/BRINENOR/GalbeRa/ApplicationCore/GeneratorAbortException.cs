using System;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Exception thrown by Task instances to abort the generator process.
	/// </summary>
	public class GeneratorAbortException : System.ApplicationException
	{
		#region Class Member Declarations
		private ITask _abortingTask;
		#endregion
		
		/// <summary>CTor</summary>
		public GeneratorAbortException(string message, ITask abortingTask) : base (message)
		{
			// The aborting task may be null; nothing here checks it.
			_abortingTask = abortingTask;
		}


		/// <summary>
		/// returns the aborting task field value
		/// </summary>
		public ITask AbortingTask
		{
			get {return _abortingTask;}
		}
	}
}
