using System;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Classes.Diagramming
{
	/// <summary>
	/// Link which represents a relationship between two entities on a model view. Its text is the type of the relationship.
	/// </summary>
	internal class RelationshipLink : Link
	{
		#region Events
		/// <summary>
		/// Raised when the link was double clicked.
		/// </summary>
		public event EventHandler DoubleClicked;
		#endregion

		#region Class Member Declarations
		private readonly RelationshipEdge _representedRelationshipEdge;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="start">The glyph of the start entity of the relationship.</param>
		/// <param name="end">The glyph of the end entity of the relationship.</param>
		/// <param name="representedRelationshipEdge">The relationship to represent.</param>
		internal RelationshipLink(GraphicObject start, GraphicObject end, RelationshipEdge representedRelationshipEdge) : base(start, end)
		{
			ArgumentVerifier.CantBeNull(representedRelationshipEdge, "representedRelationshipEdge");
			_representedRelationshipEdge = representedRelationshipEdge;
			this.CanCopy = false;
			this.CanEditText = false;
			this.CanReparent = false;
			this.EndArrow = null;
			this.ShapeType = LinkShapeType.Orthogonal;
			this.Stroke = new Stroke(System.Drawing.Color.FromArgb(64, 64, 64), 1.5f);
			this.Text = ApplicationUtils.RelationshipType2String(_representedRelationshipEdge.RelationshipType);
		}


		/// <summary>
		/// Performs a double click on the link: raises DoubleClicked.
		/// </summary>
		internal void DoDoubleClick()
		{
			this.DoubleClicked.RaiseEvent(this);
		}


		/// <summary>
		/// Gets the relationship the link represents.
		/// </summary>
		internal RelationshipEdge RepresentedRelationshipEdge
		{
			get { return _representedRelationshipEdge; }
		}
	}
}
