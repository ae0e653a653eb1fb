// Stand-in for ActiproSoftware's SyntaxEditor IntelliPrompt member list, built on Windows Forms: the list is a ListBox
// shown under the caret on the editor's form. Up/Down move in it, Enter/Tab/double-click put the chosen item's text
// at the caret, Escape or typing a character that is no word character (and not allowed) closes it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
	/// <summary>The IntelliPrompt parts of an editor.</summary>
	public class IntelliPrompt
	{
		internal IntelliPrompt(SyntaxEditor editor)
		{
			this.MemberList = new IntelliPromptMemberList(editor);
		}

		public bool DropShadowEnabled { get; set; }
		public IntelliPromptMemberList MemberList { get; private set; }
	}


	/// <summary>An item of the member list.</summary>
	public class IntelliPromptMemberListItem
	{
		private readonly string _description;

		public IntelliPromptMemberListItem(string text, int imageIndex) : this(text, imageIndex, null)
		{
		}

		public IntelliPromptMemberListItem(string text, int imageIndex, string description)
		{
			this.Text = text;
			this.ImageIndex = imageIndex;
			_description = description;
		}

		public string Text { get; private set; }
		/// <summary>The text put at the caret instead of Text when the list matches on the items' pre text.</summary>
		public string AutoCompletePreText { get; set; }
		internal int ImageIndex { get; private set; }
	}


	/// <summary>A list of items shown under the caret to pick a text to insert from.</summary>
	public class IntelliPromptMemberList
	{
		#region Class Member Declarations
		private readonly SyntaxEditor _editor;
		private readonly List<IntelliPromptMemberListItem> _items;
		private ListBox _listBox;
		private int _startOffset;
		#endregion

		internal IntelliPromptMemberList(SyntaxEditor editor)
		{
			_editor = editor;
			_items = new List<IntelliPromptMemberListItem>();
			this.AllowedCharacters = new List<char>();
		}

		#region Class Method Declarations
		/// <summary>Leaves only word characters as characters that keep the list open.</summary>
		public void ResetAllowedCharacters()
		{
			this.AllowedCharacters.Clear();
		}

		public void Clear()
		{
			_items.Clear();
		}

		public void AddRange(IntelliPromptMemberListItem[] items)
		{
			_items.AddRange(items);
		}

		/// <summary>Shows the items under the caret, on the form that holds the editor.</summary>
		public void Show()
		{
			Hide();
			Control host = _editor.TopLevelControl ?? _editor.Parent;
			if((_items.Count == 0) || (host == null))
			{
				return;
			}
			_startOffset = _editor.SelectionStart;
			_listBox = new ListBox();
			_listBox.DrawMode = DrawMode.OwnerDrawFixed;
			_listBox.IntegralHeight = false;
			_listBox.TabStop = false;
			_listBox.Font = _editor.Font;
			_listBox.ItemHeight = Math.Max(_editor.Font.Height, (this.ImageList == null) ? 0 : this.ImageList.ImageSize.Height) + 2;
			_listBox.Items.AddRange(_items.ToArray());
			_listBox.DrawItem += ListBox_DrawItem;
			_listBox.DoubleClick += (sender, e) => Commit();
			_listBox.SelectedIndex = 0;
			Point caret = _editor.GetPositionFromCharIndex(_startOffset);
			Point location = host.PointToClient(_editor.PointToScreen(new Point(caret.X, caret.Y + _editor.Font.Height + 2)));
			_listBox.SetBounds(location.X, location.Y, 280, (Math.Min(10, _items.Count) * _listBox.ItemHeight) + 4);
			host.Controls.Add(_listBox);
			_listBox.BringToFront();
			_editor.Focus();
		}

		internal void Hide()
		{
			if(_listBox == null)
			{
				return;
			}
			ListBox listBox = _listBox;
			_listBox = null;
			if(listBox.Parent != null)
			{
				listBox.Parent.Controls.Remove(listBox);
			}
			listBox.Dispose();
		}

		/// <summary>Handles a key of the editor while the list shows. Returns true when the key was used.</summary>
		internal bool ProcessKey(Keys keyData)
		{
			if(!this.Visible)
			{
				return false;
			}
			switch(keyData)
			{
				case Keys.Up:
				case Keys.Down:
					int index = _listBox.SelectedIndex + ((keyData == Keys.Up) ? -1 : 1);
					_listBox.SelectedIndex = Math.Max(0, Math.Min(index, _listBox.Items.Count - 1));
					return true;
				case Keys.Enter:
				case Keys.Tab:
					Commit();
					return true;
				case Keys.Escape:
					Hide();
					return true;
			}
			return false;
		}

		/// <summary>Closes the list when a character is typed that is no word character and not allowed.</summary>
		internal void OnEditorKeyPress(char typed)
		{
			if(this.Visible && !char.IsControl(typed) && !char.IsLetterOrDigit(typed) && (typed != '_') && !this.AllowedCharacters.Contains(typed))
			{
				Hide();
			}
		}

		/// <summary>Selects the first item that starts with what was typed since the list showed; closes the list when the
		/// caret went back before where it showed.</summary>
		internal void OnEditorTextChanged()
		{
			if(!this.Visible)
			{
				return;
			}
			int caret = _editor.SelectionStart;
			if(caret < _startOffset)
			{
				Hide();
				return;
			}
			string typed = _editor.Text.Substring(_startOffset, Math.Min(caret, _editor.TextLength) - _startOffset);
			IntelliPromptMemberListItem match = _items.FirstOrDefault(i => GetTextToInsert(i).StartsWith(typed, StringComparison.OrdinalIgnoreCase));
			if(match != null)
			{
				_listBox.SelectedItem = match;
			}
		}

		/// <summary>Puts the chosen item's text in place of what was typed since the list showed.</summary>
		private void Commit()
		{
			var item = (_listBox == null) ? null : _listBox.SelectedItem as IntelliPromptMemberListItem;
			Hide();
			if((item == null) || _editor.ReadOnly)
			{
				return;
			}
			int caret = Math.Min(_editor.SelectionStart, _editor.TextLength);
			_editor.Select(_startOffset, Math.Max(0, caret - _startOffset));
			_editor.SelectedText = GetTextToInsert(item);
			_editor.Focus();
		}

		private string GetTextToInsert(IntelliPromptMemberListItem item)
		{
			return (this.MatchBasedOnItemPreText && (item.AutoCompletePreText != null)) ? item.AutoCompletePreText : item.Text;
		}

		private void ListBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if(e.Index < 0)
			{
				return;
			}
			var item = (IntelliPromptMemberListItem)_listBox.Items[e.Index];
			int x = e.Bounds.X + 1;
			if((this.ImageList != null) && (item.ImageIndex >= 0) && (item.ImageIndex < this.ImageList.Images.Count))
			{
				this.ImageList.Draw(e.Graphics, x, e.Bounds.Y + 1, item.ImageIndex);
				x += this.ImageList.ImageSize.Width + 2;
			}
			TextRenderer.DrawText(e.Graphics, item.Text, e.Font, new Point(x, e.Bounds.Y + 1), e.ForeColor);
			e.DrawFocusRectangle();
		}
		#endregion

		#region Class Property Declarations
		public bool Visible
		{
			get { return _listBox != null; }
		}

		/// <summary>Characters besides word characters that can be typed without closing the list.</summary>
		public List<char> AllowedCharacters { get; private set; }
		public ImageList ImageList { get; set; }
		/// <summary>When set, an item's AutoCompletePreText (when it has one) is matched and inserted instead of its Text.</summary>
		public bool MatchBasedOnItemPreText { get; set; }
		#endregion
	}
}
