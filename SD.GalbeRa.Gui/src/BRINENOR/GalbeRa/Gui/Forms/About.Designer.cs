namespace SD.GalbeRa.Gui.Forms {
	partial class About {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
			this._okButton = new DevExpress.XtraEditors.SimpleButton();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._renewSubscriptionButton = new DevExpress.XtraEditors.SimpleButton();
			this._visitWebsiteButton = new DevExpress.XtraEditors.SimpleButton();
			this._licensingInfoTextBox = new DevExpress.XtraEditors.MemoEdit();
			this._buildDateTextBox = new DevExpress.XtraEditors.TextEdit();
			this.label6 = new DevExpress.XtraEditors.LabelControl();
			this.label3 = new DevExpress.XtraEditors.LabelControl();
			this._versionTextBox = new DevExpress.XtraEditors.TextEdit();
			this.label5 = new DevExpress.XtraEditors.LabelControl();
			this._copyRightLabel = new DevExpress.XtraEditors.LabelControl();
			this.label4 = new DevExpress.XtraEditors.LabelControl();
			this._animTimer = new System.Windows.Forms.Timer(this.components);
			this._logoPictureBox = new System.Windows.Forms.PictureBox();
			this._creditsPictureBox = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._licensingInfoTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._buildDateTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._versionTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._logoPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._creditsPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// _okButton
			// 
			this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._okButton.Location = new System.Drawing.Point(360, 528);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(72, 23);
			this._okButton.TabIndex = 0;
			this._okButton.Text = "OK";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this._renewSubscriptionButton);
			this.groupBox1.Controls.Add(this._visitWebsiteButton);
			this.groupBox1.Controls.Add(this._licensingInfoTextBox);
			this.groupBox1.Controls.Add(this._buildDateTextBox);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this._versionTextBox);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this._copyRightLabel);
			this.groupBox1.Location = new System.Drawing.Point(5, 221);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(440, 236);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.Text = "Application information";
			// 
			// _renewSubscriptionButton
			// 
			this._renewSubscriptionButton.Location = new System.Drawing.Point(30, 205);
			this._renewSubscriptionButton.Name = "_renewSubscriptionButton";
			this._renewSubscriptionButton.Size = new System.Drawing.Size(140, 23);
			this._renewSubscriptionButton.TabIndex = 14;
			this._renewSubscriptionButton.Text = "Renew subscription";
			this._renewSubscriptionButton.Click += new System.EventHandler(this._renewSubscriptionButton_Click);
			// 
			// _visitWebsiteButton
			// 
			this._visitWebsiteButton.Location = new System.Drawing.Point(128, 46);
			this._visitWebsiteButton.Name = "_visitWebsiteButton";
			this._visitWebsiteButton.Size = new System.Drawing.Size(182, 23);
			this._visitWebsiteButton.TabIndex = 13;
			this._visitWebsiteButton.Text = "Visit https://www.elderia.example";
			this._visitWebsiteButton.Click += new System.EventHandler(this._visitWebsiteButton_Click);
			// 
			// _licensingInfoTextBox
			// 
			this._licensingInfoTextBox.Location = new System.Drawing.Point(176, 127);
			this._licensingInfoTextBox.Name = "_licensingInfoTextBox";
			this._licensingInfoTextBox.Properties.ReadOnly = true;
			this._licensingInfoTextBox.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this._licensingInfoTextBox.Size = new System.Drawing.Size(257, 101);
			this._licensingInfoTextBox.TabIndex = 12;
			// 
			// _buildDateTextBox
			// 
			this._buildDateTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this._buildDateTextBox.Location = new System.Drawing.Point(176, 101);
			this._buildDateTextBox.Name = "_buildDateTextBox";
			this._buildDateTextBox.Properties.ReadOnly = true;
			this._buildDateTextBox.Size = new System.Drawing.Size(147, 20);
			this._buildDateTextBox.TabIndex = 11;
			// 
			// label6
			// 
			this.label6.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.label6.Location = new System.Drawing.Point(116, 104);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(47, 13);
			this.label6.TabIndex = 10;
			this.label6.Text = "Build date";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(71, 129);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(92, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "License information";
			// 
			// _versionTextBox
			// 
			this._versionTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this._versionTextBox.Location = new System.Drawing.Point(176, 75);
			this._versionTextBox.Name = "_versionTextBox";
			this._versionTextBox.Properties.ReadOnly = true;
			this._versionTextBox.Size = new System.Drawing.Size(147, 20);
			this._versionTextBox.TabIndex = 7;
			// 
			// label5
			// 
			this.label5.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.label5.Location = new System.Drawing.Point(128, 78);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(35, 13);
			this.label5.TabIndex = 6;
			this.label5.Text = "Version";
			// 
			// _copyRightLabel
			// 
			this._copyRightLabel.Location = new System.Drawing.Point(65, 27);
			this._copyRightLabel.Name = "_copyRightLabel";
			this._copyRightLabel.Size = new System.Drawing.Size(334, 13);
			this._copyRightLabel.TabIndex = 0;
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label4.Appearance.Options.UseTextOptions = true;
			this.label4.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.label4.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.label4.Location = new System.Drawing.Point(5, 463);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(440, 54);
			this.label4.TabIndex = 3;
			this.label4.Text = resources.GetString("label4.Text");
			// 
			// _animTimer
			// 
			this._animTimer.Enabled = true;
			this._animTimer.Interval = 20;
			this._animTimer.Tick += new System.EventHandler(this._animTimer_Tick);
			// 
			// _logoPictureBox
			// 
			this._logoPictureBox.BackColor = System.Drawing.Color.White;
			this._logoPictureBox.Dock = System.Windows.Forms.DockStyle.Top;
			this._logoPictureBox.Image = global::SD.GalbeRa.Gui.Properties.Resources.logo_pro;
			this._logoPictureBox.Location = new System.Drawing.Point(0, 0);
			this._logoPictureBox.Name = "_logoPictureBox";
			this._logoPictureBox.Size = new System.Drawing.Size(450, 217);
			this._logoPictureBox.TabIndex = 0;
			this._logoPictureBox.TabStop = false;
			// 
			// _creditsPictureBox
			// 
			this._creditsPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._creditsPictureBox.Image = global::SD.GalbeRa.Gui.Properties.Resources.AboutDialogCredits5;
			this._creditsPictureBox.Location = new System.Drawing.Point(345, 487);
			this._creditsPictureBox.Name = "_creditsPictureBox";
			this._creditsPictureBox.Size = new System.Drawing.Size(74, 35);
			this._creditsPictureBox.TabIndex = 4;
			this._creditsPictureBox.TabStop = false;
			this._creditsPictureBox.Visible = false;
			// 
			// About
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(450, 561);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._logoPictureBox);
			this.Controls.Add(this._creditsPictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "About";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About GalbeRa";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.About_Closing);
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._licensingInfoTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._buildDateTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._versionTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._logoPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._creditsPictureBox)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private DevExpress.XtraEditors.SimpleButton _okButton;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.LabelControl _copyRightLabel;
		private DevExpress.XtraEditors.LabelControl label5;
		private DevExpress.XtraEditors.TextEdit _versionTextBox;
		private DevExpress.XtraEditors.LabelControl label3;
		private DevExpress.XtraEditors.LabelControl label4;
		private DevExpress.XtraEditors.LabelControl label6;
		private DevExpress.XtraEditors.TextEdit _buildDateTextBox;
		private System.Windows.Forms.Timer _animTimer;
		private System.Windows.Forms.PictureBox _logoPictureBox;
		private System.Windows.Forms.PictureBox _creditsPictureBox;
		private DevExpress.XtraEditors.MemoEdit _licensingInfoTextBox;
		private DevExpress.XtraEditors.SimpleButton _visitWebsiteButton;
		private DevExpress.XtraEditors.SimpleButton _renewSubscriptionButton;
	}
}
