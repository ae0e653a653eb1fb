using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for identifying the type of the relationship, can be added to an IRelationship instance manually as well. 
    /// </summary>
    public enum EntityRelationshipType
    {
        /// <summary>
        /// Undefined type
        /// </summary>
        Undefined,
        /// <summary>
        /// 1-1 relationship
        /// </summary>
        OneToOne,
        /// <summary>
        /// 1-m relationship
        /// </summary>
        OneToMany,
        /// <summary>
        /// m-m relationship
        /// </summary>
        ManyToMany,
        /// <summary>
        /// m-1 relationship
        /// </summary>
        ManyToOne
    }
}
