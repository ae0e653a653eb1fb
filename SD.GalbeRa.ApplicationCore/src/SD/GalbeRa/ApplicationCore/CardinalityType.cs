using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for identifying cardinality, either single or multi element.
    /// </summary>
    public enum CardinalityType
    {
        /// <summary>
        /// Unknown is 0, so a field left unset reads as Unknown.
        /// </summary>
        Unknown,
        SingleElement,
        MultiElement
    }
}
