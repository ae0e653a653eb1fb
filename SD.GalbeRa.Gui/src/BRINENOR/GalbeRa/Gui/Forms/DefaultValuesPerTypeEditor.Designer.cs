namespace SD.GalbeRa.Gui.Forms
{
	partial class DefaultValuesPerTypeEditor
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
            this._okButton = new DevExpress.XtraEditors.SimpleButton();
            this.label1 = new SD.GalbeRa.Gui.Controls.NotePanel();
            this._mainGrid = new DevExpress.XtraGrid.GridControl();
            this._mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this._mainGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainView)).BeginInit();
            this.SuspendLayout();
            // 
            // _okButton
            // 
            this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._okButton.Location = new System.Drawing.Point(207, 501);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 1;
            this._okButton.Text = "OK";
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(12, 452);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(465, 39);
            this.label1.TabIndex = 14;
            this.label1.TabStop = false;
            this.label1.PanelText = "Specify default values per type to be used with the automatic resultset retrieval logic. A value which can\'t be converted to the type is ignored.";
            // 
            // _mainGrid
            // 
            this._mainGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._mainGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this._mainGrid.Location = new System.Drawing.Point(12, 12);
            this._mainGrid.MainView = this._mainView;
            this._mainGrid.Name = "_mainGrid";
            this._mainGrid.Size = new System.Drawing.Size(465, 434);
            this._mainGrid.TabIndex = 15;
            this._mainGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._mainView});
            // 
            // _mainView
            // 
            this._mainView.GridControl = this._mainGrid;
            this._mainView.Name = "_mainView";
            this._mainView.OptionsView.ShowGroupPanel = false;
            // 
            // DefaultValuesPerTypeEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(489, 532);
            this.Controls.Add(this._mainGrid);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "DefaultValuesPerTypeEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Default Values per Type";
            ((System.ComponentModel.ISupportInitialize)(this._mainGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainView)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

        private DevExpress.XtraEditors.SimpleButton _okButton;
        private SD.GalbeRa.Gui.Controls.NotePanel label1;
        private DevExpress.XtraGrid.GridControl _mainGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView _mainView;
    }
}
