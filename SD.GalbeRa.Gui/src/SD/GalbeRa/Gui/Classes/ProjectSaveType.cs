namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Enum for the type of the save operation to perform
	/// </summary>
	public enum ProjectSaveType
	{
		/// <summary>
		/// Save operation type is unknown
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Normal save, at the project's location
		/// </summary>
		NormalSave,
		/// <summary>
		/// Save as normal save operation
		/// </summary>
		NormalSaveAs,
		/// <summary>
		/// Save as a backup copy
		/// </summary>
		BackupCopy
	}
}
