// Stand-in for ActiproSoftware's SyntaxEditor control (the editor, its caret, view, renderer settings and events),
// built on Windows Forms: the editor is a plain-text RichTextBox. There is no highlighting: bracket and current-line
// highlighting, margins, splitting and the renderer's colours are only kept. Editing, caret, selection, clipboard,
// indenting, find/replace, word wrap and the text, selection and mouse-hover events work on the text box.
using System;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ActiproSoftware.Drawing;

namespace ActiproSoftware.SyntaxEditor
{
	/// <summary>Plain-text editor control on a RichTextBox, editing the text of its <see cref="Document"/>.</summary>
	public class SyntaxEditor : RichTextBox
	{
		#region Class Member Declarations
		private Document _document;
		private WordWrapType _wordWrap;
		private ScrollBarType _scrollBarType;
		private readonly ToolTip _toolTip;
		private int _hoverOffset;
		private bool _settingText;
		#endregion

		/// <summary>Raised when the text of the document changes.</summary>
		public event DocumentModificationEventHandler DocumentTextChanged;
		/// <summary>Raised when the caret or the selection moves.</summary>
		public new event SelectionEventHandler SelectionChanged;
		/// <summary>Raised when the mouse rests over the text; a handler can set the tooltip to show.</summary>
		public event EditorViewMouseEventHandler ViewMouseHover;

		public SyntaxEditor()
		{
			this.AcceptsTab = true;
			this.DetectUrls = false;
			this.HideSelection = false;
			this.WordWrap = WordWrapType.None;
			_toolTip = new ToolTip();
			_hoverOffset = -1;
			this.Caret = new Caret(this);
			this.SelectedView = new EditorView(this);
			this.IntelliPrompt = new IntelliPrompt(this);
			this.Document = new Document();
		}

		#region Class Method Overrides
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if(_document == null)
			{
				return;
			}
			_document.OnTextChanged(_settingText);
			this.IntelliPrompt.MemberList.OnEditorTextChanged();
			DocumentTextChanged?.Invoke(this, new DocumentModificationEventArgs());
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			base.OnSelectionChanged(e);
			if((_document == null) || (SelectionChanged == null))
			{
				return;
			}
			// display positions are 1-based; the column counts tabs to the next multiple of 4.
			DocumentPosition position = _document.OffsetToPosition(this.SelectionStart);
			string lineText = _document.GetLineText(position.Line);
			int column = 0;
			for(int i = 0; (i < position.Character) && (i < lineText.Length); i++)
			{
				column = (lineText[i] == '\t') ? ((column / 4) + 1) * 4 : column + 1;
			}
			SelectionChanged(this, new SelectionEventArgs(new DocumentPosition(position.Line + 1, position.Character + 1), column + 1));
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// while the member list is open, the navigation and commit keys go to the list
			if(this.IntelliPrompt.MemberList.ProcessKey(keyData))
			{
				return true;
			}
			switch(keyData)
			{
				case Keys.Control | Keys.Z:
					_document.UndoRedo.Undo();
					return true;
				case Keys.Control | Keys.Y:
					_document.UndoRedo.Redo();
					return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// a key the caller handled is not typed into the text as well.
			if(e.Handled)
			{
				e.SuppressKeyPress = true;
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Ctrl(+Shift/+Alt)+Space is the callers' IntelliPrompt key: it types no space.
			if((e.KeyChar == ' ') && ((Control.ModifierKeys & Keys.Control) == Keys.Control))
			{
				e.Handled = true;
				return;
			}
			this.IntelliPrompt.MemberList.OnEditorKeyPress(e.KeyChar);
			base.OnKeyPress(e);
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			if(ViewMouseHover == null)
			{
				return;
			}
			Point location = PointToClient(Cursor.Position);
			_hoverOffset = (this.TextLength > 0) ? GetCharIndexFromPosition(location) : -1;
			var args = new EditorViewMouseEventArgs(new HitTestResult(SyntaxEditorHitTestTarget.TextArea, _hoverOffset));
			ViewMouseHover(this, args);
			if(!string.IsNullOrEmpty(args.ToolTipText))
			{
				// the tooltip is plain text: markup such as <b> is left out.
				string toolTipText = WebUtility.HtmlDecode(Regex.Replace(args.ToolTipText, "<[^>]*>", string.Empty));
				_toolTip.Show(toolTipText, this, location.X, location.Y + this.Font.Height + 4);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// moving to another character ends the hover, so resting there raises ViewMouseHover again.
			if((_hoverOffset >= 0) && (GetCharIndexFromPosition(e.Location) != _hoverOffset))
			{
				_hoverOffset = -1;
				_toolTip.Hide(this);
				ResetMouseEventArgs();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				this.IntelliPrompt.MemberList.Hide();
				_toolTip.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Class Property Declarations
		/// <summary>The document edited in this editor. Setting it shows that document's text.</summary>
		public Document Document
		{
			get { return _document; }
			set
			{
				if((value == null) || (value == _document))
				{
					return;
				}
				if(_document != null)
				{
					_document.Detach();
				}
				_document = value;
				_document.Attach(this);
			}
		}

		/// <summary>The document's text; line terminators are held as "\n".</summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				_settingText = true;
				try
				{
					base.Text = Document.NormalizeLineTerminators(value);
				}
				finally
				{
					_settingText = false;
				}
			}
		}

		public new WordWrapType WordWrap
		{
			get { return _wordWrap; }
			set
			{
				_wordWrap = value;
				base.WordWrap = (value != WordWrapType.None);
			}
		}

		public ScrollBarType ScrollBarType
		{
			get { return _scrollBarType; }
			set
			{
				_scrollBarType = value;
				this.ScrollBars = ((value & ScrollBarType.Vertical) == ScrollBarType.Vertical) ? RichTextBoxScrollBars.Vertical : RichTextBoxScrollBars.Both;
			}
		}

		public Caret Caret { get; private set; }
		public EditorView SelectedView { get; private set; }
		public IntelliPrompt IntelliPrompt { get; private set; }
		public VisualStudio2005SyntaxEditorRenderer Renderer { get; set; }
		public bool BracketHighlightingInclusive { get; set; }
		public bool BracketHighlightingVisible { get; set; }
		public bool CurrentLineHighlightingVisible { get; set; }
		public bool CutCopyBlankLineWhenNoSelection { get; set; }
		public Font LineNumberMarginFont { get; set; }
		public bool LineNumberMarginVisible { get; set; }
		public SyntaxEditorSplitType SplitType { get; set; }
		public bool UseDisabledRenderingForReadOnlyMode { get; set; }
		public bool VerticalScrollBarHintEnabled { get; set; }
		public bool VirtualSpaceAtDocumentEndEnabled { get; set; }
		public bool WordWrapGlyphVisible { get; set; }
		#endregion
	}


	/// <summary>The caret of an editor: the start of the editor's selection.</summary>
	public class Caret
	{
		private readonly SyntaxEditor _editor;

		internal Caret(SyntaxEditor editor)
		{
			_editor = editor;
		}

		public int BlinkInterval { get; set; }

		public int Offset
		{
			get { return _editor.SelectionStart; }
			set { _editor.Select(Math.Max(0, Math.Min(value, _editor.TextLength)), 0); }
		}

		/// <summary>The 0-based line and character of the caret.</summary>
		public DocumentPosition DocumentPosition
		{
			get { return _editor.Document.OffsetToPosition(_editor.SelectionStart); }
		}
	}


	/// <summary>The view of an editor: selection, clipboard, indenting and find/replace on the editor's text.</summary>
	public class EditorView
	{
		private readonly SyntaxEditor _editor;

		internal EditorView(SyntaxEditor editor)
		{
			_editor = editor;
		}

		public string SelectedText
		{
			get { return _editor.SelectedText; }
		}

		public void ScrollLineToVisibleMiddle()
		{
			_editor.ScrollToCaret();
		}

		/// <summary>Puts startText before and endText after the selection.</summary>
		public void InsertSurroundingText(string startText, string endText)
		{
			if(_editor.ReadOnly)
			{
				return;
			}
			_editor.SelectedText = Document.NormalizeLineTerminators(startText + _editor.SelectedText + endText);
		}

		public void CutToClipboard()
		{
			if(!_editor.ReadOnly)
			{
				_editor.Cut();
			}
		}

		public void CopyToClipboard()
		{
			_editor.Copy();
		}

		/// <summary>Pastes the clipboard's text as plain text.</summary>
		public void PasteFromClipboard()
		{
			if(!_editor.ReadOnly && Clipboard.ContainsText())
			{
				_editor.SelectedText = Document.NormalizeLineTerminators(Clipboard.GetText());
			}
		}

		/// <summary>Deletes the selection, or the character after the caret when nothing is selected.</summary>
		public void Delete()
		{
			if(_editor.ReadOnly)
			{
				return;
			}
			if((_editor.SelectionLength == 0) && (_editor.SelectionStart < _editor.TextLength))
			{
				_editor.SelectionLength = 1;
			}
			_editor.SelectedText = string.Empty;
		}

		/// <summary>Indents the lines of the selection by a tab.</summary>
		public void Indent()
		{
			ChangeIndent(true);
		}

		/// <summary>Removes a tab (or up to 4 spaces) from the start of the lines of the selection.</summary>
		public void Outdent()
		{
			ChangeIndent(false);
		}

		/// <summary>Selects the next match of the options' find text after the selection (before it when searching up),
		/// going round the end of the text. Returns false when the text has no match.</summary>
		public bool FindNext(FindReplaceOptions options)
		{
			Regex regex = options.CreateRegex();
			if(regex == null)
			{
				return false;
			}
			string text = _editor.Text;
			Match found = null;
			if(options.SearchUp)
			{
				foreach(Match match in regex.Matches(text))
				{
					if((found != null) && (match.Index >= _editor.SelectionStart))
					{
						break;
					}
					found = match;
				}
			}
			else
			{
				found = regex.Match(text, Math.Min(_editor.SelectionStart + _editor.SelectionLength, text.Length));
				if(!found.Success)
				{
					found = regex.Match(text);
				}
			}
			if((found == null) || !found.Success)
			{
				return false;
			}
			_editor.Select(found.Index, found.Length);
			_editor.ScrollToCaret();
			return true;
		}

		/// <summary>Replaces the selection by the options' replace text when the selection is a match, then finds the next match.</summary>
		public bool Replace(FindReplaceOptions options)
		{
			Regex regex = options.CreateRegex();
			if((regex == null) || _editor.ReadOnly)
			{
				return false;
			}
			Match selectionMatch = regex.Match(_editor.SelectedText);
			if(selectionMatch.Success && (selectionMatch.Length == _editor.SelectionLength) && (_editor.SelectionLength > 0))
			{
				_editor.SelectedText = Document.NormalizeLineTerminators(options.ReplaceText ?? string.Empty);
			}
			return FindNext(options);
		}

		/// <summary>Replaces every match of the options' find text. Returns the number of replacements.</summary>
		public int ReplaceAll(FindReplaceOptions options)
		{
			Regex regex = options.CreateRegex();
			if((regex == null) || _editor.ReadOnly)
			{
				return 0;
			}
			int count = 0;
			string replacement = Document.NormalizeLineTerminators(options.ReplaceText ?? string.Empty);
			string newText = regex.Replace(_editor.Text, m => { count++; return replacement; });
			if(count > 0)
			{
				_editor.SelectAll();
				_editor.SelectedText = newText;
			}
			return count;
		}

		private void ChangeIndent(bool indent)
		{
			if(_editor.ReadOnly)
			{
				return;
			}
			Document document = _editor.Document;
			int selectionEnd = _editor.SelectionStart + _editor.SelectionLength;
			int firstLine = document.OffsetToPosition(_editor.SelectionStart).Line;
			DocumentPosition endPosition = document.OffsetToPosition(selectionEnd);
			// a selection ending at the start of a line doesn't take in that line.
			int lastLine = ((endPosition.Character == 0) && (endPosition.Line > firstLine)) ? endPosition.Line - 1 : endPosition.Line;
			int blockStart = document.PositionToOffset(new DocumentPosition(firstLine, 0));
			int blockEnd = blockStart;
			string[] lines = new string[lastLine - firstLine + 1];
			for(int i = 0; i < lines.Length; i++)
			{
				string line = document.GetLineText(firstLine + i);
				blockEnd = document.PositionToOffset(new DocumentPosition(firstLine + i, line.Length));
				if(indent)
				{
					lines[i] = "\t" + line;
					continue;
				}
				int toRemove = 0;
				if(line.StartsWith("\t"))
				{
					toRemove = 1;
				}
				else
				{
					while((toRemove < 4) && (toRemove < line.Length) && (line[toRemove] == ' '))
					{
						toRemove++;
					}
				}
				lines[i] = line.Substring(toRemove);
			}
			string block = string.Join("\n", lines);
			_editor.Select(blockStart, blockEnd - blockStart);
			_editor.SelectedText = block;
			_editor.Select(blockStart, block.Length);
		}
	}


	/// <summary>Colours and fills of the editor's look; kept only, the editor draws as a plain text box.</summary>
	public class VisualStudio2005SyntaxEditorRenderer
	{
		public Color CurrentLineHighlightBackColor { get; set; }
		public Color CurrentLineHighlightBorderColor { get; set; }
		public bool CurrentLineHighlightExtendsToMargins { get; set; }
		public SolidColorBackgroundFill LineNumberMarginBackgroundFill { get; set; }
		public Color LineNumberMarginBorderColor { get; set; }
		public bool ResetAllPropertiesOnSystemColorChange { get; set; }
		public Color SelectionFocusedBorderColor { get; set; }
		public Color SelectionUnfocusedBackColor { get; set; }
		public Color SelectionUnfocusedForeColor { get; set; }
	}


	/// <summary>Where in the editor a mouse position is.</summary>
	public class HitTestResult
	{
		internal HitTestResult(SyntaxEditorHitTestTarget target, int offset)
		{
			this.Target = target;
			this.Offset = offset;
		}

		public SyntaxEditorHitTestTarget Target { get; private set; }
		/// <summary>The offset of the character at the position; -1 when there is none.</summary>
		public int Offset { get; private set; }
	}


	public class EditorViewMouseEventArgs : EventArgs
	{
		internal EditorViewMouseEventArgs(HitTestResult hitTestResult)
		{
			this.HitTestResult = hitTestResult;
		}

		public HitTestResult HitTestResult { get; private set; }
		/// <summary>The tooltip to show at the mouse position; empty shows none.</summary>
		public string ToolTipText { get; set; }
	}


	public delegate void EditorViewMouseEventHandler(object sender, EditorViewMouseEventArgs e);


	public class SelectionEventArgs : EventArgs
	{
		internal SelectionEventArgs(DocumentPosition displayCaretDocumentPosition, int displayCaretCharacterColumn)
		{
			this.DisplayCaretDocumentPosition = displayCaretDocumentPosition;
			this.DisplayCaretCharacterColumn = displayCaretCharacterColumn;
		}

		/// <summary>The 1-based line and character of the caret.</summary>
		public DocumentPosition DisplayCaretDocumentPosition { get; private set; }
		/// <summary>The 1-based column of the caret, tabs counted to the next multiple of 4.</summary>
		public int DisplayCaretCharacterColumn { get; private set; }
	}


	public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);


	public enum SyntaxEditorHitTestTarget
	{
		TextArea
	}


	public enum WordWrapType
	{
		None,
		Word,
		Token
	}


	[Flags]
	public enum ScrollBarType
	{
		Vertical = 1,
		FlatAppearance = 2
	}


	public enum SyntaxEditorSplitType
	{
		None
	}
}
