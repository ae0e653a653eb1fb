namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Sort orders for corrections added to a correctable message, by importance. Corrections are listed by ascending sort order, so the most
    /// important one comes first.
    /// </summary>
    public static class CorrectionImportance
    {
        /// <summary>
        /// The most important correction, listed first.
        /// </summary>
        public const int Highest = 1;
    }
}
