using System.Windows.Forms;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Windows.Forms;
using SD.GalbeRa.Gui.Controls.Diagramming;

namespace SD.GalbeRa.Gui.Classes.Diagramming
{
	internal class EntityModelViewerInteractor : SelectInteractor
	{
		internal EntityModelViewerInteractor()
		{
			// Set the default cursor.
			HoverCursor = Cursors.Default;
		}

		/// <summary>
		/// Only left double-clicks act; an entity glyph wins over a relationship link, and
		/// otherwise the base handling runs.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Left)
			{
				return;
			}

			GraphicObject doubleClickedObject = View.HitTest(e.Location);
			EntityGlyph entityGlyph = FindObjectOfTypeForClickedObject<EntityGlyph>(doubleClickedObject);
			if(entityGlyph == null)	// Not an EntityGlyph left, relationship?
			{
				RelationshipLink linkBeingClicked = FindObjectOfTypeForClickedObject<RelationshipLink>(doubleClickedObject);
				if(linkBeingClicked != null)
				{
					linkBeingClicked.DoDoubleClick();
				}
				else
				{
					// Neither, just do the base
					base.OnMouseDoubleClick(e);
				}
			}
			else
			{
				entityGlyph.DoDoubleClick();
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			// A left click on a collapse button only toggles it and skips selection; other buttons
			// on it do nothing.
			CollapseButton collapsedButton = FindObjectOfTypeForClickedObject<CollapseButton>(View.HitTest(e.Location));
			if(collapsedButton == null)
			{
				// Not a collapsed button, continue with default activities
				base.OnMouseClick(e);
			}
			else
			{
				if(e.Button == MouseButtons.Left)
				{
					collapsedButton.DoClick();
				}
			}
		}

		protected override void DoMoveObject(GraphicObject obj, Point2D point)
		{
			base.DoMoveObject(obj, point);
			EntityGlyph movedEntity = obj as EntityGlyph;
			if(movedEntity == null)
			{
				return;
			}
			// Marks glyphs the user dragged, so other code can tell them apart from automatically
			// placed ones.
			movedEntity.ManuallyMoved = true;
		}
		
		/// <summary>
		/// Hit tests can return a nested child graphic, so this climbs the Parent chain to the
		/// first ancestor of the type; null when none is found.
		/// </summary>
		private static TObject FindObjectOfTypeForClickedObject<TObject>(GraphicObject clickedObject) where TObject: GraphicObject
		{
			// Prevent some low level hit tests to uncover the object being clicked on, test if the object is of
			// the proper type. Otherwise go to next parent.
			// In this case this should bring us to the generic entity object being clicked on.
			if(clickedObject == null)
			{
				return null;
			}
			TObject toReturn = clickedObject as TObject;
			if(toReturn == null)
			{
				toReturn = FindObjectOfTypeForClickedObject<TObject>(clickedObject.Parent);
			}
			return toReturn;
		}


		/// <summary>
		/// Disables in-place text editing for diagram items.
		/// </summary>
		protected override bool CanEditText
		{
			get
			{
				return false;
			}
		}
	}
}
