using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog which gathers the name and the value of a new custom property.
	/// </summary>
	internal class NewCustomPropertyInput : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _keyLabel;
		private TextEdit _keyTextBox;
		private LabelControl _valueLabel;
		private TextEdit _valueTextBox;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal NewCustomPropertyInput()
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			// Key is trimmed, so a name made only of spaces counts as empty and keeps the dialog
			// open.
			if(this.Key.Length <= 0)
			{
				_keyTextBox.Focus();
				return;
			}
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
			_keyLabel = new LabelControl();
			_keyTextBox = new TextEdit();
			_valueLabel = new LabelControl();
			_valueTextBox = new TextEdit();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _keyLabel
			// 
			_keyLabel.Location = new System.Drawing.Point(12, 15);
			_keyLabel.Name = "_keyLabel";
			_keyLabel.Size = new System.Drawing.Size(60, 16);
			_keyLabel.Text = "Name";
			// 
			// _keyTextBox
			// 
			_keyTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_keyTextBox.Location = new System.Drawing.Point(78, 12);
			_keyTextBox.Name = "_keyTextBox";
			_keyTextBox.Size = new System.Drawing.Size(334, 20);
			_keyTextBox.TabIndex = 0;
			// 
			// _valueLabel
			// 
			_valueLabel.Location = new System.Drawing.Point(12, 41);
			_valueLabel.Name = "_valueLabel";
			_valueLabel.Size = new System.Drawing.Size(60, 16);
			_valueLabel.Text = "Value";
			// 
			// _valueTextBox
			// 
			_valueTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_valueTextBox.Location = new System.Drawing.Point(78, 38);
			_valueTextBox.Name = "_valueTextBox";
			_valueTextBox.Size = new System.Drawing.Size(334, 20);
			_valueTextBox.TabIndex = 1;
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(256, 72);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 2;
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(337, 72);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 3;
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// NewCustomPropertyInput
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(424, 107);
			this.Controls.Add(_keyLabel);
			this.Controls.Add(_keyTextBox);
			this.Controls.Add(_valueLabel);
			this.Controls.Add(_valueTextBox);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewCustomPropertyInput";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "New custom property";
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Gets the name of the new custom property.
		/// </summary>
		internal string Key
		{
			get { return _keyTextBox.Text.Trim(); }
		}

		/// <summary>
		/// Gets the value of the new custom property.
		/// </summary>
		internal string Value
		{
			// Unlike Key, the value isn't trimmed. Surrounding whitespace is kept and an empty
			// value is accepted.
			get { return _valueTextBox.Text; }
		}
	}
}
