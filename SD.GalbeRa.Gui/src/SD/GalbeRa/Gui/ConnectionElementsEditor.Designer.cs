using SD.GalbeRa.Gui.Controls;

namespace SD.GalbeRa.Gui {
	public partial class ConnectionElementsEditor : DevExpress.XtraEditors.XtraForm
	{
        private DevExpress.XtraEditors.GroupControl _connectionInfoGroupBox;
        private BetterPropertyGrid _connectionInfoPropertyGrid;
        private DevExpress.XtraEditors.SimpleButton _okButton;
        private DevExpress.XtraEditors.SimpleButton _cancelButton;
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
            this._connectionInfoGroupBox = new DevExpress.XtraEditors.GroupControl();
            this._connectionInfoPropertyGrid = new SD.GalbeRa.Gui.Controls.BetterPropertyGrid();
            this._okButton = new DevExpress.XtraEditors.SimpleButton();
            this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this._connectionInfoGroupBox)).BeginInit();
            this._connectionInfoGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _connectionInfoGroupBox
            // 
            this._connectionInfoGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._connectionInfoGroupBox.Controls.Add(this._connectionInfoPropertyGrid);
            this._connectionInfoGroupBox.Location = new System.Drawing.Point(12, 12);
            this._connectionInfoGroupBox.Name = "_connectionInfoGroupBox";
            this._connectionInfoGroupBox.Size = new System.Drawing.Size(487, 427);
            this._connectionInfoGroupBox.TabIndex = 0;
            this._connectionInfoGroupBox.Text = "Database connection information";
            // 
            // _connectionInfoPropertyGrid
            // 
            this._connectionInfoPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._connectionInfoPropertyGrid.Location = new System.Drawing.Point(2, 20);
            this._connectionInfoPropertyGrid.Name = "_connectionInfoPropertyGrid";
            this._connectionInfoPropertyGrid.SelectedObject = null;
            this._connectionInfoPropertyGrid.SelectedObjects = new object[0];
            this._connectionInfoPropertyGrid.Size = new System.Drawing.Size(483, 405);
            this._connectionInfoPropertyGrid.TabIndex = 0;
            // 
            // _okButton
            // 
            this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._okButton.Location = new System.Drawing.Point(173, 445);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 1;
            this._okButton.Text = "OK";
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(262, 445);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 2;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // ConnectionElementsEditor
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(511, 477);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._connectionInfoGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ConnectionElementsEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connection Information";
            ((System.ComponentModel.ISupportInitialize)(this._connectionInfoGroupBox)).EndInit();
            this._connectionInfoGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
