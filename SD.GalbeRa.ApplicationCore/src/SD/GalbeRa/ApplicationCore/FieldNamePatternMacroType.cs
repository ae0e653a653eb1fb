namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Types of macros for the field names for one-one, one-many etc. field naming patterns.
    /// </summary>
    internal enum FieldNamePatternMacroType
    {
        /// <summary>
        /// %StartEntityName (both singular and plural are supported)
        /// </summary>
        StartEntityName,
        /// <summary>
        /// %StartEntityNameSingular
        /// </summary>
        StartEntityNameSingular,
        /// <summary>
        /// %StartEntityNamePlural
        /// </summary>
        StartEntityNamePlural,
        /// <summary>
        /// %EndEntityName (both singular and plural are supported)
        /// </summary>
        EndEntityName,
        /// <summary>
        /// %EndEntityNameSingular
        /// </summary>
        EndEntityNameSingular,
        /// <summary>
        /// %EndEntityNamePlural
        /// </summary>
        EndEntityNamePlural,
        /// <summary>
        /// %IntermediateEntityName (both singular and plural are supported)
        /// </summary>
        IntermediateEntityName,
        /// <summary>
        /// %IntermediateEntityNameSingular
        /// </summary>
        IntermediateEntityNameSingular,
        /// <summary>
        /// %IntermediateEntityNamePlural
        /// </summary>
        IntermediateEntityNamePlural
    }
}
