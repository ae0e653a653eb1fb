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
        AliassedEntity,
        /// <summary>
        /// Same value as Alias.
        /// </summary>
        AliasChanged = Alias,
        /// <summary>
        /// Same value as AliassedEntity.
        /// </summary>
        EntityChanged = AliassedEntity
    }
}
