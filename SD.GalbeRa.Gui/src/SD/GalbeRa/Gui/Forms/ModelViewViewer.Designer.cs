namespace SD.GalbeRa.Gui.Forms
{
	partial class ModelViewViewer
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
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelViewViewer));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this._modelViewer = new SD.GalbeRa.Gui.Controls.ModelViewer();
			this._modelDetailsPanel = new System.Windows.Forms.Panel();
			this._locateElementInProjectExplorerButton = new System.Windows.Forms.Button();
			this._nameTextBox = new System.Windows.Forms.TextBox();
			this._mainBindingSource = new System.Windows.Forms.BindingSource( this.components );
			this.label1 = new System.Windows.Forms.Label();
			this._documentationPanel = new Janus.Windows.UI.Dock.UIPanel();
			this._documentationPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this._documentationTextBox = new System.Windows.Forms.TextBox();
			this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
			this.RemoveFromTypedListCmd1 = new Janus.Windows.UI.CommandBars.UICommand( "RemoveFromTypedListCmd" );
			this._mainErrorProvider = new System.Windows.Forms.ErrorProvider( this.components );
			this._panelManager = new Janus.Windows.UI.Dock.UIPanelManager( this.components );
			this.groupBox1.SuspendLayout();
			this.panel2.SuspendLayout();
			this._modelDetailsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._documentationPanel)).BeginInit();
			this._documentationPanel.SuspendLayout();
			this._documentationPanelContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._panelManager)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) 
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.groupBox1.Controls.Add( this.panel2 );
			this.groupBox1.Controls.Add( this._modelDetailsPanel );
			this.groupBox1.Location = new System.Drawing.Point(3, 2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(741, 692);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Model view information";
			// 
			// panel2
			// 
			this.panel2.Controls.Add( this._modelViewer );
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(24, 46);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(711, 640);
			this.panel2.TabIndex = 9;
			// 
			// _modelViewer
			// 
			this._modelViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._modelViewer.Location = new System.Drawing.Point(0, 0);
			this._modelViewer.Name = "_modelViewer";
			this._modelViewer.Size = new System.Drawing.Size(711, 640);
			this._modelViewer.TabIndex = 0;
			// 
			// _modelDetailsPanel
			// 
			this._modelDetailsPanel.Controls.Add( this._locateElementInProjectExplorerButton );
			this._modelDetailsPanel.Controls.Add( this._nameTextBox );
			this._modelDetailsPanel.Controls.Add( this.label1 );
			this._modelDetailsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._modelDetailsPanel.Location = new System.Drawing.Point(3, 16);
			this._modelDetailsPanel.Name = "_modelDetailsPanel";
			this._modelDetailsPanel.Size = new System.Drawing.Size(735, 27);
			this._modelDetailsPanel.TabIndex = 5;
			// 
			// _locateElementInProjectExplorerButton
			// 
			this._locateElementInProjectExplorerButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this._locateElementInProjectExplorerButton.Image = global::SD.GalbeRa.Gui.Properties.Resources.LookupProjectExplorerIcon_v4;
			this._locateElementInProjectExplorerButton.Location = new System.Drawing.Point(704, 1);
			this._locateElementInProjectExplorerButton.Name = "_locateElementInProjectExplorerButton";
			this._locateElementInProjectExplorerButton.Size = new System.Drawing.Size(28, 23);
			this._locateElementInProjectExplorerButton.TabIndex = 4;
			this._locateElementInProjectExplorerButton.UseVisualStyleBackColor = true;
			this._locateElementInProjectExplorerButton.Click += new System.EventHandler(this._locateElementInProjectExplorerButton_Click);
			// 
			// _nameTextBox
			// 
			this._nameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._nameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._mainBindingSource, "Name", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this._nameTextBox.Location = new System.Drawing.Point(59, 3);
			this._nameTextBox.Name = "_nameTextBox";
			this._nameTextBox.Size = new System.Drawing.Size(643, 20);
			this._nameTextBox.TabIndex = 0;
			// 
			// _mainBindingSource
			// 
			this._mainBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.EntityModel.ModelViews.ModelView);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Name";
			// 
			// _documentationPanel
			// 
			this._documentationPanel.AutoHide = true;
			this._documentationPanel.InnerContainer = this._documentationPanelContainer;
			this._documentationPanel.Location = new System.Drawing.Point(6, 46);
			this._documentationPanel.Name = "_documentationPanel";
			this._documentationPanel.Size = new System.Drawing.Size(283, 640);
			this._documentationPanel.TabIndex = 4;
			this._documentationPanel.Text = "Documentation";
			// 
			// _documentationPanelContainer
			// 
			this._documentationPanelContainer.Controls.Add( this._documentationTextBox );
			this._documentationPanelContainer.Location = new System.Drawing.Point(1, 18);
			this._documentationPanelContainer.Name = "_documentationPanelContainer";
			this._documentationPanelContainer.Size = new System.Drawing.Size(277, 621);
			this._documentationPanelContainer.TabIndex = 0;
			// 
			// _documentationTextBox
			// 
			this._documentationTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._mainBindingSource, "Documentation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this._documentationTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._documentationTextBox.Location = new System.Drawing.Point(0, 0);
			this._documentationTextBox.Multiline = true;
			this._documentationTextBox.Name = "_documentationTextBox";
			this._documentationTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this._documentationTextBox.Size = new System.Drawing.Size(277, 621);
			this._documentationTextBox.TabIndex = 8;
			// 
			// uiCommandBar1
			// 
			this.uiCommandBar1.CommandManager = null;
			this.uiCommandBar1.Key = "";
			this.uiCommandBar1.Location = new System.Drawing.Point(0, 0);
			this.uiCommandBar1.Name = "uiCommandBar1";
			this.uiCommandBar1.RowIndex = 0;
			this.uiCommandBar1.Size = new System.Drawing.Size(49, 26);
			// 
			// RemoveFromTypedListCmd1
			// 
			this.RemoveFromTypedListCmd1.Key = "RemoveFromTypedListCmd";
			this.RemoveFromTypedListCmd1.Name = "RemoveFromTypedListCmd1";
			// 
			// _mainErrorProvider
			// 
			this._mainErrorProvider.ContainerControl = this;
			this._mainErrorProvider.DataSource = this._mainBindingSource;
			// 
			// _panelManager
			// 
			this._panelManager.ContainerControl = this.groupBox1;
			this._panelManager.DefaultPanelSettings.ActiveCaptionFormatStyle.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
			this._panelManager.DefaultPanelSettings.ActiveCaptionFormatStyle.BackColorGradient = System.Drawing.SystemColors.ActiveCaption;
			this._panelManager.DefaultPanelSettings.ActiveCaptionFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Horizontal;
			this._panelManager.DefaultPanelSettings.ActiveCaptionFormatStyle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this._panelManager.DefaultPanelSettings.CaptionFormatStyle.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this._panelManager.DefaultPanelSettings.CaptionFormatStyle.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this._panelManager.UseThemes = false;
			this._panelManager.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.OfficeXP;
			this._documentationPanel.Id = new System.Guid("39266941-0929-4857-a809-f91fc9b054ac");
			this._panelManager.Panels.Add( this._documentationPanel );
			// 
			// design time panel manager information
			// 
			this._panelManager.BeginPanelInfo();
			this._panelManager.AddDockPanelInfo(new System.Guid("39266941-0929-4857-a809-f91fc9b054ac"), Janus.Windows.UI.Dock.PanelDockStyle.Left, new System.Drawing.Size(283, 640), true);
			this._panelManager.AddFloatingPanelInfo(new System.Guid("39266941-0929-4857-a809-f91fc9b054ac"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this._panelManager.EndPanelInfo();
			// 
			// ModelViewViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(746, 697);
			this.Controls.Add( this.groupBox1 );
			this.DataBindings.Add(new System.Windows.Forms.Binding("Text", this._mainBindingSource, "Name", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
			this.Name = "ModelViewViewer";
			this.Text = "ModelViewViewer";
			this.groupBox1.ResumeLayout( false );
			this.panel2.ResumeLayout( false );
			this._modelDetailsPanel.ResumeLayout( false );
			this._modelDetailsPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._documentationPanel)).EndInit();
			this._documentationPanel.ResumeLayout( false );
			this._documentationPanelContainer.ResumeLayout( false );
			this._documentationPanelContainer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._panelManager)).EndInit();
			this.ResumeLayout( false );
		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox _nameTextBox;
		private System.Windows.Forms.Label label1;
		private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar1;
		private Janus.Windows.UI.CommandBars.UICommand RemoveFromTypedListCmd1;
		private System.Windows.Forms.Panel _modelDetailsPanel;
		private System.Windows.Forms.BindingSource _mainBindingSource;
		private System.Windows.Forms.ErrorProvider _mainErrorProvider;
		private System.Windows.Forms.TextBox _documentationTextBox;
		private System.Windows.Forms.Panel panel2;
		private SD.GalbeRa.Gui.Controls.ModelViewer _modelViewer;
		private Janus.Windows.UI.Dock.UIPanelManager _panelManager;
		private Janus.Windows.UI.Dock.UIPanel _documentationPanel;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer _documentationPanelContainer;
		private System.Windows.Forms.Button _locateElementInProjectExplorerButton;
	}
}
