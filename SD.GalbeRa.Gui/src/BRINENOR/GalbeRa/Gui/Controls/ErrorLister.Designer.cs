namespace SD.GalbeRa.Gui.Controls
{
	partial class ErrorLister
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorLister));
			this._correctionsActionsView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colCorrectionType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colActionType = new DevExpress.XtraGrid.Columns.GridColumn();
			this._actionColumnHyperLink = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
			this._descriptionMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.colSortOrder = new DevExpress.XtraGrid.Columns.GridColumn();
			this._errorsGrid = new SD.GalbeRa.Gui.Controls.BetterXtraGrid();
			this._errorMessagesBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._errorsGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colTypeOfMessageAsInt = new DevExpress.XtraGrid.Columns.GridColumn();
			this._typeOfMessageAsIntImageCombo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this._messageTypeIcons = new DevExpress.Utils.ImageCollection(this.components);
			this.colMessageText = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSource = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colCreatedOn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colIsIgnored = new DevExpress.XtraGrid.Columns.GridColumn();
			this._mainBarManager = new DevExpress.XtraBars.BarManager(this.components);
			this._mainToolBar = new DevExpress.XtraBars.Bar();
			this._copyErrorsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._clearAllMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._toggleIgnoreWarningFlagMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._hideIgnoredWarningsMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			((System.ComponentModel.ISupportInitialize)(this._correctionsActionsView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._actionColumnHyperLink)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._descriptionMemoEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._errorsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._errorMessagesBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._errorsGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._typeOfMessageAsIntImageCombo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._messageTypeIcons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).BeginInit();
			this.SuspendLayout();
			// 
			// _correctionsActionsView
			// 
			this._correctionsActionsView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colCorrectionType,
            this.colActionType,
            this.colDescription,
            this.colSortOrder});
			this._correctionsActionsView.GridControl = this._errorsGrid;
			this._correctionsActionsView.Name = "_correctionsActionsView";
			this._correctionsActionsView.OptionsBehavior.ReadOnly = true;
			this._correctionsActionsView.OptionsCustomization.AllowGroup = false;
			this._correctionsActionsView.OptionsCustomization.AllowSort = false;
			this._correctionsActionsView.OptionsView.RowAutoHeight = true;
			this._correctionsActionsView.OptionsView.ShowGroupPanel = false;
			this._correctionsActionsView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSortOrder, DevExpress.Data.ColumnSortOrder.Ascending)});
			this._correctionsActionsView.SynchronizeClones = false;
			this._correctionsActionsView.ViewCaption = "Possible correction actions / hints";
			this._correctionsActionsView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this._correctionsActionsView_CustomDrawRowIndicator);
			// 
			// colCorrectionType
			// 
			this.colCorrectionType.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.colCorrectionType.AppearanceCell.Options.UseFont = true;
			this.colCorrectionType.AppearanceCell.Options.UseTextOptions = true;
			this.colCorrectionType.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.colCorrectionType.FieldName = "CollectionTypeAsString";
			this.colCorrectionType.Name = "colCorrectionType";
			this.colCorrectionType.OptionsColumn.AllowEdit = false;
			this.colCorrectionType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colCorrectionType.OptionsColumn.FixedWidth = true;
			this.colCorrectionType.OptionsColumn.ShowCaption = false;
			this.colCorrectionType.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colCorrectionType.Visible = true;
			this.colCorrectionType.VisibleIndex = 0;
			this.colCorrectionType.Width = 153;
			// 
			// colActionType
			// 
			this.colActionType.AppearanceCell.Options.UseTextOptions = true;
			this.colActionType.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.colActionType.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.colActionType.ColumnEdit = this._actionColumnHyperLink;
			this.colActionType.FieldName = "ActionTypeAsString";
			this.colActionType.Name = "colActionType";
			this.colActionType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colActionType.OptionsColumn.FixedWidth = true;
			this.colActionType.OptionsColumn.ShowCaption = false;
			this.colActionType.Visible = true;
			this.colActionType.VisibleIndex = 1;
			this.colActionType.Width = 153;
			// 
			// _actionColumnHyperLink
			// 
			this._actionColumnHyperLink.AutoHeight = false;
			this._actionColumnHyperLink.Name = "_actionColumnHyperLink";
			this._actionColumnHyperLink.SingleClick = true;
			this._actionColumnHyperLink.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this._actionColumnHyperLink_OpenLink);
			// 
			// colDescription
			// 
			this.colDescription.AppearanceCell.Options.UseTextOptions = true;
			this.colDescription.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colDescription.ColumnEdit = this._descriptionMemoEdit;
			this.colDescription.FieldName = "Description";
			this.colDescription.Name = "colDescription";
			this.colDescription.OptionsColumn.AllowEdit = false;
			this.colDescription.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colDescription.Visible = true;
			this.colDescription.VisibleIndex = 2;
			this.colDescription.Width = 577;
			// 
			// _descriptionMemoEdit
			// 
			this._descriptionMemoEdit.Name = "_descriptionMemoEdit";
			// 
			// colSortOrder
			// 
			this.colSortOrder.FieldName = "SortOrder";
			this.colSortOrder.Name = "colSortOrder";
			this.colSortOrder.OptionsColumn.AllowEdit = false;
			this.colSortOrder.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
			// 
			// _errorsGrid
			// 
			this._errorsGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this._errorsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			gridLevelNode1.LevelTemplate = this._correctionsActionsView;
			gridLevelNode1.RelationName = "Corrections";
			this._errorsGrid.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
			this._errorsGrid.Location = new System.Drawing.Point(35, 0);
			this._errorsGrid.MainView = this._errorsGridView;
			this._errorsGrid.Name = "_errorsGrid";
			this._errorsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._actionColumnHyperLink,
            this._descriptionMemoEdit,
            this._typeOfMessageAsIntImageCombo});
			this._errorsGrid.Size = new System.Drawing.Size(695, 452);
			this._errorsGrid.TabIndex = 4;
			this._errorsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._errorsGridView,
            this._correctionsActionsView});
			// 
			// _errorMessagesBindingSource
			// 
			this._errorMessagesBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.MessageReporting.CorrectableMessage);
			this._errorMessagesBindingSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(this._errorMessagesBindingSource_ListChanged);
			// 
			// _errorsGridView
			// 
			this._errorsGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTypeOfMessageAsInt,
            this.colMessageText,
            this.colSource,
            this.colCreatedOn,
            this.colIsIgnored});
			this._errorsGridView.GridControl = this._errorsGrid;
			this._errorsGridView.Name = "_errorsGridView";
			this._errorsGridView.OptionsBehavior.Editable = false;
			this._errorsGridView.OptionsCustomization.AllowFilter = false;
			this._errorsGridView.OptionsDetail.SmartDetailExpandButtonMode = DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.CheckAllDetails;
			this._errorsGridView.OptionsSelection.MultiSelect = true;
			this._errorsGridView.OptionsView.RowAutoHeight = true;
			this._errorsGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this._errorsGridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colTypeOfMessageAsInt, DevExpress.Data.ColumnSortOrder.Descending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSource, DevExpress.Data.ColumnSortOrder.Ascending)});
			this._errorsGridView.MasterRowExpanded += new DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventHandler(this._errorsGridView_MasterRowExpanded);
			this._errorsGridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this._errorsGridView_SelectionChanged);
			this._errorsGridView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this._errorsGridView_CustomUnboundColumnData);
			this._errorsGridView.DoubleClick += new System.EventHandler(this._errorsGridView_DoubleClick);
			// 
			// colTypeOfMessageAsInt
			// 
			this.colTypeOfMessageAsInt.AppearanceCell.Options.UseTextOptions = true;
			this.colTypeOfMessageAsInt.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.colTypeOfMessageAsInt.Caption = "Message Type";
			this.colTypeOfMessageAsInt.ColumnEdit = this._typeOfMessageAsIntImageCombo;
			this.colTypeOfMessageAsInt.FieldName = "Type Of Message As Int";
			this.colTypeOfMessageAsInt.Name = "colTypeOfMessageAsInt";
			this.colTypeOfMessageAsInt.OptionsColumn.FixedWidth = true;
			this.colTypeOfMessageAsInt.OptionsColumn.ReadOnly = true;
			this.colTypeOfMessageAsInt.OptionsColumn.ShowCaption = false;
			this.colTypeOfMessageAsInt.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
			this.colTypeOfMessageAsInt.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
			this.colTypeOfMessageAsInt.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
			this.colTypeOfMessageAsInt.Visible = true;
			this.colTypeOfMessageAsInt.VisibleIndex = 0;
			this.colTypeOfMessageAsInt.Width = 45;
			// 
			// _typeOfMessageAsIntImageCombo
			// 
			this._typeOfMessageAsIntImageCombo.AutoHeight = false;
			this._typeOfMessageAsIntImageCombo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._typeOfMessageAsIntImageCombo.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", 0, 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", 1, 1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", 2, 2),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", 3, 3)});
			this._typeOfMessageAsIntImageCombo.Name = "_typeOfMessageAsIntImageCombo";
			this._typeOfMessageAsIntImageCombo.SmallImages = this._messageTypeIcons;
			// 
			// _messageTypeIcons
			// 
			this._messageTypeIcons.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_messageTypeIcons.ImageStream")));
			this._messageTypeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.IgnoredWarningIcon_v5, "IgnoredWarningIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._messageTypeIcons.Images.SetKeyName(0, "IgnoredWarningIcon_v5");
			this._messageTypeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.InformationIcon_v5, "InformationIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 1);
			this._messageTypeIcons.Images.SetKeyName(1, "InformationIcon_v5");
			this._messageTypeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.WarningIcon_v5, "WarningIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 2);
			this._messageTypeIcons.Images.SetKeyName(2, "WarningIcon_v5");
			this._messageTypeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.Icon_Error, "Icon_Error", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 3);
			this._messageTypeIcons.Images.SetKeyName(3, "Icon_Error");
			// 
			// colMessageText
			// 
			this.colMessageText.AppearanceCell.Options.UseTextOptions = true;
			this.colMessageText.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colMessageText.Caption = "Description";
			this.colMessageText.ColumnEdit = this._descriptionMemoEdit;
			this.colMessageText.FieldName = "MessageText";
			this.colMessageText.Name = "colMessageText";
			this.colMessageText.OptionsColumn.ReadOnly = true;
			this.colMessageText.Visible = true;
			this.colMessageText.VisibleIndex = 1;
			this.colMessageText.Width = 385;
			// 
			// colSource
			// 
			this.colSource.AppearanceCell.Options.UseTextOptions = true;
			this.colSource.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.colSource.FieldName = "Source";
			this.colSource.Name = "colSource";
			this.colSource.OptionsColumn.ReadOnly = true;
			this.colSource.Visible = true;
			this.colSource.VisibleIndex = 2;
			this.colSource.Width = 132;
			// 
			// colCreatedOn
			// 
			this.colCreatedOn.AppearanceCell.Options.UseTextOptions = true;
			this.colCreatedOn.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.colCreatedOn.Caption = "Time";
			this.colCreatedOn.DisplayFormat.FormatString = "T";
			this.colCreatedOn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.colCreatedOn.FieldName = "CreatedOn";
			this.colCreatedOn.Name = "colCreatedOn";
			this.colCreatedOn.OptionsColumn.FixedWidth = true;
			this.colCreatedOn.OptionsColumn.ReadOnly = true;
			this.colCreatedOn.Visible = true;
			this.colCreatedOn.VisibleIndex = 3;
			this.colCreatedOn.Width = 115;
			// 
			// colIsIgnored
			// 
			this.colIsIgnored.FieldName = "IsIgnored";
			this.colIsIgnored.Name = "colIsIgnored";
			this.colIsIgnored.OptionsColumn.AllowSize = false;
			// 
			// _mainBarManager
			// 
			this._mainBarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this._mainToolBar});
			this._mainBarManager.DockControls.Add(this.barDockControlTop);
			this._mainBarManager.DockControls.Add(this.barDockControlBottom);
			this._mainBarManager.DockControls.Add(this.barDockControlLeft);
			this._mainBarManager.DockControls.Add(this.barDockControlRight);
			this._mainBarManager.Form = this;
			this._mainBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._clearAllMenuItem,
            this._copyErrorsMenuItem,
            this._hideIgnoredWarningsMenuItem,
            this._toggleIgnoreWarningFlagMenuItem});
			this._mainBarManager.MaxItemId = 9;
			this._mainBarManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._mainBarManager_ItemClick);
			// 
			// _mainToolBar
			// 
			this._mainToolBar.BarName = "Tools";
			this._mainToolBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Left;
			this._mainToolBar.DockCol = 0;
			this._mainToolBar.DockRow = 0;
			this._mainToolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Left;
			this._mainToolBar.FloatLocation = new System.Drawing.Point(368, 128);
			this._mainToolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._copyErrorsMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._clearAllMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._toggleIgnoreWarningFlagMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._hideIgnoredWarningsMenuItem)});
			this._mainToolBar.OptionsBar.AllowQuickCustomization = false;
			this._mainToolBar.OptionsBar.DrawDragBorder = false;
			this._mainToolBar.Text = "Tools";
			// 
			// _copyErrorsMenuItem
			// 
			this._copyErrorsMenuItem.Caption = "Copy Selected Warnings and Errors to Clipboard";
			this._copyErrorsMenuItem.Id = 3;
			this._copyErrorsMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Copy_6524;
			this._copyErrorsMenuItem.Name = "_copyErrorsMenuItem";
			// 
			// _clearAllMenuItem
			// 
			this._clearAllMenuItem.Caption = "Clear All Warnings and Errors";
			this._clearAllMenuItem.Id = 2;
			this._clearAllMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.EraseTool_203;
			this._clearAllMenuItem.Name = "_clearAllMenuItem";
			// 
			// _toggleIgnoreWarningFlagMenuItem
			// 
			this._toggleIgnoreWarningFlagMenuItem.Caption = "Toggle ignore flag on selected warnings";
			this._toggleIgnoreWarningFlagMenuItem.Id = 8;
			this._toggleIgnoreWarningFlagMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.ToggleWarningIgnoreIcon_v5;
			this._toggleIgnoreWarningFlagMenuItem.Name = "_toggleIgnoreWarningFlagMenuItem";
			// 
			// _hideIgnoredWarningsMenuItem
			// 
			this._hideIgnoredWarningsMenuItem.Caption = "Hides / shows the warnings with ignored warning IDs";
			this._hideIgnoredWarningsMenuItem.Id = 7;
			this._hideIgnoredWarningsMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.IgnoredWarningIcon_v5;
			this._hideIgnoredWarningsMenuItem.Name = "_hideIgnoredWarningsMenuItem";
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this._mainBarManager;
			this.barDockControlTop.Size = new System.Drawing.Size(730, 0);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 452);
			this.barDockControlBottom.Manager = this._mainBarManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(730, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
			this.barDockControlLeft.Manager = this._mainBarManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(35, 452);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(730, 0);
			this.barDockControlRight.Manager = this._mainBarManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 452);
			// 
			// ErrorLister
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._errorsGrid);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "ErrorLister";
			this.Size = new System.Drawing.Size(730, 452);
			((System.ComponentModel.ISupportInitialize)(this._correctionsActionsView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._actionColumnHyperLink)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._descriptionMemoEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._errorsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._errorMessagesBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._errorsGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._typeOfMessageAsIntImageCombo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._messageTypeIcons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.BindingSource _errorMessagesBindingSource;
		private BetterXtraGrid _errorsGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _errorsGridView;
		private DevExpress.XtraGrid.Views.Grid.GridView _correctionsActionsView;
		private DevExpress.XtraGrid.Columns.GridColumn colIsIgnored;
		private DevExpress.XtraGrid.Columns.GridColumn colMessageText;
		private DevExpress.XtraGrid.Columns.GridColumn colSource;
		private DevExpress.XtraGrid.Columns.GridColumn colCreatedOn;
		private DevExpress.XtraGrid.Columns.GridColumn colTypeOfMessageAsInt;
		private DevExpress.XtraGrid.Columns.GridColumn colCorrectionType;
		private DevExpress.XtraGrid.Columns.GridColumn colActionType;
		private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit _actionColumnHyperLink;
		private DevExpress.XtraGrid.Columns.GridColumn colDescription;
		private DevExpress.XtraGrid.Columns.GridColumn colSortOrder;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit _descriptionMemoEdit;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarManager _mainBarManager;
		private DevExpress.XtraBars.Bar _mainToolBar;
		private DevExpress.XtraBars.BarButtonItem _clearAllMenuItem;
		private DevExpress.XtraBars.BarButtonItem _copyErrorsMenuItem;
		private DevExpress.XtraBars.BarCheckItem _hideIgnoredWarningsMenuItem;
		private DevExpress.XtraBars.BarButtonItem _toggleIgnoreWarningFlagMenuItem;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox _typeOfMessageAsIntImageCombo;
		private DevExpress.Utils.ImageCollection _messageTypeIcons;
	}
}
