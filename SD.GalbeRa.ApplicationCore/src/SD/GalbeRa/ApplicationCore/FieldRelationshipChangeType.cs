using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for FieldRelationshipChangeType
    /// </summary>
    public enum FieldRelationshipChangeType
    {
        /// <summary>
        /// Value for ForeignKeyField was changed
        /// </summary>
        ForeignKeyField,
        /// <summary>
        /// Value for PrimaryKeyField was changed
        /// </summary>
        PrimaryKeyField,
        /// <summary>
        /// Value for Description was changed
        /// </summary>
        Description
    }
}
