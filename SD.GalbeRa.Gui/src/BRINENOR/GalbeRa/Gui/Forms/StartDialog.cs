using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Licensing;
using SD.GalbeRa.Gui.Classes;

namespace SD.GalbeRa.Gui.Forms
{
    public partial class StartDialog : XtraForm
    {
        #region Members
        /// <summary>
        /// Read only by the constructor; the licence type decides whether the licensing group is
        /// shown at all.
        /// </summary>
        private LicenseType _typeOfLicense;
        #endregion


        /// <summary>
        /// CTor
        /// </summary>
        public StartDialog()
        {
            InitializeComponent();
            base.Icon = Properties.Resources.AppIcon_v5;
            LicenseInfo licenseInfo = CoreStateSingleton.GetInstance().LoadedLicenseInfo;
            if(licenseInfo == null)
            {
                // The dialog cannot be built without a loaded licence, so construction fails
                // rather than showing an empty licensing area.
                throw new System.NotSupportedException("License is null");
            }
            // Hidden by default; only subscription licences show the licence holder, end date and
            // renewal button.
            _licenseInfoGroup.Visible = false;
            _typeOfLicense = licenseInfo.TypeOfLicense;
            if(_typeOfLicense == LicenseType.Subscription)
            {
                _licenseInfoGroup.Visible = true;
                if(licenseInfo.SubscriptionHasExpired)
                {
                    // Dates are formatted as dd-MMM-yyyy, e.g. 05-Mar-2021, so day and month
                    // cannot be confused across locales.
                    _licensingInfoTextBox.Text = $"Your subscription has expired. (It expired on {licenseInfo.SubscriptionEndDateUTC:dd-MMM-yyyy}). This license is usable with builds released before that date.";
                }
                else
                {
                    _licensingInfoTextBox.Text = $"Licensee: {licenseInfo.Licensee}{Environment.NewLine}Company: {licenseInfo.Company}{Environment.NewLine}Subscription end date: {licenseInfo.SubscriptionEndDateUTC:dd-MMM-yyyy}{Environment.NewLine}";
                }
            }
            _versionNumberLabel.Text = $"v{ApplicationConstants.GalbeRaSemVer} {ApplicationConstants.GalbeRaBuildType}"; 
            // The form must adjust to the (new) color scheme.
            UserLookAndFeel.Default.StyleChanged += LookAndFeel_StyleChanged;
        }


        /// <summary>
        /// Handles the StyleChanged event of the LookAndFeel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void LookAndFeel_StyleChanged(object sender, EventArgs e)
        {
            // The style change can be raised from another thread; the handler re-posts itself to
            // the UI thread and returns, so the assignment below always runs on the UI thread.
            if(InvokeRequired)
            {
                BeginInvoke(new EventHandler(LookAndFeel_StyleChanged), new[] { sender, e });
                return;
            }
            // Copies the sender's look-and-feel into the default one, so the sender must be a
            // UserLookAndFeel or the cast throws.
            UserLookAndFeel.Default.Assign((UserLookAndFeel)sender);
        }


        /// <summary>
        /// Adds the recent projects.
        /// </summary>
        private void AddRecentProjects()
        {
            // LoggedUIState must be set before the form loads, or this throws when Load runs.
            var recentlyUsedFiles = LoggedUIState.RecentProjectFiles;
            // Each file is wrapped so the grid can bind the Filename and FullPath fields used by
            // the tile columns.
            _recentProjectsGrid.DataSource = recentlyUsedFiles.Select(f => new Classes.BindableFilename(f)).ToList();
            // Only with at least one entry is a first row selected; an empty list leaves nothing
            // selected.
            if(recentlyUsedFiles.Count > 0)
            {
                _mainTileView.SelectRow(0);
            }
        }


        /// <summary>
        /// Handles the GetActiveObjectInfo event of the _mainToolTipController control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs"/> instance containing the event data.</param>
        private void _mainToolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // The controller is also asked for other controls; only the recent projects grid gets
            // a tooltip.
            if(e.SelectedControl != _recentProjectsGrid)
            {
                return;
            }
            DevExpress.Utils.ToolTipControlInfo toolTip = null;
            var view = _recentProjectsGrid.GetViewAt(e.ControlMousePosition) as DevExpress.XtraGrid.Views.Tile.TileView;
            if(view == null)
            {
                return;
            }
            var hitInfo = view.CalcHitInfo(e.ControlMousePosition);
            // Only a hit on a tile gets a tooltip; elsewhere e.Info is left untouched and no
            // tooltip shows.
            if(hitInfo.HitTest == DevExpress.XtraEditors.TileControlHitTest.Item)
            {
                var bindableFilename = _mainTileView.GetRow(hitInfo.RowHandle) as BindableFilename;
                if(bindableFilename == null)
                {
                    return;
                }
                // The row object is the tooltip key, so moving within one tile keeps the same
                // tooltip and moving to another tile replaces it.
                toolTip = new DevExpress.Utils.ToolTipControlInfo(bindableFilename, bindableFilename.FullPath);
            }
            if(toolTip != null)
            {
                e.Info = toolTip;
            }
        }


        /// <summary>
        /// Handles the Click event of the OpenEmptyDesignerButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _openEmptyDesignerButton_Click(object sender, EventArgs e)
        {
            // A StartInfo with no arguments means start with an empty workspace.
            this.InfoCollected = new StartInfo();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }


        /// <summary>
        /// Handles the ItemClick event of the _mainTileView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Tile.TileViewItemClickEventArgs"/> instance containing the event data.</param>
        private void _mainTileView_ItemClick(object sender, DevExpress.XtraGrid.Views.Tile.TileViewItemClickEventArgs e)
        {
            // A click that does not map to a bound file row is ignored and the dialog stays open.
            var bindableFilename = _mainTileView.GetRow(e.Item.RowHandle) as BindableFilename;
            if(bindableFilename == null)
            {
                return;
            }
            this.InfoCollected = new StartInfo(bindableFilename.FullFilename);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }


        /// <summary>
        /// Handles the Click event of the OpenOtherProjectButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _openOtherProjectButton_Click(object sender, EventArgs e)
        {
            using(var openFileDialog = GuiController.CreateOpenProjectFileDialog())
            {
                // set the initialDirectory to preferences.PreferredProjectFolder
                openFileDialog.InitialDirectory = GuiStateSingleton.GetInstance().Preferences.PreferredProjectFolder;
                // Any result other than Cancel is taken as a chosen file.
                if(openFileDialog.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }
                // The dialog is disposed by the using block after Close, so the file name is read
                // before leaving it.
                this.InfoCollected = new StartInfo(openFileDialog.FileName);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }


        /// <summary>
        /// Handles the Load event of the StartDialog control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void StartDialog_Load(object sender, EventArgs e)
        {
            AddRecentProjects();
        }


        /// <summary>
        /// Handles the Shown event of the StartDialog control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void StartDialog_Shown(object sender, EventArgs e)
        {
            // The splash is closed only once this dialog is visible, so there is no gap with no
            // window on screen.
            Splasher.Close();
            // WaitHandle must be set by the caller beforehand; it signals waiting code that the
            // start dialog is up.
            WaitHandle.Set();
        }


        /// <summary>
        /// Handles the Click event of the CreateNewProjectButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _newProjectButton_Click(object sender, EventArgs e)
        {
            // A null result means the new-project flow was cancelled, and the dialog stays open.
            var projectData = GuiStateSingleton.GetInstance().GuiController.PerformCreateNewProjectObject(string.Empty, this);
            if(projectData == null)
            {
                return;
            }

            // Reset the sort order list for the db, as the drivers may have been changed.
            // we do that so that when the project is saved to a file, and is ultimately
            // loaded, all db entries are there. 
            projectData.CreatedProject.ResetSortOrderPerDBTypeListsForLoadedDrivers();
            // The created project is handed over in memory rather than as a file name.
            this.InfoCollected = new StartInfo(projectData);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        
        
        /// <summary>
        /// Handles the Click event of the _renewSubscriptionButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _renewSubscriptionButton_Click(object sender, EventArgs e)
        {
            // The dialog stays open after renewing; no result is set here.
            GuiStateSingleton.GetInstance().GuiController.PerformRenewSubscription();
        }


        #region Properties
        public SD.GalbeRa.Gui.Classes.LoggedUIState LoggedUIState { get; set; }

        /// <summary>
        /// Set by every path that closes with OK; it stays null if the dialog is closed any other
        /// way.
        /// </summary>
        internal SD.GalbeRa.Gui.Classes.StartInfo InfoCollected { get; set; }
        public System.Threading.EventWaitHandle WaitHandle { get; set; }
        #endregion
    }
}
