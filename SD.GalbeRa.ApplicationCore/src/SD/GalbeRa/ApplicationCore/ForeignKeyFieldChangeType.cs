using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for ForeignKeyFieldChangeType
    /// </summary>
    public enum ForeignKeyFieldChangeType
    {
        /// <summary>
        /// Value of Name was changed
        /// </summary>
        Name,
        /// <summary>
        /// Value of IsOptional was changed
        /// </summary>
        IsOptional,
        /// <summary>
        /// Value of MappedField was changed
        /// </summary>
        MappedField,
        /// <summary>
        /// Value of Description was changed
        /// </summary>
        Description,
        /// <summary>
        /// Value of FieldType was changed
        /// </summary>
        FieldType,
        /// <summary>
        /// Value of PartOfIdentifyingFields was changed
        /// </summary>
        IsPartOfIdentifyingFields,
        /// <summary>
        /// Value of IsHidden was changed
        /// </summary>
        IsHidden,
        /// <summary>
        /// Value of IsDiscriminator was changed
        /// </summary>
        IsDiscriminator,
        /// <summary>
        /// Value of IsReadOnly was chanegd
        /// </summary>
        IsReadOnly,
    }
}
