using System.Linq;
using SD.GalbeRa.ApplicationCore.Validation;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.DerivedModel.Validation
{
	/// <summary>
	/// EmbeddedDerivedElement name validator class. This validator works like the RootDocumentNameValidator with one difference: the name should not yet be in use in the
	/// same document (as an embedded doc) 
	/// </summary>
	public class EmbeddedDocumentNameValidator : GeneralNameValidator
	{
		/// <summary>
		/// The embedded document to validate
		/// </summary>
		private EmbeddedDocumentDefinition _toValidate;
		
		/// <summary>
		/// CTor. Sets up for specific element in a given project.
		/// </summary>
		/// <param name="toValidate">The embedded doc to validate</param>
		public EmbeddedDocumentNameValidator(EmbeddedDocumentDefinition toValidate) : base(null)
		{
			ArgumentVerifier.CantBeNull(toValidate, "toValidate");
			_toValidate = toValidate;
		}


		/// <summary>
		/// Validates if the name is valid and can be set for an embedded derived element with the given project and (in case of modification) original element.
		/// </summary>
		/// <param name="valueToValidate">Value of the name validate.</param>
		/// <param name="checkForDuplicates">if set to true, duplicates will be checked, meaning that the name should also be unique
		/// amongst all (embedded) doc names inside the parent document.</param>
		/// <param name="correctValue">if the value isn't correct (for whatever reason), the correct value.</param>
		/// <returns>
		/// true if the value applies to the rules of this validator, otherwise false
		/// </returns>
		public override bool Validate(string valueToValidate, bool checkForDuplicates, out string correctValue)
		{
			bool toReturn = false;
			// Set first because the out parameter must be assigned even when ValidateName throws.
			correctValue = valueToValidate;
			try
			{
				// Passing true means ValidateName itself skips the set-wide duplicate check; the
				// only duplicate test is the one against the parent document below.
				toReturn = this.ValidateName(valueToValidate, true, out correctValue);
				// Lowered once here so the parent check compares case-insensitively.
				string lowerValue = correctValue.ToLowerInvariant();
				// check if name is in use in parent doc
				if(toReturn && checkForDuplicates && this.CheckIfNameIsInUseInParentDoc(lowerValue))
				{
					toReturn = false;
					this.SetLastValidationError(string.Format("The name '{0}' is already in use by another Embedded Derived Element in the parent derived element (case-insensitive check)", valueToValidate));
				}
			}
			catch
			{
				// Any exception, including a null name, ends up as a plain invalid-name result
				// instead of propagating.
				this.SetLastValidationError(string.Format("The name '{0}' is not a valid name.", valueToValidate));
				return false;
			}
			return toReturn;
		}


		/// <summary>
		/// Checks if name check in use in parent document.
		/// </summary>
		/// <param name="nameToCheck">The pre-lowercased name to check.</param>
		/// <returns>true if the name is in use in the parent document</returns>
		private bool CheckIfNameIsInUseInParentDoc(string nameToCheck)
		{
			// An embedded document that isn't placed in a field list yet can't clash with
			// anything.
			if((_toValidate.ContainingField == null) || (_toValidate.ContainingField.ContainingList == null))
			{
				return false;
			}
			var parentDoc = _toValidate.ContainingField.ContainingDocument;
			if(parentDoc == null)
			{
				return false;
			}
			// The document being validated is itself among these fields, so it is skipped
			// and keeping its own current name doesn't count as in use.
			return parentDoc.Fields.Select(f=>f.Source).OfType<EmbeddedDocumentDefinition>().Any(sourceAsDoc => (sourceAsDoc != _toValidate) && (sourceAsDoc.Name.ToLowerInvariant() == nameToCheck));
		}
	}
}
