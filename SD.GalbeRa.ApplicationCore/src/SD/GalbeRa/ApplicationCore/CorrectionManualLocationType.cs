namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Sort orders for corrections which point the user to a location to correct a problem manually.
    /// </summary>
    public static class CorrectionManualLocationType
    {
        /// <summary>
        /// Correction which goes to the location where the user can correct the problem.
        /// </summary>
        public const int GoLocation = 1;
    }
}
