using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for identifying changes in the DocumentDefinition
    /// </summary>
    public enum DocumentDefinitionChangeType
    {
        /// <summary>
        /// Value for FullName was changed
        /// </summary>
        FullName,
        /// <summary>
        /// Value for Name was changed
        /// </summary>
        Name,

        /// <summary>
        /// Value for Fields was changed
        /// </summary>
        Fields,

        /// <summary>
        /// Value for IDField was changed
        /// </summary>
        IDField,


        /// <summary>
        /// The value for RootEntityInheritance was changed
        /// </summary>
        RootEntityInheritance,

        /// <summary>
        /// The value for RootElementName was changed
        /// </summary>
        RootElementName,

        /// <summary>
        /// The value for SetOfSubtypes was changed
        /// </summary>
        SetOfSubtypes,

        /// <summary>
        /// The value for ContainingModelName was changed
        /// </summary>
        ContainingModelName
    }
}
