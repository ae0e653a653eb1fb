namespace SD.GalbeRa.Gui.Controls
{
	partial class MappingTargetSelector
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this._locateInCatalogExplorerButton = new DevExpress.XtraEditors.SimpleButton();
			this._targetComboBox = new DevExpress.XtraEditors.LookUpEdit();
			this._targetBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._newTargetButton = new DevExpress.XtraEditors.SimpleButton();
			this.label5 = new DevExpress.XtraEditors.LabelControl();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._targetComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._targetBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._locateInCatalogExplorerButton);
			this.panel1.Controls.Add(this._targetComboBox);
			this.panel1.Controls.Add(this._newTargetButton);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(873, 24);
			this.panel1.TabIndex = 0;
			// 
			// _locateInCatalogExplorerButton
			// 
			this._locateInCatalogExplorerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._locateInCatalogExplorerButton.Image = global::SD.GalbeRa.Gui.Properties.Resources.Find_5650;
			this._locateInCatalogExplorerButton.Location = new System.Drawing.Point(745, 1);
			this._locateInCatalogExplorerButton.Name = "_locateInCatalogExplorerButton";
			this._locateInCatalogExplorerButton.Size = new System.Drawing.Size(28, 22);
			this._locateInCatalogExplorerButton.TabIndex = 1;
			this._locateInCatalogExplorerButton.Click += new System.EventHandler(this._locateInCatalogExplorerButton_Click);
			// 
			// _targetComboBox
			// 
			this._targetComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._targetComboBox.Location = new System.Drawing.Point(95, 2);
			this._targetComboBox.Name = "_targetComboBox";
			this._targetComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._targetComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name", 46, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("FullNameWithCatalog", 70, "Full name"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ElementType", "Type of target", 40, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Far)});
			this._targetComboBox.Properties.DataSource = this._targetBindingSource;
			this._targetComboBox.Properties.DisplayMember = "FullNameWithCatalog";
			this._targetComboBox.Properties.DropDownRows = 10;
			this._targetComboBox.Properties.NullText = "";
			this._targetComboBox.Properties.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.AutoComplete;
			this._targetComboBox.Size = new System.Drawing.Size(648, 20);
			this._targetComboBox.TabIndex = 0;
			this._targetComboBox.EditValueChanged += new System.EventHandler(this._targetComboBox_EditValueChanged);
			// 
			// _targetBindingSource
			// 
			this._targetBindingSource.DataSource = typeof(SD.GalbeRa.DBDriverCore.IProjectElementMapTargetElement);
			// 
			// _newTargetButton
			// 
			this._newTargetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._newTargetButton.Location = new System.Drawing.Point(779, 0);
			this._newTargetButton.Name = "_newTargetButton";
			this._newTargetButton.Size = new System.Drawing.Size(91, 23);
			this._newTargetButton.TabIndex = 2;
			this._newTargetButton.Text = "New target...";
			this._newTargetButton.Click += new System.EventHandler(this._newTargetButton_Click);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(0, 5);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(32, 13);
			this.label5.TabIndex = 5;
			this.label5.Text = "Target";
			// 
			// MappingTargetSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Name = "MappingTargetSelector";
			this.Size = new System.Drawing.Size(873, 24);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._targetComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._targetBindingSource)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.BindingSource _targetBindingSource;
		private System.Windows.Forms.Panel panel1;
		private DevExpress.XtraEditors.SimpleButton _locateInCatalogExplorerButton;
		private DevExpress.XtraEditors.LookUpEdit _targetComboBox;
		private DevExpress.XtraEditors.SimpleButton _newTargetButton;
		private DevExpress.XtraEditors.LabelControl label5;
	}
}
