namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Types of field naming patterns available for use.
    /// </summary>
    internal enum FieldNamePatternType
    {
        /// <summary>
        /// %IntermediateEntityNamePlural
        /// </summary>
        FieldMappedOnManyToManyPattern,
        /// <summary>
        /// %EndEntityNameSingular
        /// </summary>
        FieldMappedOnOneManyToOnePattern,
        /// <summary>
        /// %EndEntityNamePlural
        /// </summary>
        FieldMappedOnOneToManyPattern
    }
}
