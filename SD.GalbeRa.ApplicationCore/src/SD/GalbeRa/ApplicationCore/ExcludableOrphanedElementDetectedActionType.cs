using System;
using System.Linq;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Action to undertake if an excludable element is found which is oprhaned (not mapped to a table or view)
    /// </summary>
    public enum ExcludableOrphanedElementDetectedActionType
    {
        /// <summary>
        /// Do nothing, don't handle it.
        /// </summary>
        Ignore,
        /// <summary>
        /// Just log as remark
        /// </summary>
        LogRemarkOnly,
        /// <summary>
        /// Raise an error
        /// </summary>
        RaiseError,
        /// <summary>
        /// Raise a warning
        /// </summary>
        RaiseWarning,
        /// <summary>
        /// Exclude the element from the project
        /// </summary>
        ExcludeFromProject,
        /// <summary>
        /// Mark the element for deletion
        /// </summary>
        MarkForDeletion
    }
}
