using System;
using System.Data.Common;

using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

using SD.GalbeRa.ApplicationCore.ProjectClasses;
using System.Text.RegularExpressions;
using SD.GalbeRa.ApplicationCore.Validation;

namespace SD.GalbeRa.ApplicationCore.EntityModel.Validation
{
    /// <summary>
    /// General name validation class, for validating names of entities, types, relationships and other name elements.
    /// </summary>
    public class EntityModelNameValidator : GeneralNameValidator
    {
        #region Class Member Declarations
        /// <summary>
        /// If set to false, EntityModel name validation is disabled. 
        /// </summary>
        public static bool EnableEntityModelNameValidation = true;
        #endregion


        #region Class Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityModelNameValidator"/> class.
        /// </summary>
        /// <param name="containingProject">The containing project, used for checks for duplicates if needed. Can't be null.</param>
        public EntityModelNameValidator(Project containingProject) : this(containingProject, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityModelNameValidator"/> class.
        /// </summary>
        /// <param name="containingProject">The containing project, used for checks for duplicates if needed. Can't be null.</param>
        /// <param name="allowEmptyString">if set to <c>true</c> allows for an empty string as a name.</param>
        public EntityModelNameValidator(Project containingProject, bool allowEmptyString) : base(containingProject, allowEmptyString)
        {
        }


        #endregion


        #region Class Property Definitions
        /// <summary>
        /// Validate the given value.
        /// </summary>
        /// <param name="valueToValidate">The value to validate</param>
        /// <param name="checkForDuplicates">if true, checks for duplicates as well, otherwise not.</param>
        /// <param name="correctValue">The corrected value for this element</param>
        /// <returns>true if the given value is valid, false otherwise</returns>
        public override bool Validate(string valueToValidate, bool checkForDuplicates, out string correctValue)
        {
            // This switch is static, so turning it off affects every validator. Any value is then
            // accepted unchanged, including an empty one.
            if (!EnableEntityModelNameValidation)
            {
                correctValue = valueToValidate;
                return true;
            }

            // checkForDuplicates is not passed on. Duplicate checks for new names happen through
            // the project in ValidateNewEntityModelElementName.
            return this.ValidateName(valueToValidate, true, out correctValue);
        }
        #endregion


        #region Class Public Methods
        /// <summary>
        /// Validates the new name. If the name is not valid, an error message (queued) is added.
        /// </summary>
        /// <param name="newName">The new name.</param>
        /// <param name="groupName">the group name.</param>
        /// <param name="nameOnly">if true, validates only the newName for being a valid name, not going to check for duplicates, for use with the project explorer
        /// as the project explorer does not have a separate node. If false it does a full check including duplicate checks.</param>
        /// <param name="errorText">the text which will be set to the error text this function returns.</param>
        /// <param name="correctName">the corrected name for this name</param>
        /// <returns>
        /// true if the validation succeeded, otherwise false.
        /// </returns>
        public bool ValidateNewEntityModelElementName(string newName, string groupName, bool nameOnly, out string errorText, out string correctName)
        {
            errorText = "";
            // A null newName throws here. Only the trimmed form is used for the duplicate lookup,
            // while Validate gets the name as given.
            string trimmedNewName = newName.Trim();
            bool toReturn = Validate(newName, false, out correctName);

            if (!toReturn)
            {
                errorText += "Name: " + this.ValidationError;
            }

            // With nameOnly false, groupName must not be null. An empty group name skips the group
            // check.
            if (!nameOnly && groupName.Length > 0)
            {
                // new name is valid now check the group
                string throwAwayString;
                // The &= keeps an earlier name failure, so the result stays false even if the
                // group name is valid.
                toReturn &= Validate(groupName, false, out throwAwayString);
                if (!toReturn)
                {
                    errorText += "Group name: " + this.ValidationError;
                }
            }

            // errorText is still empty when this is reached, so the project's out value replaces
            // no earlier message.
            if (toReturn && !nameOnly)
            {
                //  name check succeeded, now, execute full check, with duplicate check as well
                toReturn &= !this.ContainingProject.IsNameInUseInGroup(trimmedNewName, groupName, out errorText);
            }

            return toReturn;
        }

        #endregion

    }
}
