using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.MetaData.Validation
{
	/// <summary>
	/// Name validator for sequences.
	/// </summary>
	public class SequenceNameValidator : MetaDataNameValidator
	{
		private readonly DBSequence _containingSequence;
		private readonly string _catalogName;
		private readonly string _schemaName;


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="catalogName">Catalog name</param>
		/// <param name="schemaName">Schema name</param>
		/// <param name="containingSequence">Sequences containing the sequence to validate.</param>
		/// <param name="metaData">Meta data instance</param>
		public SequenceNameValidator(string catalogName, string schemaName, DBSequence containingSequence, DatabaseMetaData metaData) : base(metaData)
		{
			_catalogName = catalogName;
			_schemaName = schemaName;
			_containingSequence = containingSequence;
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
					// Falls back to the catalog and schema names when the sequence is new or not
					// yet attached to a schema and catalog.
					if((_containingSequence == null) || (_containingSequence.ContainingSchema == null) || (_containingSequence.ContainingSchema.ParentCatalog == null))
					{
						catalogToUse = this.MetaData.FindCatalogByName(_catalogName);
					}
					else
					{
						catalogToUse = _containingSequence.ContainingSchema.ParentCatalog;
						schemaToUse = _containingSequence.ContainingSchema;
					}
					// A schema taken from the sequence itself is kept; only the fallback path
					// looks it up by name.
					if((catalogToUse != null) && (schemaToUse == null))
					{
						schemaToUse = catalogToUse.FindSchemaByName(_schemaName);
					}
					var hasDuplicate = false;
					// With no resolvable schema the duplicate check is skipped and the name is
					// accepted.
					if(schemaToUse != null)
					{
						var collidingSequence = schemaToUse.FindSequenceByName(correctValueToUse, true);
						hasDuplicate = (collidingSequence != null) && (collidingSequence != _containingSequence);
						if(hasDuplicate)
						{
							toSetErrorTo = $"The name '{correctValueToUse}' is already in use by another sequence (e.g. with different casing).";
						}
						else
						{
							// Sequences share the schema's namespace with views, tables and stored
							// procedures, so each is checked in turn and the first hit sets the
							// message.
							hasDuplicate = schemaToUse.FindViewByName(correctValueToUse, true) != null;
							if(hasDuplicate)
							{
								toSetErrorTo = $"The name '{correctValueToUse}' is already in use as a view (e.g. with different casing).";
							}
							else
							{
								hasDuplicate = schemaToUse.FindTableByName(correctValueToUse, true) != null;
								if(hasDuplicate)
								{
									toSetErrorTo = $"The name '{correctValueToUse}' is already in use as a table (e.g. with different casing).";
								}
								else
								{
									// Only reached when no sequence, view or table uses the name.
									hasDuplicate = schemaToUse.FindStoredProcedureByName(correctValueToUse, true) != null;
									if(hasDuplicate)
									{
										toSetErrorTo = $"The name '{correctValueToUse}' is already in use as a stored procedure (e.g. with different casing).";
									}
								}
							}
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
