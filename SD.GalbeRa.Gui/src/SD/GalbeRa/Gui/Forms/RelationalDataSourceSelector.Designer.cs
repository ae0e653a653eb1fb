namespace SD.GalbeRa.Gui.Forms {
	public partial class RelationalDataSourceSelector
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.SimpleButton _databaseFirstButton;
		private DevExpress.XtraEditors.SimpleButton _modelFirstButton;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl3;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelationalDataSourceSelector));
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this._databaseFirstButton = new DevExpress.XtraEditors.SimpleButton();
			this._modelFirstButton = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.SuspendLayout();
			// 
			// labelControl1
			// 
			this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelControl1.Appearance.Options.UseTextOptions = true;
			this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.labelControl1.Location = new System.Drawing.Point(12, 12);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(504, 41);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = resources.GetString("labelControl1.Text");
			// 
			// _databaseFirstButton
			// 
			this._databaseFirstButton.Appearance.Options.UseTextOptions = true;
			this._databaseFirstButton.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this._databaseFirstButton.Location = new System.Drawing.Point(90, 84);
			this._databaseFirstButton.Name = "_databaseFirstButton";
			this._databaseFirstButton.Size = new System.Drawing.Size(393, 42);
			this._databaseFirstButton.TabIndex = 1;
			this._databaseFirstButton.Text = "Add a relational model data container with schema info from a database";
			this._databaseFirstButton.Click += new System.EventHandler(this._databaseFirstButton_Click);
			// 
			// _modelFirstButton
			// 
			this._modelFirstButton.Location = new System.Drawing.Point(90, 160);
			this._modelFirstButton.Name = "_modelFirstButton";
			this._modelFirstButton.Size = new System.Drawing.Size(393, 42);
			this._modelFirstButton.TabIndex = 2;
			this._modelFirstButton.Text = "Add an empty relational model data container for a database";
			this._modelFirstButton.Click += new System.EventHandler(this._modelFirstButton_Click);
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(12, 98);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(72, 13);
			this.labelControl2.TabIndex = 2;
			this.labelControl2.Text = "Database first:";
			// 
			// labelControl3
			// 
			this.labelControl3.Location = new System.Drawing.Point(12, 175);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(54, 13);
			this.labelControl3.TabIndex = 2;
			this.labelControl3.Text = "Model first:";
			// 
			// RelationalDataSourceSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(528, 255);
			this.Controls.Add(this.labelControl3);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this._modelFirstButton);
			this.Controls.Add(this._databaseFirstButton);
			this.Controls.Add(this.labelControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "RelationalDataSourceSelector";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Please add a Relational Model Data Container";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
