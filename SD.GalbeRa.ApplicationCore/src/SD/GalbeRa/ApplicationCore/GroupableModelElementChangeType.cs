using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for identifying changes in e.g. the EntityElement
    /// </summary>
    public enum GroupableModelElementChangeType
    {
        /// <summary>
        /// No change, add/remove operation
        /// </summary>
        None,
        /// <summary>
        /// Value for Name was changed
        /// </summary>
        Name,

        /// <summary>
        /// Value for GroupName was changed
        /// </summary>
        GroupName,

        /// <summary>
        /// Value for Fields was changed
        /// </summary>
        Fields,
        /// <summary>
        /// Value for IdentifyingFields was changed
        /// </summary>
        IdentifyingFields,
        /// <summary>
        /// Value for InheritanceHierarchy was changed
        /// </summary>
        InheritanceHierarchy,
        /// <summary>
        /// Value for IsAbstract was changed
        /// </summary>
        IsAbstract,
        /// <summary>
        /// Value for FieldsMappedOntoRelatedFields was changed
        /// </summary>
        FieldsMappedOntoRelatedFields,
        /// <summary>
        /// Value for Relationships was changed
        /// </summary>
        Relationships,
        /// <summary>
        /// Value for Navigators was changed
        /// </summary>
        Navigators,
        /// <summary>
        /// Value for DiscriminatorValue was changed
        /// </summary>
        DiscriminatorValue,
        /// <summary>
        /// Value for InheritanceType was changed
        /// </summary>
        InheritanceType,
        /// <summary>
        /// Value for SuperType was changed
        /// </summary>
        SuperType,
        /// <summary>
        /// Value for UniqueConstraints was changed
        /// </summary>
        UniqueConstraints,
        /// <summary>
        /// Value for FieldIndexes was changed.
        /// </summary>
        FieldIndexes,
        /// <summary>
        /// Value for the Return was Changed
        /// </summary>
        ReturnElement,
        /// <summary>
        /// A default value changed
        /// </summary>
        DefaultValueChanged = 100,
        /// <summary>
        /// A field mapping changed
        /// </summary>
        FieldMappingChange = 101,
        /// <summary>
        /// The output setting values changed
        /// </summary>
        OutputSettingValueContainerChanged = 102,
        /// <summary>
        /// The element was removed
        /// </summary>
        Removed = 103,
        /// <summary>
        /// The element was renamed
        /// </summary>
        Rename = 104
    }
}
