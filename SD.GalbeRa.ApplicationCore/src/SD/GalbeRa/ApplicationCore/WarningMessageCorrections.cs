namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Identifiers of the corrections added to warning messages, used as their sort order.
    /// </summary>
    public enum WarningMessageCorrections
    {
        /// <summary>
        /// Go to the element the warning is about.
        /// </summary>
        GoTo = 1,
        /// <summary>
        /// Remove the unique constraint the warning is about.
        /// </summary>
        RemoveUc
    }
}
