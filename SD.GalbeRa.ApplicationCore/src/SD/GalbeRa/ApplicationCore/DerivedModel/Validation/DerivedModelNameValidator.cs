using System.Linq;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Validation;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.DerivedModel.Validation
{
    /// <summary>
    /// Validator derived from GeneralNameInSetValidator targeting the DerivedModelDefinition type.
    /// </summary>
    public class DerivedModelNameValidator : GeneralNameInSetValidator<DerivedModelDefinition>
    {
        /// <summary>
        /// CTor. Sets up for specific element in a given project.
        /// </summary>
        /// <param name="containingProject">Containing project.</param>
        /// <param name="model">Model.</param>
        public DerivedModelNameValidator(Project containingProject, DerivedModelDefinition model) 
            : base(model, m=>m.Name, containingProject.DerivedModels, "Derived Model Definition", containingProject)
        {
        }


        /// <summary>
        /// Method to validate if a new name for a derived element is valid. This method will recognize when the string to validate is the value of 
        /// the element to validate, which means that validation is done with override args.
        /// </summary>
        /// <param name="newName">The new name to check.</param>
        /// <param name="checkForDuplicates">if set to true, duplicates will be checked amongst all elements in the set, enforcing a unique name.
        /// If false, duplicate elements with the same name are allowed</param>
        /// <param name="errorText">Error text, if validation fails</param>
        /// <param name="correctName">If newName wasn't valid, this is the suggested correct name.</param>
        /// <returns>
        /// true if the name can be applied, otherwise false
        /// </returns>
        public bool ValidateNewDerivedModelName(string newName, bool checkForDuplicates, out string errorText, out string correctName)
        {
            errorText = string.Empty;
            // Trimmed first so leading or trailing spaces neither fail the check nor end up in the
            // returned name.
            string nameToCheck = newName.Trim();
            bool toReturn = this.Validate(nameToCheck, checkForDuplicates, out correctName);
            if(!toReturn)
            {
                errorText += "Name: " + this.ValidationError;
            }
            return toReturn;
        }


        /// <summary>
        /// Method to validate if a new name for a RootDerivedElementDefinition is valid. This method will set up the duplicate check so it'll not complain
        /// if the name is equal to the current name of the root element. It will complain if another instance in the model has the same name
        /// The error text variable will be filled with all the error strings, if newName isn't valid. 
        /// </summary>
        /// <param name="newName">The new name to check.</param>
        /// <param name="errorText">Error text, if validation fails.</param>
        /// <param name="correctName">Correct name, if newName is not valid.</param>
        /// <returns></returns>
        internal bool ValidateNewRootDocumentName(string newName, out string errorText, out string correctName)
        {
            errorText = string.Empty;
            string nameToCheck = newName.Trim();
            // The untrimmed name is checked here while the duplicate test below uses the trimmed
            // one; duplicates are left to that test.
            bool toReturn = this.Validate(newName, false, out correctName);
            if(!toReturn)
            {
                errorText += "Name: " + this.ValidationError;
            }
            // check it isn't in use anywhere in the model
            if(toReturn && this.Element != null && this.Element.Any(r => r.Name.ToLowerInvariant()==nameToCheck.ToLowerInvariant()))
            {
                toReturn = false;
                errorText += string.Format("The name '{0}' is already in use in Derived Model '{1}' (case insensitive check).", nameToCheck, this.Element.Name);
            }
            return toReturn;
        }
	}
}
