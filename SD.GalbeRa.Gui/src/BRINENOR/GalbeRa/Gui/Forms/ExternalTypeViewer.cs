using System;
using System.Drawing;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
    /// <summary>
    /// Form to display the list of external types available in the system and some additional details.
    /// </summary>
    public partial class ExternalTypeViewer : DevExpress.XtraEditors.XtraForm
	{
        #region Constructor/Destructor
		/// <summary>
		/// CTor
		/// </summary>
		public ExternalTypeViewer()
		{
			InitializeComponent();
            this.Icon = Resources.AppIcon_v5;
		}
        #endregion

        #region Class Method Implementations
        /// <summary>
        /// Raises the OnLoad event
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Bound on load rather than in the constructor so the list reflects the types loaded
            // when the dialog is shown.
            _externalTypesBindingSource.DataSource = GuiStateSingleton.GetInstance().GetExternalTypesAvailableInSystem();
        }

		#endregion

        #region Event handlers

        private void _okButton_Click(object sender, EventArgs e)
        {
            // Explicit OK result so callers using ShowDialog see the dialog as accepted; this
            // viewer changes no state.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion

	}
}
