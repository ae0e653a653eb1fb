using System;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using DevExpress.XtraEditors;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Find / replace panel of a text editor: finds and replaces text in the editor it's initialized with.
	/// </summary>
	internal class FindReplace : XtraUserControl
	{
		#region Events
		/// <summary>
		/// Raised when the user wants to close the panel.
		/// </summary>
		public event EventHandler CloseRequested;
		#endregion

		#region Class Member Declarations
		private LabelControl _findLabel;
		private TextEdit _findTextBox;
		private LabelControl _replaceLabel;
		private TextEdit _replaceTextBox;
		private CheckEdit _matchCaseCheckBox;
		private CheckEdit _matchWholeWordCheckBox;
		private CheckEdit _searchUpCheckBox;
		private SimpleButton _findNextButton;
		private SimpleButton _replaceButton;
		private SimpleButton _replaceAllButton;
		private SimpleButton _closeButton;
		private LabelControl _resultLabel;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _editor;
		private FindReplaceOptions _options;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public FindReplace()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Initializes this panel with the editor to search in and the options object to use.
		/// </summary>
		/// <param name="editor">The editor to search in.</param>
		/// <param name="options">The find / replace options to use.</param>
		internal void Initialize(ActiproSoftware.SyntaxEditor.SyntaxEditor editor, FindReplaceOptions options)
		{
			// Until this is called with an editor and options, FillOptions returns false and the
			// buttons do nothing.
			_editor = editor;
			_options = options;
		}


		/// <summary>
		/// Puts the focus in the find text box, filled with the text selected in the editor, if any.
		/// </summary>
		internal void SetFocus()
		{
			if(_editor != null)
			{
				string selectedText = _editor.SelectedView.SelectedText;
				// A selection spanning lines is not copied, as the find box holds a single line.
				if(!string.IsNullOrEmpty(selectedText) && (selectedText.IndexOf('\n') < 0))
				{
					_findTextBox.Text = selectedText;
				}
			}
			// The text is selected so typing replaces it.
			_findTextBox.Focus();
			_findTextBox.SelectAll();
		}


		private bool FillOptions()
		{
			// Nothing to do when not initialized or when the find text is empty.
			if((_editor == null) || (_options == null) || string.IsNullOrEmpty(_findTextBox.Text))
			{
				return false;
			}
			// The shared options object is overwritten from the controls before every action, so
			// the latest settings always apply.
			_options.FindText = _findTextBox.Text;
			_options.ReplaceText = _replaceTextBox.Text;
			_options.MatchCase = _matchCaseCheckBox.Checked;
			_options.MatchWholeWord = _matchWholeWordCheckBox.Checked;
			_options.SearchUp = _searchUpCheckBox.Checked;
			return true;
		}


		private void _findNextButton_Click(object sender, EventArgs e)
		{
			if(FillOptions())
			{
				// An empty text on success clears an earlier "not found" message.
				_resultLabel.Text = _editor.SelectedView.FindNext(_options) ? string.Empty : "The text wasn't found.";
			}
		}


		private void _replaceButton_Click(object sender, EventArgs e)
		{
			if(FillOptions())
			{
				_resultLabel.Text = _editor.SelectedView.Replace(_options) ? string.Empty : "The text wasn't found.";
			}
		}


		private void _replaceAllButton_Click(object sender, EventArgs e)
		{
			if(FillOptions())
			{
				_resultLabel.Text = string.Format("{0} occurrence(s) replaced.", _editor.SelectedView.ReplaceAll(_options));
			}
		}


		private void _closeButton_Click(object sender, EventArgs e)
		{
			// The panel doesn't close itself; its owner handles CloseRequested.
			this.CloseRequested.RaiseEvent(this);
		}


		private void InitializeComponent()
		{
			_findLabel = new LabelControl();
			_findTextBox = new TextEdit();
			_replaceLabel = new LabelControl();
			_replaceTextBox = new TextEdit();
			_matchCaseCheckBox = new CheckEdit();
			_matchWholeWordCheckBox = new CheckEdit();
			_searchUpCheckBox = new CheckEdit();
			_findNextButton = new SimpleButton();
			_replaceButton = new SimpleButton();
			_replaceAllButton = new SimpleButton();
			_closeButton = new SimpleButton();
			_resultLabel = new LabelControl();
			this.SuspendLayout();
			// 
			// _findLabel
			// 
			_findLabel.Location = new System.Drawing.Point(6, 9);
			_findLabel.Name = "_findLabel";
			_findLabel.Size = new System.Drawing.Size(60, 16);
			_findLabel.Text = "Find";
			// 
			// _findTextBox
			// 
			_findTextBox.Location = new System.Drawing.Point(72, 6);
			_findTextBox.Name = "_findTextBox";
			_findTextBox.Size = new System.Drawing.Size(300, 20);
			_findTextBox.TabIndex = 0;
			// 
			// _replaceLabel
			// 
			_replaceLabel.Location = new System.Drawing.Point(6, 35);
			_replaceLabel.Name = "_replaceLabel";
			_replaceLabel.Size = new System.Drawing.Size(60, 16);
			_replaceLabel.Text = "Replace";
			// 
			// _replaceTextBox
			// 
			_replaceTextBox.Location = new System.Drawing.Point(72, 32);
			_replaceTextBox.Name = "_replaceTextBox";
			_replaceTextBox.Size = new System.Drawing.Size(300, 20);
			_replaceTextBox.TabIndex = 1;
			// 
			// _matchCaseCheckBox
			// 
			_matchCaseCheckBox.Location = new System.Drawing.Point(72, 58);
			_matchCaseCheckBox.Name = "_matchCaseCheckBox";
			_matchCaseCheckBox.Size = new System.Drawing.Size(100, 20);
			_matchCaseCheckBox.TabIndex = 2;
			_matchCaseCheckBox.Text = "Match case";
			// 
			// _matchWholeWordCheckBox
			// 
			_matchWholeWordCheckBox.Location = new System.Drawing.Point(176, 58);
			_matchWholeWordCheckBox.Name = "_matchWholeWordCheckBox";
			_matchWholeWordCheckBox.Size = new System.Drawing.Size(120, 20);
			_matchWholeWordCheckBox.TabIndex = 3;
			_matchWholeWordCheckBox.Text = "Match whole word";
			// 
			// _searchUpCheckBox
			// 
			_searchUpCheckBox.Location = new System.Drawing.Point(300, 58);
			_searchUpCheckBox.Name = "_searchUpCheckBox";
			_searchUpCheckBox.Size = new System.Drawing.Size(90, 20);
			_searchUpCheckBox.TabIndex = 4;
			_searchUpCheckBox.Text = "Search up";
			// 
			// _findNextButton
			// 
			_findNextButton.Location = new System.Drawing.Point(380, 5);
			_findNextButton.Name = "_findNextButton";
			_findNextButton.Size = new System.Drawing.Size(90, 23);
			_findNextButton.TabIndex = 5;
			_findNextButton.Text = "Find next";
			_findNextButton.Click += new EventHandler(_findNextButton_Click);
			// 
			// _replaceButton
			// 
			_replaceButton.Location = new System.Drawing.Point(380, 31);
			_replaceButton.Name = "_replaceButton";
			_replaceButton.Size = new System.Drawing.Size(90, 23);
			_replaceButton.TabIndex = 6;
			_replaceButton.Text = "Replace";
			_replaceButton.Click += new EventHandler(_replaceButton_Click);
			// 
			// _replaceAllButton
			// 
			_replaceAllButton.Location = new System.Drawing.Point(476, 31);
			_replaceAllButton.Name = "_replaceAllButton";
			_replaceAllButton.Size = new System.Drawing.Size(90, 23);
			_replaceAllButton.TabIndex = 7;
			_replaceAllButton.Text = "Replace all";
			_replaceAllButton.Click += new EventHandler(_replaceAllButton_Click);
			// 
			// _closeButton
			// 
			_closeButton.Location = new System.Drawing.Point(476, 5);
			_closeButton.Name = "_closeButton";
			_closeButton.Size = new System.Drawing.Size(90, 23);
			_closeButton.TabIndex = 8;
			_closeButton.Text = "Close";
			_closeButton.Click += new EventHandler(_closeButton_Click);
			// 
			// _resultLabel
			// 
			_resultLabel.Location = new System.Drawing.Point(72, 84);
			_resultLabel.Name = "_resultLabel";
			_resultLabel.Size = new System.Drawing.Size(494, 16);
			// 
			// FindReplace
			// 
			this.Controls.Add(_findLabel);
			this.Controls.Add(_findTextBox);
			this.Controls.Add(_replaceLabel);
			this.Controls.Add(_replaceTextBox);
			this.Controls.Add(_matchCaseCheckBox);
			this.Controls.Add(_matchWholeWordCheckBox);
			this.Controls.Add(_searchUpCheckBox);
			this.Controls.Add(_findNextButton);
			this.Controls.Add(_replaceButton);
			this.Controls.Add(_replaceAllButton);
			this.Controls.Add(_closeButton);
			this.Controls.Add(_resultLabel);
			this.Name = "FindReplace";
			this.Size = new System.Drawing.Size(580, 106);
			this.ResumeLayout(false);
		}
	}
}
