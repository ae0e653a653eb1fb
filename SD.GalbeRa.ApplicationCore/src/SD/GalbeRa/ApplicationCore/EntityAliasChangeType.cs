using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for EntityAliasChangeType
    /// </summary>
    public enum EntityAliasChangeType
    {
        /// <summary>
        /// Value of Alias was changed
        /// </summary>
        Alias,
        /// <summary>
        /// Value of AliassedEntity was changed
        /// </summary>
        AliassedEntity
    }
}
