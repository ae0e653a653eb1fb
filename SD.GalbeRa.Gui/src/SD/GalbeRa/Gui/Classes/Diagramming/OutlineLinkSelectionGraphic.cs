/*
 * Outlines a selected link in thin cyan while it is selected, and clears that border when the
 * selection graphic is disposed.
 */
using System.Drawing;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;

namespace SD.GalbeRa.Gui.Classes.Diagramming
{
	internal class OutlineLinkSelectionGraphic : LinkSelectionGraphic
	{
		public OutlineLinkSelectionGraphic(GraphicObject obj)
			: base(obj)
		{
			((Link)SelectedObject).BorderStroke = new Stroke(Color.Cyan, 1.0f);
		}

		protected override void Dispose(bool disposing)
		{
			// Clear back to normal.
			((Link)SelectedObject).BorderStroke = null;
		}
	}
}
