using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.MetaData.Validation
{
	/// <summary>
	/// Name validator for table fields
	/// </summary>
	public class TableFieldNameValidator : MetaDataNameValidator
	{
		/// <summary>
		/// Must be non-null when duplicates are checked; a null table throws and is reported as an
		/// invalid name by the catch below.
		/// </summary>
		private readonly DBTable _containingTable;
		private readonly DBTableField _containingField;


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingTable">The table which holds the field which has to be validated. Should not be null</param>
		/// <param name="containingField">The field which is validated. Could be null if the validation is performed on an as-yet-not-added field</param>
		/// <param name="metaData">Meta data instance</param>
		public TableFieldNameValidator(DBTable containingTable, DBTableField containingField, DatabaseMetaData metaData) : base(metaData)
		{
			_containingTable = containingTable;
			_containingField = containingField;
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
				toReturn = ValidateName(valueToValidate, out correctValue);
				string correctValueToUse = correctValue;
				if(toReturn && checkForDuplicates)
				{
					// check for duplicates.
					var collidingField = _containingTable.FindFieldByName(correctValueToUse, true);
					if((collidingField != null) && (_containingField != collidingField))
					{
						var toSetErrorTo = $"The name '{correctValueToUse}' is already in use as a table field (e.g. with different casing).";
						toReturn = false;
						this.SetLastValidationError(toSetErrorTo);
					}
				}
			}
			catch
			{
				// Exceptions are turned into a rejection, not rethrown, so callers only ever see
				// false and the error text.
				this.SetLastValidationError($"The name '{valueToValidate}' is not a valid name.");
				toReturn = false;
			}
			return toReturn;
		}
	}
}
