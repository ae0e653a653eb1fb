// Stand-in for ActiproSoftware.Drawing's background fills (used by the SyntaxEditor renderer settings), built on Windows
// Forms (System.Drawing colours): a fill only holds its colour, the stand-in editor draws as a plain text box.
using System.Drawing;

namespace ActiproSoftware.Drawing
{
	/// <summary>A fill of one colour.</summary>
	public class SolidColorBackgroundFill
	{
		private readonly Color _color;

		public SolidColorBackgroundFill(Color color)
		{
			_color = color;
		}
	}
}
