// Stand-in for ActiproSoftware.Text's lines of a SyntaxEditor document, built on Windows Forms (the plain text of the
// editor's RichTextBox): the lines of a text split at its "\n" terminators.
using System.Collections.Generic;

namespace ActiproSoftware.Text
{
	/// <summary>A line of a document, without its terminator.</summary>
	public class DocumentLine
	{
		internal DocumentLine(int startOffset, int length)
		{
			this.StartOffset = startOffset;
			this.Length = length;
		}

		public int Length { get; private set; }
		internal int StartOffset { get; private set; }
	}


	/// <summary>The lines of a document's text; an empty text has one empty line.</summary>
	public class DocumentLineCollection
	{
		private readonly List<DocumentLine> _lines;

		internal DocumentLineCollection(string text)
		{
			_lines = new List<DocumentLine>();
			int start = 0;
			for(int i = 0; i < text.Length; i++)
			{
				if(text[i] == '\n')
				{
					_lines.Add(new DocumentLine(start, i - start));
					start = i + 1;
				}
			}
			_lines.Add(new DocumentLine(start, text.Length - start));
		}

		/// <summary>Returns the index of the line holding the offset (an offset on a terminator belongs to the line it ends).</summary>
		internal int GetLineIndex(int offset)
		{
			int low = 0;
			int high = _lines.Count - 1;
			while(low < high)
			{
				int middle = (low + high + 1) / 2;
				if(_lines[middle].StartOffset <= offset)
				{
					low = middle;
				}
				else
				{
					high = middle - 1;
				}
			}
			return low;
		}

		public int Count
		{
			get { return _lines.Count; }
		}

		public DocumentLine this[int index]
		{
			get { return _lines[index]; }
		}
	}
}
