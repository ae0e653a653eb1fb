namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	partial class RootDocumentEditor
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
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				var projectController = SD.GalbeRa.Gui.Classes.GuiStateSingleton.GetInstance().ProjectController;
				if(projectController != null)
				{
					projectController.RootDocumentInModelChanged -= new System.EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementInListChangedEventArgs<SD.GalbeRa.ApplicationCore.DerivedModelContainingDocumentsChangeType, SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition>>(Controller_RootDocumentInModelChanged);
				}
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
			this._rootDocumentBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._mainTooltip = new System.Windows.Forms.ToolTip(this.components);
			this._mainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this._rootDocumentNameTextBox = new DevExpress.XtraEditors.TextEdit();
			this._rootEntityTextBox = new DevExpress.XtraEditors.TextEdit();
			this._locateRootDocumentElementInProjectExplorerButton = new DevExpress.XtraEditors.SimpleButton();
			this._locateRootEntityInProjectExplorerButton = new DevExpress.XtraEditors.SimpleButton();
			this._topLayoutPanel = new System.Windows.Forms.Panel();
			this._locateContainingModelInProjectExplorerButton = new DevExpress.XtraEditors.SimpleButton();
			this._containingModelTextBox = new DevExpress.XtraEditors.TextEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this._codeGenInfoTab = new DevExpress.XtraTab.XtraTabPage();
			this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
			this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
			this._codeGenInfoShapeViewer = new RootDocumentShapeEditor();
			this._codeGenInfoSettingsEditor = new OutputSettingsEditor();
			this._elementLayoutTab = new DevExpress.XtraTab.XtraTabPage();
			this._elementEditorPanels = new DevExpress.XtraEditors.SplitContainerControl();
			this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
			this._elementSelector = new RootDocumentEditorSelector();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this._shapeEditor = new RootDocumentShapeEditor();
			this._editorTabs = new DevExpress.XtraTab.XtraTabControl();
			this._selectLabel = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this._rootDocumentBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._rootDocumentNameTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._rootEntityTextBox.Properties)).BeginInit();
			this._topLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._containingModelTextBox.Properties)).BeginInit();
			this._codeGenInfoTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
			this.splitContainerControl1.SuspendLayout();
			this._elementLayoutTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._elementEditorPanels)).BeginInit();
			this._elementEditorPanels.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
			this.groupControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).BeginInit();
			this._editorTabs.SuspendLayout();
			this.SuspendLayout();
			// 
			// _rootDocumentBindingSource
			// 
			this._rootDocumentBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.DerivedModel.RootDocumentDefinition);
			// 
			// _mainErrorProvider
			// 
			this._mainErrorProvider.ContainerControl = this;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(107, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Derived element name";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 36);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(54, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Root entity";
			// 
			// _rootDocumentNameTextBox
			// 
			this._rootDocumentNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._rootDocumentNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._rootDocumentBindingSource, "Name", true));
			this._rootDocumentNameTextBox.Location = new System.Drawing.Point(125, 7);
			this._rootDocumentNameTextBox.Name = "_rootDocumentNameTextBox";
			this._rootDocumentNameTextBox.Size = new System.Drawing.Size(526, 20);
			this._rootDocumentNameTextBox.TabIndex = 0;
			// 
			// _rootEntityTextBox
			// 
			this._rootEntityTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._rootEntityTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._rootDocumentBindingSource, "RootElement", true));
			this._rootEntityTextBox.Location = new System.Drawing.Point(125, 33);
			this._rootEntityTextBox.Name = "_rootEntityTextBox";
			this._rootEntityTextBox.Properties.ReadOnly = true;
			this._rootEntityTextBox.Size = new System.Drawing.Size(526, 20);
			this._rootEntityTextBox.TabIndex = 1;
			// 
			// _locateRootDocumentElementInProjectExplorerButton
			// 
			this._locateRootDocumentElementInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateRootDocumentElementInProjectExplorerButton.Image = SD.GalbeRa.Gui.Properties.Resources.Find_5650;
			this._locateRootDocumentElementInProjectExplorerButton.Location = new System.Drawing.Point(656, 7);
			this._locateRootDocumentElementInProjectExplorerButton.Name = "_locateRootDocumentElementInProjectExplorerButton";
			this._locateRootDocumentElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 20);
			this._locateRootDocumentElementInProjectExplorerButton.TabIndex = 1;
			this._locateRootDocumentElementInProjectExplorerButton.Click += new System.EventHandler(this._locateRootDocumentElementInProjectExplorerButton_Click);
			// 
			// _locateRootEntityInProjectExplorerButton
			// 
			this._locateRootEntityInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateRootEntityInProjectExplorerButton.Image = SD.GalbeRa.Gui.Properties.Resources.Find_5650;
			this._locateRootEntityInProjectExplorerButton.Location = new System.Drawing.Point(656, 33);
			this._locateRootEntityInProjectExplorerButton.Name = "_locateRootEntityInProjectExplorerButton";
			this._locateRootEntityInProjectExplorerButton.Size = new System.Drawing.Size(28, 20);
			this._locateRootEntityInProjectExplorerButton.TabIndex = 2;
			this._locateRootEntityInProjectExplorerButton.Click += new System.EventHandler(this._locateRootEntityInProjectExplorerButton_Click);
			// 
			// _topLayoutPanel
			// 
			this._topLayoutPanel.Controls.Add(this._locateContainingModelInProjectExplorerButton);
			this._topLayoutPanel.Controls.Add(this._locateRootEntityInProjectExplorerButton);
			this._topLayoutPanel.Controls.Add(this._locateRootDocumentElementInProjectExplorerButton);
			this._topLayoutPanel.Controls.Add(this._containingModelTextBox);
			this._topLayoutPanel.Controls.Add(this._rootEntityTextBox);
			this._topLayoutPanel.Controls.Add(this._rootDocumentNameTextBox);
			this._topLayoutPanel.Controls.Add(this.labelControl1);
			this._topLayoutPanel.Controls.Add(this.label2);
			this._topLayoutPanel.Controls.Add(this.label1);
			this._topLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._topLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._topLayoutPanel.Name = "_topLayoutPanel";
			this._topLayoutPanel.Size = new System.Drawing.Size(1125, 62);
			this._topLayoutPanel.TabIndex = 0;
			// 
			// _locateContainingModelInProjectExplorerButton
			// 
			this._locateContainingModelInProjectExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateContainingModelInProjectExplorerButton.Image = SD.GalbeRa.Gui.Properties.Resources.Find_5650;
			this._locateContainingModelInProjectExplorerButton.Location = new System.Drawing.Point(1089, 7);
			this._locateContainingModelInProjectExplorerButton.Name = "_locateContainingModelInProjectExplorerButton";
			this._locateContainingModelInProjectExplorerButton.Size = new System.Drawing.Size(28, 20);
			this._locateContainingModelInProjectExplorerButton.TabIndex = 2;
			this._locateContainingModelInProjectExplorerButton.Click += new System.EventHandler(this._locateContainingModelInProjectExplorerButton_Click);
			// 
			// _containingModelTextBox
			// 
			this._containingModelTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._containingModelTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._rootDocumentBindingSource, "ContainingModelName", true));
			this._containingModelTextBox.Location = new System.Drawing.Point(810, 7);
			this._containingModelTextBox.Name = "_containingModelTextBox";
			this._containingModelTextBox.Properties.ReadOnly = true;
			this._containingModelTextBox.Size = new System.Drawing.Size(273, 20);
			this._containingModelTextBox.TabIndex = 1;
			// 
			// labelControl1
			// 
			this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelControl1.Location = new System.Drawing.Point(722, 10);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(82, 13);
			this.labelControl1.TabIndex = 2;
			this.labelControl1.Text = "Containing Model";
			// 
			// _codeGenInfoTab
			// 
			this._codeGenInfoTab.Controls.Add(this.groupBox2);
			this._codeGenInfoTab.Name = "_codeGenInfoTab";
			this._codeGenInfoTab.Size = new System.Drawing.Size(1119, 522);
			this._codeGenInfoTab.Text = "Code generation info";
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.splitContainerControl1);
			this.groupBox2.Location = new System.Drawing.Point(3, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(1113, 516);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.Text = "Code generation specific information and settings per element";
			// 
			// splitContainerControl1
			// 
			this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
			this.splitContainerControl1.Location = new System.Drawing.Point(2, 21);
			this.splitContainerControl1.Name = "splitContainerControl1";
			this.splitContainerControl1.Panel1.Controls.Add(this._codeGenInfoShapeViewer);
			this.splitContainerControl1.Panel1.Text = "Panel1";
			this.splitContainerControl1.Panel2.Controls.Add(this._codeGenInfoSettingsEditor);
			this.splitContainerControl1.Panel2.Text = "Panel2";
			this.splitContainerControl1.Size = new System.Drawing.Size(1109, 493);
			this.splitContainerControl1.SplitterPosition = 472;
			this.splitContainerControl1.TabIndex = 1;
			this.splitContainerControl1.Text = "splitContainerControl1";
			// 
			// _codeGenInfoShapeViewer
			// 
			this._codeGenInfoShapeViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._codeGenInfoShapeViewer.Location = new System.Drawing.Point(0, 0);
			this._codeGenInfoShapeViewer.Name = "_codeGenInfoShapeViewer";
			this._codeGenInfoShapeViewer.Size = new System.Drawing.Size(472, 493);
			this._codeGenInfoShapeViewer.TabIndex = 0;
			this._codeGenInfoShapeViewer.FocusedNodeChanged += new System.EventHandler(this._codeGenInfoShapeViewer_FocusedNodeChanged);
			// 
			// _codeGenInfoSettingsEditor
			// 
			this._codeGenInfoSettingsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._codeGenInfoSettingsEditor.Location = new System.Drawing.Point(0, 0);
			this._codeGenInfoSettingsEditor.Name = "_codeGenInfoSettingsEditor";
			this._codeGenInfoSettingsEditor.Size = new System.Drawing.Size(632, 493);
			this._codeGenInfoSettingsEditor.TabIndex = 0;
			// 
			// _elementLayoutTab
			// 
			this._elementLayoutTab.Controls.Add(this._elementEditorPanels);
			this._elementLayoutTab.Name = "_elementLayoutTab";
			this._elementLayoutTab.Size = new System.Drawing.Size(1119, 522);
			this._elementLayoutTab.Text = "Element Layout";
			// 
			// _elementEditorPanels
			// 
			this._elementEditorPanels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._elementEditorPanels.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
			this._elementEditorPanels.Location = new System.Drawing.Point(3, 3);
			this._elementEditorPanels.Name = "_elementEditorPanels";
			this._elementEditorPanels.Panel1.Controls.Add(this.groupControl2);
			this._elementEditorPanels.Panel1.Text = "Panel1";
			this._elementEditorPanels.Panel2.Controls.Add(this.groupControl1);
			this._elementEditorPanels.Panel2.Text = "Panel2";
			this._elementEditorPanels.Size = new System.Drawing.Size(1113, 516);
			this._elementEditorPanels.SplitterPosition = 557;
			this._elementEditorPanels.TabIndex = 0;
			this._elementEditorPanels.Text = "splitContainerControl1";
			// 
			// groupControl2
			// 
			this.groupControl2.Controls.Add(this._elementSelector);
			this.groupControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupControl2.Location = new System.Drawing.Point(0, 0);
			this.groupControl2.Name = "groupControl2";
			this.groupControl2.Size = new System.Drawing.Size(557, 516);
			this.groupControl2.TabIndex = 1;
			this.groupControl2.Text = "Derived Element Sub-Element Selection";
			// 
			// _elementSelector
			// 
			this._elementSelector.Dock = System.Windows.Forms.DockStyle.Fill;
			this._elementSelector.Location = new System.Drawing.Point(2, 21);
			this._elementSelector.Name = "_elementSelector";
			this._elementSelector.Size = new System.Drawing.Size(553, 493);
			this._elementSelector.TabIndex = 0;
			this._elementSelector.NodeChecked += new System.EventHandler(this._elementSelector_NodeChecked);
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this._shapeEditor);
			this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupControl1.Location = new System.Drawing.Point(0, 0);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.Size = new System.Drawing.Size(551, 516);
			this.groupControl1.TabIndex = 1;
			this.groupControl1.Text = "Derived Element Shape Editor";
			// 
			// _shapeEditor
			// 
			this._shapeEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._shapeEditor.Location = new System.Drawing.Point(2, 21);
			this._shapeEditor.Name = "_shapeEditor";
			this._shapeEditor.Size = new System.Drawing.Size(547, 493);
			this._shapeEditor.TabIndex = 0;
			// 
			// _editorTabs
			// 
			this._editorTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._editorTabs.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
			this._editorTabs.Location = new System.Drawing.Point(0, 62);
			this._editorTabs.Name = "_editorTabs";
			this._editorTabs.SelectedTabPage = this._elementLayoutTab;
			this._editorTabs.Size = new System.Drawing.Size(1125, 550);
			this._editorTabs.TabIndex = 1;
			this._editorTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this._elementLayoutTab,
			this._codeGenInfoTab});
			// 
			// _selectLabel
			// 
			this._selectLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._selectLabel.Location = new System.Drawing.Point(443, 300);
			this._selectLabel.Name = "_selectLabel";
			this._selectLabel.Size = new System.Drawing.Size(262, 13);
			this._selectLabel.TabIndex = 2;
			this._selectLabel.Text = "Please select a Derived Element in the Project Explorer";
			// 
			// RootDocumentEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(1125, 612);
			this.Controls.Add(this._editorTabs);
			this.Controls.Add(this._topLayoutPanel);
			this.Controls.Add(this._selectLabel);
			this.Name = "RootDocumentEditor";
			this.Text = "RootDocumentEditor";
			((System.ComponentModel.ISupportInitialize)(this._rootDocumentBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._rootDocumentNameTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._rootEntityTextBox.Properties)).EndInit();
			this._topLayoutPanel.ResumeLayout(false);
			this._topLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._containingModelTextBox.Properties)).EndInit();
			this._codeGenInfoTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
			this.splitContainerControl1.ResumeLayout(false);
			this._elementLayoutTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._elementEditorPanels)).EndInit();
			this._elementEditorPanels.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
			this.groupControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).EndInit();
			this._editorTabs.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.BindingSource _rootDocumentBindingSource;
		private System.Windows.Forms.ToolTip _mainTooltip;
		private System.Windows.Forms.ErrorProvider _mainErrorProvider;
		private DevExpress.XtraTab.XtraTabControl _editorTabs;
		private DevExpress.XtraTab.XtraTabPage _elementLayoutTab;
		private DevExpress.XtraEditors.SplitContainerControl _elementEditorPanels;
		private DevExpress.XtraTab.XtraTabPage _codeGenInfoTab;
		private System.Windows.Forms.Panel _topLayoutPanel;
		private DevExpress.XtraEditors.SimpleButton _locateRootEntityInProjectExplorerButton;
		private DevExpress.XtraEditors.SimpleButton _locateRootDocumentElementInProjectExplorerButton;
		private DevExpress.XtraEditors.TextEdit _rootEntityTextBox;
		private DevExpress.XtraEditors.TextEdit _rootDocumentNameTextBox;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.LabelControl label1;
		private RootDocumentEditorSelector _elementSelector;
		private RootDocumentShapeEditor _shapeEditor;
		private DevExpress.XtraEditors.LabelControl _selectLabel;
		private DevExpress.XtraEditors.SimpleButton _locateContainingModelInProjectExplorerButton;
		private DevExpress.XtraEditors.TextEdit _containingModelTextBox;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.GroupControl groupBox2;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
		private RootDocumentShapeEditor _codeGenInfoShapeViewer;
		private OutputSettingsEditor _codeGenInfoSettingsEditor;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.GroupControl groupControl2;
	}
}
