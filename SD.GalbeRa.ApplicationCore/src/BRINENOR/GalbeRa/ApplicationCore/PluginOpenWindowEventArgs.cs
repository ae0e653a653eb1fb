using System;
using System.Windows.Forms;

namespace BRINENOR.GalbeRa.ApplicationCore
{
    /// <summary>
    /// EventArgs derived type used with the Plugin.OpenWindowRequest event from the Plugin type.
    /// </summary>
    public class PluginOpenWindowEventArgs : EventArgs
    {
        #region Class Member Declarations

        /// <summary>
        /// The form travels as a reference, so whoever handles the event receives the same instance
        /// the plugin built.
        /// </summary>
        private Form _formToOpen;

        #endregion Class Member Declarations

        /// <summary>
        /// CTor, used for to create an instance of this class.
        /// </summary>
        /// <param name="formToOpen">The form to open</param>
        public PluginOpenWindowEventArgs(Form formToOpen)
        {
            // No null check here, so a handler can receive a null FormToOpen.
            _formToOpen = formToOpen;
        }


        #region Class Property Definitions

        /// <summary>
        /// Gets/sets the form to open.
        /// </summary>
        public Form FormToOpen
        {
            get { return _formToOpen; }
            set { _formToOpen = value; }
        }

        #endregion Class Property Definitions
    }
}
