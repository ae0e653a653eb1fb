using System;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.EntityModel.Validation
{
	/// <summary>
	/// Simple validator for ModelViewName. It takes a name and determines if the name is a valid model view name. 
	/// </summary>
	public class ModelViewNameValidator : IValidator<string>
	{
		#region Class Member Declarations
		/// <summary>
		/// Set once in the constructor and never null, as the constructor rejects a null project.
		/// </summary>
		private readonly Project _containingProject;
		private string _lastValidationError;
		/// <summary>
		/// The model view being renamed; it is skipped in the duplicate check so a view never
		/// clashes with its own name. May be null, in which case every model view is checked.
		/// </summary>
		private ModelView _target;

		#endregion


		#region Properties

		/// <summary>
		/// The last validation error reported
		/// </summary>
		public string ValidationError
		{
			get { return this._lastValidationError; }
		}


		/// <summary>
		/// Gets the containing project.
		/// </summary>
		protected Project ContainingProject
		{
			get { return this._containingProject; }
		}

		#endregion


		#region Constructors

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="target"></param>
		/// <exception cref="ArgumentNullException">When <paramref name="containingProject"/> is null</exception>
		public ModelViewNameValidator(Project containingProject, ModelView target)
		{
			ArgumentVerifier.CantBeNull(containingProject, "containingProject");
			this._containingProject = containingProject;
			this._lastValidationError = string.Empty;
			_target = target;
		}

		#endregion


		#region Class Methods

		/// <summary>
		/// Validates the new name of a model view and checks if it's valid. Used by editors. 
		/// </summary>
		/// <param name="newName">The name to test.</param>
		/// <param name="errorText">If name parameter is not a valid model view name, it returns false, and the parameter errorText
		/// will contain the description of the error found</param>
		/// <param name="correctName">The new model view name which would be semantically the same as the one specified in 'newName', but would be
		/// compliant with the Naming convention options in the project properties</param>
		/// <returns>
		/// True if the model view name is valid, false otherwise
		/// </returns>
		public bool ValidateNewModelViewName(string newName, out string errorText, out string correctName)
		{
			errorText = string.Empty;
			var validName = newName.Trim();
			// Validate ignores its checkForDuplicates flag, so the duplicate check against other
			// model views always runs here.
			var result = this.Validate(validName, false, out correctName);
			if (!result)
			{
				errorText += "Name: " + this.ValidationError;
			}

			return result;
		}


		/// <summary>
		/// Performs the validation and sets error, which can be retrieved with ValidationError
		/// </summary>
		/// <param name="valueToValidate">the section name to validate</param>
		/// <param name="checkForDuplicates">if set to true, validator checks for duplicate names</param>
		/// <param name="correctValue">The correct value of the value to validate. Given the convention options of the project, the validator
		/// generates a string which would be a correct value for valueToValidate</param>
		/// <returns>
		/// True if the model view name is valid, false otherwise
		/// </returns>
		public virtual bool Validate(string valueToValidate, bool checkForDuplicates, out string correctValue)
		{
			// The checkForDuplicates argument is not passed on; ValidateName always checks for
			// duplicates and always allows underscore removal when the project asks for it.
			return this.ValidateName(valueToValidate, true, out correctValue);
		}


		/// <summary>
		/// Validates the name.
		/// </summary>
		/// <param name="nameToValidate">The name to validate.</param>
		/// <param name="removeUnderscoresIfRequired">if set to <see langword="true" />, the underscores are removed from the name
		/// if the project requires this.</param>
		/// <param name="clsCompliantVersion">The CLS compliant version.</param>
		/// <returns>
		/// True if the model view name is valid, false otherwise
		/// </returns>
		protected bool ValidateName(string nameToValidate, bool removeUnderscoresIfRequired, out string clsCompliantVersion)
		{
			bool toReturn = true;
			this._lastValidationError = string.Empty;
			// Defaults to the input so callers get a value even when validation fails early or
			// throws.
			clsCompliantVersion = nameToValidate;
			try
			{
				var trimmedName = nameToValidate.Trim();
				// A null name throws on Trim and ends in the catch block, which reports it as not
				// a valid name.
				if (trimmedName.Length <= 0)
				{
					toReturn = false;
					this._lastValidationError = "The name specified is of an empty length or contains just whitespace.";
				}
				else
				{
					if (trimmedName.Length <= 0)
					{
						clsCompliantVersion = string.Empty;
					}
					else
					{
						// The original, untrimmed name is converted, so leading or trailing spaces
						// make it differ from the input and fail the comparison below.
						clsCompliantVersion = nameToValidate.MakeCLSCompliantName(true, this._containingProject.Properties.MakeElementNamePascalCasing,
																				  this._containingProject.Properties.RemoveUnderscoresFromElementName && removeUnderscoresIfRequired);
					}
					// The comparison ignores case, so a name differing only in casing from its
					// compliant form still passes this check.
					if (string.Compare(clsCompliantVersion, nameToValidate, true) != 0)
					{
						toReturn = false;
						this._lastValidationError = string.Format("The name is not usable as an identifier and/or isn't compliant with the name construction settings of the project: Original name value:'{0}', expected value: '{1}'", nameToValidate, clsCompliantVersion);
					}

					// Compares against the compliant form, lower-cased on both sides, so "Orders"
					// clashes with an existing "orders". If both this and the compliance check
					// fail, this message overwrites the earlier one.
					if (_containingProject.ModelViews.Where(m => !(m == _target)).Select(m => m.Name.ToLowerInvariant()).Contains(clsCompliantVersion.ToLowerInvariant()))
					{
						toReturn = false;
						this._lastValidationError = string.Format("The name '{0}' is already in use by a ModelView (case insensitive check).", nameToValidate);
					}
				}
			}
			catch
			{
				// Any exception, including a null name or a failing name conversion, becomes a
				// validation failure instead of propagating.
				this._lastValidationError = string.Format("The name '{0}' is not a valid name.", nameToValidate);
				toReturn = false;
			}
			return toReturn;
		}


		/// <summary>
		/// Sets the last validation error found.
		/// </summary>
		/// <param name="validationError">The validation error.</param>
		protected void SetLastValidationError(string validationError)
		{
			// Lets derived validators report their own errors through ValidationError.
			this._lastValidationError = validationError;
		}
		#endregion
	}
}
