using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for FieldMappingChangeType
    /// </summary>
    public enum FieldMappingChangeType
    {
        /// <summary>
        /// Value of _mappedField was changed
        /// </summary>
        MappedField,
        /// <summary>
        /// Value of _mappedTarget was changed
        /// </summary>
        MappedTarget,
        /// <summary>
        /// Value of SequenceToUse was changed
        /// </summary>
        SequenceToUse,
        /// <summary>
        /// Value of TypeConverterToUse was changed
        /// </summary>
        TypeConverterToUse
    }
}
