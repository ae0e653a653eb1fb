using System.Collections.Generic;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using System.Linq;

namespace SD.GalbeRa.ApplicationCore.EntityModel.Validation
{
	/// <summary>
	/// Custom validator for EntityFields/Entity field names. Validates not only 
	/// that the name is a valid .NET name but also checks for duplicates versus
	/// the containing element (Entity) and other names in use by elements contained by the
	/// entity (e.g. fields, related fields). Also checks if a field name is a valid CLS compliant
	/// name, and suggests one if needed.
	/// </summary>
	public class FieldNameValidator : EntityModelNameValidator
	{
		private GroupableModelElement _containingElement;	// Can be EntityDefinition or FieldMappedOntoRelatedField.
		

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldNameValidator"/> class.
		/// </summary>
		/// <param name="containingElement">The containing element.</param>
		/// <param name="containingProject">The containing project.</param>
		public FieldNameValidator(GroupableModelElement containingElement, Project containingProject)
			: this(containingElement, containingProject, false)
		{	}


		/// <summary>
		/// Initializes a new instance of the <see cref="FieldNameValidator"/> class.
		/// </summary>
		/// <param name="containingElement">The containing element.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="allowEmptyString">if set to <c>true</c> [allow empty string].</param>
		public FieldNameValidator(GroupableModelElement containingElement, Project containingProject, bool allowEmptyString) : base(containingProject, allowEmptyString)
		{
			ArgumentVerifier.CantBeNull(containingElement, nameof(containingElement));
			_containingElement = containingElement;
		}
		


		/// <summary>
		/// This method offers a way to do multi-language validation. It validates the 
		/// value given and puts a message in the collection of validation errors.
		/// </summary>
		/// <param name="nameToValidate">the name to validate.</param>
		/// <param name="checkForDuplicates">if true, the validator will check for duplicates versus ContainingElement</param>
		/// <param name="clsCompliantVersion">The cls compliant version.</param>
		/// <returns>
		/// true when the value is valid, false otherwise.
		/// </returns>
		/// <remarks>In case ContainingElement is a FieldMappedOntoRelatedField, duplicates are not checked
		/// as it's up to the user to fill in a relevant name, since it can also come from the
		/// target entity.</remarks>
		public override bool Validate(string nameToValidate, bool checkForDuplicates, out string clsCompliantVersion)
		{
			// With entity model name validation switched off, every name passes unchanged and no
			// duplicate check runs.
			if(!EnableEntityModelNameValidation)
			{
				// not validated, so return ok
				clsCompliantVersion = nameToValidate;
				return true;
			}

			// always see if name has a valid cls-compliant version. 
			clsCompliantVersion = nameToValidate;

			bool toReturn = false;
			try
			{
				toReturn = ValidateName(nameToValidate, true, out clsCompliantVersion);
				// Duplicates are compared on the CLS-compliant version in lower invariant case, so
				// 'OrderId' and 'orderid' collide. If ValidateName leaves that version null, this
				// line throws and the catch below reports the name as invalid.
				string clsCompliantVersionLowerCase = clsCompliantVersion.ToLowerInvariant();

				// A name that failed ValidateName, or an empty one, skips the duplicate search.
				if(toReturn && checkForDuplicates && !string.IsNullOrEmpty(clsCompliantVersionLowerCase))
				{
					// look for the field name in any of the existing field names of the containing entity, and also in already existing navigator names. 
					bool isDuplicate = ContainingProject.GetAllNamesInUseByOwnedElementsInCompleteHierarchy(_containingElement).Any(s => s.ToLowerInvariant() == clsCompliantVersionLowerCase);
					// The navigator, additional-navigator and related-field checks apply only when
					// the containing element is an EntityDefinition. Otherwise only the
					// owned-element names from the hierarchy lookup above count.
					EntityDefinition containingElementAsEntity = _containingElement as EntityDefinition;
					string fieldNamePostFix = ".";
					if(containingElementAsEntity != null)
					{
						// For entities in a hierarchy the name lookup above spans super-types and
						// sub-types, so the message says so.
						if(containingElementAsEntity.InheritanceType != InheritanceHierarchyType.None)
						{
							fieldNamePostFix = string.Format(" (in the entity '{0}' or in a super-type or sub-type).", containingElementAsEntity.FullName);
						}
						// We have to check all adjacent relationships to the entity with relationship verticed set to true
						// as that makes sure target fields of relationships are checked too. 
						isDuplicate |= ContainingProject.GetAllRelationshipsForEntity(containingElementAsEntity, true).Where(
																		r => 
																			(r.StartEntityNavigator.ToLowerInvariant() == clsCompliantVersionLowerCase) && (r.StartVertex == containingElementAsEntity) ||
																			(r.EndEntityNavigator.ToLowerInvariant() == clsCompliantVersionLowerCase) && (r.EndVertex == containingElementAsEntity)).Any();
						// The set is probed with the lower-cased name using the set's own
						// comparer, so its entries have to be lower case unless it was built
						// case-insensitive.
						if(AdditionalNavigatorsToCheck != null)
						{
							isDuplicate |= AdditionalNavigatorsToCheck.Contains(clsCompliantVersionLowerCase);
						}
						
						// check for name in use by FieldMappedOntoRelatedField
						isDuplicate |= containingElementAsEntity.FieldsMappedOntoRelatedFields.Where(
																		f => 
																			f.Name.ToLowerInvariant() == clsCompliantVersionLowerCase).Any();
					}

					// it's an error case if we  found a duplicate.
					if(isDuplicate)
					{
						toReturn = false;
						// add an error to our errors collection.
						SetLastValidationError(string.Format("The name '{0}' is already in use by a field, navigator or other element{1}", clsCompliantVersion, fieldNamePostFix));
					}
				}
			}
			catch
			{
				// something went wrong, return false. 
				SetLastValidationError(string.Format("The name '{0}' is not a valid name.", nameToValidate));
				// Any exception, including one from the project lookups, ends as false with this
				// generic message instead of propagating.
				toReturn = false;
			}
			return toReturn;
		}



		#region Class Property Defs
		/// <summary>
		/// Additional navigators to check in the validate session. If not null these additional navigators are also seen as 'in use' 
		/// </summary>
		internal HashSet<string> AdditionalNavigatorsToCheck { get; set; }
		
		/// <summary>
		/// The containing element to use for an entity field
		/// </summary>
		internal GroupableModelElement ContainingElement
		{
			get { return _containingElement; }
			set 
			{ 
				ArgumentVerifier.CantBeNull(value, nameof(value));
				// The last error belonged to the previous element, so it is cleared when the
				// element changes.
				SetLastValidationError(string.Empty);
				_containingElement = value; 
			}
		}

		#endregion
	}
}
