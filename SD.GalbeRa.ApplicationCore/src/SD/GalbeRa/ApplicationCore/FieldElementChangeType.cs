using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for identifying changes in the FieldElement
    /// </summary>
    public enum FieldElementChangeType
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
        /// Value for IsOptional was changed
        /// </summary>
        IsOptional,

        /// <summary>
        /// Value for MaxLength was changed
        /// </summary>
        MaxLength,

        /// <summary>
        /// Value for Precision was changed
        /// </summary>
        Precision,

        /// <summary>
        /// Value for Scale was changed
        /// </summary>
        Scale,

        /// <summary>
        /// Value for Description was changed
        /// </summary>
        Description,

        /// <summary>
        /// Value for IsPartOfIdentifyingFields was changed
        /// </summary>
        IsPartOfIdentifyingFields,

        /// <summary>
        /// Value for IsDiscriminator was changed
        /// </summary>
        IsDiscriminator,

        /// <summary>
        /// Value for Direction was changed
        /// </summary>
        Direction,

        /// <summary>
        /// Value for IsForeignKeyField was changed
        /// </summary>
        IsForeignKeyField,

        /// <summary>
        /// Value for FieldIndex was changed
        /// </summary>
        FieldIndex
    }
}
