using System.Linq;
using SD.GalbeRa.ApplicationCore.Validation;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.DerivedModel.Validation
{
	/// <summary>
	/// Validator derived from GeneralNameInSetValidator targeting the Document type.
	/// </summary>
	public class RootDocumentNameValidator : GeneralNameInSetValidator<RootDocumentDefinition>
	{
		/// <summary>
		/// CTor. Sets up for specific element in a given project.
		/// </summary>
		/// <param name="document">Document.</param>
		public RootDocumentNameValidator(RootDocumentDefinition document)
			: base(document, d => d.Name, document.ContainingModel, "Root Derived Element Definition", null)
		{
		}
	}
}
