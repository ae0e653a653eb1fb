namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// enum for identifying the usage of groups in the project
    /// </summary>
    public enum GroupUsageType
    {
        /// <summary>
        /// Groups are used to visually group the entities in the designer as a structuring mechanism (EntityElement.GroupName property can be used to control this)
        /// </summary>
        AsVisualGroupingMechanism,
        /// <summary>
        /// Groups are used to separate the entities into separate projects
        /// </summary>
        AsSeparateProjects
    }
}
