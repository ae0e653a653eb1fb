using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for identifying changes in the DocumentDefinition
    /// </summary>
    public enum DerivedModelDefinitionChangeType
    {
        /// <summary>
        /// Value for Name was changed
        /// </summary>
        Name,

        /// <summary>
        /// Value for ContainingDocuments was changed
        /// </summary>
        ContainingDocuments,

        /// <summary>
        /// Value for TargetFramework was changed
        /// </summary>
        TargetFramework,
    }
}
