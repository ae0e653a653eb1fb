using System;

namespace BRINENOR.GalbeRa.ApplicationCore.Exceptions
{
	/// <summary>
	/// Thrown when using a deprecated method
	/// </summary>
	public class DeprecatedStatementException : Exception
	{
		/// <summary>
		/// Initializes a new instance of Exception with a specified error message.
		/// </summary>
		/// <param name="message">it's a message</param>
		public DeprecatedStatementException(string message) : base(message) { }
	}
}
