using System;

namespace BRINENOR.GalbeRa.ApplicationCore
{
    /// <summary>
    /// EventArgs derived class specialized for the Change Signals as used in the designer. Contains information
    /// about which project property has been changed.
    /// </summary>
    public class ChangeSignalEventArgs : EventArgs
    {
        #region Class Member Declarations

        /// <summary>
        /// Handlers switch on this value to decide what to rebuild. TypedListContainer re-indexes
        /// names only for TypedListCore and TypedListComplete.
        /// </summary>
        private ObjectChangeType _typeOfChange;

        #endregion Class Member Declarations

        /// <summary>
        /// CTor
        /// </summary>
        internal ChangeSignalEventArgs(ObjectChangeType typeOfChange)
        {
            // The constructor is internal, so only this assembly raises these signals, although
            // handlers may still overwrite the value through the setter.
            _typeOfChange = typeOfChange;
        }


        #region Class Property Definitions

        /// <summary>
        /// Returns the enum value of the type of property which has changed.
        /// </summary>
        public ObjectChangeType TypeOfChange
        {
            get { return _typeOfChange; }
            set { _typeOfChange = value; }
        }

        #endregion Class Property Definitions
    }
}
