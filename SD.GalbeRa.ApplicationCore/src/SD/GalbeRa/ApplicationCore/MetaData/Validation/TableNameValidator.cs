using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.MetaData.Validation
{
	/// <summary>
	/// Name validator for tables.
	/// </summary>
	public class TableNameValidator : MetaDataNameValidator
	{
		private readonly DBTable _containingTable;
		private readonly string _catalogName;
		private readonly string _schemaName;


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="catalogName">Catalog name</param>
		/// <param name="schemaName">Schema name</param>
		/// <param name="containingTable">Table containing the table to validate.</param>
		/// <param name="metaData">Meta data instance</param>
		public TableNameValidator(string catalogName, string schemaName, DBTable containingTable, DatabaseMetaData metaData) : base(metaData)
		{
			_catalogName = catalogName;
			_schemaName = schemaName;
			_containingTable = containingTable;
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
					var toSetErrorTo = string.Empty;
					// check for duplicates.
					DBSchema schemaToUse = null;
					DBCatalog catalogToUse;
					// Mirrors the sequence validator: an attached table supplies its own schema, a
					// new table resolves it from the stored names.
					if((_containingTable == null) || (_containingTable.ContainingSchema == null) || (_containingTable.ContainingSchema.ParentCatalog == null))
					{
						catalogToUse = this.MetaData.FindCatalogByName(_catalogName);
					}
					else
					{
						catalogToUse = _containingTable.ContainingSchema.ParentCatalog;
						schemaToUse = _containingTable.ContainingSchema;
					}
					if((catalogToUse != null) && (schemaToUse == null))
					{
						schemaToUse = catalogToUse.FindSchemaByName(_schemaName);
					}
					var hasDuplicate = false;
					if(schemaToUse != null)
					{
						var collidingTable = schemaToUse.FindTableByName(correctValueToUse, true);
						// The table being edited is excluded, so a casing-only rename is allowed.
						hasDuplicate = (collidingTable != null) && (collidingTable != _containingTable);
						if(hasDuplicate)
						{
							toSetErrorTo = $"The name '{correctValueToUse}' is already in use by another table (e.g. with different casing).";
						}
						else
						{
							// Tables and views share one namespace in a schema; no view is
							// excluded since the object checked is a table.
							hasDuplicate = schemaToUse.FindViewByName(correctValueToUse, true) != null;
							if(hasDuplicate)
							{
								toSetErrorTo = $"The name '{correctValueToUse}' is already in use as a view (e.g. with different casing).";
							}
						}
					}
					// The error is set only after all lookups so the message matches the first
					// collision found.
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
