namespace SD.GalbeRa.Gui.Classes
{
    /// <summary>
	/// Type for filtering in the fields editor
	/// </summary>
	internal enum FieldsEditorFilterType
	{
		/// <summary>
		/// ShowNormalFields is zero, so it is the default filter.
		/// </summary>
		ShowNormalFields = 0,
		ShowForeignKeyFields,
		ShowAllFields
	}
}
