using System.CodeDom.Compiler;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.MessageReporting;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Location in a text file to open in the text editor, with the compilation results to show in it, if any.
	/// </summary>
	internal class TextEditorSourceLocationData : SourceLocationData
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="filename">The file to open.</param>
		/// <param name="lineNumber">The line to go to.</param>
		/// <param name="columnNumber">The column to go to.</param>
		internal TextEditorSourceLocationData(string filename, int lineNumber, int columnNumber)
			: base(SourceLocationDataType.FileOpenInTextEditor)
		{
			this.Filename = filename;
			this.LineNumber = lineNumber;
			this.ColumnNumber = columnNumber;
		}


		/// <summary>
		/// Gets the file to open.
		/// </summary>
		internal string Filename { get; private set; }

		/// <summary>
		/// Gets the line to go to.
		/// </summary>
		internal int LineNumber { get; private set; }

		/// <summary>
		/// Gets the column to go to.
		/// </summary>
		internal int ColumnNumber { get; private set; }

		/// <summary>
		/// Gets or sets the compilation results to show in the editor, or null if there are none.
		/// </summary>
		internal CompilerResults CompilationResults { get; set; }
	}
}
