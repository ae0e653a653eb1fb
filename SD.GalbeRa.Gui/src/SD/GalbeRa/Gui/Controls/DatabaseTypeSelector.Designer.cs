namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// UserControl to select a target database type. The Selector uses the driver list. Only drivers supporting metadata are shown.
	/// </summary>
	public partial class DatabaseTypeSelector : DevExpress.XtraEditors.XtraUserControl
	{
		#region Methods
		/// <summary>
		/// Initializes the component.
		/// </summary>
		private void InitializeComponent()
		{
            this._comboEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this._comboEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _comboEdit
            // 
            this._comboEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboEdit.Location = new System.Drawing.Point(0, 0);
            this._comboEdit.Name = "_comboEdit";
            this._comboEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._comboEdit.Properties.Sorted = true;
            this._comboEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._comboEdit.Size = new System.Drawing.Size(501, 20);
            this._comboEdit.TabIndex = 0;
            this._comboEdit.SelectedIndexChanged += new System.EventHandler(this._comboEdit_SelectedIndexChanged);
            // 
            // DatabaseTypeSelector
            // 
            this.Controls.Add(this._comboEdit);
            this.Name = "DatabaseTypeSelector";
            this.Size = new System.Drawing.Size(501, 22);
            ((System.ComponentModel.ISupportInitialize)(this._comboEdit.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        private DevExpress.XtraEditors.ComboBoxEdit _comboEdit;
	}
}
