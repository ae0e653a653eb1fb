using System;
using System.Linq;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;

namespace SD.GalbeRa.ApplicationCore.EntityModel.TypedLists
{
	/// <summary>
	/// Validator for EntityAlias.
	/// </summary>
	public class EntityAliasValidator : EntityModelNameValidator
	{
		#region Class Member Declarations
		private readonly TypedListDefinition _containingTypedList;
		private readonly EntityAlias _containingAlias;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingAlias">The alias the validator will validate</param>
		/// <param name="containingTypedList">The typed list this alias is part of</param>
		/// <param name="containingProject">The project this alias is part of</param>
		public EntityAliasValidator(EntityAlias containingAlias, TypedListDefinition containingTypedList, Project containingProject) : base(containingProject, true)
		{
			ArgumentVerifier.CantBeNull(containingTypedList, "containingTypedList");
			_containingTypedList = containingTypedList;
			_containingAlias = containingAlias;
		}


		/// <summary>
		/// Validates the name specified. 
		/// </summary>
		/// <param name="nameToValidate">The name to validate</param>
		/// <param name="checkForDuplicates">If true, duplicate checking is performed, if false, not. Can be used if you want to validate an entity name which had no duplicate checking before (for example because the duplicates were
		/// too slow to check).</param>
		/// <param name="clsCompliantVersion">If the name passed isn't CLS compliant it's adjusted as needed and returned in this parameter.</param>
		/// <returns>true if valid, false otherwise</returns>
		public override bool Validate(string nameToValidate, bool checkForDuplicates, out string clsCompliantVersion)
		{
			// With name validation turned off, every name is accepted unchanged, including
			// duplicates.
			if(!EnableEntityModelNameValidation)
			{
				clsCompliantVersion = nameToValidate;
				return true;
			}
			clsCompliantVersion = nameToValidate;
			bool valid;
			try
			{
				// If ValidateName throws, the catch below turns this into an invalid result with a
				// generic message. clsCompliantVersion then keeps the name as it was passed in.
				valid = ValidateName(nameToValidate, true, out clsCompliantVersion);
				// check if the name is unique when aliased. 
				string clsCompliantVersionToCompareWith = clsCompliantVersion.ToLowerInvariant();
				if(valid && checkForDuplicates)
				{
					string toCompareWith = clsCompliantVersionToCompareWith;
					// An empty alias means the entity is used unaliased, so its entity name is
					// what must stay unique among the vertices.
					if(clsCompliantVersionToCompareWith.Length <= 0)
					{
						// empty alias, entity name should be checked.
						toCompareWith = _containingAlias.EntityName.ToLowerInvariant();
					}
					// Every vertex in the typed list is checked, except the one for this alias.
					// The check also runs for names that are valid but unchanged.
					if(_containingTypedList.Vertices.Any(el => !ReferenceEquals(el, _containingAlias) && el.TextualRepresentation.ToLowerInvariant() == toCompareWith))
					{
						// found already an edge / vertex which aliased this one under the same name.
						valid = false;
						this.SetLastValidationError(string.Format("The alias string '{0}' is already in use by another EntityAlias, or can't be used because it would result in duplicate unaliased entity definitions", nameToValidate));
					}
				}
			}
			catch
			{
				this.SetLastValidationError(string.Format("The alias string '{0}' is not a valid alias string.", nameToValidate));
				valid = false;
			}
			return valid;
		}
	}
}
