using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum to hold the model type using a framework setting (in GeneratorSetUps)
    /// </summary>
    [Flags]
    public enum FrameworkUsingModelType
    {
        /// <summary>
        /// Not used in either model
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// The setting has meaning for the entity model project/files.
        /// </summary>
        EntityModel=0x01,
        /// <summary>
        /// The setting has meaning for the relational model project/files.
        /// </summary>
        RelationalModel=0x02,
        /// <summary>
        /// The setting has meaning for a derived model file.
        /// </summary>
        DerivedModel=0x04,
        /// <summary>
        /// The setting has meaning for entity, relational and derived models
        /// </summary>
        All = 0x07,
        /// <summary>
        /// The setting is a project setting for the entity model
        /// </summary>
        Project = 0x08
    }
}
