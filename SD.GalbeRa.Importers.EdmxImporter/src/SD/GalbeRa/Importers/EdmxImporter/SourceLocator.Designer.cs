namespace SD.GalbeRa.Importers.EdmxImporter
{
	partial class SourceLocator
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
			if(disposing && (components != null))
			{
				components.Dispose();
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
			this._filenameLabel = new System.Windows.Forms.Label();
			this._filenameTextBox = new System.Windows.Forms.TextBox();
			this._browseButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _filenameLabel
			// 
			this._filenameLabel.AutoSize = true;
			this._filenameLabel.Location = new System.Drawing.Point(3, 7);
			this._filenameLabel.Name = "_filenameLabel";
			this._filenameLabel.Size = new System.Drawing.Size(57, 13);
			this._filenameLabel.TabIndex = 0;
			this._filenameLabel.Text = "EDMX file";
			// 
			// _filenameTextBox
			// 
			this._filenameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._filenameTextBox.Location = new System.Drawing.Point(66, 4);
			this._filenameTextBox.Name = "_filenameTextBox";
			this._filenameTextBox.Size = new System.Drawing.Size(300, 20);
			this._filenameTextBox.TabIndex = 1;
			// 
			// _browseButton
			// 
			this._browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._browseButton.Location = new System.Drawing.Point(372, 2);
			this._browseButton.Name = "_browseButton";
			this._browseButton.Size = new System.Drawing.Size(25, 23);
			this._browseButton.TabIndex = 2;
			this._browseButton.Text = "...";
			this._browseButton.UseVisualStyleBackColor = true;
			this._browseButton.Click += new System.EventHandler(this._browseButton_Click);
			// 
			// SourceLocator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._browseButton);
			this.Controls.Add(this._filenameTextBox);
			this.Controls.Add(this._filenameLabel);
			this.Name = "SourceLocator";
			this.Size = new System.Drawing.Size(400, 30);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.Label _filenameLabel;
		private System.Windows.Forms.TextBox _filenameTextBox;
		private System.Windows.Forms.Button _browseButton;
	}
}
