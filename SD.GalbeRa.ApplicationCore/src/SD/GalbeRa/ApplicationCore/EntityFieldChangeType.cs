using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for EntityFieldChangeType
    /// </summary>
    public enum EntityFieldChangeType
    {
        /// <summary>
        /// Value of Name was changed
        /// </summary>
        Name,
        /// <summary>
        /// Value of Type was changed
        /// </summary>
        Type,
        /// <summary>
        /// Value of PkFlag was changed
        /// </summary>
        PkFlag,

        /// <summary>
        /// Value of Sequence was changed
        /// </summary>
        Sequence,
        /// <summary>
        /// Value of IsIdentityFlag was changed
        /// </summary>
        IsIdentityFlag,

        /// <summary>
        /// Value of IsNullableFlag was changed
        /// </summary>
        IsNullableFlag,

        /// <summary>
        /// Value of IsReadOnlyFlag was changed
        /// </summary>
        IsReadOnlyFlag,

        /// <summary>
        /// Value of InternalInfo was changed
        /// </summary>
        InternalData
    }
}
