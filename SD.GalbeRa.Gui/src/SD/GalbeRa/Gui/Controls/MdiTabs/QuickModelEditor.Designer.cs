using System;
using ActiproSoftware.SyntaxEditor;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using SD.GalbeRa.ApplicationCore;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// Quick model editor. Single screen gui which is used to quickly create a model by putting in commands which are parsed and executed.
	/// </summary>
	public partial class QuickModelEditor
	{
		#region Class Member Declarations
		private enum IconIndex
		{
			AbstractSubtype,
			AbstractSupertype,
			Subtype,
			Supertype,
			Entity,
			PkField,
			Field,
			ValueType,
			DotNetType,
			Enum
		}
		#endregion
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private ModelViewer _modelViewer;
		private SyntaxEditor _inputEditor;
		private System.Windows.Forms.TextBox _logOutputTextBox;
		private System.Windows.Forms.Label label1;
		private TextEdit _activeScopeTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ImageList _projectItemsIcons;
		private SplitContainerControl splitContainerControl1;
		private System.Windows.Forms.Panel _inputPanel;
		private System.Windows.Forms.Panel _logPanel;
		private PanelControl panelControl1;
		private LabelControl _informationLabel;
		private BetterToolTipController _superTipViewer;
		private LabelControl labelControl1;
		private SimpleButton _commandHelpToggleButton;
		private DevExpress.Utils.FlyoutPanel _commandHelpFlyOutPanel;
		private LabelControl _commandHelpLabel;
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer visualStudio2005SyntaxEditorRenderer1 = new ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickModelEditor));
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
			this._inputEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this._logOutputTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this._activeScopeTextBox = new DevExpress.XtraEditors.TextEdit();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this._projectItemsIcons = new System.Windows.Forms.ImageList(this.components);
			this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
			this._commandHelpFlyOutPanel = new DevExpress.Utils.FlyoutPanel();
			this._commandHelpLabel = new DevExpress.XtraEditors.LabelControl();
			this._commandHelpToggleButton = new DevExpress.XtraEditors.SimpleButton();
			this._inputPanel = new System.Windows.Forms.Panel();
			this._logPanel = new System.Windows.Forms.Panel();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this._modelViewer = new SD.GalbeRa.Gui.Controls.ModelViewer();
			this._informationLabel = new DevExpress.XtraEditors.LabelControl();
			this._superTipViewer = new BetterToolTipController();
			((System.ComponentModel.ISupportInitialize)(this._activeScopeTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
			this.splitContainerControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._commandHelpFlyOutPanel)).BeginInit();
			this._commandHelpFlyOutPanel.SuspendLayout();
			this._inputPanel.SuspendLayout();
			this._logPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _inputEditor
			// 
			this._inputEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._inputEditor.CutCopyBlankLineWhenNoSelection = false;
			this._inputEditor.Document = document1;
			this._inputEditor.IntelliPrompt.DropShadowEnabled = true;
			this._inputEditor.Location = new System.Drawing.Point(91, 30);
			this._inputEditor.Name = "_inputEditor";
			visualStudio2005SyntaxEditorRenderer1.ResetAllPropertiesOnSystemColorChange = false;
			this._inputEditor.Renderer = visualStudio2005SyntaxEditorRenderer1;
			this._inputEditor.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Vertical | ActiproSoftware.SyntaxEditor.ScrollBarType.FlatAppearance;
			this._inputEditor.Size = new System.Drawing.Size(689, 78);
			this._inputEditor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			this._inputEditor.TabIndex = 2;
			this._inputEditor.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.Token;
			this._inputEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this._inputEditor_KeyDown);
			// 
			// _logOutputTextBox
			// 
			this._logOutputTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._logOutputTextBox.Location = new System.Drawing.Point(91, 4);
			this._logOutputTextBox.MaxLength = 9999999;
			this._logOutputTextBox.Multiline = true;
			this._logOutputTextBox.Name = "_logOutputTextBox";
			this._logOutputTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this._logOutputTextBox.Size = new System.Drawing.Size(689, 58);
			this._logOutputTextBox.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(68, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Active scope";
			// 
			// _activeScopeTextBox
			// 
			this._activeScopeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._activeScopeTextBox.Location = new System.Drawing.Point(91, 6);
			this._activeScopeTextBox.Name = "_activeScopeTextBox";
			this._activeScopeTextBox.Properties.ReadOnly = true;
			this._activeScopeTextBox.Size = new System.Drawing.Size(573, 20);
			this._activeScopeTextBox.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(5, 33);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(81, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Command input";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(5, 7);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(24, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Log";
			// 
			// _projectItemsIcons
			// 
			this._projectItemsIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_projectItemsIcons.ImageStream")));
			this._projectItemsIcons.TransparentColor = System.Drawing.Color.Transparent;
			this._projectItemsIcons.Images.SetKeyName(0, "AbstractSubtypeIcon_v5.png");
			this._projectItemsIcons.Images.SetKeyName(1, "AbstractSupertypeIcon_v5.png");
			this._projectItemsIcons.Images.SetKeyName(2, "SubtypeIcon_v5.png");
			this._projectItemsIcons.Images.SetKeyName(3, "SupertypeIcon_v5.png");
			this._projectItemsIcons.Images.SetKeyName(4, "EntityIcon_v5.png");
			this._projectItemsIcons.Images.SetKeyName(5, "EntityFieldPKIcon_v5.png");
			this._projectItemsIcons.Images.SetKeyName(6, "EntityFieldIcon_v5.png");
			this._projectItemsIcons.Images.SetKeyName(7, "ValueTypeIcon_v5.png");
			this._projectItemsIcons.Images.SetKeyName(8, "ComplexType_12905.png");
			this._projectItemsIcons.Images.SetKeyName(9, "Enum_582.png");
			// 
			// splitContainerControl1
			// 
			this.splitContainerControl1.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel2;
			this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
			this.splitContainerControl1.Horizontal = false;
			this.splitContainerControl1.Location = new System.Drawing.Point(0, 61);
			this.splitContainerControl1.Name = "splitContainerControl1";
			// 
			// splitContainerControl1.Panel1
			// 
			this.splitContainerControl1.Panel1.Controls.Add(this._commandHelpFlyOutPanel);
			this.splitContainerControl1.Panel1.Controls.Add(this._modelViewer);
			this.splitContainerControl1.Panel1.Controls.Add(this._inputPanel);
			this.splitContainerControl1.Panel1.Text = "Panel1";
			// 
			// splitContainerControl1.Panel2
			// 
			this.splitContainerControl1.Panel2.Controls.Add(this._logPanel);
			this.splitContainerControl1.Panel2.Text = "Panel2";
			this.splitContainerControl1.Size = new System.Drawing.Size(784, 670);
			this.splitContainerControl1.SplitterPosition = 65;
			this.splitContainerControl1.TabIndex = 11;
			this.splitContainerControl1.Text = "splitContainerControl1";
			// 
			// _commandHelpFlyOutPanel
			// 
			this._commandHelpFlyOutPanel.Controls.Add(this._commandHelpLabel);
			this._commandHelpFlyOutPanel.Location = new System.Drawing.Point(477, 6);
			this._commandHelpFlyOutPanel.Name = "_commandHelpFlyOutPanel";
			this._commandHelpFlyOutPanel.OptionsBeakPanel.CloseOnOuterClick = false;
			this._commandHelpFlyOutPanel.OptionsBeakPanel.Opacity = 0.9D;
			this._commandHelpFlyOutPanel.OptionsButtonPanel.Buttons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.Utils.PeekFormButton("X", SD.GalbeRa.Gui.Properties.Resources.Close_16xLG, -1, ImageLocation.Default, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", false, -1, true, null, true, false, true, null, "Close", -1, false)});
			this._commandHelpFlyOutPanel.OptionsButtonPanel.ShowButtonPanel = true;
			this._commandHelpFlyOutPanel.OwnerControl = this._commandHelpToggleButton;
			this._commandHelpFlyOutPanel.Padding = new System.Windows.Forms.Padding(0, 30, 0, 0);
			this._commandHelpFlyOutPanel.Size = new System.Drawing.Size(303, 479);
			this._commandHelpFlyOutPanel.TabIndex = 7;
			this._commandHelpFlyOutPanel.ButtonClick += new DevExpress.Utils.FlyoutPanelButtonClickEventHandler(this._commandHelpFlyOutPanel_ButtonClick);
			// 
			// _commandHelpLabel
			// 
			this._commandHelpLabel.AllowHtmlString = true;
			this._commandHelpLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._commandHelpLabel.Appearance.Options.UseTextOptions = true;
			this._commandHelpLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this._commandHelpLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this._commandHelpLabel.Cursor = System.Windows.Forms.Cursors.Default;
			this._commandHelpLabel.Location = new System.Drawing.Point(6, 33);
			this._commandHelpLabel.Name = "_commandHelpLabel";
			this._commandHelpLabel.Size = new System.Drawing.Size(294, 440);
			this._commandHelpLabel.TabIndex = 0;
			this._commandHelpLabel.Text = resources.GetString("_commandHelpLabel.Text");
			this._commandHelpLabel.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this._commandHelpLabel_HyperlinkClick);
			// 
			// _commandHelpToggleButton
			// 
			this._commandHelpToggleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._commandHelpToggleButton.Image = global::SD.GalbeRa.Gui.Properties.Resources.InformationIcon_v5;
			this._commandHelpToggleButton.Location = new System.Drawing.Point(670, 4);
			this._commandHelpToggleButton.Name = "_commandHelpToggleButton";
			this._commandHelpToggleButton.Size = new System.Drawing.Size(110, 23);
			this._commandHelpToggleButton.TabIndex = 1;
			this._commandHelpToggleButton.Text = "Command Help";
			this._commandHelpToggleButton.Click += new System.EventHandler(this._commandHelpToggleButton_Click);
			// 
			// _inputPanel
			// 
			this._inputPanel.Controls.Add(this._commandHelpToggleButton);
			this._inputPanel.Controls.Add(this._inputEditor);
			this._inputPanel.Controls.Add(this.label1);
			this._inputPanel.Controls.Add(this.label2);
			this._inputPanel.Controls.Add(this._activeScopeTextBox);
			this._inputPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._inputPanel.Location = new System.Drawing.Point(0, 487);
			this._inputPanel.Name = "_inputPanel";
			this._inputPanel.Size = new System.Drawing.Size(784, 113);
			this._inputPanel.TabIndex = 0;
			// 
			// _logPanel
			// 
			this._logPanel.Controls.Add(this._logOutputTextBox);
			this._logPanel.Controls.Add(this.label3);
			this._logPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._logPanel.Location = new System.Drawing.Point(0, 0);
			this._logPanel.Name = "_logPanel";
			this._logPanel.Size = new System.Drawing.Size(784, 65);
			this._logPanel.TabIndex = 0;
			// 
			// panelControl1
			// 
			this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControl1.Controls.Add(this.labelControl1);
			this.panelControl1.Controls.Add(this._informationLabel);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelControl1.Location = new System.Drawing.Point(0, 0);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(784, 61);
			this.panelControl1.TabIndex = 0;
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 21.75F);
			this.labelControl1.Appearance.Options.UseFont = true;
			this.labelControl1.Location = new System.Drawing.Point(12, 12);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(155, 40);
			this.labelControl1.TabIndex = 14;
			this.labelControl1.Text = "Quick Model";
			// 
			// _modelViewer
			// 
			this._modelViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._modelViewer.Location = new System.Drawing.Point(0, 0);
			this._modelViewer.Name = "_modelViewer";
			this._modelViewer.Size = new System.Drawing.Size(784, 487);
			this._modelViewer.TabIndex = 0;
			// 
			// _informationLabel
			// 
			this._informationLabel.Appearance.Image = global::SD.GalbeRa.Gui.Properties.Resources.InformationIcon_v5;
			this._informationLabel.Appearance.Options.UseImage = true;
			this._informationLabel.ImageAlignToText = ImageAlignToText.LeftCenter;
			this._informationLabel.Location = new System.Drawing.Point(173, 25);
			this._informationLabel.Name = "_informationLabel";
			this._informationLabel.Size = new System.Drawing.Size(21, 20);
			superToolTip1.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
			toolTipTitleItem1.Text = "Quick Model";
			toolTipItem1.LeftIndent = 6;
			toolTipItem1.Text = resources.GetString("toolTipItem1.Text");
			toolTipTitleItem2.LeftIndent = 6;
			toolTipTitleItem2.Text = "<href=HelpURL_QuickModel>More information</href>";
			superToolTip1.Items.Add(toolTipTitleItem1);
			superToolTip1.Items.Add(toolTipItem1);
			superToolTip1.Items.Add(toolTipSeparatorItem1);
			superToolTip1.Items.Add(toolTipTitleItem2);
			this._informationLabel.SuperTip = superToolTip1;
			this._informationLabel.TabIndex = 13;
			this._informationLabel.ToolTipController = this._superTipViewer;
			// 
			// _superTipViewer
			// 
			this._superTipViewer.AutoPopDelay = 150000;
			this._superTipViewer.InitialDelay = 50;
			this._superTipViewer.KeepWhileHovered = true;
			this._superTipViewer.ReshowDelay = 40;
			this._superTipViewer.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
			// 
			// QuickModelEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainerControl1);
			this.Controls.Add(this.panelControl1);
			this.Name = "QuickModelEditor";
			this.Size = new System.Drawing.Size(784, 731);
			((System.ComponentModel.ISupportInitialize)(this._activeScopeTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
			this.splitContainerControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._commandHelpFlyOutPanel)).EndInit();
			this._commandHelpFlyOutPanel.ResumeLayout(false);
			this._inputPanel.ResumeLayout(false);
			this._inputPanel.PerformLayout();
			this._logPanel.ResumeLayout(false);
			this._logPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			this.panelControl1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
