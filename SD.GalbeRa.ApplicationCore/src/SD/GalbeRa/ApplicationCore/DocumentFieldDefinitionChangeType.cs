using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for DocumentFieldDefinitionChangeType
    /// </summary>
    public enum DocumentFieldDefinitionChangeType
    {
        /// <summary>
        /// Value for Name was changed
        /// </summary>
        Name,
        /// <summary>
        /// Value for Source was changed
        /// </summary>
        Source
    }
}
