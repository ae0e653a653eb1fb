namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// Control to host a text editor
	/// </summary>
	partial class TextEditor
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
			if (disposing && (components != null))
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
			components = new System.ComponentModel.Container();
			ActiproSoftware.SyntaxEditor.Document document4 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer visualStudio2005SyntaxEditorRenderer1 = 
				new ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer();
			this._languagePickerPanel = new System.Windows.Forms.Panel();
			this._outputLanguageDropDown = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label1 = new System.Windows.Forms.Label();
			this._logicLanguageLabel = new System.Windows.Forms.Label();
			this._logicLanguageDropDown = new DevExpress.XtraEditors.ComboBoxEdit();
			this._editControl = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this._typeMemberBar = new ActiproSoftware.SyntaxEditor.Addons.DotNet.Dom.TypeMemberDropDownList();
			this._mainBarManager = new DevExpress.XtraBars.BarManager(this.components);
			this._textEditToolBar = new DevExpress.XtraBars.Bar();
			this._saveEditedFileMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._localCutMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._localCopyMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._localPasteMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._localDeleteMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._localUndoMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._localRedoMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._localUnindentMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._localIndentMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._localFindReplaceMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this._fileMenu = new DevExpress.XtraBars.BarSubItem();
			this._saveEditedFileAsMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu = new DevExpress.XtraBars.BarSubItem();
			this._gotoLineMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._refactorMenu = new DevExpress.XtraBars.BarSubItem();
			this._tdlRefactorMenu = new DevExpress.XtraBars.BarSubItem();
			this._tdlSurroundWithForeachMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._tdlSurroundWithIfStatementMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._lptRefactorMenu = new DevExpress.XtraBars.BarSubItem();
			this._lptMakeSelectionCodeBlockMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._lptMakeSelectionCodeSnippet = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this._findReplacer = new SD.GalbeRa.Gui.Forms.FindReplace();
			this._findReplacePanel = new DevExpress.XtraEditors.PanelControl();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this._closeFindReplacerButton = new DevExpress.XtraEditors.SimpleButton();
			this._mainSplitterControl = new DevExpress.XtraEditors.SplitContainerControl();
			this._sqlExecutionPanel = new SqlExecutionPanel();
			this._saveSqlFileAsDialog = new System.Windows.Forms.SaveFileDialog();
			this._languagePickerPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._outputLanguageDropDown.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._logicLanguageDropDown.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._findReplacePanel)).BeginInit();
			this._findReplacePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainSplitterControl)).BeginInit();
			this._mainSplitterControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// _languagePickerPanel
			// 
			this._languagePickerPanel.Controls.Add(this._outputLanguageDropDown);
			this._languagePickerPanel.Controls.Add(this.label1);
			this._languagePickerPanel.Controls.Add(this._logicLanguageLabel);
			this._languagePickerPanel.Controls.Add(this._logicLanguageDropDown);
			this._languagePickerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._languagePickerPanel.Location = new System.Drawing.Point(0, 0);
			this._languagePickerPanel.Name = "_languagePickerPanel";
			this._languagePickerPanel.Size = new System.Drawing.Size(1103, 27);
			this._languagePickerPanel.TabIndex = 1;
			// 
			// _outputLanguageDropDown
			// 
			this._outputLanguageDropDown.Location = new System.Drawing.Point(98, 3);
			this._outputLanguageDropDown.Name = "_outputLanguageDropDown";
			this._outputLanguageDropDown.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._outputLanguageDropDown.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this._outputLanguageDropDown.Size = new System.Drawing.Size(126, 20);
			this._outputLanguageDropDown.TabIndex = 0;
			this._outputLanguageDropDown.SelectedIndexChanged += new System.EventHandler(this._outputLanguageDropDown_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Output language";
			// 
			// _logicLanguageLabel
			// 
			this._logicLanguageLabel.AutoSize = true;
			this._logicLanguageLabel.Location = new System.Drawing.Point(244, 6);
			this._logicLanguageLabel.Name = "_logicLanguageLabel";
			this._logicLanguageLabel.Size = new System.Drawing.Size(98, 13);
			this._logicLanguageLabel.TabIndex = 0;
			this._logicLanguageLabel.Text = "Template language";
			// 
			// _logicLanguageDropDown
			// 
			this._logicLanguageDropDown.Location = new System.Drawing.Point(348, 3);
			this._logicLanguageDropDown.Name = "_logicLanguageDropDown";
			this._logicLanguageDropDown.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._logicLanguageDropDown.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this._logicLanguageDropDown.Size = new System.Drawing.Size(123, 20);
			this._logicLanguageDropDown.TabIndex = 1;
			this._logicLanguageDropDown.SelectedIndexChanged += new System.EventHandler(this._logicLanguageDropDown_SelectedIndexChanged);
			// 
			// _editControl
			// 
			this._editControl.BracketHighlightingInclusive = true;
			this._editControl.BracketHighlightingVisible = true;
			this._editControl.Caret.BlinkInterval = 300;
			this._editControl.CurrentLineHighlightingVisible = true;
			this._editControl.CutCopyBlankLineWhenNoSelection = false;
			this._editControl.Dock = System.Windows.Forms.DockStyle.Fill;
			document4.AutoCaseCorrectEnabled = true;
			document4.LineModificationMarkingEnabled = true;
			document4.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
			this._editControl.Document = document4;
			this._editControl.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._editControl.LineNumberMarginFont = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._editControl.LineNumberMarginVisible = true;
			this._editControl.Location = new System.Drawing.Point(0, 179);
			this._editControl.Name = "_editControl";
			visualStudio2005SyntaxEditorRenderer1.CurrentLineHighlightBackColor = System.Drawing.Color.GhostWhite;
			visualStudio2005SyntaxEditorRenderer1.CurrentLineHighlightBorderColor = System.Drawing.Color.Gainsboro;
			visualStudio2005SyntaxEditorRenderer1.CurrentLineHighlightExtendsToMargins = true;
			visualStudio2005SyntaxEditorRenderer1.LineNumberMarginBackgroundFill = new ActiproSoftware.Drawing.SolidColorBackgroundFill(System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(226)))), ((int)(((byte)(231)))))); ;
			visualStudio2005SyntaxEditorRenderer1.LineNumberMarginBorderColor = System.Drawing.Color.DarkTurquoise;
			visualStudio2005SyntaxEditorRenderer1.ResetAllPropertiesOnSystemColorChange = false;
			visualStudio2005SyntaxEditorRenderer1.SelectionFocusedBorderColor = System.Drawing.SystemColors.ControlDark;
			visualStudio2005SyntaxEditorRenderer1.SelectionUnfocusedBackColor = System.Drawing.SystemColors.InactiveCaption;
			visualStudio2005SyntaxEditorRenderer1.SelectionUnfocusedForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this._editControl.Renderer = visualStudio2005SyntaxEditorRenderer1;
			this._editControl.Size = new System.Drawing.Size(1103, 310);
			this._editControl.TabIndex = 0;
			this._editControl.VerticalScrollBarHintEnabled = true;
			this._editControl.VirtualSpaceAtDocumentEndEnabled = true;
			this._editControl.SelectionChanged += new ActiproSoftware.SyntaxEditor.SelectionEventHandler(this._editControl_SelectionChanged);
			this._editControl.ViewMouseHover += new ActiproSoftware.SyntaxEditor.EditorViewMouseEventHandler(this._editControl_ViewMouseHover);
			// 
			// _typeMemberBar
			// 
			this._typeMemberBar.Dock = System.Windows.Forms.DockStyle.Top;
			this._typeMemberBar.Location = new System.Drawing.Point(0, 27);
			this._typeMemberBar.Name = "_typeMemberBar";
			this._typeMemberBar.Size = new System.Drawing.Size(1103, 25);
			this._typeMemberBar.SyntaxEditor = this._editControl;
			this._typeMemberBar.TabIndex = 1;
			this._typeMemberBar.Text = "typeMemberDropDownList1";
			this._typeMemberBar.Visible = false;
			// 
			// _mainBarManager
			// 
			this._mainBarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this._textEditToolBar,
            this.bar2});
			this._mainBarManager.DockControls.Add(this.barDockControlTop);
			this._mainBarManager.DockControls.Add(this.barDockControlBottom);
			this._mainBarManager.DockControls.Add(this.barDockControlLeft);
			this._mainBarManager.DockControls.Add(this.barDockControlRight);
			this._mainBarManager.Form = this;
			this._mainBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._saveEditedFileMenuItem,
            this._fileMenu,
            this._localUndoMenuItem,
            this._localRedoMenuItem,
            this._localCutMenuItem,
            this._localCopyMenuItem,
            this._localPasteMenuItem,
            this._localDeleteMenuItem,
            this._localIndentMenuItem,
            this._localUnindentMenuItem,
            this._localFindReplaceMenuItem,
            this._gotoLineMenuItem,
            this._refactorMenu,
			this._tdlRefactorMenu,
			this._lptMakeSelectionCodeSnippet,
			this._tdlSurroundWithForeachMenuItem,
			this._tdlSurroundWithIfStatementMenuItem,
			this._lptMakeSelectionCodeBlockMenuItem,
			this._editMenu,
			this._lptRefactorMenu,
			this._saveEditedFileAsMenuItem});
			this._mainBarManager.MainMenu = this.bar2;
			this._mainBarManager.MaxItemId = 21;
			this._mainBarManager.ShowFullMenus = true;
			this._mainBarManager.ShortcutItemClick += new DevExpress.XtraBars.ShortcutItemClickEventHandler(this._mainBarManager_ShortcutItemClick);
			this._mainBarManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._mainBarManager_ItemClick);
			// 
			// _textEditToolBar
			// 
			this._textEditToolBar.BarName = "Tools";
			this._textEditToolBar.DockCol = 0;
			this._textEditToolBar.DockRow = 1;
			this._textEditToolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this._textEditToolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._saveEditedFileMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._localCutMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._localCopyMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._localPasteMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._localDeleteMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._localUndoMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._localRedoMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._localUnindentMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._localIndentMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._localFindReplaceMenuItem, true)});
			this._textEditToolBar.Text = "Tools";
			// 
			// _saveEditedFileMenuItem
			// 
			this._saveEditedFileMenuItem.Caption = "Sa&ve Edited File";
			this._saveEditedFileMenuItem.Id = 0;
			this._saveEditedFileMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.LocalSaveIcon_v5;
			this._saveEditedFileMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control));
			this._saveEditedFileMenuItem.MergeOrder = 1;
			this._saveEditedFileMenuItem.Name = "_saveEditedFileMenuItem";
			// 
			// _localCutMenuItem
			// 
			this._localCutMenuItem.Caption = "Local C&ut";
			this._localCutMenuItem.Id = 4;
			this._localCutMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Cut_6523;
			this._localCutMenuItem.Name = "_localCutMenuItem";
			// 
			// _localCopyMenuItem
			// 
			this._localCopyMenuItem.Caption = "Local &Copy";
			this._localCopyMenuItem.Id = 5;
			this._localCopyMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Copy_6524;
			this._localCopyMenuItem.Name = "_localCopyMenuItem";
			// 
			// _localPasteMenuItem
			// 
			this._localPasteMenuItem.Caption = "Local &Paste";
			this._localPasteMenuItem.Id = 6;
			this._localPasteMenuItem.ImageOptions.Image = (global::SD.GalbeRa.Gui.Properties.Resources.Paste_6520);
			this._localPasteMenuItem.Name = "_localPasteMenuItem";
			// 
			// _localDeleteMenuItem
			// 
			this._localDeleteMenuItem.Caption = "Local &Delete";
			this._localDeleteMenuItem.Id = 7;
			this._localDeleteMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Delete_v5;
			this._localDeleteMenuItem.Name = "_localDeleteMenuItem";
			// 
			// _localUndoMenuItem
			// 
			this._localUndoMenuItem.Caption = "Local &Undo";
			this._localUndoMenuItem.Id = 2;
			this._localUndoMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.LocalUndoIcon_v5;
			this._localUndoMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control));
			this._localUndoMenuItem.Name = "_localUndoMenuItem";
			// 
			// _localRedoMenuItem
			// 
			this._localRedoMenuItem.Caption = "Local &Redo";
			this._localRedoMenuItem.Id = 3;
			this._localRedoMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.LocalRedoIcon_v5;
			this._localRedoMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control));
			this._localRedoMenuItem.Name = "_localRedoMenuItem";
			// 
			// _localUnindentMenuItem
			// 
			this._localUnindentMenuItem.Caption = "Local U&nindent";
			this._localUnindentMenuItem.Id = 9;
			this._localUnindentMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Outdent_11697;
			this._localUnindentMenuItem.Name = "_localUnindentMenuItem";
			// 
			// _localIndentMenuItem
			// 
			this._localIndentMenuItem.Caption = "Local &Indent";
			this._localIndentMenuItem.Id = 8;
			this._localIndentMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Indent_11692;
			this._localIndentMenuItem.Name = "_localIndentMenuItem";
			// 
			// _localFindReplaceMenuItem
			// 
			this._localFindReplaceMenuItem.Caption = "Local &Find / Replace...";
			this._localFindReplaceMenuItem.Id = 10;
			this._localFindReplaceMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.LocalFindIcon_v5;
			this._localFindReplaceMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control));
			this._localFindReplaceMenuItem.Name = "_localFindReplaceMenuItem";
			// 
			// bar2
			// 
			this.bar2.BarName = "Main menu";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 0;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this._editMenu)});
			this.bar2.OptionsBar.MultiLine = true;
			this.bar2.OptionsBar.UseWholeRow = true;
			this.bar2.Text = "Main menu";
			// 
			// _fileMenu
			// 
			this._fileMenu.Caption = "&File";
			this._fileMenu.Id = 1;
			this._fileMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._saveEditedFileMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._saveEditedFileAsMenuItem)});
			this._fileMenu.MergeType = DevExpress.XtraBars.BarMenuMerge.MatchOrder;
			this._fileMenu.Name = "_fileMenu";
			// 
			// _saveEditedFileAsMenuItem
			// 
			this._saveEditedFileAsMenuItem.Caption = "Save Edited File As...";
			this._saveEditedFileAsMenuItem.Id = 20;
			this._saveEditedFileAsMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt));
			this._saveEditedFileAsMenuItem.MergeOrder = 1;
			this._saveEditedFileAsMenuItem.Name = "_saveEditedFileAsMenuItem";
			// 
			// _editMenu
			// 
			this._editMenu.Caption = "&Edit";
			this._editMenu.Id = 18;
			this._editMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._localUndoMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._localRedoMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._localCutMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._localCopyMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._localPasteMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._localDeleteMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._localIndentMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._localUnindentMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._localFindReplaceMenuItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._gotoLineMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._refactorMenu)});
			this._editMenu.MergeType = DevExpress.XtraBars.BarMenuMerge.MatchOrder;
			this._editMenu.Name = "_editMenu";
			// 
			// _gotoLineMenuItem
			// 
			this._gotoLineMenuItem.Caption = "&Goto Line...";
			this._gotoLineMenuItem.Id = 11;
			this._gotoLineMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Control));
			this._gotoLineMenuItem.Name = "_gotoLineMenuItem";
			// 
			// _refactorMenu
			// 
			this._refactorMenu.Caption = "Refactor";
			this._refactorMenu.Id = 12;
			this._refactorMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._tdlRefactorMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this._lptRefactorMenu)});
			this._refactorMenu.Name = "_refactorMenu";
			// 
			// _tdlRefactorMenu
			// 
			this._tdlRefactorMenu.Caption = "TDL Refactoring";
			this._tdlRefactorMenu.Id = 13;
			this._tdlRefactorMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._tdlSurroundWithForeachMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._tdlSurroundWithIfStatementMenuItem)});
			this._tdlRefactorMenu.Name = "_tdlRefactorMenu";
			// 
			// _tdlSurroundWithForeachMenuItem
			// 
			this._tdlSurroundWithForeachMenuItem.Caption = "Surround selection with a generic Foreach loop";
			this._tdlSurroundWithForeachMenuItem.Id = 15;
			this._tdlSurroundWithForeachMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control));
			this._tdlSurroundWithForeachMenuItem.Name = "_tdlSurroundWithForeachMenuItem";
			// 
			// _tdlSurroundWithIfStatementMenuItem
			// 
			this._tdlSurroundWithIfStatementMenuItem.Caption = "Surround selecting with a generic If statement";
			this._tdlSurroundWithIfStatementMenuItem.Id = 16;
			this._tdlSurroundWithIfStatementMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control));
			this._tdlSurroundWithIfStatementMenuItem.Name = "_tdlSurroundWithIfStatementMenuItem";
			// 
			// _lptRefactorMenu
			// 
			this._lptRefactorMenu.Caption = "Lpt Refactoring";
			this._lptRefactorMenu.Id = 19;
			this._lptRefactorMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._lptMakeSelectionCodeBlockMenuItem),
            new DevExpress.XtraBars.LinkPersistInfo(this._lptMakeSelectionCodeSnippet)});
			this._lptRefactorMenu.Name = "_lptRefactorMenu";
			// 
			// _lptMakeSelectionCodeBlockMenuItem
			// 
			this._lptMakeSelectionCodeBlockMenuItem.Caption = "Make selection a codeblock";
			this._lptMakeSelectionCodeBlockMenuItem.Id = 17;
			this._lptMakeSelectionCodeBlockMenuItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control));
			this._lptMakeSelectionCodeBlockMenuItem.Name = "_lptMakeSelectionCodeBlockMenuItem";
			// 
			// _lptMakeSelectionCodeSnippet
			// 
			this._lptMakeSelectionCodeSnippet.Caption = "Make selection a codesnippet";
			this._lptMakeSelectionCodeSnippet.Id = 14;
			this._lptMakeSelectionCodeSnippet.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control));
			this._lptMakeSelectionCodeSnippet.Name = "_lptMakeSelectionCodeSnippet";
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this._mainBarManager;
			this.barDockControlTop.Size = new System.Drawing.Size(1103, 53);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 831);
			this.barDockControlBottom.Manager = this._mainBarManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(1103, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 53);
			this.barDockControlLeft.Manager = this._mainBarManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 778);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(1103, 53);
			this.barDockControlRight.Manager = this._mainBarManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 778);
			// 
			// _findReplacer
			// 
			this._findReplacer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._findReplacer.Location = new System.Drawing.Point(2, 2);
			this._findReplacer.Name = "_findReplacer";
			this._findReplacer.Size = new System.Drawing.Size(1068, 123);
			this._findReplacer.TabIndex = 0;
			this._findReplacer.CloseRequested += new System.EventHandler(this._findReplacer_CloseRequested);
			// 
			// _findReplacePanel
			// 
			this._findReplacePanel.Controls.Add(this._findReplacer);
			this._findReplacePanel.Controls.Add(this.panelControl1);
			this._findReplacePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._findReplacePanel.Location = new System.Drawing.Point(0, 52);
			this._findReplacePanel.Name = "_findReplacePanel";
			this._findReplacePanel.Size = new System.Drawing.Size(1103, 127);
			this._findReplacePanel.TabIndex = 11;
			this._findReplacePanel.Visible = false;
			// 
			// panelControl1
			// 
			this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControl1.Controls.Add(this._closeFindReplacerButton);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelControl1.Location = new System.Drawing.Point(1070, 2);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(31, 123);
			this.panelControl1.TabIndex = 1;
			// 
			// _closeFindReplacerButton
			// 
			this._closeFindReplacerButton.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._closeFindReplacerButton.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Close_16xLG;
			this._closeFindReplacerButton.Location = new System.Drawing.Point(3, 4);
			this._closeFindReplacerButton.Name = "_closeFindReplacerButton";
			this._closeFindReplacerButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
			this._closeFindReplacerButton.Size = new System.Drawing.Size(24, 23);
			this._closeFindReplacerButton.TabIndex = 0;
			this._closeFindReplacerButton.Click += new System.EventHandler(this._closeFindReplacerButton_Click);
			// 
			// _mainSplitterControl
			// 
			this._mainSplitterControl.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel2;
			this._mainSplitterControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainSplitterControl.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
			this._mainSplitterControl.Horizontal = false;
			this._mainSplitterControl.Location = new System.Drawing.Point(0, 53);
			this._mainSplitterControl.Name = "_mainSplitterControl";
			// 
			// _mainSplitterControl.Panel1
			// 
			this._mainSplitterControl.Panel1.Controls.Add(this._editControl);
			this._mainSplitterControl.Panel1.Controls.Add(this._findReplacePanel);
			this._mainSplitterControl.Panel1.Controls.Add(this._typeMemberBar);
			this._mainSplitterControl.Panel1.Controls.Add(this._languagePickerPanel);
			this._mainSplitterControl.Panel1.Text = "Panel1";
			// 
			// _mainSplitterControl.Panel2
			// 
			this._mainSplitterControl.Panel2.Controls.Add(this._sqlExecutionPanel);
			this._mainSplitterControl.Panel2.Text = "Panel2";
			this._mainSplitterControl.Size = new System.Drawing.Size(1103, 778);
			this._mainSplitterControl.SplitterPosition = 284;
			this._mainSplitterControl.TabIndex = 16;
			// 
			// _sqlExecutionPanel
			// 
			this._sqlExecutionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._sqlExecutionPanel.Location = new System.Drawing.Point(0, 0);
			this._sqlExecutionPanel.Name = "_sqlExecutionPanel";
			this._sqlExecutionPanel.Size = new System.Drawing.Size(1103, 284);
			this._sqlExecutionPanel.TabIndex = 0;
			// 
			// _saveSqlFileAsDialog
			// 
			this._saveSqlFileAsDialog.DefaultExt = "sql";
			this._saveSqlFileAsDialog.Filter = "SQL files|*.sql";
			this._saveSqlFileAsDialog.Title = "Save SQL File As";
			// 
			// TextEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._mainSplitterControl);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "TextEditor";
			this.Size = new System.Drawing.Size(1103, 831);
			this._languagePickerPanel.ResumeLayout(false);
			this._languagePickerPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._outputLanguageDropDown.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._logicLanguageDropDown.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._findReplacePanel)).EndInit();
			this._findReplacePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._mainSplitterControl)).EndInit();
			this._mainSplitterControl.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Panel _languagePickerPanel;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.ComboBoxEdit _outputLanguageDropDown;
		private System.Windows.Forms.Label _logicLanguageLabel;
		private DevExpress.XtraEditors.ComboBoxEdit _logicLanguageDropDown;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _editControl;
		private ActiproSoftware.SyntaxEditor.Addons.DotNet.Dom.TypeMemberDropDownList _typeMemberBar;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarManager _mainBarManager;
		private DevExpress.XtraBars.Bar _textEditToolBar;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.BarSubItem _fileMenu;
		private DevExpress.XtraBars.BarButtonItem _saveEditedFileMenuItem;
		private DevExpress.XtraBars.BarButtonItem _localUndoMenuItem;
		private DevExpress.XtraBars.BarButtonItem _localRedoMenuItem;
		private DevExpress.XtraBars.BarButtonItem _localCutMenuItem;
		private DevExpress.XtraBars.BarButtonItem _localCopyMenuItem;
		private DevExpress.XtraBars.BarButtonItem _localPasteMenuItem;
		private DevExpress.XtraBars.BarButtonItem _localDeleteMenuItem;
		private DevExpress.XtraBars.BarButtonItem _localIndentMenuItem;
		private DevExpress.XtraBars.BarButtonItem _localUnindentMenuItem;
		private DevExpress.XtraBars.BarButtonItem _localFindReplaceMenuItem;
		private DevExpress.XtraBars.BarButtonItem _gotoLineMenuItem;
		private DevExpress.XtraBars.BarSubItem _refactorMenu;
		private DevExpress.XtraBars.BarSubItem _tdlRefactorMenu;
		private DevExpress.XtraBars.BarButtonItem _lptMakeSelectionCodeSnippet;
		private DevExpress.XtraBars.BarButtonItem _tdlSurroundWithForeachMenuItem;
		private DevExpress.XtraBars.BarButtonItem _tdlSurroundWithIfStatementMenuItem;
		private DevExpress.XtraBars.BarButtonItem _lptMakeSelectionCodeBlockMenuItem;
		private DevExpress.XtraBars.BarSubItem _editMenu;
		private DevExpress.XtraBars.BarSubItem _lptRefactorMenu;
		private DevExpress.XtraEditors.PanelControl _findReplacePanel;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.SimpleButton _closeFindReplacerButton;
		private SD.GalbeRa.Gui.Forms.FindReplace _findReplacer;
		private DevExpress.XtraEditors.SplitContainerControl _mainSplitterControl;
		private SqlExecutionPanel _sqlExecutionPanel;
		private DevExpress.XtraBars.BarButtonItem _saveEditedFileAsMenuItem;
		private System.Windows.Forms.SaveFileDialog _saveSqlFileAsDialog;
	}
}
