using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for identifying changes in the GroupableModelElementMappingChangeType
    /// </summary>
    public enum GroupableModelElementMappingChangeType
    {
        /// <summary>
        /// Add/remove of an instance
        /// </summary>
        None,
        /// <summary>
        /// Value of MappedTarget changed
        /// </summary>
        MappedTarget,
        /// <summary>
        /// Value for FieldMappings was changed
        /// </summary>
        FieldMappings,
        /// <summary>
        /// Value for ReturnElementMapping was changed
        /// </summary>
        ReturnElementMapping,
        /// <summary>
        /// Value for ActionCombination was changed
        /// </summary>
        ActionCombination
    }
}
