using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.Core;


namespace SD.GalbeRa.ApplicationCore.EntityModel.Validation
{
	/// <summary>
	/// Validator for type shortcuts
	/// </summary>
	public class TypeShortcutStringValidator : IValidator<string>
	{
		#region Class Member Declarations
		private readonly TypeShortcutBindingList _customTypeShortcuts;
		private readonly List<TypeShortcut> _systemShortcuts;
		private string _validationError;

		#endregion


		#region Properties

		/// <summary>
		/// The last validation error reported
		/// </summary>
		public string ValidationError
		{
			get { return this._validationError; }
		}

		#endregion


		#region Constructors

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="customTypeShortcuts">The custom type shortcuts.</param>
		/// <param name="systemShortcuts">The system shortcuts.</param>
		public TypeShortcutStringValidator(TypeShortcutBindingList customTypeShortcuts, List<TypeShortcut> systemShortcuts)
		{
			this._systemShortcuts = systemShortcuts;
			this._customTypeShortcuts = customTypeShortcuts;
		}

		#endregion


		#region IValidator<string> Members

		/// <summary>
		/// Performs the validation and sets error, which can be retrieved with ValidationError
		/// </summary>
		/// <param name="valueToValidate">the section name to validate</param>
		/// <param name="checkForDuplicates">if set to true, validator checks for duplicate names</param>
		/// <param name="correctValue">The correct value of the value to validate. Given the convention options of the project, the validator
		/// generates a string which would be a correct value for valueToValidate</param>
		/// <returns>
		/// True if the name is valid, false otherwise
		/// </returns>
		public bool Validate(string valueToValidate, bool checkForDuplicates, out string correctValue)
		{
			bool toReturn = true;
			this._validationError = string.Empty;
			correctValue = valueToValidate;
			// Whitespace-only input is not empty here; it fails the next check instead, because
			// trimming changes its length.
			if (string.IsNullOrEmpty(valueToValidate))
			{
				toReturn = false;
				this._validationError = "Shortcut can't be an empty string";
			}
			else
			{
				var trimmedValue = valueToValidate.Trim();
				// Only the length is compared, so any leading or trailing whitespace fails. For
				// example "  int" trims to length 3 against 5.
				if (trimmedValue.Length != valueToValidate.Length)
				{
					toReturn = false;
					this._validationError = "Shortcut can't be prefixed nor suffixed with spaces";
				}
				else if (checkForDuplicates)
				{
					// check if this type shortcut already is present
					if (this._systemShortcuts.Any(tsc => tsc.Shortcut.ToLowerInvariant() == trimmedValue.ToLowerInvariant()) || this._customTypeShortcuts.Any(tsc => tsc.Shortcut.ToLowerInvariant() == trimmedValue.ToLowerInvariant()))
					{
						toReturn = false;
						this._validationError = string.Format("The shortcut value '{0}' is already specified.", trimmedValue);
					}
				}
			}
			return toReturn;
		}

		#endregion
	}
}
