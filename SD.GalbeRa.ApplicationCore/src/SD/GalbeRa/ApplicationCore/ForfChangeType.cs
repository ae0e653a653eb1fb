using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for identifying changes in the FieldElement
    /// </summary>
    public enum ForfChangeType
    {
        /// <summary>
        /// Value for Name was changed
        /// </summary>
        Name,
        /// <summary>
        /// Value for FieldType was changed
        /// </summary>
        FieldType,
        /// <summary>
        /// Value for IsReadOnly was changed
        /// </summary>
        IsReadOnly,
        /// <summary>
        /// Value for MappedField was changed
        /// </summary>
        MappedField
    }
}
