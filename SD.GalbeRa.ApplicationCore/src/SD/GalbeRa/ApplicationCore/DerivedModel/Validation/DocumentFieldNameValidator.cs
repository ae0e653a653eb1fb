using SD.GalbeRa.ApplicationCore.Validation;

namespace SD.GalbeRa.ApplicationCore.DerivedModel.Validation
{
    /// <summary>
    /// Validator derived from GeneralNameInSetValidator targeting the DocumentFieldDefinition type.
    /// </summary>
    public class DocumentFieldNameValidator : GeneralNameInSetValidator<DocumentFieldDefinition>
    {
        /// <summary>
        /// CTor. Sets up for specific element in a given project.
        /// </summary>
        /// <param name="field">Document field</param>
        public DocumentFieldNameValidator(DocumentFieldDefinition field)
            : base(field, d => d.Name, field.ContainingList, "Derived Element Field", null)
        {
        }
    }
}
