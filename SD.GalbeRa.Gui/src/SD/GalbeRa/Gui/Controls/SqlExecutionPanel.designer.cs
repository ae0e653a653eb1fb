namespace SD.GalbeRa.Gui.Controls
{
	partial class SqlExecutionPanel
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
			this._connectionStringTextBox = new DevExpress.XtraEditors.TextEdit();
			this._editConnectionElementsButton = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this._mainTabs = new DevExpress.XtraTab.XtraTabControl();
			this._messagesTab = new DevExpress.XtraTab.XtraTabPage();
			this._messagesTextBox = new System.Windows.Forms.RichTextBox();
			this._resultSetsTab = new DevExpress.XtraTab.XtraTabPage();
			this._resultsGrid = new SD.GalbeRa.Gui.Controls.BetterXtraGrid();
			this._mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.panel1 = new System.Windows.Forms.Panel();
			this._numberOfRowsTextBox = new DevExpress.XtraEditors.TextEdit();
			this._tableSelector = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.panel2 = new System.Windows.Forms.Panel();
			this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this._catalogNameComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
			this._executeButton = new DevExpress.XtraEditors.DropDownButton();
			this._executeMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this._executeAsBatchMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._executeAsSingleStatementMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._mainBarManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this._useTransactionCheckBox = new DevExpress.XtraEditors.CheckEdit();
			this._databaseTypeSelector = new SD.GalbeRa.Gui.Controls.DatabaseTypeSelector();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this._queryExecutorBW = new System.ComponentModel.BackgroundWorker();
			((System.ComponentModel.ISupportInitialize)(this._connectionStringTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTabs)).BeginInit();
			this._mainTabs.SuspendLayout();
			this._messagesTab.SuspendLayout();
			this._resultSetsTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._resultsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainView)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._numberOfRowsTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._tableSelector.Properties)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._catalogNameComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._executeMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._useTransactionCheckBox.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _connectionStringTextBox
			// 
			this._connectionStringTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._connectionStringTextBox.Location = new System.Drawing.Point(503, 6);
			this._connectionStringTextBox.Name = "_connectionStringTextBox";
			this._connectionStringTextBox.Properties.ReadOnly = true;
			this._connectionStringTextBox.Size = new System.Drawing.Size(359, 20);
			this._connectionStringTextBox.TabIndex = 2;
			// 
			// _editConnectionElementsButton
			// 
			this._editConnectionElementsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._editConnectionElementsButton.Location = new System.Drawing.Point(864, 5);
			this._editConnectionElementsButton.Name = "_editConnectionElementsButton";
			this._editConnectionElementsButton.Size = new System.Drawing.Size(48, 22);
			this._editConnectionElementsButton.TabIndex = 3;
			this._editConnectionElementsButton.Text = "Edit...";
			this._editConnectionElementsButton.Click += new System.EventHandler(this._editConnectionElementsButton_Click);
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(413, 9);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(84, 13);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "Connection string";
			// 
			// _mainTabs
			// 
			this._mainTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainTabs.Location = new System.Drawing.Point(0, 33);
			this._mainTabs.Name = "_mainTabs";
			this._mainTabs.SelectedTabPage = this._messagesTab;
			this._mainTabs.Size = new System.Drawing.Size(1095, 332);
			this._mainTabs.TabIndex = 1;
			this._mainTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._messagesTab,
            this._resultSetsTab});
			// 
			// _messagesTab
			// 
			this._messagesTab.Controls.Add(this._messagesTextBox);
			this._messagesTab.Name = "_messagesTab";
			this._messagesTab.Size = new System.Drawing.Size(1089, 304);
			this._messagesTab.Text = "Messages";
			// 
			// _messagesTextBox
			// 
			this._messagesTextBox.BackColor = System.Drawing.SystemColors.Window;
			this._messagesTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._messagesTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._messagesTextBox.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this._messagesTextBox.HideSelection = false;
			this._messagesTextBox.Location = new System.Drawing.Point(0, 0);
			this._messagesTextBox.Name = "_messagesTextBox";
			this._messagesTextBox.ReadOnly = true;
			this._messagesTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
			this._messagesTextBox.Size = new System.Drawing.Size(1089, 304);
			this._messagesTextBox.TabIndex = 3;
			this._messagesTextBox.Text = "";
			// 
			// _resultSetsTab
			// 
			this._resultSetsTab.Controls.Add(this._resultsGrid);
			this._resultSetsTab.Controls.Add(this.panel1);
			this._resultSetsTab.Name = "_resultSetsTab";
			this._resultSetsTab.Size = new System.Drawing.Size(1089, 304);
			this._resultSetsTab.Text = "Results";
			// 
			// _resultsGrid
			// 
			this._resultsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._resultsGrid.Location = new System.Drawing.Point(0, 27);
			this._resultsGrid.MainView = this._mainView;
			this._resultsGrid.Name = "_resultsGrid";
			this._resultsGrid.Size = new System.Drawing.Size(1089, 277);
			this._resultsGrid.TabIndex = 2;
			this._resultsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._mainView});
			// 
			// _mainView
			// 
			this._mainView.GridControl = this._resultsGrid;
			this._mainView.Name = "_mainView";
			this._mainView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
			this._mainView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
			this._mainView.OptionsBehavior.Editable = false;
			this._mainView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._mainView.OptionsView.ColumnAutoWidth = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._numberOfRowsTextBox);
			this.panel1.Controls.Add(this._tableSelector);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.labelControl2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1089, 27);
			this.panel1.TabIndex = 1;
			// 
			// _numberOfRowsTextBox
			// 
			this._numberOfRowsTextBox.Location = new System.Drawing.Point(516, 3);
			this._numberOfRowsTextBox.Name = "_numberOfRowsTextBox";
			this._numberOfRowsTextBox.Properties.ReadOnly = true;
			this._numberOfRowsTextBox.Size = new System.Drawing.Size(109, 20);
			this._numberOfRowsTextBox.TabIndex = 4;
			// 
			// _tableSelector
			// 
			this._tableSelector.Location = new System.Drawing.Point(75, 3);
			this._tableSelector.Name = "_tableSelector";
			this._tableSelector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._tableSelector.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this._tableSelector.Size = new System.Drawing.Size(339, 20);
			this._tableSelector.TabIndex = 2;
			this._tableSelector.SelectedIndexChanged += new System.EventHandler(this._tableSelector_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(5, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Table to view";
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(434, 6);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(76, 13);
			this.labelControl2.TabIndex = 0;
			this.labelControl2.Text = "Number of rows";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this._cancelButton);
			this.panel2.Controls.Add(this._catalogNameComboBox);
			this.panel2.Controls.Add(this._executeButton);
			this.panel2.Controls.Add(this._useTransactionCheckBox);
			this.panel2.Controls.Add(this._databaseTypeSelector);
			this.panel2.Controls.Add(this._connectionStringTextBox);
			this.panel2.Controls.Add(this.labelControl1);
			this.panel2.Controls.Add(this.labelControl4);
			this.panel2.Controls.Add(this._editConnectionElementsButton);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(1095, 33);
			this.panel2.TabIndex = 0;
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._cancelButton.Location = new System.Drawing.Point(921, 5);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(84, 22);
			this._cancelButton.TabIndex = 6;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.Visible = false;
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _catalogNameComboBox
			// 
			this._catalogNameComboBox.Location = new System.Drawing.Point(262, 6);
			this._catalogNameComboBox.Name = "_catalogNameComboBox";
			this._catalogNameComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._catalogNameComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this._catalogNameComboBox.Size = new System.Drawing.Size(136, 20);
			this._catalogNameComboBox.TabIndex = 1;
			// 
			// _executeButton
			// 
			this._executeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._executeButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.ShowFocusRectangle;
			this._executeButton.DropDownControl = this._executeMenu;
			this._executeButton.Location = new System.Drawing.Point(921, 5);
			this._executeButton.Name = "_executeButton";
			this._executeButton.Size = new System.Drawing.Size(84, 22);
			this._executeButton.TabIndex = 4;
			this._executeButton.Text = "Execute...";
			// 
			// _executeMenu
			// 
			this._executeMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._executeAsBatchMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._executeAsSingleStatementMenuItem)});
			this._executeMenu.Manager = this._mainBarManager;
			this._executeMenu.Name = "_executeMenu";
			// 
			// _executeAsBatchMenuItem
			// 
			this._executeAsBatchMenuItem.Caption = "Execute as batch";
			this._executeAsBatchMenuItem.Id = 0;
			this._executeAsBatchMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control) 
            | System.Windows.Forms.Keys.Alt))));
			this._executeAsBatchMenuItem.Name = "_executeAsBatchMenuItem";
			this._executeAsBatchMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._executeAsBatchMenuItem_ItemClick);
			// 
			// _executeAsSingleStatementMenuItem
			// 
			this._executeAsSingleStatementMenuItem.Caption = "Execute as single statement";
			this._executeAsSingleStatementMenuItem.Id = 1;
			this._executeAsSingleStatementMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control) 
            | System.Windows.Forms.Keys.Alt))));
			this._executeAsSingleStatementMenuItem.Name = "_executeAsSingleStatementMenuItem";
			this._executeAsSingleStatementMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._executeAsSingleStatementMenuItem_ItemClick);
			// 
			// _mainBarManager
			// 
			this._mainBarManager.DockControls.Add(this.barDockControlTop);
			this._mainBarManager.DockControls.Add(this.barDockControlBottom);
			this._mainBarManager.DockControls.Add(this.barDockControlLeft);
			this._mainBarManager.DockControls.Add(this.barDockControlRight);
			this._mainBarManager.Form = this;
			this._mainBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._executeAsBatchMenuItem,
            this._executeAsSingleStatementMenuItem});
			this._mainBarManager.MaxItemId = 2;
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this._mainBarManager;
			this.barDockControlTop.Size = new System.Drawing.Size(1095, 0);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 365);
			this.barDockControlBottom.Manager = this._mainBarManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(1095, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
			this.barDockControlLeft.Manager = this._mainBarManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 365);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(1095, 0);
			this.barDockControlRight.Manager = this._mainBarManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 365);
			// 
			// _useTransactionCheckBox
			// 
			this._useTransactionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._useTransactionCheckBox.Location = new System.Drawing.Point(1011, 6);
			this._useTransactionCheckBox.Name = "_useTransactionCheckBox";
			this._useTransactionCheckBox.Properties.Caption = "Transaction";
			this._useTransactionCheckBox.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
			this._useTransactionCheckBox.Size = new System.Drawing.Size(79, 19);
			this._useTransactionCheckBox.TabIndex = 5;
			// 
			// _databaseTypeSelector
			// 
			this._databaseTypeSelector.Location = new System.Drawing.Point(84, 6);
			this._databaseTypeSelector.Name = "_databaseTypeSelector";
			this._databaseTypeSelector.Size = new System.Drawing.Size(172, 22);
			this._databaseTypeSelector.TabIndex = 0;
			this._databaseTypeSelector.SelectedIndexChanged += new System.EventHandler(this._databaseTypeSelector_SelectedIndexChanged);
			// 
			// labelControl4
			// 
			this.labelControl4.Location = new System.Drawing.Point(7, 9);
			this.labelControl4.Name = "labelControl4";
			this.labelControl4.Size = new System.Drawing.Size(71, 13);
			this.labelControl4.TabIndex = 0;
			this.labelControl4.Text = "Database type";
			// 
			// _queryExecutorBW
			// 
			this._queryExecutorBW.WorkerSupportsCancellation = true;
			this._queryExecutorBW.DoWork += new System.ComponentModel.DoWorkEventHandler(this._queryExecutorBW_DoWork);
			this._queryExecutorBW.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this._queryExecutorBW_RunWorkerCompleted);
			// 
			// SqlExecutionPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._mainTabs);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "SqlExecutionPanel";
			this.Size = new System.Drawing.Size(1095, 365);
			((System.ComponentModel.ISupportInitialize)(this._connectionStringTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainTabs)).EndInit();
			this._mainTabs.ResumeLayout(false);
			this._messagesTab.ResumeLayout(false);
			this._resultSetsTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._resultsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainView)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._numberOfRowsTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._tableSelector.Properties)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._catalogNameComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._executeMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._useTransactionCheckBox.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraTab.XtraTabControl _mainTabs;
		private DevExpress.XtraTab.XtraTabPage _messagesTab;
		private DevExpress.XtraTab.XtraTabPage _resultSetsTab;
		private DevExpress.XtraEditors.SimpleButton _editConnectionElementsButton;
		private DevExpress.XtraEditors.TextEdit _connectionStringTextBox;
		private System.Windows.Forms.RichTextBox _messagesTextBox;
		private System.Windows.Forms.Panel panel1;
		private DevExpress.XtraEditors.TextEdit _numberOfRowsTextBox;
		private DevExpress.XtraEditors.ComboBoxEdit _tableSelector;
		private DevExpress.XtraEditors.LabelControl label1;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private BetterXtraGrid _resultsGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _mainView;
		private System.Windows.Forms.Panel panel2;
		private DatabaseTypeSelector _databaseTypeSelector;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.CheckEdit _useTransactionCheckBox;
		private DevExpress.XtraEditors.DropDownButton _executeButton;
		private DevExpress.XtraBars.BarManager _mainBarManager;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem _executeAsBatchMenuItem;
		private DevExpress.XtraBars.BarButtonItem _executeAsSingleStatementMenuItem;
		private DevExpress.XtraBars.PopupMenu _executeMenu;
		private System.ComponentModel.BackgroundWorker _queryExecutorBW;
		private DevExpress.XtraEditors.ComboBoxEdit _catalogNameComboBox;
		private DevExpress.XtraEditors.SimpleButton _cancelButton;
	}
}
