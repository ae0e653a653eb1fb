using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Classes.Diagramming
{
	/// <summary>
	/// Link which represents a relation between two entity aliases of a typed list. Its text is the join hint of the relation.
	/// </summary>
	internal class TypedListRelationshipLink : Link
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="start">The glyph of the start alias.</param>
		/// <param name="end">The glyph of the end alias.</param>
		/// <param name="representedEdge">The relation to represent.</param>
		internal TypedListRelationshipLink(GraphicObject start, GraphicObject end, TypedListRelationshipEdge representedEdge) : base(start, end)
		{
			ArgumentVerifier.CantBeNull(representedEdge, "representedEdge");
			this.RepresentedEdge = representedEdge;
			this.CanCopy = false;
			this.CanEditText = false;
			this.CanReparent = false;
			this.EndArrow = null;
			this.Stroke = new Stroke(System.Drawing.Color.FromArgb(64, 64, 64), 1.5f);
			this.Text = representedEdge.HintForJoins.ToString();
		}


		/// <summary>
		/// Gets the relation the link represents.
		/// </summary>
		internal TypedListRelationshipEdge RepresentedEdge { get; private set; }
	}
}
