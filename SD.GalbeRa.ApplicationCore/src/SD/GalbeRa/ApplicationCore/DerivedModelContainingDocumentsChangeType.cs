using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for identifying changes in the DocumentDefinition
    /// </summary>
    public enum DerivedModelContainingDocumentsChangeType
    {
        /// <summary>
        /// The value is just added
        /// </summary>
        RootDocumentAdded,
        /// <summary>
        /// The value is changed to a new value
        /// </summary>
        RootDocumentChanged,
        /// <summary>
        /// The value is removed
        /// </summary>
        RootDocumentRemoved
    }
}
