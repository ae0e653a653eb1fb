using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.Algorithmia.Commands;

namespace SD.GalbeRa.Gui.Forms
{
    /// <summary>
    /// Stand-Alone version of our designer
    /// </summary>
    public sealed class StandAloneMainForm : XtraForm
    {
        private WindowStateData _windowState;
        // =============================================================================================================
        #region Class Member Declarations
        // =============================================================================================================
        private Controls.MainWindow _designerWindow;
        private System.ComponentModel.IContainer components;
        #endregion


        // =============================================================================================================
        #region Class Constructor
        // =============================================================================================================

        public StandAloneMainForm()
        {
            // intialize form
            this.InitializeComponent();

            // set the window state as we want it at the beginning
            _windowState = new WindowStateData
            {
                ClientSize = this.ClientSize,
                MaximizedState = (this.WindowState == FormWindowState.Maximized),
                Location = this.Location
            };

            // Overrides the Manual start position set by the designer code; SetWindowState
            // switches it back to Manual when a saved location is restored.
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Icon = SD.GalbeRa.Gui.Properties.Resources.AppIcon_v5;
        }
        #endregion

        // =============================================================================================================
        #region Class Public Methods
        // =============================================================================================================

        /// <summary>
        /// Initializes this main form as the window which is a MainWindow and has a given parent, that is, the 
        /// main window of the host window.
        /// </summary>
        /// <param name="designerWindow">The designer window.</param>
        internal void SetWindowContent(Controls.MainWindow designerWindow)
        {
            _designerWindow = designerWindow;
            // The designer window gets its containing form before InitMainWindow runs, so the
            // initialization can already refer to this form.
            _designerWindow.SetContainingForm(this);

            this.SuspendLayout();
            this.Controls.Add(designerWindow);
            designerWindow.Dock=DockStyle.Fill;


            // initial set of main window
            designerWindow.InitMainWindow();

            this.ResumeLayout();
            
            // store the client size of this window, to be used as first saved size
            _windowState.ClientSize = this.ClientSize;
        }


        /// <summary>
        /// Sets the window state of this form to the values in the given WindowStateData instance. 
        /// </summary>
        /// <param name="stateToSet">WindowStateData instance with the data to set into the form</param>
        internal void SetWindowState(WindowStateData stateToSet)
        {
            // size first
            if(stateToSet.ClientSize!=null)
            {
                this.ClientSize = (Size)stateToSet.ClientSize;
                // Read back from the form rather than copied from stateToSet, so the stored size
                // is the one the form actually accepted after any clamping.
                _windowState.ClientSize = this.ClientSize;
            }
            // next, set the location if necessary. 
            if(stateToSet.Location!=null)
            {
                Point toSet = (Point)stateToSet.Location;
                // Location is applied only while the form is in Normal state; for a minimized or
                // maximized form the stored location is left unchanged, so a later save keeps the
                // last normal-state position.
                if (this.WindowState == FormWindowState.Normal)
                {
                    // Manual start position is required, otherwise the CenterScreen value set in
                    // the constructor would override the restored location when the form is shown.
                    this.StartPosition = FormStartPosition.Manual;
                    // Make sure it's on one of the visible screens. Otherwise set it to the top left corner of the main screen.
                    Rectangle workingArea = Screen.GetBounds(toSet);
                    // Screen.GetBounds returns the screen nearest to the point, so a point left
                    // over from a monitor that is no longer attached falls back to that screen's
                    // top-left corner instead of placing the window off screen.
                    this.Location = workingArea.Contains(toSet) ? toSet : new Point(workingArea.X, workingArea.Y);
                    _windowState.Location = this.Location;
                }
            }
            // Maximizing is only recorded here and applied in OnLoad, because setting WindowState
            // before the form loads would be lost or make the size restored above the maximized
            // size.
            _windowState.MaximizedState = stateToSet.MaximizedState;
        }


        /// <summary>
        /// Sets up the window title
        /// </summary>
        internal void SetupWindowTitle()
        {
            string galbeRaVersionNoSemVerAndBuild = ApplicationConstants.GalbeRaVersion + " " + ApplicationConstants.GalbeRaBuildType + " (" + ApplicationConstants.GalbeRaSemVer + ")";
            string isChangedAsterix = string.Empty;
            string projectName = string.Empty;
            if (GuiStateSingleton.GetInstance().CurrentProject!=null)
            {
                projectName = GuiStateSingleton.GetInstance().CurrentProject.Properties.ProjectName;
                if (GuiStateSingleton.GetInstance().CurrentProject.IsChanged)
                {
                    isChangedAsterix = "*";
                }
                // Example: project "Sales" with unsaved changes gives "Sales* - " in front of the
                // product name; without a project the title starts with the product name.
                projectName = string.Format("{0}{1} - ", projectName, isChangedAsterix);
            }
            projectName += string.Format("GalbeRa v{0}{1}", galbeRaVersionNoSemVerAndBuild, CoreStateSingleton.GetInstance().GetTimeLeftDescription());
            this.Text = projectName;

            // Append license type to title
            this.AppendLicenseTypeToWindowTitle();
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // MaximizedState is nullable; null and false both leave the form in its normal state.
            if(_windowState.MaximizedState != null)
            {
                if((bool)_windowState.MaximizedState)
                {
                    this.WindowState = FormWindowState.Maximized;
                }
            }
            this.Activate();
        }

        protected override void OnShown(EventArgs e)
        {
            // apply commandqueues
            CommandQueueManagerSingleton.GetInstance().ActivateCommandQueueStack(CoreStateSingleton.GetInstance().CommandQueueStackId);

            base.OnShown(e);
            Splasher.Close();
        }
        #endregion

        // =============================================================================================================
        #region Class Event handling
        // =============================================================================================================
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if(_designerWindow!=null)
            {
                // Runs after base.OnClosing, so the designer sees the same CancelEventArgs that
                // other Closing handlers may already have set and can cancel the close itself.
                _designerWindow.PerformCloseActions(e);
            }
        }

        #endregion


        /// <summary>
        /// Appends a string to the window title representing the current type of the license of the user.
        /// </summary>
        private void AppendLicenseTypeToWindowTitle()
        {
            switch(ApplicationCore.Configuration.CoreStateSingleton.GetInstance().LoadedLicenseInfo.TypeOfLicense)
            {
                case SD.GalbeRa.ApplicationCore.LicenseType.Trial:
                    // Only Trial and Lite licenses add a marker; any other license type leaves the
                    // title unchanged.
                    this.Text += "  - Trial - ";
                    break;
                case SD.GalbeRa.ApplicationCore.LicenseType.Lite:
                    this.Text += "  - LITE - ";
                    break;
            }        
        }

        #region Class property implementations
        /// <summary>
        /// Gets the window state data of this main window, to save it.
        /// </summary>
        internal WindowStateData WindowStateDataToSave
        {
            get
            {
                return new WindowStateData
                {
                    MaximizedState = (this.WindowState == FormWindowState.Maximized),
                    ClientSize = (this.WindowState==FormWindowState.Normal ? this.ClientSize : _windowState.ClientSize), 
                    Location = this.Location
                };
            }
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StandAloneMainForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(934, 660);
            this.Name = "StandAloneMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "StandAloneMainForm";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
