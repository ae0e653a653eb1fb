using System;
using System.Runtime.Serialization;

namespace SD.GalbeRa.ApplicationCore.Exceptions
{
	/// <summary>
	/// Exception thrown when an importer fails and will abort the complete project.
	/// </summary>
	[Serializable]
	public class ImporterAbortException : Exception
	{
		#region Class Constructors
		//Prevent creation of Exceptions without message, we don't want that.
		internal ImporterAbortException() { }
				
		/// <summary>
		/// Creates a new ImporterAbortException instance
		/// </summary>
		/// <param name="message">Message.</param>
		public ImporterAbortException(string message) : base(message) { }

		/// <summary>
		/// Creates a new ImporterAbortException instance
		/// </summary>
		/// <param name="message">Message.</param>
		/// <param name="innerException">Inner exception.</param>
		public ImporterAbortException(string message, Exception innerException) : base(message, innerException){ }
		
		/// <summary>
		/// Ctor for serialization
		/// </summary>
		/// <param name="info">Serialization info</param>
		/// <param name="context">Serialization context</param>
		protected ImporterAbortException(SerializationInfo info, StreamingContext context) : base(info, context) { }
		#endregion
	}
}
