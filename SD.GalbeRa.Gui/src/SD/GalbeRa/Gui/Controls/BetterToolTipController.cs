namespace SD.GalbeRa.Gui.Controls {
    using DevExpress.Utils;

    /// <summary>
    /// Customized tooltip controller control which is using the SuperTip tooltip mode by default.
    /// </summary>
    public class BetterToolTipController : ToolTipController 
    {
        #region Class Member Declarations
        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public BetterToolTipController()
        {
            InitializeComponent();
        }


        private void _supertipController_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
        {
            // Links carry a resource key, not a path; empty links are ignored.
            if(string.IsNullOrEmpty(e.Link))
            {
                return;
            }
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            // The key is looked up in the GUI resources; an unknown key yields null and nothing is
            // opened.
            string resource = SD.GalbeRa.Gui.Properties.Resources.ResourceManager.GetString(e.Link);
            if(string.IsNullOrEmpty(resource))
            {
                return;
            }
            process.StartInfo.FileName = resource;
            // The "open" verb uses the shell's association for the file, so the resource value can
            // name a document rather than an executable.
            process.StartInfo.Verb = "open";
            process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
            // Every failure to start, such as a missing file or no associated program, is
            // swallowed so a link click never surfaces an error.
            try
            {
                // if the file doesn't exist on disk, the exception is caught here
                process.Start();
            }
            catch
            {
            }
        }


	    /// <summary> 
	    /// Clean up any resources being used.
	    /// </summary>
	    /// <param name="disposing">true if disposing managed resources should occur too.</param>
	    protected override void Dispose( bool disposing )
	    {
		    if( disposing && (components != null) )
		    {
			    components.Dispose();
		    }
		    base.Dispose( disposing );
	    }


	    #region Component Designer generated code
	    /// <summary>
	    /// Initializes the component.
	    /// </summary>
	    private void InitializeComponent()
	    {
            this.AutoPopDelay = 150000;
            this.InitialDelay = 50;
            this.KeepWhileHovered = true;
            this.ReshowDelay = 40;
            this.ToolTipType = ToolTipType.SuperTip;
            this.HyperlinkClick += new HyperlinkClickEventHandler(this._supertipController_HyperlinkClick);
        }
	    #endregion
    }
}
