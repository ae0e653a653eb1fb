using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using SD.GalbeRa.Gui.Properties;
using System.Windows.Forms;
using System.Diagnostics;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Simple form to show license related messages to the user, with a buy / request license option
	/// </summary>
    public class LicenseMessageViewer : DevExpress.XtraEditors.XtraForm
    {
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton _okButton;
		private DevExpress.XtraEditors.SimpleButton _buyLicenseButton;
		private System.Windows.Forms.Label _messageLabel;
		private System.Windows.Forms.PictureBox _logoPictureBox;
		private DevExpress.XtraEditors.SimpleButton _requestTrialLicenseButton;


		#region Class Constructor
		/// <summary>
		/// CTor
		/// </summary>
		public LicenseMessageViewer(string message, string caption, bool showTrialRequestButton)
		{
			InitializeComponent();
			_messageLabel.Text = message;
			this.Text = caption;
			// The buy and trial buttons sit at the same location. Exactly one of them is visible,
			// chosen by showTrialRequestButton.
			_buyLicenseButton.Visible = !showTrialRequestButton;
			_requestTrialLicenseButton.Visible = showTrialRequestButton;
			this.Icon = Resources.AppIcon_v5;
		}
		#endregion


		#region Class Member methods.

		/// <summary>
		/// Shows the with the specified message/caption.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="caption">The caption.</param>
		public static void Show(string message, string caption)
		{
			LicenseMessageViewer viewer = new LicenseMessageViewer(message, caption, false);
			// With no owner, the form centres on the screen because of its StartPosition. The call
			// blocks until the user closes it.
			viewer.ShowDialog(null);
		}


		/// <summary>
		/// Shows the trial version message with the specified message/caption.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="caption">The caption.</param>
		public static void ShowTrial(string message, string caption)
		{
			// Same as Show, but the trial request button replaces the buy button.
			LicenseMessageViewer viewer = new LicenseMessageViewer(message, caption, true);
			viewer.ShowDialog(null);
		}
		#endregion


		/// <summary>
		/// Handles the Click event of the _okButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _okButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}


		/// <summary>
		/// Handles the Click event of the _buyLicenseButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _buyLicenseButton_Click(object sender, System.EventArgs e)
		{
			// This opens the page through the shell, so the user's default browser handles it. The
			// dialog stays open.
			Process.Start("https://www.vendor.example/pages/buy.aspx");
		}


		/// <summary>
		/// Handles the Click event of the _requestTrialLicenseButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _requestTrialLicenseButton_Click(object sender, System.EventArgs e)
		{
			Process.Start("https://www.vendor.example/pages/requesttriallicense.aspx");
		}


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

		/// <summary>
		/// AcceptButton is set to the OK button, so pressing Enter closes the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			_okButton = new DevExpress.XtraEditors.SimpleButton();
			_buyLicenseButton = new DevExpress.XtraEditors.SimpleButton();
			_messageLabel = new System.Windows.Forms.Label();
			_logoPictureBox = new System.Windows.Forms.PictureBox();
			_requestTrialLicenseButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(_logoPictureBox)).BeginInit();
			SuspendLayout();
			// 
			// _okButton
			// 
			_okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			_okButton.Location = new System.Drawing.Point(299, 87);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 0;
			_okButton.Text = "OK";
			_okButton.Click += new System.EventHandler(_okButton_Click);
			// 
			// _buyLicenseButton
			// 
			_buyLicenseButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			_buyLicenseButton.Location = new System.Drawing.Point(390, 87);
			_buyLicenseButton.Name = "_buyLicenseButton";
			_buyLicenseButton.Size = new System.Drawing.Size(111, 23);
			_buyLicenseButton.TabIndex = 1;
			_buyLicenseButton.Text = "Buy License...";
			_buyLicenseButton.Click += new System.EventHandler(_buyLicenseButton_Click);
			// 
			// _messageLabel
			// 
			_messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			_messageLabel.Location = new System.Drawing.Point(221, 9);
			_messageLabel.Name = "_messageLabel";
			_messageLabel.Size = new System.Drawing.Size(410, 65);
			_messageLabel.TabIndex = 1;
			// 
			// _logoPictureBox
			// 
			_logoPictureBox.BackColor = System.Drawing.Color.White;
			_logoPictureBox.Image = Resources.logo_pro;
			_logoPictureBox.Location = new System.Drawing.Point(-34, -48);
			_logoPictureBox.Name = "_logoPictureBox";
			_logoPictureBox.Size = new System.Drawing.Size(241, 218);
			_logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			_logoPictureBox.TabIndex = 2;
			_logoPictureBox.TabStop = false;
			// 
			// _requestTrialLicenseButton
			// 
			_requestTrialLicenseButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			_requestTrialLicenseButton.Location = new System.Drawing.Point(390, 87);
			_requestTrialLicenseButton.Name = "_requestTrialLicenseButton";
			_requestTrialLicenseButton.Size = new System.Drawing.Size(146, 23);
			_requestTrialLicenseButton.TabIndex = 1;
			_requestTrialLicenseButton.Text = "Request Trial License...";
			_requestTrialLicenseButton.Visible = false;
			_requestTrialLicenseButton.Click += new System.EventHandler(_requestTrialLicenseButton_Click);
			// 
			// LicenseMessageViewer
			// 
			AcceptButton = _okButton;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(643, 122);
			Controls.Add(_logoPictureBox);
			Controls.Add(_messageLabel);
			Controls.Add(_requestTrialLicenseButton);
			Controls.Add(_buyLicenseButton);
			Controls.Add(_okButton);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			Name = "LicenseMessageViewer";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)(_logoPictureBox)).EndInit();
			ResumeLayout(false);

		}
	}
}
