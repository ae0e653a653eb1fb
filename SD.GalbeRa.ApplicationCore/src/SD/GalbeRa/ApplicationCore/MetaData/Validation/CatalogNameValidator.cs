using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.MetaData.Validation
{
	/// <summary>
	/// Name validator for catalogs.
	/// </summary>
	public class CatalogNameValidator : MetaDataNameValidator
	{
		/// <summary>
		/// Null when the catalog is new, so any catalog found with the name counts as a duplicate.
		/// </summary>
		private readonly DBCatalog _containingCatalog;


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingCatalog">The catalog which holds the catalog which has to be validated. May be null.</param>
		/// <param name="metaData">Meta data instance</param>
		public CatalogNameValidator(DBCatalog containingCatalog, DatabaseMetaData metaData) : base(metaData, false, false)
		{
			_containingCatalog = containingCatalog;
		}


		/// <summary>
		/// Validates the name passed. If the validation is successful and checkForDuplicates is true, it checks for duplicates as well.
		/// </summary>
		/// <param name="valueToValidate">Value to validate</param>
		/// <param name="checkForDuplicates">flag to validate for duplicates to existing objects</param>
		/// <param name="correctValue">The corrected value of valueToValidate, which is CLS compliant</param>
		/// <returns>true if the valueToValidate is a valid value, false otherwise</returns>
		public override bool Validate(string valueToValidate, bool checkForDuplicates, out string correctValue)
		{
			correctValue = valueToValidate;
			bool toReturn;
			try
			{
				// ValidateName clears the last error first, so a stale message from an earlier
				// call never survives a successful name check.
				toReturn = ValidateName(valueToValidate, out correctValue);
				string correctValueToUse = correctValue;
				if(toReturn && checkForDuplicates)
				{
					// check for duplicates.
					var toSetErrorTo = string.Empty;
					// The lookup ignores casing, so 'Sales' collides with an existing 'SALES'; the
					// catalog being renamed is excluded by reference below.
					var catalogWithName = this.MetaData.FindCatalogByName(correctValueToUse, true);
					var hasDuplicate = ((catalogWithName != null) && (catalogWithName!=_containingCatalog));

					if(hasDuplicate)
					{
						toSetErrorTo = $"The name '{correctValueToUse}' is already in use by a different catalog (e.g. with different casing).";
					}
					if(hasDuplicate)
					{
						toReturn = false;
						this.SetLastValidationError(toSetErrorTo);
					}
				}
			}
			catch
			{
				// Any exception during validation or lookup, including a null name, becomes a
				// plain rejection with this message instead of propagating.
				this.SetLastValidationError($"The name '{valueToValidate}' is not a valid name.");
				toReturn = false;
			}
			return toReturn;
		}
	}
}
