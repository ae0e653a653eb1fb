using System;

namespace SD.GalbeRa.ApplicationCore.Exceptions
{
    /// <summary>
    /// Thrown when a violation of validity of the given (clone) data is detected.
    /// </summary>
    [Serializable]
    public class InvalidCloneDataException : Exception
    {
        /// <summary>
        /// Initializes a new instance of Exception with a specified error message.
        /// </summary>
        /// <param name="message"></param>
        public InvalidCloneDataException(string message)
            : base(message) { }
    }
}
