using System;
using System.Linq;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.ApplicationCore.MetaData.Validation
{
	/// <summary>
	/// Validator for names of meta data elements. It's constructed with several options, like enable testing for non-clsCompliant strings, and allow empty strings.
	/// Also, all invalid characters are not allowed. Uniqueness checks can't be performed by this validator as it's generic, designed to work with any meta data element.
	/// </summary>
	public class MetaDataNameValidator : IValidator<string>
	{
		
		#region Class Member Declarations
		private readonly DatabaseMetaData _metaData;
		/// <summary>
		/// Holds the outcome of the most recent call only; derived validators overwrite it via
		/// SetLastValidationError.
		/// </summary>
		private string _lastValidationError;
		/// <summary>
		/// Both flags are fixed at construction; the derived validators for catalogs and schemas
		/// pass false for both, like the default constructor.
		/// </summary>
		private readonly bool _allowEmptyString, _performCLSComplianceTest;
		#endregion

		#region Class Property Definitions

		/// <summary>
		/// Gets the last validation error.
		/// </summary>
		public string ValidationError => _lastValidationError;

		/// <summary>
		/// Gets the metadata
		/// </summary>
		protected DatabaseMetaData MetaData => _metaData;

		#endregion

		#region Class Constructor code

		/// <summary>
		/// CTor, default behavior: String can't be empty, and CLS compliance test is not executed.
		/// </summary>
		/// <param name="metaData">Meta data used. Metadata is needed to be able to search for duplicates.</param>
		public MetaDataNameValidator(DatabaseMetaData metaData) : this(metaData, false, false) { }


		/// <summary>
		/// CTor, for the behavior flags
		/// </summary>
		/// <param name="metaData">Meta data used. Metadata is needed to be able to search for duplicates.</param>
		/// <param name="allowEmptyString">Allow the string to be empty (e.g. an empty string or a string with just whitespace)</param>
		/// <param name="performCLSComplianceTest">Perform the CLS compliance test.</param>
		public MetaDataNameValidator(DatabaseMetaData metaData, bool allowEmptyString, bool performCLSComplianceTest)
		{
			ArgumentVerifier.CantBeNull(metaData, nameof(metaData));
			_metaData = metaData;
			_lastValidationError = string.Empty;
			_allowEmptyString = allowEmptyString;
			_performCLSComplianceTest = performCLSComplianceTest;
		}
		#endregion

		#region Class Method Implementations

		/// <summary>
		/// Validates the name passed. If the validation is successful and checkForDuplicates is true, it checks for duplicates as well.
		/// </summary>
		/// <param name="valueToValidate">Value to validate</param>
		/// <param name="checkForDuplicates">flag to validate for duplicates to existing objects</param>
		/// <param name="correctValue">The corrected value of valueToValidate, which is CLS compliant</param>
		/// <returns>true if the valueToValidate is a valid value, false otherwise</returns>
		public virtual bool Validate(string valueToValidate, bool checkForDuplicates, out string correctValue)
		{
			return ValidateName(valueToValidate, out correctValue);
		}
		

		/// <summary>
		/// Validates nameToValidate based on the specified options. Stores the last validation error in _lastValidationError.
		/// </summary>
		/// <param name="nameToValidate">The name to validate</param>
		/// <param name="clsCompliantVersion">The output parameter which will hold the clscompliant version of nameToValidate</param>
		/// <returns>true if the name is valid, false otherwise.</returns>
		protected bool ValidateName(string nameToValidate, out string clsCompliantVersion)
		{
			var toReturn = true;
			// Reset on every call so ValidationError only reports the outcome of this validation.
			_lastValidationError = string.Empty;
			clsCompliantVersion = nameToValidate;
			try
			{
				// A null name throws here and ends in the catch, giving the generic invalid-name
				// message.
				var trimmedToValidate = nameToValidate.Trim();
				if(!_allowEmptyString && trimmedToValidate.Length <= 0)
				{
					toReturn = false;
					_lastValidationError = "The name specified is of an empty length or contains just whitespace.";
				}
				else
				{
					if(_performCLSComplianceTest)
					{
						// Reached with an empty trimmed name only when empty names are allowed;
						// the compliant version is then empty.
						if(trimmedToValidate.Length <= 0)
						{
							clsCompliantVersion = string.Empty;
						}
						else
						{
							// The untrimmed name is converted, so surrounding whitespace can make
							// the result differ and fail the comparison.
							clsCompliantVersion = CoreUtils.MakeCLSCompliantName(nameToValidate, false, false, false);
						}
						// The comparison ignores casing: a name differing from its compliant form
						// only in case passes.
						if(string.Compare(clsCompliantVersion, nameToValidate, true) != 0)
						{
							toReturn = false;
							_lastValidationError = string.Format("The name is not usable as a relational model data element name " +
								"and/or not compliant with the name construction settings in the project: Original name value:'{0}', expected value: '{1}'", nameToValidate, clsCompliantVersion);
						}
					}
					else
					{
						// check everything but the clscompliance
						const string invalidCharacters = "!@#$%^&*(){}+=|{}]\"'[<>?;:`~";
						// Applied to the untrimmed name; whitespace is not in the set, so names
						// with spaces pass this branch.
						if(nameToValidate.ToCharArray().Any(c => invalidCharacters.ToCharArray().Contains(c)))
						{
							toReturn = false;
							_lastValidationError = string.Format("The name '{0}' is not usable as a relational model data element name, as it contains one or more of the invalid characters '{1}'", nameToValidate, invalidCharacters);
						}
					}
				}
			}
			catch
			{
				_lastValidationError = $"The name '{nameToValidate}' is not a valid name.";
				toReturn = false;
			}
			return toReturn;
		}

		#endregion

		#region Class Helper methods

		/// <summary>
		/// Sets the last validation error.
		/// </summary>
		/// <param name="validationError">The last validation error.</param>
		protected void SetLastValidationError(string validationError)
		{
			_lastValidationError = validationError;
		}
		#endregion
	}
}
