using System;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks;

namespace SD.GalbeRa.ApplicationCore.Exceptions
{
	/// <summary>
	/// Thrown when a TaskGroupFilter violation is detected.
	/// </summary>
	public class TaskGroupFilterException : Exception
	{
		/// <summary>
		/// Initializes a new instance of Exception with a specified error message.
		/// </summary>
		/// <param name="message">it's a message</param>
		/// <param name="violatingElement">The violating element.</param>
		public TaskGroupFilterException(string message, TaskGroupElement violatingElement) : base(message)
		{
			// The violating element is stored as given and may be null. Handlers should check it
			// before use.
			this.ViolatingElement = violatingElement;
		}


		/// <summary>
		/// Gets or sets the violating element.
		/// </summary>
		public TaskGroupElement ViolatingElement { get; set; }
	}
}
