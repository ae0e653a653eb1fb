using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.MetaData.Validation
{
	/// <summary>
	/// Name validator for schemas.
	/// </summary>
	public class SchemaNameValidator : MetaDataNameValidator
	{
		private readonly DBSchema _containingSchema;
		private readonly string _catalogName;


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="catalogName">Catalog name</param>
		/// <param name="containingSchema">Schema containing the schema to validate.</param>
		/// <param name="metaData">Meta data instance</param>
		public SchemaNameValidator(string catalogName, DBSchema containingSchema, DatabaseMetaData metaData) : base(metaData, false, false)
		{
			_catalogName = catalogName;
			_containingSchema = containingSchema;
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
					var toSetErrorTo = string.Empty;
					// An existing schema resolves its own catalog; a new schema is looked up by
					// catalog name, which may find nothing.
					DBCatalog catalogToUse = (_containingSchema == null) ? this.MetaData.FindCatalogByName(_catalogName) : _containingSchema.ParentCatalog;
					bool hasDuplicate = false;
					// When no catalog is found, duplicates can't be checked and the name passes on
					// the syntax check alone.
					if(catalogToUse != null)
					{
						var collidingSchema = catalogToUse.FindSchemaByName(correctValueToUse, true);
						// Finding the schema being edited is not a collision, so renaming only the
						// casing of a schema passes.
						hasDuplicate = (collidingSchema != null) && (collidingSchema != _containingSchema);

						if(hasDuplicate)
						{
							toSetErrorTo = $"The name '{correctValueToUse}' is already in use by a different schema (e.g. with different casing).";
						}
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
				this.SetLastValidationError($"The name '{valueToValidate}' is not a valid name.");
				toReturn = false;
			}
			return toReturn;
		}
	}
}
