using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Holds the different value types, human readable, for discriminator values. 
    /// </summary>
    public enum DiscriminatorValueType
    {
        /// <summary>
        /// Unknown is 0, the value an unset field gets.
        /// </summary>
        Unknown,
        Int64,
        Int32,
        Int16,
        Byte,
        String,
        Guid,
        Decimal
    }
}
