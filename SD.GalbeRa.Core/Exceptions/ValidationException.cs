using System;

namespace SD.GalbeRa.Core.Exceptions
{
	/// <summary>
	/// Exception which is thrown when a value set on a property isn't valid.
	/// </summary>
	public class ValidationException : Exception
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="message">The validation error message.</param>
		/// <param name="propertyName">The name of the property which value didn't validate.</param>
		public ValidationException(string message, string propertyName) : base(message)
		{
			this.PropertyName = propertyName;
		}


		/// <summary>
		/// Gets the name of the property which value didn't validate.
		/// </summary>
		public string PropertyName { get; private set; }
	}
}
