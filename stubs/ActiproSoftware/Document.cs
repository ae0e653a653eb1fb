// Stand-in for ActiproSoftware's SyntaxEditor document (text, lines, positions and offsets, tokens, span indicators,
// undo/redo, saving, find/replace options), built on Windows Forms: the text lives in the RichTextBox of the editor
// showing the document (or in the document while no editor shows it), with "\n" as line terminator. Tokens come from
// a plain split of the text (words, whitespace, line terminators, single other characters), not from a language's
// lexer; span indicators are kept for look-up (tooltips), not drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ActiproSoftware.Text;

namespace ActiproSoftware.SyntaxEditor
{
	/// <summary>The text edited in a <see cref="SyntaxEditor"/>.</summary>
	public class Document
	{
		#region Class Member Declarations
		private SyntaxEditor _editor;
		private string _text;
		private bool _readOnly;
		private SyntaxLanguage _language;
		private DocumentLineCollection _lines;
		private string _linesText;
		private TokenCollection _tokens;
		private string _tokensText;
		#endregion

		public Document()
		{
			_text = string.Empty;
			this.Outlining = new DocumentOutlining();
			this.UndoRedo = new DocumentUndoRedo(this);
			this.SpanIndicatorLayers = new SpanIndicatorLayerCollection();
		}

		#region Class Method Declarations
		/// <summary>Returns the offset of a 0-based position. A line past the end gives the end of the text, a character
		/// past the end of its line gives the end of that line.</summary>
		public int PositionToOffset(DocumentPosition position)
		{
			DocumentLineCollection lines = this.Lines;
			if(position.Line < 0)
			{
				return 0;
			}
			if(position.Line >= lines.Count)
			{
				return this.Text.Length;
			}
			DocumentLine line = lines[position.Line];
			return line.StartOffset + Math.Max(0, Math.Min(position.Character, line.Length));
		}

		public string GetSubstring(TextRange textRange)
		{
			string text = this.Text;
			int start = Math.Max(0, Math.Min(textRange.StartOffset, text.Length));
			int end = Math.Max(start, Math.Min(textRange.EndOffset, text.Length));
			return text.Substring(start, end - start);
		}

		public string GetTokenText(Token token)
		{
			return GetSubstring(token.TextRange);
		}

		/// <summary>Drops the tokens, so they are made again from the current text.</summary>
		public void Reparse()
		{
			_tokens = null;
		}

		/// <summary>Writes the text to the file in the encoding given, with the line terminator given.</summary>
		public void SaveFile(string filename, Encoding encoding, LineTerminator lineTerminator)
		{
			string terminator = (lineTerminator == LineTerminator.CarriageReturnNewline) ? "\r\n" : "\n";
			File.WriteAllText(filename, this.Text.Replace("\n", terminator), encoding);
		}

		/// <summary>Returns the 0-based line and character of an offset.</summary>
		internal DocumentPosition OffsetToPosition(int offset)
		{
			DocumentLineCollection lines = this.Lines;
			offset = Math.Max(0, Math.Min(offset, this.Text.Length));
			int line = lines.GetLineIndex(offset);
			return new DocumentPosition(line, offset - lines[line].StartOffset);
		}

		internal string GetLineText(int lineNumber)
		{
			DocumentLine line = this.Lines[lineNumber];
			return this.Text.Substring(line.StartOffset, line.Length);
		}

		/// <summary>The editor showing the document, or null.</summary>
		internal SyntaxEditor Editor
		{
			get { return _editor; }
		}

		internal void Attach(SyntaxEditor editor)
		{
			string text = _text;
			bool modified = this.Modified;
			_editor = editor;
			_editor.ReadOnly = _readOnly;
			_editor.Text = text;
			// the editor raises no change when it showed this text already.
			OnTextChanged(true);
			this.Modified = modified;
		}

		internal void Detach()
		{
			_text = _editor.Text;
			_editor = null;
		}

		/// <summary>Called when the text changed (wholeTextReplaced: set as a whole): marks the document modified and records
		/// the edit for undo.</summary>
		internal void OnTextChanged(bool wholeTextReplaced)
		{
			this.Modified = true;
			this.UndoRedo.OnTextChanged(this.Text, wholeTextReplaced);
		}

		internal static string NormalizeLineTerminators(string text)
		{
			return (text ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n');
		}
		#endregion

		#region Class Property Declarations
		public string Text
		{
			get { return (_editor != null) ? _editor.Text : _text; }
			set
			{
				if(_editor != null)
				{
					_editor.Text = value;
					return;
				}
				_text = NormalizeLineTerminators(value);
				OnTextChanged(true);
			}
		}

		public bool ReadOnly
		{
			get { return _readOnly; }
			set
			{
				_readOnly = value;
				if(_editor != null)
				{
					_editor.ReadOnly = value;
				}
			}
		}

		/// <summary>The lines of the text. They are made again when the text differs from the one they were made from.</summary>
		public DocumentLineCollection Lines
		{
			get
			{
				string text = this.Text;
				if((_lines == null) || (_linesText != text))
				{
					_lines = new DocumentLineCollection(text);
					_linesText = text;
				}
				return _lines;
			}
		}

		/// <summary>The tokens of the text, ending with a document-end token. The same instances are returned until the text changes.</summary>
		public TokenCollection Tokens
		{
			get
			{
				string text = this.Text;
				if((_tokens == null) || (_tokensText != text))
				{
					_tokens = new TokenCollection(text);
					_tokensText = text;
				}
				return _tokens;
			}
		}

		/// <summary>The language of the document; kept, it gives no highlighting.</summary>
		public SyntaxLanguage Language
		{
			get { return _language; }
			set
			{
				_language = value;
				_tokens = null;
			}
		}

		public object LanguageData { get; set; }
		public string Filename { get; set; }
		public bool Modified { get; set; }
		public string HeaderText { get; set; }
		public string FooterText { get; set; }
		public bool AutoCaseCorrectEnabled { get; set; }
		public bool LineModificationMarkingEnabled { get; set; }
		public bool SemanticParsingEnabled { get; set; }
		public DocumentOutlining Outlining { get; private set; }
		public DocumentUndoRedo UndoRedo { get; private set; }
		public SpanIndicatorLayerCollection SpanIndicatorLayers { get; private set; }
		#endregion

	}


	/// <summary>Undo and redo of the edits made in the editor showing the document. Each change of the text is one step;
	/// setting the whole text starts afresh. (Kept here rather than in the text box, whose undo differs per runtime.)</summary>
	public class DocumentUndoRedo
	{
		#region Class Member Declarations
		private readonly Document _document;
		private readonly Stack<TextEdit> _undoStack;
		private readonly Stack<TextEdit> _redoStack;
		private string _lastText;
		private bool _applying;
		#endregion

		internal DocumentUndoRedo(Document document)
		{
			_document = document;
			_undoStack = new Stack<TextEdit>();
			_redoStack = new Stack<TextEdit>();
			_lastText = string.Empty;
		}

		public void Undo()
		{
			Apply(_undoStack, _redoStack, true);
		}

		public void Redo()
		{
			Apply(_redoStack, _undoStack, false);
		}

		/// <summary>Records the change from the previous text to newText as one edit.</summary>
		internal void OnTextChanged(string newText, bool wholeTextReplaced)
		{
			if(wholeTextReplaced)
			{
				_undoStack.Clear();
				_redoStack.Clear();
			}
			else if(!_applying)
			{
				// the common end is taken first, so the edit sits as far left as it can (an inserted line break
				// then ends the line before it).
				int maxLength = Math.Min(_lastText.Length, newText.Length);
				int suffix = 0;
				while((suffix < maxLength) && (_lastText[_lastText.Length - 1 - suffix] == newText[newText.Length - 1 - suffix]))
				{
					suffix++;
				}
				int prefix = 0;
				while((prefix < maxLength - suffix) && (_lastText[prefix] == newText[prefix]))
				{
					prefix++;
				}
				var edit = new TextEdit(prefix, _lastText.Substring(prefix, _lastText.Length - prefix - suffix), newText.Substring(prefix, newText.Length - prefix - suffix));
				if((edit.Removed.Length > 0) || (edit.Inserted.Length > 0))
				{
					_undoStack.Push(edit);
					_redoStack.Clear();
				}
			}
			_lastText = newText;
		}

		private void Apply(Stack<TextEdit> from, Stack<TextEdit> to, bool undo)
		{
			SyntaxEditor editor = _document.Editor;
			if((editor == null) || editor.ReadOnly || (from.Count == 0))
			{
				return;
			}
			TextEdit edit = from.Pop();
			_applying = true;
			try
			{
				editor.Select(edit.Offset, undo ? edit.Inserted.Length : edit.Removed.Length);
				editor.SelectedText = undo ? edit.Removed : edit.Inserted;
			}
			finally
			{
				_applying = false;
			}
			to.Push(edit);
		}


		/// <summary>At Offset, Removed was replaced by Inserted.</summary>
		private class TextEdit
		{
			internal TextEdit(int offset, string removed, string inserted)
			{
				this.Offset = offset;
				this.Removed = removed;
				this.Inserted = inserted;
			}

			internal int Offset { get; private set; }
			internal string Removed { get; private set; }
			internal string Inserted { get; private set; }
		}
	}


	/// <summary>The outlining (folding) settings of a document; kept only.</summary>
	public class DocumentOutlining
	{
		public OutliningMode Mode { get; set; }
	}


	public enum OutliningMode
	{
		Automatic
	}


	/// <summary>A 0-based line and character in a document.</summary>
	public struct DocumentPosition
	{
		public DocumentPosition(int line, int character)
		{
			this.Line = line;
			this.Character = character;
		}

		public int Line { get; private set; }
		public int Character { get; private set; }
	}


	/// <summary>A range of offsets in a document, from StartOffset up to (not including) EndOffset.</summary>
	public struct TextRange
	{
		public TextRange(int offset) : this(offset, offset)
		{
		}

		public TextRange(int startOffset, int endOffset)
		{
			this.StartOffset = startOffset;
			this.EndOffset = endOffset;
		}

		public int StartOffset { get; private set; }
		public int EndOffset { get; private set; }
	}


	/// <summary>A piece of the document's text: a word, a run of whitespace, a line terminator, another single character,
	/// or the (empty) document end.</summary>
	public class Token
	{
		internal Token(string key, int startOffset, int endOffset, bool isWhitespace, bool isDocumentEnd)
		{
			this.Key = key;
			this.StartOffset = startOffset;
			this.EndOffset = endOffset;
			this.IsWhitespace = isWhitespace;
			this.IsDocumentEnd = isDocumentEnd;
		}

		/// <summary>"Word", "Whitespace", "LineTerminator", "Punctuation" or "DocumentEnd".</summary>
		public string Key { get; private set; }
		public int StartOffset { get; private set; }
		public int EndOffset { get; private set; }
		public TextRange TextRange
		{
			get { return new TextRange(this.StartOffset, this.EndOffset); }
		}
		public bool IsWhitespace { get; private set; }
		public bool IsDocumentEnd { get; private set; }
	}


	/// <summary>The tokens of a text, in text order, the last one the document end.</summary>
	public class TokenCollection : ReadOnlyCollection<Token>
	{
		internal TokenCollection(string text) : base(Tokenize(text))
		{
		}

		/// <summary>Returns the token holding the offset; the document-end token for the end of the text, null for a negative offset.</summary>
		public Token GetTokenAtOffset(int offset)
		{
			if(offset < 0)
			{
				return null;
			}
			return this.FirstOrDefault(t => (offset >= t.StartOffset) && (offset < t.EndOffset)) ?? this[this.Count - 1];
		}

		private static List<Token> Tokenize(string text)
		{
			var tokens = new List<Token>();
			int offset = 0;
			while(offset < text.Length)
			{
				char first = text[offset];
				int end = offset + 1;
				string key = "Punctuation";
				if(first == '\n')
				{
					key = "LineTerminator";
				}
				else if(char.IsWhiteSpace(first))
				{
					key = "Whitespace";
					while((end < text.Length) && (text[end] != '\n') && char.IsWhiteSpace(text[end]))
					{
						end++;
					}
				}
				else if(IsWordCharacter(first))
				{
					key = "Word";
					while((end < text.Length) && IsWordCharacter(text[end]))
					{
						end++;
					}
				}
				tokens.Add(new Token(key, offset, end, (key == "Whitespace") || (key == "LineTerminator"), false));
				offset = end;
			}
			tokens.Add(new Token("DocumentEnd", text.Length, text.Length, false, true));
			return tokens;
		}

		private static bool IsWordCharacter(char c)
		{
			return char.IsLetterOrDigit(c) || (c == '_');
		}
	}


	/// <summary>A mark on a range of the text, with a tag (e.g. a tooltip).</summary>
	public class SpanIndicator
	{
		public object Tag { get; set; }
		internal TextRange TextRange { get; set; }
	}


	/// <summary>A span indicator marking a compiler error.</summary>
	public class CompilerErrorSpanIndicator : SpanIndicator
	{
	}


	/// <summary>A named set of span indicators.</summary>
	public class SpanIndicatorLayer : Collection<SpanIndicator>
	{
		public SpanIndicatorLayer(string key, int displayPriority)
		{
			this.Key = key;
			this.DisplayPriority = displayPriority;
		}

		/// <summary>Adds the indicator over the range of length characters from offset.</summary>
		public void Add(SpanIndicator indicator, int offset, int length)
		{
			indicator.TextRange = new TextRange(offset, offset + length);
			Add(indicator);
		}

		public string Key { get; private set; }
		public int DisplayPriority { get; private set; }
	}


	public class SpanIndicatorLayerCollection : Collection<SpanIndicatorLayer>
	{
		/// <summary>Returns the layer with the key given, or null.</summary>
		public SpanIndicatorLayer this[string key]
		{
			get { return this.FirstOrDefault(l => l.Key == key); }
		}

		/// <summary>Returns the indicators over the range (for an empty range: over its offset), layers in display priority order.
		/// With includeAdjacent, indicators ending right at the range's start count too.</summary>
		public SpanIndicator[] GetIndicatorsForTextRange(TextRange textRange, bool includeAdjacent)
		{
			int end = Math.Max(textRange.EndOffset, textRange.StartOffset + 1);
			return this.OrderBy(l => l.DisplayPriority)
					   .SelectMany(l => l)
					   .Where(i => (i.TextRange.StartOffset < end) &&
								   ((i.TextRange.EndOffset > textRange.StartOffset) || (includeAdjacent && (i.TextRange.EndOffset == textRange.StartOffset))))
					   .ToArray();
		}
	}


	public enum LineTerminator
	{
		CarriageReturnNewline
	}


	/// <summary>What to find and replace in a <see cref="EditorView"/>.</summary>
	public class FindReplaceOptions
	{
		public string FindText { get; set; }
		public string ReplaceText { get; set; }
		public bool MatchCase { get; set; }
		public bool MatchWholeWord { get; set; }
		public bool SearchUp { get; set; }

		internal Regex CreateRegex()
		{
			if(string.IsNullOrEmpty(this.FindText))
			{
				return null;
			}
			string pattern = Regex.Escape(Document.NormalizeLineTerminators(this.FindText));
			if(this.MatchWholeWord)
			{
				pattern = @"\b" + pattern + @"\b";
			}
			return new Regex(pattern, this.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
		}
	}


	public class DocumentModificationEventArgs : EventArgs
	{
	}


	public delegate void DocumentModificationEventHandler(object sender, DocumentModificationEventArgs e);
}
