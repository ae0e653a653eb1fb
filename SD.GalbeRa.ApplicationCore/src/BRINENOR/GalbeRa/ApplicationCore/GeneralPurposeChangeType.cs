namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Change type used to indicate what changed in the user code.
    /// </summary>
	public enum GeneralPurposeChangeType
	{
        /// <summary>
        /// No specific change type.
        /// </summary>
        None = 0
    }
}
