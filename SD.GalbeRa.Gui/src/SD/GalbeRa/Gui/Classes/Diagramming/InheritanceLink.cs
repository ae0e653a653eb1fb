using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using SD.GalbeRa.ApplicationCore.EntityModel;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Classes.Diagramming
{
	/// <summary>
	/// Link which represents an inheritance relation between a subtype and its supertype; its arrow points to the supertype.
	/// </summary>
	internal class InheritanceLink : Link
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="start">The glyph of the subtype.</param>
		/// <param name="end">The glyph of the supertype.</param>
		/// <param name="strokeWidth">The width of the line.</param>
		/// <param name="representedEdge">The inheritance edge to represent.</param>
		internal InheritanceLink(GraphicObject start, GraphicObject end, float strokeWidth, InheritanceEdge representedEdge) : base(start, end)
		{
			ArgumentVerifier.CantBeNull(representedEdge, "representedEdge");
			this.RepresentedEdge = representedEdge;
			this.CanCopy = false;
			this.CanEditText = false;
			this.CanReparent = false;
			this.Stroke = new Stroke(System.Drawing.Color.FromArgb(0, 80, 160), strokeWidth);
		}


		/// <summary>
		/// Gets the inheritance edge the link represents.
		/// </summary>
		internal InheritanceEdge RepresentedEdge { get; private set; }
	}
}
