using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;


namespace SD.GalbeRa.ApplicationCore.EntityModel.TypedLists
{
	/// <summary>
	/// Simple validator class for typed list field aliases
	/// </summary>
	public class TypedListFieldAliasValidator : EntityModelNameValidator
	{
		#region Class Member Declarations
		private readonly TypedListDefinition _containingTypedList;
		#endregion


		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="containingTypedList">The containing typed list.</param>
		/// <param name="containingProject">The containing project.</param>
		public TypedListFieldAliasValidator(TypedListDefinition containingTypedList, ProjectClasses.Project containingProject) :
				base(containingProject)
		{
			// The list is required because the duplicate check reads its fields.
			ArgumentVerifier.CantBeNull(containingTypedList, "containingTypedList");
			this._containingTypedList = containingTypedList;
		}


		/// <summary>
		/// Validates/Verifies the specified name to validate, optionally checks for duplicates. If validated
		/// successfully, it will return true, and it will set clsCompliantVersion to the content of
		/// nameToValidate. Otherwise, false is returned.
		/// </summary>
		/// <param name="nameToValidate">Name to validate</param>
		/// <param name="checkForDuplicates">flag which determines if names have to be checked for duplicates, applied on ValidateName</param>
		/// <param name="clsCompliantVersion">The CLS compliant version.</param>
		/// <returns>true if validated successfully, false otherwise</returns>
		/// <remarks>This routine checks for illegal characters and uniqueness in the typed list.</remarks>
		public override bool Validate(string nameToValidate, bool checkForDuplicates, out string clsCompliantVersion)
		{
			// With validation globally disabled, every name passes unchanged and no error is
			// recorded.
			if(!EntityModelNameValidator.EnableEntityModelNameValidation)
			{
				// always ok
				clsCompliantVersion = nameToValidate;
				return true;
			}
			
			// Preset so the out parameter holds the input if ValidateName throws before assigning
			// it.
			clsCompliantVersion = nameToValidate;

			bool toReturn;
			// Any exception from name validation or the scan becomes a false result with a generic
			// message rather than propagating.
			try
			{
				// The duplicate flag passed to ValidateName is always true, independent of
				// checkForDuplicates; only the list scan below honors the caller's flag.
				toReturn = this.ValidateName(nameToValidate, true, out clsCompliantVersion);
				string clsCompliantVersionLowerCase = clsCompliantVersion.ToLowerInvariant();
				// The duplicate scan covers every field in the list, including the one being
				// renamed, so re-submitting a field's current alias counts as a duplicate.
				// Comparison is on lower-cased invariant strings, so "Name" and "NAME" clash.
				if(toReturn && checkForDuplicates && _containingTypedList.Fields.Any(f => f.FieldAlias.ToLowerInvariant() == clsCompliantVersionLowerCase))
				{
					toReturn = false;
					this.SetLastValidationError(string.Format("The alias string '{0}' is already in use by another Typed List Field", nameToValidate));
				}
			}
			catch
			{
				this.SetLastValidationError(string.Format("The alias string '{0}' is not a valid alias string.", nameToValidate));
				toReturn = false;
			}
			return toReturn;
		}
	}
}
