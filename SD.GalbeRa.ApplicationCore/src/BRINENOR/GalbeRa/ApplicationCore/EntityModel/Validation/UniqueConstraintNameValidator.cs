using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.EntityModel.Validation
{
	/// <summary>
	/// Simple validator for unique constraint names. It takes a name and determines if the name is a valid name
	/// </summary>
	public class UniqueConstraintNameValidator : EntityModelNameValidator
	{
		#region Class Member Declarations
		private readonly EntityBaseElement _containingElement;
		#endregion


		#region Constructors

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingElement">The containing element.</param>
		/// <param name="containingProject">The containing project.</param>
		public UniqueConstraintNameValidator(EntityBaseElement containingElement, Project containingProject)
			: base(containingProject)
		{
			ArgumentVerifier.CantBeNull(containingElement, "containingElement");

			this._containingElement = containingElement;
		}

		#endregion


		#region Class Methods
		/// <summary>
		/// Validates the specified name to validate.
		/// </summary>
		/// <param name="nameToValidate">The name to validate.</param>
		/// <param name="checkForDuplicates">if set to true, validator checks for duplicate names</param>
		/// <param name="clsCompliantVersion">The CLS compliant version of name</param>
		/// <returns>True if the name is valid, false otherwise</returns>
		public override bool Validate(string nameToValidate, bool checkForDuplicates, out string clsCompliantVersion)
		{
			// With name validation switched off, any name is accepted and returned unchanged.
			if (!EnableEntityModelNameValidation)
			{
				clsCompliantVersion = nameToValidate;
				return true;
			}

			clsCompliantVersion = nameToValidate;
			bool toReturn;
			try
			{
				// Underscores are kept in unique constraint names even when the project removes
				// them from element names.
				toReturn = this.ValidateName(nameToValidate, false, out clsCompliantVersion);

				string clsCompliantVersionLowerCase = clsCompliantVersion.ToLowerInvariant();

				if (toReturn && checkForDuplicates)
				{
					// Compares the compliant form case-insensitively against constraints already
					// on the containing element. A constraint being renamed to its own name
					// matches itself, so callers pass false for that case.
					if (this._containingElement.UniqueConstraints.Where(uc => uc.Name.ToLowerInvariant() == clsCompliantVersionLowerCase).Count() > 0)
					{
						toReturn = false;
						this.SetLastValidationError(string.Format("There is already a unique constraint with the name '{0}' present.", clsCompliantVersion));
					}
				}
			}
			catch
			{
				// Any exception, such as a null name or a constraint without a name, becomes a
				// validation failure.
				this.SetLastValidationError(string.Format("The name '{0}' is not a valid name.", nameToValidate));
				toReturn = false;
			}
			return toReturn;
		}
		#endregion
	}
}
