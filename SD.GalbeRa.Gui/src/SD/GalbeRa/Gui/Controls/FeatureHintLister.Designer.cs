namespace SD.GalbeRa.Gui.Controls
{
    using System;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Control which lists the feature hints which are valid for the current project.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class FeatureHintLister :DevExpress.XtraEditors.XtraUserControl
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureHintLister"/> class.
        /// </summary>
        public FeatureHintLister()
        {
            InitializeComponent();
            
            ApplicationCore.ContextSensitiveActions.FeatureHintManager featureHintManager = ApplicationCore.ContextSensitiveActions.FeatureHintManagerSingleton.GetInstance();
            if(featureHintManager != null)
            {
                // register with it for the events which occur when the set of feature hints changes (e.g. because a new project is loaded) so we can refresh ourselves
                featureHintManager.FeatureHintsChanged += new EventHandler(manager_FeatureHintsChanged);
            }
        }

        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                ApplicationCore.ContextSensitiveActions.FeatureHintManager featureHintManager = ApplicationCore.ContextSensitiveActions.FeatureHintManagerSingleton.GetInstance();
                if(featureHintManager != null)
                {
                    // unregister from it 
                    featureHintManager.FeatureHintsChanged -= new EventHandler(manager_FeatureHintsChanged);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Refreshes the actions.
        /// </summary>
        private void RefreshActions()
        {
            ApplicationCore.ProjectClasses.Project currentProject = Classes.GuiStateSingleton.GetInstance().CurrentProject;

            ApplicationCore.ContextSensitiveActions.FeatureHintManager featureHintManager = ApplicationCore.ContextSensitiveActions.FeatureHintManagerSingleton.GetInstance();
            if(featureHintManager != null)
            {
                // use all which are valid with the current project
                _mainBindingSource.DataSource = featureHintManager.ActiveFeatureHints.Where(a => a.IsValid(currentProject)).ToList();
            }
        }


        #region Class Event Handlers
        /// <summary>
        /// Handles the FeatureHintsChanged event of the manager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void manager_FeatureHintsChanged(object sender, EventArgs e)
        {
            RefreshActions();
        }
        

        /// <summary>
        /// Handles the OpenLink event of the _moreInfoLink control, which will navigate to the more information URL of the selected hint.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void _moreInfoLink_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            ApplicationCore.ContextSensitiveActions.FeatureHint selectedHint = _mainView.GetFocusedRow() as ApplicationCore.ContextSensitiveActions.FeatureHint;
            if(selectedHint != null)
            {
                Classes.GuiStateSingleton.GetInstance().GuiController.NavigateToMoreInformationURL(selectedHint.MoreInformationURL);
            }
        }
        

        /// <summary>
        /// Handles the OpenLink event of the _actionLink control, which will perform the selected action.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void _actionLink_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            ApplicationCore.ContextSensitiveActions.FeatureHint selectedHint = _mainView.GetFocusedRow() as ApplicationCore.ContextSensitiveActions.FeatureHint;
            if(selectedHint != null)
            {
                selectedHint.ToExecute();
            }
        }
        #endregion

        #region Class Member Declarations
        private System.Windows.Forms.BindingSource _mainBindingSource;
        private BetterXtraGrid _mainGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView _mainView;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colMoreInformationText;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit _actionLink;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit _moreInfoLink;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colPerform;
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this._mainBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._mainGrid = new SD.GalbeRa.Gui.Controls.BetterXtraGrid();
			this._mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colPerform = new DevExpress.XtraGrid.Columns.GridColumn();
			this._actionLink = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.colMoreInformationText = new DevExpress.XtraGrid.Columns.GridColumn();
			this._moreInfoLink = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			((System.ComponentModel.ISupportInitialize)(this._mainBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._actionLink)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._moreInfoLink)).BeginInit();
			this.SuspendLayout();
			// 
			// _mainBindingSource
			// 
			this._mainBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.ContextSensitiveActions.FeatureHint);
			// 
			// _mainGrid
			// 
			this._mainGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this._mainGrid.DataSource = this._mainBindingSource;
			this._mainGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainGrid.Location = new System.Drawing.Point(0, 0);
			this._mainGrid.MainView = this._mainView;
			this._mainGrid.Name = "_mainGrid";
			this._mainGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._actionLink,
            this._moreInfoLink,
            this.repositoryItemMemoEdit1});
			this._mainGrid.Size = new System.Drawing.Size(728, 464);
			this._mainGrid.TabIndex = 3;
			this._mainGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._mainView});
			// 
			// _mainView
			// 
			this._mainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colPerform,
            this.colName,
            this.colDescription,
            this.colMoreInformationText});
			this._mainView.GridControl = this._mainGrid;
			this._mainView.Name = "_mainView";
			this._mainView.OptionsBehavior.AutoSelectAllInEditor = false;
			this._mainView.OptionsBehavior.ReadOnly = true;
			this._mainView.OptionsCustomization.AllowColumnMoving = false;
			this._mainView.OptionsCustomization.AllowGroup = false;
			this._mainView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._mainView.OptionsSelection.EnableAppearanceFocusedRow = false;
			this._mainView.OptionsSelection.EnableAppearanceHideSelection = false;
			this._mainView.OptionsView.RowAutoHeight = true;
			this._mainView.OptionsView.ShowGroupPanel = false;
			this._mainView.OptionsView.ShowIndicator = false;
			// 
			// colPerform
			// 
			this.colPerform.ColumnEdit = this._actionLink;
			this.colPerform.Name = "colPerform";
			this.colPerform.OptionsColumn.FixedWidth = true;
			this.colPerform.Visible = true;
			this.colPerform.VisibleIndex = 0;
			this.colPerform.Width = 80;
			// 
			// _actionLink
			// 
			this._actionLink.AllowFocused = false;
			this._actionLink.AutoHeight = false;
			this._actionLink.Name = "_actionLink";
			this._actionLink.NullText = "Perform";
			this._actionLink.SingleClick = true;
			this._actionLink.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this._actionLink_OpenLink);
			// 
			// colName
			// 
			this.colName.Caption = "Feature name";
			this.colName.FieldName = "Name";
			this.colName.Name = "colName";
			this.colName.Visible = true;
			this.colName.VisibleIndex = 1;
			this.colName.Width = 149;
			// 
			// colDescription
			// 
			this.colDescription.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colDescription.FieldName = "Description";
			this.colDescription.Name = "colDescription";
			this.colDescription.OptionsColumn.AllowEdit = false;
			this.colDescription.OptionsColumn.AllowFocus = false;
			this.colDescription.Visible = true;
			this.colDescription.VisibleIndex = 2;
			this.colDescription.Width = 318;
			// 
			// repositoryItemMemoEdit1
			// 
			this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
			// 
			// colMoreInformationText
			// 
			this.colMoreInformationText.Caption = "More information in documentation";
			this.colMoreInformationText.ColumnEdit = this._moreInfoLink;
			this.colMoreInformationText.FieldName = "MoreInformationText";
			this.colMoreInformationText.Name = "colMoreInformationText";
			this.colMoreInformationText.OptionsColumn.ReadOnly = true;
			this.colMoreInformationText.Visible = true;
			this.colMoreInformationText.VisibleIndex = 3;
			this.colMoreInformationText.Width = 179;
			// 
			// _moreInfoLink
			// 
			this._moreInfoLink.AllowFocused = false;
			this._moreInfoLink.AutoHeight = false;
			this._moreInfoLink.Name = "_moreInfoLink";
			this._moreInfoLink.SingleClick = true;
			this._moreInfoLink.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this._moreInfoLink_OpenLink);
			// 
			// FeatureHintLister
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._mainGrid);
			this.Name = "FeatureHintLister";
			this.Size = new System.Drawing.Size(728, 464);
			((System.ComponentModel.ISupportInitialize)(this._mainBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._actionLink)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._moreInfoLink)).EndInit();
			this.ResumeLayout(false);

        }
        #endregion
    }
}
