using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Simple dialog to let the user enter a string, e.g. a name.
	/// </summary>
	internal class StringInput : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _descriptionLabel;
		private TextEdit _inputTextBox;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="caption">The caption of the dialog.</param>
		/// <param name="description">The description of what to enter.</param>
		internal StringInput(string caption, string description)
		{
			InitializeComponent();
			// InitializeComponent sets no caption, so the caller's caption is the one shown.
			this.Text = caption;
			this.Icon = Resources.AppIcon_v5;
			_descriptionLabel.Text = description;
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			// No check is made here: empty or whitespace input is accepted, and the caller has to
			// check it.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}


		private void _cancelButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}


		private void InitializeComponent()
		{
			_descriptionLabel = new LabelControl();
			_inputTextBox = new TextEdit();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _descriptionLabel
			// 
			_descriptionLabel.Location = new System.Drawing.Point(12, 12);
			_descriptionLabel.Name = "_descriptionLabel";
			_descriptionLabel.Size = new System.Drawing.Size(400, 30);
			_descriptionLabel.TabIndex = 0;
			// 
			// _inputTextBox
			// 
			_inputTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_inputTextBox.Location = new System.Drawing.Point(12, 48);
			_inputTextBox.Name = "_inputTextBox";
			_inputTextBox.Size = new System.Drawing.Size(400, 20);
			_inputTextBox.TabIndex = 1;
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(256, 80);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 2;
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(337, 80);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 3;
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// StringInput
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(424, 115);
			this.Controls.Add(_descriptionLabel);
			this.Controls.Add(_inputTextBox);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StringInput";
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Gets or sets the string entered. Set it before the dialog is shown to propose a value.
		/// </summary>
		internal string Input
		{
			get { return _inputTextBox.Text; }
			// Null is stored as empty text.
			set { _inputTextBox.Text = value ?? string.Empty; }
		}
	}
}
