namespace BRINENOR.GalbeRa.Gui.Controls
{
	partial class CustomPropertyEditorSmall
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Janus.Windows.GridEX.GridEXLayout _customPropertiesGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomPropertyEditorSmall));
			this._customPropertiesGrid = new Janus.Windows.GridEX.GridEX();
			this._newCustomPropertyButton = new System.Windows.Forms.Button();
			this._removeCustomProperties = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._customPropertiesGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// _customPropertiesGrid
			// 
			this._customPropertiesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._customPropertiesGrid.AutoEdit = true;
			this._customPropertiesGrid.ColumnAutoResize = true;
			_customPropertiesGrid_DesignTimeLayout.LayoutString = resources.GetString("_customPropertiesGrid_DesignTimeLayout.LayoutString");
			this._customPropertiesGrid.DesignTimeLayout = _customPropertiesGrid_DesignTimeLayout;
			this._customPropertiesGrid.GroupByBoxVisible = false;
			this._customPropertiesGrid.HideSelection = (Janus.Windows.GridEX.HideSelection)1;
			this._customPropertiesGrid.Location = new System.Drawing.Point(0, 0);
			this._customPropertiesGrid.Name = "_customPropertiesGrid";
			this._customPropertiesGrid.RowHeaders = (Janus.Windows.GridEX.InheritableBoolean)1;
			this._customPropertiesGrid.SelectionMode = (Janus.Windows.GridEX.SelectionMode)1;
			this._customPropertiesGrid.Size = new System.Drawing.Size(276, 93);
			this._customPropertiesGrid.TabIndex = 3;
			this._customPropertiesGrid.ThemedAreas = (Janus.Windows.GridEX.ThemedArea)699;
			this._customPropertiesGrid.VisualStyle = (Janus.Windows.GridEX.VisualStyle)2;
			this._customPropertiesGrid.SelectionChanged += new System.EventHandler(this._customPropertiesGrid_SelectionChanged);
			// 
			// _newCustomPropertyButton
			// 
			this._newCustomPropertyButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this._newCustomPropertyButton.Location = new System.Drawing.Point(282, 21);
			this._newCustomPropertyButton.Name = "_newCustomPropertyButton";
			this._newCustomPropertyButton.Size = new System.Drawing.Size(105, 21);
			this._newCustomPropertyButton.TabIndex = 1;
			this._newCustomPropertyButton.Text = "New...";
			this._newCustomPropertyButton.Click += new System.EventHandler(this._newCustomPropertyButton_Click);
			// 
			// _removeCustomProperties
			// 
			this._removeCustomProperties.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this._removeCustomProperties.Enabled = false;
			this._removeCustomProperties.Location = new System.Drawing.Point(282, 48);
			this._removeCustomProperties.Name = "_removeCustomProperties";
			this._removeCustomProperties.Size = new System.Drawing.Size(105, 21);
			this._removeCustomProperties.TabIndex = 1;
			this._removeCustomProperties.Text = "Remove selected";
			this._removeCustomProperties.Click += new System.EventHandler(this._removeCustomProperties_Click);
			// 
			// CustomPropertyEditorSmall
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this._customPropertiesGrid);
			this.Controls.Add(this._removeCustomProperties);
			this.Controls.Add(this._newCustomPropertyButton);
			this.Name = "CustomPropertyEditorSmall";
			this.Size = new System.Drawing.Size(393, 93);
			((System.ComponentModel.ISupportInitialize)(this._customPropertiesGrid)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button _newCustomPropertyButton;
		private System.Windows.Forms.Button _removeCustomProperties;
		private Janus.Windows.GridEX.GridEX _customPropertiesGrid;
	}
}
