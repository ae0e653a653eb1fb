namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Identifiers of corrections added to correctable messages, used as their sort order.
    /// </summary>
    public enum CorrectionID
    {
        /// <summary>
        /// Open the editor of the element containing the problem.
        /// </summary>
        OpenGroupableContainerEditor = 1
    }
}
