/*
 * Sets the pan cursors: a four-way arrow while hovering and another while dragging.
 */
using System.Windows.Forms;
using ILOG.Diagrammer.Windows.Forms;

namespace SD.GalbeRa.Gui.Classes.Diagramming
{
	class CustomPanInteractor : PanInteractor
	{
		internal CustomPanInteractor()
		{
			this.HoverCursor = Cursors.SizeAll;
			this.PanCursor = Cursors.NoMove2D;
		}
	}
}
