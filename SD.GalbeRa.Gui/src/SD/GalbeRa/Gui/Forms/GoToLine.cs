using System;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraEditors;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog which moves the caret of a text editor to the line the user enters.
	/// </summary>
	internal class GoToLine : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _lineNumberLabel;
		private TextEdit _lineNumberTextBox;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		private readonly ActiproSoftware.SyntaxEditor.SyntaxEditor _editor;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="editor">The editor to move the caret of.</param>
		internal GoToLine(ActiproSoftware.SyntaxEditor.SyntaxEditor editor)
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			_editor = editor;
			_lineNumberLabel.Text = string.Format("Line number (1 - {0})", _editor.Document.Lines.Count);
			// The caret line is zero-based and the box shows it one-based, so a caret on line
			// index 0 proposes "1".
			_lineNumberTextBox.Text = (_editor.Caret.DocumentPosition.Line + 1).ToString();
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			int lineNumber;
			// Text that isn't a number, overflows an int, or falls outside 1 to the line count
			// keeps the dialog open. The text is then selected so it can be typed over.
			if(!int.TryParse(_lineNumberTextBox.Text.Trim(), out lineNumber) || (lineNumber < 1) || (lineNumber > _editor.Document.Lines.Count))
			{
				_lineNumberTextBox.Focus();
				_lineNumberTextBox.SelectAll();
				return;
			}
			// Converts the one-based input back to a zero-based line at column 0, so entering 5
			// moves to line index 4.
			_editor.Caret.Offset = _editor.Document.PositionToOffset(new DocumentPosition(lineNumber - 1, 0));
			_editor.SelectedView.ScrollLineToVisibleMiddle();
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
			_lineNumberLabel = new LabelControl();
			_lineNumberTextBox = new TextEdit();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _lineNumberLabel
			// 
			_lineNumberLabel.Location = new System.Drawing.Point(12, 12);
			_lineNumberLabel.Name = "_lineNumberLabel";
			_lineNumberLabel.Size = new System.Drawing.Size(250, 16);
			// 
			// _lineNumberTextBox
			// 
			_lineNumberTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_lineNumberTextBox.Location = new System.Drawing.Point(12, 34);
			_lineNumberTextBox.Name = "_lineNumberTextBox";
			_lineNumberTextBox.Size = new System.Drawing.Size(250, 20);
			_lineNumberTextBox.TabIndex = 0;
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(106, 66);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 1;
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(187, 66);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 2;
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// GoToLine
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(274, 101);
			this.Controls.Add(_lineNumberLabel);
			this.Controls.Add(_lineNumberTextBox);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GoToLine";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Go to line";
			this.ResumeLayout(false);
		}
	}
}
