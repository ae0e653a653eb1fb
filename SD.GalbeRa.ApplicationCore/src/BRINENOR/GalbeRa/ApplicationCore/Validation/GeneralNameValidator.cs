using System;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;


namespace SD.GalbeRa.ApplicationCore.Validation
{
	/// <summary>
	/// Class which handles the validation of a project element name, both in terms of CLS-compliance as well as duplicate checking.
	/// This class is the base class for the validation of node/task names due to the different meaning of duplicate: within 
	/// a tree versus within a system. 
	/// </summary>
	public abstract class GeneralNameValidator : SD.GalbeRa.Core.IValidator<string>
	{
		#region Class Member Declarations
		/// <summary>
		/// May be null. ValidateName then falls back to the current project at validation time.
		/// </summary>
		private readonly Project _containingProject;
		private string _lastValidationError;
		private readonly bool _allowEmptyString;
		#endregion

		/// <summary>
		/// CTor. Creates new instance of the GeneralNameValidator object.
		/// </summary>
		protected GeneralNameValidator(Project containingProject)
			: this(containingProject, false)
		{
		}

		/// <summary>
		/// CTor. Creates new instance of the GeneralNameValidator object.
		/// </summary>
		protected GeneralNameValidator(Project containingProject, bool allowEmptyString)
		{
			_containingProject = containingProject;
			// Starts empty so ValidationError is not null before the first validation.
			_lastValidationError = string.Empty;
			_allowEmptyString = allowEmptyString;
		}

		/// <summary>
		/// Validates the valueToValidate inputvariable, which is the name of a project element. Duplicate checking isn't performed.
		/// If the ValidateReportOnly function doesn't throw an exception, the Validate function can be
		/// called to get that name validated including duplicate checks.
		/// </summary>
		/// <param name="valueToValidate">The name to validate</param>
		/// <param name="checkForDuplicates">Not used; no duplicate check is performed by this method.</param>
		/// <param name="valueDescription">A textual description of the passed in value to validate, which is used when an error would be reported back to the user.</param>
		/// <exception cref="SD.GalbeRa.Core.Exceptions.ValidationException">Thrown when the name is not a valid name</exception>
		public void ValidateReportOnly(string valueToValidate, bool checkForDuplicates, string valueDescription)
		{
			string correctedValue;
			// This always passes false, so duplicates are never checked here. The corrected value
			// is discarded.
			if(!Validate(valueToValidate, false, out correctedValue))
			{
				// throw a validationexception
				throw new SD.GalbeRa.Core.Exceptions.ValidationException(this.ValidationError, valueDescription);
			}
		}


		/// <summary>
		/// Validates the valueToValidate inputvariable, which is the name of a project element and makes it possible to check inside 
		/// a specified list as well to avoid name overlap. The correctedValue outputvariable can be used to set the name back
		/// to based conventions.
		/// </summary>
		/// <param name="valueToValidate">The value to validate.</param>
		/// <param name="checkForDuplicates">The flag specifying whether to check for duplicates.</param>
		/// <param name="correctValue">The corrected version of the name, which can be used to set the value back.</param>
		/// <returns>True if the name is a valid name, false otherwise. If false, check the ValidationError property for more info</returns>
		public abstract bool Validate(string valueToValidate, bool checkForDuplicates, out string correctValue);


		/// <summary>
		/// Validates the name for being a valid name, meaning: CLS compliant name. Due to the fact that the name entered by the
		/// user isn't CLS-compliant in the case of the parameters, extended validation can be applied, which tries to fix the
		/// original name into a CLS-compliant name if that is different from the name entered by the user. This is an 
		/// optimization to avoid duplicate code.
		/// </summary>
		/// <param name="nameToValidate">The name to validate</param>
		/// <param name="removeUnderscoresIfRequired">Flag which indicates if the underscores should be removed from CLS compliant name, when the project is set at that setting.</param>
		/// <param name="clsCompliantVersion">The CLS Compliant version of the param name if the name was not compliant.</param>
		/// <returns>True if name is CLS compliant, false otherwise</returns>
		protected bool ValidateName(string nameToValidate, bool removeUnderscoresIfRequired, out string clsCompliantVersion)
		{
			// Only the failure branches set this to false, so input that reaches no check counts
			// as valid.
			bool toReturn = true;

			// reset last validation error
			_lastValidationError = string.Empty;

			// set to name to return in clsCompliant, which otherwise will be empty which isn't right.
			clsCompliantVersion = nameToValidate;
			// Any exception in the checks, such as Trim on a null name, is turned into a false
			// result with a generic message instead of reaching the caller.
			try
			{
				// check name is usable as elemental identifier.
				string toTest = nameToValidate.Trim();
				// With _allowEmptyString set, whitespace-only input goes to the else branch. There
				// "" passes, but "  " fails, because the empty suggested name differs from the
				// untrimmed input.
				if(!_allowEmptyString && toTest.Length <= 0)
				{
					// empty, not valid
					toReturn = false;
					_lastValidationError = "The name specified is of an empty length or contains just whitespace.";
				}
				else
				{
					// need to test against CLS compliancy: first check if length is > 0, because if it is 0 (whitespace only string)
					// validation should fail.
					if(toTest.Length <= 0)
					{
						clsCompliantVersion = string.Empty;
					}
					else
					{
						// get how element name construction should be
						var containingProject = this.ContainingProject ?? CoreStateSingleton.GetInstance().CurrentProject;
						// A null _containingProject falls back to the project that is current when
						// validation runs, not when the validator was built. The failure set here
						// keeps its message, because clsCompliantVersion still equals the input at
						// the comparison below.
						if(containingProject == null)
						{
							toReturn = false;
							_lastValidationError = "Project couldn't be obtained, validation failed";
						}
						else
						{
							// create CLSCompliant name for validation name if the settings allow this.
							clsCompliantVersion = CoreUtils.MakeCLSCompliantName(nameToValidate, true, 
							                                                     containingProject.Properties.MakeElementNamePascalCasing, 
							                                                     containingProject.Properties.RemoveUnderscoresFromElementName && removeUnderscoresIfRequired);
						}
					}

					// test if the name is what it should be: only case insensitive because this may to a small degree mean a change in name if desired.
					if(string.Compare(clsCompliantVersion, nameToValidate, StringComparison.OrdinalIgnoreCase) != 0)
					{
						// The comparison ignores letter case, so "customer" against a suggested
						// "Customer" still passes. Only differences beyond case reach this point.
						toReturn = false;
						_lastValidationError = string.Format("The name is not usable as an identifier and/or isn't compliant with the name construction settings of the project: Original name value:'{0}', expected value: '{1}'",
															 nameToValidate, clsCompliantVersion);
					}
				}
			}
			catch
			{
				// A null name shows as '' in this message.
				_lastValidationError = string.Format("The name '{0}' is not a valid name.", nameToValidate);
				toReturn = false;
			}
			return toReturn;
		}


		/// <summary>
		/// Sets the last validation error to the specified validationError.
		/// </summary>
		/// <param name="validationError">The new validation error.</param>
		protected void SetLastValidationError(string validationError)
		{
			// ValidateName clears this error at its start. Call this after ValidateName, or the
			// error it stores is lost.
			_lastValidationError = validationError;
		}


		#region Properties
		/// <summary>
		/// Gets the validation error if the last run of the validate function failed. 
		/// </summary>
		public string ValidationError
		{
			get { return _lastValidationError; }
		}

		protected Project ContainingProject
		{
			get { return _containingProject; }
		}
		#endregion
	}
}
