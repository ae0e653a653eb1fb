using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for identifying the type of the source for the document field
    /// </summary>
    public enum DocumentFieldSourceType
    {
        /// <summary>
        /// Unknown is 0; the real kinds start at 1.
        /// </summary>
        Unknown,
        EntityField,
        Document,
        ListOfDocuments,
        /// <summary>
        /// A property of the document
        /// </summary>
        Property = 4,
        /// <summary>
        /// A filter property of the document
        /// </summary>
        FilterProperty = 5
    }
}
