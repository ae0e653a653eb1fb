using SD.GalbeRa.ApplicationCore.ProjectClasses;


namespace SD.GalbeRa.ApplicationCore.EntityModel.Validation
{
	/// <summary>
	/// Simple validator for grouping names. 
	/// </summary>
	public class GroupNameValidator : EntityModelNameValidator
	{
		#region Class Member Declarations
		private readonly IGroupableElement _element;
		#endregion


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupNameValidator"/> class.
		/// </summary>
		/// <param name="element">The element. Can be null which is ignored.</param>
		/// <param name="containingProject">The containing project.</param>
		public GroupNameValidator(IGroupableElement element, Project containingProject) : base(containingProject, true)
		{
			this._element = element;
		}
		#endregion


		#region Class Methods
		/// <summary>
		/// Validates the specified name to validate.
		/// </summary>
		/// <param name="nameToValidate">The name to validate.</param>
		/// <param name="checkForDuplicates">if set to <see langword="true" /> the validator has to check if the name isn't already used.</param>
		/// <param name="clsCompliantVersion">The name of the group, which would be semantically the same as the one specified in 'nameToValidate', but would be
		/// compliant with the Naming convention options in the project properties</param>
		/// <returns>True if the name is valid, false otherwise</returns>
		public override bool Validate(string nameToValidate, bool checkForDuplicates, out string clsCompliantVersion)
		{
			// With name validation switched off, any name, including null, is accepted unchanged.
			if (!EnableEntityModelNameValidation)
			{
				clsCompliantVersion = nameToValidate;
				return true;
			}

			clsCompliantVersion = nameToValidate;
			bool toReturn;
			try
			{
				// ValidateName may replace clsCompliantVersion with the converted name, and that
				// converted, lower-cased form is what is checked for uniqueness.
				toReturn = this.ValidateName(nameToValidate, true, out clsCompliantVersion);
				// A null compliant version throws here and is reported as an invalid name by the
				// catch block.
				string clsCompliantVersionLowerCase = clsCompliantVersion.ToLowerInvariant();
				string errorForNameCheck;
				// Element is null in cases where the name is being changed, but not yet changed/persisted on the element instance.
				if (toReturn && checkForDuplicates && _element != null && ContainingProject.IsNameInUseInGroup(_element.Name, clsCompliantVersionLowerCase, out errorForNameCheck))
				{
					toReturn = false;
					this.SetLastValidationError(errorForNameCheck);
				}
			}
			catch
			{
				// Replaces whatever message ValidateName set, so a throwing check always ends with
				// this generic message.
				this.SetLastValidationError(string.Format("The name '{0}' is not a valid name.", nameToValidate));
				toReturn = false;
			}
			return toReturn;
		}
		#endregion
	}
}
