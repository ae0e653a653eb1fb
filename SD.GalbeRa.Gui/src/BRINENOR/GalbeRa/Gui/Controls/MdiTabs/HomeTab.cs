/*
 * Builds the welcome tab shown in the designer's tab area: start links, recent projects,
 * documentation and support links, a notice for an expired subscription, and a list of release
 * titles read from an RSS feed. The constructor reads the core state to hide the start and
 * recent-project panels in Visual Studio add-in mode and to decide whether the licensing group
 * shows. It throws when no license is loaded. The Load handler fills the grid, the link panels and
 * the two preference check boxes, then awaits the feed read. Create, open and recent-project
 * clicks go through the GUI controller, and on success PerformPostProjectLoadActions either
 * refreshes the recent list or closes the tab. Feed titles are kept in static fields shared by
 * every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CodeHollow.FeedReader;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Licensing;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;
using DevExpress.XtraEditors;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// This is the home tab loaded at startup, gussied up to look like what Microsoft Word 2007 is doing...
	/// </summary>
	public class HomeTab : XtraUserControl, IIconProvider
	{
		#region Class Member Declarations
		/// <summary>
		/// Shared by every HomeTab instance, so the feed titles survive closing and reopening the
		/// tab and are downloaded at most once per successful read.
		/// </summary>
		private static List<string> _latestReleasesFromRSSfeed = new List<string>();
		/// <summary>
		/// Set only after a read succeeds. A failed read leaves it false, so the next Load tries
		/// the network again.
		/// </summary>
		private static bool _rssFeedRead = false;
		/// <summary>
		/// True only while HomeTab_Load copies stored preferences into the two check boxes. Both
		/// CheckedChanged handlers return at once while it is set.
		/// </summary>
		private bool _suppressEvents;
		/// <summary>
		/// Copied from the loaded license info in the constructor. It is used for the expiry test
		/// and is sent as an integer in the feed query string.
		/// </summary>
		private LicenseType _typeOfLicense;
		#endregion

		#region Designer Member Declarations
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		/// <summary>
		/// Bound to BindableFilename objects. The columns read the Filename and FullPath properties
		/// by their FieldName strings, so those property names must stay in step with the column
		/// settings in InitializeComponent.
		/// </summary>
		private DevExpress.XtraGrid.GridControl _recentProjectsGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _recentProjectsView;
		private DevExpress.XtraGrid.Columns.GridColumn _filenameColumn;
		private DevExpress.XtraGrid.Columns.GridColumn _folderColumn;
		/// <summary>
		/// Hyperlink editor used by the filename column. SingleClick is set in InitializeComponent,
		/// so a single click raises OpenLink.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit _filenameLinkEdit;
		private DevExpress.XtraEditors.CheckEdit _keepTabOpenAfterProjectLoadCheckBox;
		private DevExpress.XtraEditors.CheckEdit _openHomeTabOnStartupCheckBox;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		/// <summary>
		/// Empty at design time. AddDocumentationLinks fills it during Load, and its TopDown flow
		/// stacks the links in list order.
		/// </summary>
		private System.Windows.Forms.FlowLayoutPanel _documentationLinksFlowPanel;
		private System.Windows.Forms.FlowLayoutPanel _supportLinksFlowPanel;
		private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
		/// <summary>
		/// Contains the license text box and the renew button. Hiding the group hides both of them.
		/// </summary>
		private DevExpress.XtraEditors.GroupControl _licenseInfoGroup;
		private DevExpress.XtraEditors.PanelControl _titlePanel;
		private DevExpress.XtraEditors.PanelControl _generalInfoPanel;
		private DevExpress.XtraEditors.PanelControl _recentProjectsPanel;
		private DevExpress.XtraEditors.MemoEdit _licensingInfoTextBox;
		private DevExpress.XtraEditors.SimpleButton _renewSubscriptionButton;
		private DevExpress.XtraEditors.PanelControl _startContainerPanel;
		private DevExpress.XtraEditors.SimpleButton _visitWebsiteButton;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		/// <summary>
		/// Selection is disabled. It holds either the placeholder, the feed titles or cached
		/// messages, or a single error line.
		/// </summary>
		private DevExpress.XtraEditors.ListBoxControl _latestReleasesListBox;
		private DevExpress.XtraEditors.PanelControl _startPanel;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.HyperlinkLabelControl _openExistingProjectLink;
		private DevExpress.XtraEditors.HyperlinkLabelControl _createNewProjectLink;
		private DevExpress.XtraEditors.PanelControl _latestReleasesPanel;
		#endregion


        /// <summary>
		/// CTor
		/// </summary>
		public HomeTab()
		{
			// Must run first, because every line below touches the controls it creates.
			InitializeComponent();
			this.Text = "Welcome to GalbeRa!";
			this.Icon = Resources.Home_5699;

			// we hide the start panel if GalbeRa is loaded as a VSNET addin
			if(CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				// In Visual Studio add-in mode, the create/open links and the recent projects list
				// are hidden.
				this._startPanel.Visible = false;
				this._recentProjectsPanel.Visible = false;
			}

			// Read once here. Later changes to the loaded license are not reflected until a new
			// tab is built.
			LicenseInfo li = CoreStateSingleton.GetInstance().LoadedLicenseInfo;
			if(li == null)
			{
				// The tab cannot be built without loaded license info; the license type is needed
				// for the warning and for the feed query.
				throw new NotSupportedException("License is null");
			}
			_licenseInfoGroup.Visible = false;
			_typeOfLicense = li.TypeOfLicense;
			// Only an expired subscription shows the licensing group. Other license types keep it
			// hidden as set just above.
			if((_typeOfLicense == LicenseType.Subscription) && li.SubscriptionHasExpired)
			{
				// licensing information should be present.
				this._licenseInfoGroup.Visible = true;
				// The date is formatted as day, abbreviated month name and four-digit year. The
				// month abbreviation follows the current culture.
				this._licensingInfoTextBox.Text = string.Format("Your subscription has expired. (It expired on {0}). This license is usable with builds released before that date.", li.SubscriptionEndDateUTC.ToString("dd-MMM-yyyy"));
				// the renew subscription button is already enabled, it's enabled by default because it only gets enabled
				// if a subscription has expired
			}
			// Placeholder shown until LoadLatestReleasesFeed clears the list box.
			_latestReleasesListBox.Items.Add("Retrieving latest releases RSS feed...");
		}


		/// <summary>
		/// Performs the post project loading action for Home tab, e.g. clearing the home tab or adding recently loaded projects,
		/// depending on the settings.
		/// </summary>
		internal void PerformPostProjectLoadActions()
		{
			// When started from Visual Studio, the tab is never closed after a load, whatever the
			// preference. It refreshes the recent project list instead.
			if(GuiStateSingleton.GetInstance().Preferences.KeepHomeTabOpenAfterProjectLoad || CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				// Rebinds the grid so that it shows the names the controller reports after the
				// load.
				AddRecentProjects();
			}
			else
			{
				// close the home tab.
				GuiStateSingleton.GetInstance().GuiController.CloseTabForElement(GuiConstants.HomeTabInstanceID);
			}
		}
		
		
		/// <summary>
		/// Loads the latest releases feed from the vendor's website, making use of Async/await pattern to avoid locking up the UI thread
		/// </summary>
		private async Task LoadLatestReleasesFeed()
		{
			// Removes the constructor's placeholder together with anything a previous Load added.
			_latestReleasesListBox.Items.Clear();
			// On a cached hit, the list box is refilled from the static list without a network
			// call.
			if(_rssFeedRead)
			{
				// ToArray hands the list box a snapshot of the titles, not the static list itself.
				_latestReleasesListBox.Items.AddRange(_latestReleasesFromRSSfeed.ToArray());
			}
			else
			{
				// Captured before the await so items can be posted back to the UI context. When
				// there is none, the loop adds items directly.
				var context = SynchronizationContext.Current;
				try
				{
					// The query carries the product version and the license type as its integer
					// value, so the server can tailor the releases it returns.
					var feed = await FeedReader.ReadAsync("https://www.vendor.example/Pages/RssDownloads.aspx?D=1&V=" + 
						ApplicationConstants.GalbeRaSemVer + "&LT=" + ((int)_typeOfLicense).ToString(), true);
					// Titles are appended in the order the feed lists them.
					_latestReleasesFromRSSfeed.AddRange(feed.Items.Select(i=>i.Title));
					// An empty feed caches this single message as well, so later loads show it
					// without asking the server again.
					if(_latestReleasesFromRSSfeed.Count<=0)
					{
						// Example: a feed with zero items leaves the list holding this one
						// message, so its count becomes 1.
						_latestReleasesFromRSSfeed.Add("No release info available at this time.");
					}
					foreach(var item in _latestReleasesFromRSSfeed)
					{
						// Post returns before the add runs, so posted items can appear after
						// _rssFeedRead has been set below.
						if(context == null)
						{
							this._latestReleasesListBox.Items.Add(item);
						}
						else
						{
							// Each foreach iteration has its own item variable, so every queued
							// lambda adds its own title rather than the last one.
							context.Post(v=>
								{
									this._latestReleasesListBox.Items.Add(item);
								}, null);
						}

					}
					// Reached only when every title has been handed to the list box. An exception
					// skips it, which keeps a retry possible.
					_rssFeedRead = true;
				}
				catch(Exception exc)
				{
					// After a failure the list box holds only this message, because the
					// placeholder was cleared at the start.
					this._latestReleasesListBox.Items.Add(string.Format("Couldn't connect to latest releases RSS feed: {0}: '{1}'", exc.GetType().FullName, exc.Message));
				}
			}
		}


		/// <summary>
		/// Adds the latest recent projects to the list 
		/// </summary>
		private void AddRecentProjects()
		{
			// Each name is wrapped in a BindableFilename so the grid can show the file and folder
			// in separate columns.
			List<string> projects = GuiStateSingleton.GetInstance().GuiController.GetAllRecentProjectNames();
			// Each call replaces the grid's data source with a fresh list, so repeated calls do
			// not accumulate rows.
			_recentProjectsGrid.DataSource = projects.Select(f=>new BindableFilename(f)).ToList();
		}


		/// <summary>
		/// Adds the documentation links.
		/// </summary>
		private void AddDocumentationLinks()
		{
			// Documentation links point at the folder for the running version, so they match the
			// installed build.
			string rootUrl = "https://www.vendor.example/documentation/" + ApplicationConstants.GalbeRaVersion;
			// Add documentation links
			List<string> documentationLinks = new List<string>() {
				string.Format("<href={0}/Designer/index.htm>GalbeRa Designer Documentation</href>", rootUrl),
				string.Format("<href={0}/EldeRia%20Pro%20RTF/index.htm>GalbeRa Runtime Framework Documentation</href>", rootUrl),
				string.Format("<href={0}/Entity%20Framework/index.htm>Entity Framework Support Documentation</href>", rootUrl),
				string.Format("<href={0}/Linq%20to%20Sql/index.htm>Linq to Sql Support Documentation</href>", rootUrl),
				string.Format("<href={0}/NHibernate/index.htm>NHibernate Support Documentation</href>", rootUrl),
				string.Format("<href={0}/Derived%20Models/index.htm>Derived Models Support Documentation</href>", rootUrl),
			};
			// Uses the same helper as the support links, so both panels get identical link styling
			// and click handling.
			AddLinksToFlowPanel(this._documentationLinksFlowPanel, documentationLinks);
		}


		/// <summary>
		/// Adds the support links.
		/// </summary>
		private void AddSupportLinks()
		{
			// Add supplier links
			List<string> supportLinks = new List<string>() {
				"<href=https://www.vendor.example/Pages/support.aspx>Get Support</href>",
				"<href=https://www.vendor.example/tinyforum>Support Forums</href>",
				"<href=https://www.vendor.example/Pages/ChangelogBrowser.aspx>Change Log History</href>",
				"<href=https://www.vendor.example>Official Website</href>"
			};
			AddLinksToFlowPanel(this._supportLinksFlowPanel, supportLinks);
		}


		/// <summary>
		/// Adds the links to passed in flowpanel to the list specified.
		/// </summary>
		/// <param name="panel">The panel.</param>
		/// <param name="docLinks">The doc links.</param>
		private void AddLinksToFlowPanel(FlowLayoutPanel panel, List<string> docLinks)
		{
			foreach(string linkText in docLinks)
			{
				// One control is created per markup string. The display text comes from between
				// the href tags.
				var newLink = new HyperlinkLabelControl();
				// The text uses the href markup of HyperlinkLabelControl. The href part arrives as
				// e.Link in the click handler.
				newLink.Text = linkText;
				newLink.LinkBehavior = LinkBehavior.HoverUnderline;
				// Every generated link uses the same handler, which reads the target from the
				// event arguments rather than from the sender.
				newLink.HyperlinkClick += new HyperlinkClickEventHandler(newLink_HyperlinkClick);
				panel.Controls.Add(newLink);
			}
		}



		private void newLink_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
		{
			// Links without a target are ignored. Otherwise the URL is handed to the shell, which
			// opens it in the default handler.
			if(string.IsNullOrEmpty(e.Link))
			{
				return;
			}
			// The call is made on the UI thread, so the tab waits until the shell has accepted the
			// URL.
			System.Diagnostics.Process.Start(e.Link);
		}


		#region Class Property Declarations
		/// <summary>
		/// Set once in the constructor. The private setter keeps callers of the IIconProvider
		/// property from replacing it.
		/// </summary>
		public System.Drawing.Image Icon { get; private set; }
		#endregion


		#region Event handlers

		private void _createNewProjectLink_Click(object sender, EventArgs e)
		{
			// Post-load actions run only when the controller reports that a project was actually
			// created or loaded.
			if(GuiStateSingleton.GetInstance().GuiController.PerformCreateNewProjectAction())
			{
				this.PerformPostProjectLoadActions();
			}
		}



		private void _openExistingProjectLink_Click(object sender, EventArgs e)
		{
			// Shows the controller's open flow. A false result, for example a cancelled dialog,
			// leaves the tab unchanged.
			if(GuiStateSingleton.GetInstance().GuiController.PerformOpenProjectAction())
			{
				this.PerformPostProjectLoadActions();
			}
		}


		
		private void _filenameLinkEdit_OpenLink(object sender, OpenLinkEventArgs e)
		{
			// The clicked project is taken from the focused row. If no BindableFilename is
			// focused, the click does nothing.
			BindableFilename bf = this._recentProjectsView.GetFocusedRow() as BindableFilename;
			if(bf != null)
			{
				// Opens the full path stored in the row, not the shortened filename text shown in
				// the column.
				if(GuiStateSingleton.GetInstance().GuiController.PerformOpenProjectAction(bf.FullFilename))
				{
					this.PerformPostProjectLoadActions();
				}
			}
		}



		private void _keepTabOpenAfterProjectLoadCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			// Each change is saved immediately, so the choice persists even if the application is
			// not closed normally.
			GuiStateSingleton.GetInstance().Preferences.KeepHomeTabOpenAfterProjectLoad = this._keepTabOpenAfterProjectLoadCheckBox.Checked;
			// Writes the value into the shared preferences object first and then persists it. Both
			// steps are needed for PerformPostProjectLoadActions to see the change.
			GuiStateSingleton.GetInstance().SavePreferences();
		}



		private void _openHomeTabOnStartupCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			// Only stored here. This tab itself never reads the value back except when setting the
			// check box during Load.
			GuiStateSingleton.GetInstance().Preferences.ShowHomeTabOnStartup = this._openHomeTabOnStartupCheckBox.Checked;
			GuiStateSingleton.GetInstance().SavePreferences();
		}


		/// <summary>
		/// The button sits inside _licenseInfoGroup, so it can only be clicked while that group is
		/// visible, which means an expired subscription.
		/// </summary>
		private void _renewSubscriptionButton_Click(object sender, EventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.PerformRenewSubscription();
		}


		private void _visitWebsiteButton_Click(object sender, EventArgs e)
		{
			// Delegated to the controller. The tab does not build the website address itself.
			GuiStateSingleton.GetInstance().GuiController.PerformVisitEldeRiaCom();
		}
		#endregion

		
		/// <summary>
		/// Declared async void because it is an event handler. The feed method catches exceptions
		/// from the read, so a network failure shows as a line in the list box rather than escaping
		/// the handler.
		/// </summary>
		private async void HomeTab_Load(object sender, EventArgs e)
		{
			// Runs even in add-in mode, when the recent projects panel is hidden, so the grid is
			// already bound if that panel is shown later.
			AddRecentProjects();
			AddDocumentationLinks();
			AddSupportLinks();
			var pref = GuiStateSingleton.GetInstance().Preferences;
			// Setting the check boxes from stored preferences raises CheckedChanged. The flag
			// stops those handlers from writing the same values back and saving preferences during
			// load.
			_suppressEvents = true;
			// Both assignments must stay between the flag changes. Moving either one outside would
			// save preferences during load.
			_keepTabOpenAfterProjectLoadCheckBox.Checked = pref.KeepHomeTabOpenAfterProjectLoad;
			_openHomeTabOnStartupCheckBox.Checked = pref.ShowHomeTabOnStartup;
			// Cleared before the await so that later user clicks are saved, even while the feed is
			// still loading.
			_suppressEvents = false;
			// Runs last so recent projects, links and preferences are visible before any network
			// wait.
			await LoadLatestReleasesFeed();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Only managed disposal releases the designer container. Finalizer-driven calls skip
			// it and go straight to the base class.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code
		/// <summary>
		/// Panels docked to Top are laid out in reverse order of their Add calls. _titlePanel,
		/// added last, sits highest, giving title, start, general info and recent projects from top
		/// to bottom. Reordering those Add calls reorders the page. The Load handler is wired near
		/// the end, so HomeTab_Load runs only after all controls exist.
		/// </summary>
		private void InitializeComponent()
		{
			this._filenameLinkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this._recentProjectsGrid = new DevExpress.XtraGrid.GridControl();
			this._recentProjectsView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this._filenameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this._folderColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this._keepTabOpenAfterProjectLoadCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this._openHomeTabOnStartupCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this._documentationLinksFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
			this._supportLinksFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
			this._recentProjectsPanel = new DevExpress.XtraEditors.PanelControl();
			this._generalInfoPanel = new DevExpress.XtraEditors.PanelControl();
			this._startContainerPanel = new DevExpress.XtraEditors.PanelControl();
			this._latestReleasesPanel = new DevExpress.XtraEditors.PanelControl();
			this._latestReleasesListBox = new DevExpress.XtraEditors.ListBoxControl();
			this._visitWebsiteButton = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this._startPanel = new DevExpress.XtraEditors.PanelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this._openExistingProjectLink = new DevExpress.XtraEditors.HyperlinkLabelControl();
			this._createNewProjectLink = new DevExpress.XtraEditors.HyperlinkLabelControl();
			this._titlePanel = new DevExpress.XtraEditors.PanelControl();
			this._licenseInfoGroup = new DevExpress.XtraEditors.GroupControl();
			this._renewSubscriptionButton = new DevExpress.XtraEditors.SimpleButton();
			this._licensingInfoTextBox = new DevExpress.XtraEditors.MemoEdit();
			((System.ComponentModel.ISupportInitialize)(this._filenameLinkEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._recentProjectsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._recentProjectsView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._keepTabOpenAfterProjectLoadCheckBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._openHomeTabOnStartupCheckBox.Properties)).BeginInit();
			this.xtraScrollableControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._recentProjectsPanel)).BeginInit();
			this._recentProjectsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._generalInfoPanel)).BeginInit();
			this._generalInfoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._startContainerPanel)).BeginInit();
			this._startContainerPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._latestReleasesPanel)).BeginInit();
			this._latestReleasesPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._latestReleasesListBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._startPanel)).BeginInit();
			this._startPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._titlePanel)).BeginInit();
			this._titlePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._licenseInfoGroup)).BeginInit();
			this._licenseInfoGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._licensingInfoTextBox.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _filenameLinkEdit
			// 
			this._filenameLinkEdit.AutoHeight = false;
			this._filenameLinkEdit.Name = "_filenameLinkEdit";
			this._filenameLinkEdit.SingleClick = true;
			this._filenameLinkEdit.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this._filenameLinkEdit_OpenLink);
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl1.Appearance.Options.UseFont = true;
			this.labelControl1.Location = new System.Drawing.Point(22, 10);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(387, 47);
			this.labelControl1.TabIndex = 1;
			this.labelControl1.Text = "Welcome to GalbeRa!";
			// 
			// labelControl3
			// 
			this.labelControl3.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl3.Appearance.Options.UseFont = true;
			this.labelControl3.Location = new System.Drawing.Point(22, 4);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(153, 32);
			this.labelControl3.TabIndex = 1;
			this.labelControl3.Text = "Recent Projects";
			// 
			// _recentProjectsGrid
			// 
			this._recentProjectsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._recentProjectsGrid.Location = new System.Drawing.Point(22, 42);
			this._recentProjectsGrid.MainView = this._recentProjectsView;
			this._recentProjectsGrid.Name = "_recentProjectsGrid";
			this._recentProjectsGrid.Size = new System.Drawing.Size(906, 295);
			this._recentProjectsGrid.TabIndex = 4;
			this._recentProjectsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._recentProjectsView});
			// 
			// _recentProjectsView
			// 
			this._recentProjectsView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._recentProjectsView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._filenameColumn,
            this._folderColumn});
			this._recentProjectsView.GridControl = this._recentProjectsGrid;
			this._recentProjectsView.Name = "_recentProjectsView";
			this._recentProjectsView.OptionsBehavior.AutoSelectAllInEditor = false;
			this._recentProjectsView.OptionsCustomization.AllowColumnMoving = false;
			this._recentProjectsView.OptionsCustomization.AllowGroup = false;
			this._recentProjectsView.OptionsMenu.EnableColumnMenu = false;
			this._recentProjectsView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._recentProjectsView.OptionsSelection.EnableAppearanceFocusedRow = false;
			this._recentProjectsView.OptionsSelection.EnableAppearanceHideSelection = false;
			this._recentProjectsView.OptionsView.ShowGroupPanel = false;
			this._recentProjectsView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
			this._recentProjectsView.OptionsView.ShowIndicator = false;
			this._recentProjectsView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
			// 
			// _filenameColumn
			// 
			this._filenameColumn.Caption = "Project filename";
			this._filenameColumn.ColumnEdit = this._filenameLinkEdit;
			this._filenameColumn.FieldName = "Filename";
			this._filenameColumn.Name = "_filenameColumn";
			this._filenameColumn.Visible = true;
			this._filenameColumn.VisibleIndex = 0;
			this._filenameColumn.Width = 265;
			// 
			// _folderColumn
			// 
			this._folderColumn.Caption = "Folder";
			this._folderColumn.FieldName = "FullPath";
			this._folderColumn.Name = "_folderColumn";
			this._folderColumn.OptionsColumn.ReadOnly = true;
			this._folderColumn.Visible = true;
			this._folderColumn.VisibleIndex = 1;
			this._folderColumn.Width = 520;
			// 
			// _keepTabOpenAfterProjectLoadCheckBox
			// 
			this._keepTabOpenAfterProjectLoadCheckBox.Location = new System.Drawing.Point(26, 354);
			this._keepTabOpenAfterProjectLoadCheckBox.Name = "_keepTabOpenAfterProjectLoadCheckBox";
			this._keepTabOpenAfterProjectLoadCheckBox.Properties.Caption = "Keep Home Tab open after project load";
			this._keepTabOpenAfterProjectLoadCheckBox.Size = new System.Drawing.Size(220, 19);
			this._keepTabOpenAfterProjectLoadCheckBox.TabIndex = 5;
			this._keepTabOpenAfterProjectLoadCheckBox.CheckedChanged += new System.EventHandler(this._keepTabOpenAfterProjectLoadCheckBox_CheckedChanged);
			// 
			// _openHomeTabOnStartupCheckBox
			// 
			this._openHomeTabOnStartupCheckBox.Location = new System.Drawing.Point(26, 379);
			this._openHomeTabOnStartupCheckBox.Name = "_openHomeTabOnStartupCheckBox";
			this._openHomeTabOnStartupCheckBox.Properties.Caption = "Open Home Tab on startup";
			this._openHomeTabOnStartupCheckBox.Size = new System.Drawing.Size(198, 19);
			this._openHomeTabOnStartupCheckBox.TabIndex = 5;
			this._openHomeTabOnStartupCheckBox.CheckedChanged += new System.EventHandler(this._openHomeTabOnStartupCheckBox_CheckedChanged);
			// 
			// labelControl4
			// 
			this.labelControl4.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl4.Appearance.Options.UseFont = true;
			this.labelControl4.Location = new System.Drawing.Point(24, 9);
			this.labelControl4.Name = "labelControl4";
			this.labelControl4.Size = new System.Drawing.Size(162, 32);
			this.labelControl4.TabIndex = 6;
			this.labelControl4.Text = "Documentation ";
			// 
			// labelControl5
			// 
			this.labelControl5.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl5.Appearance.Options.UseFont = true;
			this.labelControl5.Location = new System.Drawing.Point(326, 9);
			this.labelControl5.Name = "labelControl5";
			this.labelControl5.Size = new System.Drawing.Size(79, 32);
			this.labelControl5.TabIndex = 6;
			this.labelControl5.Text = "Support";
			// 
			// _documentationLinksFlowPanel
			// 
			this._documentationLinksFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this._documentationLinksFlowPanel.Location = new System.Drawing.Point(24, 47);
			this._documentationLinksFlowPanel.Name = "_documentationLinksFlowPanel";
			this._documentationLinksFlowPanel.Size = new System.Drawing.Size(278, 153);
			this._documentationLinksFlowPanel.TabIndex = 7;
			// 
			// _supportLinksFlowPanel
			// 
			this._supportLinksFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this._supportLinksFlowPanel.Location = new System.Drawing.Point(326, 47);
			this._supportLinksFlowPanel.Name = "_supportLinksFlowPanel";
			this._supportLinksFlowPanel.Size = new System.Drawing.Size(367, 153);
			this._supportLinksFlowPanel.TabIndex = 8;
			// 
			// xtraScrollableControl1
			// 
			this.xtraScrollableControl1.Controls.Add(this._recentProjectsPanel);
			this.xtraScrollableControl1.Controls.Add(this._generalInfoPanel);
			this.xtraScrollableControl1.Controls.Add(this._startContainerPanel);
			this.xtraScrollableControl1.Controls.Add(this._titlePanel);
			this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xtraScrollableControl1.Location = new System.Drawing.Point(0, 0);
			this.xtraScrollableControl1.Name = "xtraScrollableControl1";
			this.xtraScrollableControl1.Size = new System.Drawing.Size(954, 891);
			this.xtraScrollableControl1.TabIndex = 9;
			// 
			// _recentProjectsPanel
			// 
			this._recentProjectsPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._recentProjectsPanel.Controls.Add(this._recentProjectsGrid);
			this._recentProjectsPanel.Controls.Add(this.labelControl3);
			this._recentProjectsPanel.Controls.Add(this._openHomeTabOnStartupCheckBox);
			this._recentProjectsPanel.Controls.Add(this._keepTabOpenAfterProjectLoadCheckBox);
			this._recentProjectsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._recentProjectsPanel.Location = new System.Drawing.Point(0, 475);
			this._recentProjectsPanel.Name = "_recentProjectsPanel";
			this._recentProjectsPanel.Size = new System.Drawing.Size(954, 411);
			this._recentProjectsPanel.TabIndex = 12;
			// 
			// _generalInfoPanel
			// 
			this._generalInfoPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._generalInfoPanel.Controls.Add(this._supportLinksFlowPanel);
			this._generalInfoPanel.Controls.Add(this._documentationLinksFlowPanel);
			this._generalInfoPanel.Controls.Add(this.labelControl5);
			this._generalInfoPanel.Controls.Add(this.labelControl4);
			this._generalInfoPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._generalInfoPanel.Location = new System.Drawing.Point(0, 260);
			this._generalInfoPanel.Name = "_generalInfoPanel";
			this._generalInfoPanel.Size = new System.Drawing.Size(954, 215);
			this._generalInfoPanel.TabIndex = 11;
			// 
			// _startContainerPanel
			// 
			this._startContainerPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._startContainerPanel.Controls.Add(this._latestReleasesPanel);
			this._startContainerPanel.Controls.Add(this._startPanel);
			this._startContainerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._startContainerPanel.Location = new System.Drawing.Point(0, 96);
			this._startContainerPanel.Name = "_startContainerPanel";
			this._startContainerPanel.Size = new System.Drawing.Size(954, 164);
			this._startContainerPanel.TabIndex = 10;
			// 
			// _latestReleasesPanel
			// 
			this._latestReleasesPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._latestReleasesPanel.Controls.Add(this._latestReleasesListBox);
			this._latestReleasesPanel.Controls.Add(this._visitWebsiteButton);
			this._latestReleasesPanel.Controls.Add(this.labelControl6);
			this._latestReleasesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._latestReleasesPanel.Location = new System.Drawing.Point(302, 0);
			this._latestReleasesPanel.Name = "_latestReleasesPanel";
			this._latestReleasesPanel.Size = new System.Drawing.Size(652, 164);
			this._latestReleasesPanel.TabIndex = 5;
			// 
			// _latestReleasesListBox
			// 
			this._latestReleasesListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._latestReleasesListBox.Cursor = System.Windows.Forms.Cursors.Default;
			this._latestReleasesListBox.HorizontalScrollbar = true;
			this._latestReleasesListBox.Location = new System.Drawing.Point(24, 48);
			this._latestReleasesListBox.Name = "_latestReleasesListBox";
			this._latestReleasesListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this._latestReleasesListBox.Size = new System.Drawing.Size(594, 98);
			this._latestReleasesListBox.TabIndex = 3;
			// 
			// _visitWebsiteButton
			// 
			this._visitWebsiteButton.Location = new System.Drawing.Point(187, 19);
			this._visitWebsiteButton.Name = "_visitWebsiteButton";
			this._visitWebsiteButton.Size = new System.Drawing.Size(112, 23);
			this._visitWebsiteButton.TabIndex = 4;
			this._visitWebsiteButton.Text = "Go to website...";
			this._visitWebsiteButton.Click += new System.EventHandler(this._visitWebsiteButton_Click);
			// 
			// labelControl6
			// 
			this.labelControl6.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl6.Appearance.Options.UseFont = true;
			this.labelControl6.Location = new System.Drawing.Point(24, 12);
			this.labelControl6.Name = "labelControl6";
			this.labelControl6.Size = new System.Drawing.Size(144, 32);
			this.labelControl6.TabIndex = 1;
			this.labelControl6.Text = "Latest releases";
			// 
			// _startPanel
			// 
			this._startPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._startPanel.Controls.Add(this.labelControl2);
			this._startPanel.Controls.Add(this._openExistingProjectLink);
			this._startPanel.Controls.Add(this._createNewProjectLink);
			this._startPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this._startPanel.Location = new System.Drawing.Point(0, 0);
			this._startPanel.Name = "_startPanel";
			this._startPanel.Size = new System.Drawing.Size(302, 164);
			this._startPanel.TabIndex = 2;
			// 
			// labelControl2
			// 
			this.labelControl2.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl2.Appearance.Options.UseFont = true;
			this.labelControl2.Location = new System.Drawing.Point(24, 12);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(46, 32);
			this.labelControl2.TabIndex = 1;
			this.labelControl2.Text = "Start";
			// 
			// _openExistingProjectLink
			// 
			this._openExistingProjectLink.Cursor = System.Windows.Forms.Cursors.Hand;
			this._openExistingProjectLink.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this._openExistingProjectLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this._openExistingProjectLink.Location = new System.Drawing.Point(26, 50);
			this._openExistingProjectLink.Name = "_openExistingProjectLink";
			this._openExistingProjectLink.Size = new System.Drawing.Size(130, 13);
			this._openExistingProjectLink.TabIndex = 3;
			this._openExistingProjectLink.Text = "Open an Existing Project...";
			this._openExistingProjectLink.Click += new System.EventHandler(this._openExistingProjectLink_Click);
			// 
			// _createNewProjectLink
			// 
			this._createNewProjectLink.Cursor = System.Windows.Forms.Cursors.Hand;
			this._createNewProjectLink.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this._createNewProjectLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this._createNewProjectLink.Location = new System.Drawing.Point(26, 69);
			this._createNewProjectLink.Name = "_createNewProjectLink";
			this._createNewProjectLink.Size = new System.Drawing.Size(106, 13);
			this._createNewProjectLink.TabIndex = 2;
			this._createNewProjectLink.Text = "Create New Project...";
			this._createNewProjectLink.Click += new System.EventHandler(this._createNewProjectLink_Click);
			// 
			// _titlePanel
			// 
			this._titlePanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._titlePanel.Controls.Add(this._licenseInfoGroup);
			this._titlePanel.Controls.Add(this.labelControl1);
			this._titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._titlePanel.Location = new System.Drawing.Point(0, 0);
			this._titlePanel.Name = "_titlePanel";
			this._titlePanel.Size = new System.Drawing.Size(954, 96);
			this._titlePanel.TabIndex = 9;
			// 
			// _licenseInfoGroup
			// 
			this._licenseInfoGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._licenseInfoGroup.Controls.Add(this._renewSubscriptionButton);
			this._licenseInfoGroup.Controls.Add(this._licensingInfoTextBox);
			this._licenseInfoGroup.Location = new System.Drawing.Point(530, 13);
			this._licenseInfoGroup.Name = "_licenseInfoGroup";
			this._licenseInfoGroup.Size = new System.Drawing.Size(398, 80);
			this._licenseInfoGroup.TabIndex = 3;
			this._licenseInfoGroup.Text = "Licensing information";
			// 
			// _renewSubscriptionButton
			// 
			this._renewSubscriptionButton.Appearance.Options.UseTextOptions = true;
			this._renewSubscriptionButton.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			this._renewSubscriptionButton.Location = new System.Drawing.Point(312, 23);
			this._renewSubscriptionButton.Name = "_renewSubscriptionButton";
			this._renewSubscriptionButton.Size = new System.Drawing.Size(79, 52);
			this._renewSubscriptionButton.TabIndex = 15;
			this._renewSubscriptionButton.Text = "Renew subscription";
			this._renewSubscriptionButton.Click += new System.EventHandler(this._renewSubscriptionButton_Click);
			// 
			// _licensingInfoTextBox
			// 
			this._licensingInfoTextBox.Location = new System.Drawing.Point(6, 23);
			this._licensingInfoTextBox.Name = "_licensingInfoTextBox";
			this._licensingInfoTextBox.Properties.ReadOnly = true;
			this._licensingInfoTextBox.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this._licensingInfoTextBox.Size = new System.Drawing.Size(300, 52);
			this._licensingInfoTextBox.TabIndex = 13;
			// 
			// HomeTab
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.xtraScrollableControl1);
			this.DoubleBuffered = true;
			this.Name = "HomeTab";
			this.Size = new System.Drawing.Size(954, 891);
			this.Load += new System.EventHandler(this.HomeTab_Load);
			((System.ComponentModel.ISupportInitialize)(this._filenameLinkEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._recentProjectsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._recentProjectsView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._keepTabOpenAfterProjectLoadCheckBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._openHomeTabOnStartupCheckBox.Properties)).EndInit();
			this.xtraScrollableControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._recentProjectsPanel)).EndInit();
			this._recentProjectsPanel.ResumeLayout(false);
			this._recentProjectsPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._generalInfoPanel)).EndInit();
			this._generalInfoPanel.ResumeLayout(false);
			this._generalInfoPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._startContainerPanel)).EndInit();
			this._startContainerPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._latestReleasesPanel)).EndInit();
			this._latestReleasesPanel.ResumeLayout(false);
			this._latestReleasesPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._latestReleasesListBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._startPanel)).EndInit();
			this._startPanel.ResumeLayout(false);
			this._startPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._titlePanel)).EndInit();
			this._titlePanel.ResumeLayout(false);
			this._titlePanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._licenseInfoGroup)).EndInit();
			this._licenseInfoGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._licensingInfoTextBox.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
    }
}
