using System;
using System.Runtime.Serialization;

namespace SD.GalbeRa.ApplicationCore.Exceptions
{
	/// <summary>
	/// Exception which is thrown to signal a type conversion wasn't possible because the appropriate 
	/// type converter is missing.
	/// </summary>
	[Serializable]
	public class TypeConverterMissingException : Exception
	{
		/// <summary>
		/// ctor. Should always be used. Default ctor is forbidden
		/// </summary>
		/// <param name="missingTypeConverterName">Name of the missing type converter.</param>
		/// <param name="message">Message.</param>
		public TypeConverterMissingException(string missingTypeConverterName, string message) : base(message)
		{
			// The name is stored as given with no check, so null or an empty string reaches
			// handlers unchanged.
			this.MissingTypeConverterName = missingTypeConverterName;
		}

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="missingTypeConverterName">Name of the missing type converter.</param>
		/// <param name="message">Message.</param>
		/// <param name="innerException">Inner exception.</param>
		public TypeConverterMissingException(string missingTypeConverterName, string message, Exception innerException) : base(message, innerException)
		{
			// Stores the name the same way as the two-argument constructor; the inner exception
			// only adds the cause.
			this.MissingTypeConverterName = missingTypeConverterName;
		}

		/// <summary>
		/// Ctor for serialization
		/// </summary>
		/// <param name="info">Serialization info</param>
		/// <param name="context">Serialization context</param>
		protected TypeConverterMissingException(SerializationInfo info, StreamingContext context) : base(info, context) 
		{}


		/// <summary>
		/// Gets / sets the name of the missing type converter. 
		/// </summary>
		public string MissingTypeConverterName
		{
			get;
			// The setter is public, so a handler can replace the name after the exception is
			// created.
			set;
		}
	}
}
