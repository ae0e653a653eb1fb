namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// enum for identifying correction action for a problem. 
    /// </summary>
    public enum CorrectionActionType
    {
        /// <summary>
        /// No correction action
        /// </summary>
        None,
        /// <summary>
        /// Execute a method, the method is defined in the object
        /// </summary>
        Execute,
        /// <summary>
        /// Go to a certain location, for example a certain text in a certain xml element.
        /// </summary>
        GoLocation,
        /// <summary>
        /// Act on a compilation event
        /// </summary>
        OnCompilationEvent = 3
    }
}
