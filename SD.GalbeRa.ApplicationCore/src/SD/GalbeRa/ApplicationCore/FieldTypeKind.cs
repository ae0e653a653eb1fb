using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for identifying the type of the data this FieldTypeDefinition instance actually defines. It can by a pure .NET
    /// type or a ValueTypeDefinition type
    /// </summary>
    public enum FieldTypeKind
    {
        /// <summary>
        /// The field type definition instance represents a pure .NET type
        /// </summary>
        DotNetType,
        /// <summary>
        /// The field type definition instance represents a ValueTypeDefinition instance.
        /// </summary>
        ValueTypeDefinition,
        /// <summary>
        /// No type
        /// </summary>
        None,
        /// <summary>
        /// An artificial type
        /// </summary>
        Artificial
    }
}
