using System;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.EntityModel.Validation
{
	/// <summary>
	/// Name validator for IGroupableElements
	/// </summary>
	public class GroupableElementNameValidator : EntityModelNameValidator
	{
		private readonly IGroupableElement _target;
		
		#region Class Member Declarations
		#endregion

		#region Class Constructor
		/// <summary>
		/// CTor
		/// </summary>
		public GroupableElementNameValidator(IGroupableElement target, Project containingProject)
			: base(containingProject)
		{
			ArgumentVerifier.CantBeNull(target, "target");
			_target = target;
		}
		#endregion Class Constructor


		#region Class Property Declarations
		#endregion

		#region Class Method Declarations
		/// <summary>
		/// Validates the name specified/
		/// </summary>
		/// <param name="nameToValidate">Name to validate.</param>
		/// <param name="checkForDuplicates">if set to <c>true</c> checks if nameToValidate is already in use for the Element specified using nameSpaceName.</param>
		/// <param name="clsCompliantVersion">If nameToValidate is valid, but not CLS compliant, clsCompliantVersion will contain a version of the name which is CLS compliant.</param>
		/// <returns>
		/// 	<br><c>true</c> if nameToValidate is valid, otherwise false.</br>
		/// 	<br>clsCompliantVersion if nameToValidate is valid, but not CLS compliant, will contain a version
		/// 	of the name which is CLS compliant</br>
		/// </returns>
		public override bool Validate(string nameToValidate, bool checkForDuplicates, out string clsCompliantVersion)
		{
			// With validation switched off every name is accepted unchanged, including duplicates.
			if(!EnableEntityModelNameValidation)
			{
				clsCompliantVersion = nameToValidate;
				return true;
			}
			// Assigned before the try so the out parameter holds the input name even when
			// ValidateName throws.
			clsCompliantVersion = nameToValidate;
			bool toReturn;
			try
			{
				toReturn = ValidateName(nameToValidate, true, out clsCompliantVersion);
				// check for duplicates of the lower case name of the clsCompliantVersion of nameToValidate
				var clsCompliantNameLowerCase = clsCompliantVersion.ToLowerInvariant();
				string reason;
				// The duplicate check is skipped when the name already failed validation, so the
				// error set by ValidateName is kept.
				if(toReturn && checkForDuplicates)
				{
					// The duplicate check uses the lower-cased CLS-compliant name, so names
					// differing only in case, or that map to the same compliant form, count as
					// duplicates within the group.
					if(ContainingProject.IsNameInUseInGroup(clsCompliantNameLowerCase, _target.GroupName, out reason))
					{
						toReturn = false;
						SetLastValidationError(reason);
					}
				}
			}
			catch
			{
				// Any exception from validation or the duplicate lookup is turned into a failed
				// result with a generic error instead of being passed on.
				SetLastValidationError(string.Format("The name '{0}' is not a valid name.", nameToValidate));
				toReturn = false;
			}
			return toReturn;
		}


		#endregion
	}
}
