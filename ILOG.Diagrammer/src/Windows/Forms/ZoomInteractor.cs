using System;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Diagrammer.Windows.Forms
{
	/// <summary>
	/// An interactor that zooms the view: a click zooms in around the clicked point by the
	/// view's <see cref="DiagramView.DefaultZoomFactor"/> (out when Shift is held), and a
	/// rectangle dragged over the view is zoomed to fill it, keeping the aspect ratio.
	/// </summary>
	public class ZoomInteractor : DragRectangleInteractor
	{
		/// <summary>
		/// A drag smaller than this many pixels on both axes counts as a click.
		/// </summary>
		private const int ClickTolerance = 3;

		private Cursor _cursor = Cursors.Cross;
		private Point _upPoint;
		private Keys _upModifiers;

		/// <summary>
		/// Creates a zoom interactor driven by the left mouse button.
		/// </summary>
		public ZoomInteractor()
		{
		}

		/// <summary>
		/// Creates a zoom interactor driven by the given mouse buttons.
		/// </summary>
		public ZoomInteractor(MouseButtons button)
			: base(button)
		{
		}

		/// <summary>
		/// The cursor shown while the interactor is attached to a view.
		/// </summary>
		public Cursor Cursor
		{
			get { return _cursor; }
			set
			{
				_cursor = value ?? Cursors.Cross;
				if (View != null)
					SetViewCursor(_cursor);
			}
		}

		/// <summary>
		/// Zooming doesn't scroll the view while dragging.
		/// </summary>
		protected override bool CanScroll
		{
			get { return false; }
		}

		/// <summary>
		/// Shows the zoom cursor on the new view and gives the old one its cursor back.
		/// </summary>
		protected override void OnViewChanged(ViewChangedEventArgs args)
		{
			if (args.OldView != null)
				args.OldView.RestoreCursor();
			if (args.NewView != null)
				SetViewCursor(_cursor);
			base.OnViewChanged(args);
		}

		/// <summary>
		/// Remembers where the button was released and the modifier keys, then zooms.
		/// </summary>
		protected internal override void OnMouseUp(MouseEventArgs e)
		{
			_upPoint = e.Location;
			_upModifiers = Control.ModifierKeys;
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Zooms in or out around the clicked point, or zooms the dragged rectangle to fill the view.
		/// </summary>
		protected override void DoIt()
		{
			DiagramView view = View;
			if (view == null)
				return;
			Rectangle r = DragRectangle;
			if (r.Width <= ClickTolerance && r.Height <= ClickTolerance)
			{
				if ((_upModifiers & Keys.Shift) != 0)
					view.ZoomOut(_upPoint);
				else
					view.ZoomIn(_upPoint);
				return;
			}
			ZoomToRectangle(view, r);
		}

		/// <summary>
		/// Scales and shifts the view's transform so the given rectangle (in view control
		/// coordinates) fills the view, centred, with its aspect ratio kept.
		/// </summary>
		public static void ZoomToRectangle(DiagramView view, Rectangle rectangle)
		{
			if (view == null)
				throw new ArgumentNullException("view");
			if (rectangle.Width <= 0 || rectangle.Height <= 0)
				return;
			Rectangle vr = view.ViewRectangle;
			Rectangle2D from = new Rectangle2D(rectangle.X - vr.X, rectangle.Y - vr.Y, rectangle.Width, rectangle.Height);
			Rectangle2D to = new Rectangle2D(0f, 0f, vr.Width, vr.Height);
			Transform t = view.Transform * new Transform(from, to, true);
			if (!t.IsInvertible)
				throw new ArgumentException("The zoom gives a transform that cannot be inverted.");
			view.Transform = t;
		}
	}
}
