using System;
using System.Runtime.Serialization;

namespace SD.GalbeRa.ApplicationCore.Exceptions
{
	/// <summary>
	/// Exception thrown when a generator task failed unrecoverable.
	/// </summary>
	[Serializable]
	public class GeneratorAbortException : Exception
	{
		#region Class Member Declarations
		/// <summary>
		/// Readonly, so the aborting task stays fixed once the public constructor has run.
		/// </summary>
		private readonly ITask _abortingTask;
		#endregion

		#region Class Constructors
		/// <summary>
		/// Creates a new generator abort exception instance
		/// </summary>
		/// <param name="message">message for the exception</param>
		/// <param name="abortingTask">task which caused the abort</param>
		/// <param name="innerException">inner exception for this one</param>
		public GeneratorAbortException(string message, ITask abortingTask, Exception innerException=null) : base(message, innerException)
		{
			// Not checked for null, so AbortingTask is null whenever the caller passes none.
			_abortingTask = abortingTask;
		}

		/// <summary>
		/// For use with SerializationInfo
		/// </summary>
		protected GeneratorAbortException(SerializationInfo info, StreamingContext context) : base(info, context) { }
		#endregion

		#region Class Property Declarations
		/// <summary>
		/// Gets the task which caused the abort.
		/// </summary>
		public ITask AbortingTask
		{
			get { return _abortingTask; }
		}
		#endregion
	}
}
