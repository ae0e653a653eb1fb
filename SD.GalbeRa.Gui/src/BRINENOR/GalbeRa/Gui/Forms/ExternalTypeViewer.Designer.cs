namespace SD.GalbeRa.Gui.Forms
{
	#region Class Member Declarations
	partial class ExternalTypeViewer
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalTypeViewer));
            this._externalTypesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new SD.GalbeRa.Gui.Controls.NotePanel();
            this._okButton = new DevExpress.XtraEditors.SimpleButton();
            this._typesGrid = new DevExpress.XtraGrid.GridControl();
            this._typesView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colTypeGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTypeFullName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAssemblyFilename = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this._externalTypesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._typesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._typesView)).BeginInit();
            this.SuspendLayout();
            // 
            // _externalTypesBindingSource
            // 
            this._externalTypesBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.GeneralDataStructures.ExternalTypeDescriptor);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(12, 363);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(646, 39);
            this.label1.TabIndex = 13;
            this.label1.TabStop = false;
            this.label1.PanelText = resources.GetString("label1.Text");
            // 
            // _okButton
            // 
            this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._okButton.Location = new System.Drawing.Point(299, 408);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 14;
            this._okButton.Text = "OK";
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _typesGrid
            // 
            this._typesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._typesGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this._typesGrid.DataSource = this._externalTypesBindingSource;
            this._typesGrid.Location = new System.Drawing.Point(12, 12);
            this._typesGrid.MainView = this._typesView;
            this._typesGrid.Name = "_typesGrid";
            this._typesGrid.Size = new System.Drawing.Size(646, 345);
            this._typesGrid.TabIndex = 15;
            this._typesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._typesView});
            // 
            // _typesView
            // 
            this._typesView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTypeGroup,
            this.colTypeFullName,
            this.colAssemblyFilename});
            this._typesView.GridControl = this._typesGrid;
            this._typesView.GroupCount = 1;
            this._typesView.Name = "_typesView";
            this._typesView.OptionsBehavior.AutoExpandAllGroups = true;
            this._typesView.OptionsBehavior.Editable = false;
            this._typesView.OptionsView.ShowGroupPanel = false;
            this._typesView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colTypeGroup, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // colTypeGroup
            // 
            this.colTypeGroup.FieldName = "TypeGroup";
            this.colTypeGroup.GroupFormat.FormatString = "Type group: {0}";
            this.colTypeGroup.Name = "colTypeGroup";
            this.colTypeGroup.Visible = true;
            this.colTypeGroup.VisibleIndex = 0;
            // 
            // colTypeFullName
            // 
            this.colTypeFullName.Caption = "Type full name";
            this.colTypeFullName.FieldName = "TypeFullName";
            this.colTypeFullName.Name = "colTypeFullName";
            this.colTypeFullName.Visible = true;
            this.colTypeFullName.VisibleIndex = 0;
            // 
            // colAssemblyFilename
            // 
            this.colAssemblyFilename.Caption = "Assembly filename";
            this.colAssemblyFilename.FieldName = "AssemblyFilename";
            this.colAssemblyFilename.Name = "colAssemblyFilename";
            this.colAssemblyFilename.Visible = true;
            this.colAssemblyFilename.VisibleIndex = 1;
            // 
            // ExternalTypeViewer
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(670, 443);
            this.Controls.Add(this._typesGrid);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ExternalTypeViewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "External types currently loaded into the system";
            ((System.ComponentModel.ISupportInitialize)(this._externalTypesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._typesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._typesView)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        private SD.GalbeRa.Gui.Controls.NotePanel label1;
        private DevExpress.XtraEditors.SimpleButton _okButton;
        private System.Windows.Forms.BindingSource _externalTypesBindingSource;
		private DevExpress.XtraGrid.GridControl _typesGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView _typesView;
		private DevExpress.XtraGrid.Columns.GridColumn colTypeGroup;
        private DevExpress.XtraGrid.Columns.GridColumn colTypeFullName;
        private DevExpress.XtraGrid.Columns.GridColumn colAssemblyFilename;
	}
	#endregion
}
