using System;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// Interface for validators of values, e.g. names of elements.
	/// </summary>
	/// <typeparam name="TValue">The type of the value to validate.</typeparam>
	public interface IValidator<TValue>
	{
		/// <summary>
		/// Validates the value specified.
		/// </summary>
		/// <param name="valueToValidate">The value to validate.</param>
		/// <param name="checkForDuplicates">if set to true, the value is also checked for being a duplicate of a value already in use.</param>
		/// <param name="correctValue">The corrected version of the value, or the value itself if no correction was necessary.</param>
		/// <returns>true if the value is valid, false otherwise. ValidationError then contains the reason</returns>
		bool Validate(TValue valueToValidate, bool checkForDuplicates, out TValue correctValue);
		/// <summary>
		/// Gets the error of the last validation, or the empty string if the value was valid.
		/// </summary>
		string ValidationError { get; }
	}
}
