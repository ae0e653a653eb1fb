using System;
using System.Diagnostics.CodeAnalysis;
using SD.GalbeRa.Core;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.Validation
{
	/// <summary>
	/// Value validator which uses a Func to validate the value. Func has to return true if the valueToValidate is correct, otherwise false. 
	/// The default value (new(), 0, null) is returned as corrected value if the validation failed.
	/// </summary>
	public class FuncBasedValidator<TValue> : IValidator<TValue>
	{
		private readonly Func<TValue, bool> _validationFunc;
		private string _lastValidationError;


		/// <summary>
		/// CTor
		/// </summary>
		public FuncBasedValidator(Func<TValue, bool> validationFunc)
		{
			ArgumentVerifier.CantBeNull(validationFunc, nameof(validationFunc));
			_validationFunc = validationFunc;
			_lastValidationError = string.Empty;
		}


		/// <summary>
		/// Validates the specified value
		/// </summary>
		/// <param name="valueToValidate">Value to validate.</param>
		/// <param name="checkForDuplicates">Flag to indicate if the value should be checked for duplicate names.</param>
		/// <param name="correctValue">The corrected value of valueToValidate.</param>
		/// <returns>True if valueToValidate is valid and otherwise false.</returns>
		[SuppressMessage("Microsoft.Design", "CA1807:AvoidUnnecessaryStringCreation", MessageId = "System.String.Format(System.String,System.Object)")]
		public bool Validate(TValue valueToValidate, bool checkForDuplicates, out TValue correctValue)
		{
			correctValue = valueToValidate;
			// checkForDuplicates is not used; only the func decides validity.
			var toReturn = _validationFunc(valueToValidate);
			if(!toReturn)
			{
				// default.
				correctValue = (TValue)typeof(TValue).GetDefaultValue(true);
			}
			this._lastValidationError = toReturn ? string.Empty : string.Format("The value '{0}' is invalid", valueToValidate);
			return toReturn;
		}


		/// <summary>
		/// Gets the validation error, which might be non empty after call to one or more Validate methods if it returned a false value.
		/// </summary>
		/// <value>The validation error.</value>
		public string ValidationError
		{
			get { return _lastValidationError; }
		}
	}
}
