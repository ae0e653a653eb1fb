using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ILOG.Diagrammer.Windows.Forms
{
	/// <summary>
	/// An interactor with which the user drags a rectangle over the view: the rectangle follows
	/// the mouse from the point where the button went down, and <see cref="DoIt"/> acts on it
	/// when the button is released.
	/// </summary>
	public abstract class DragRectangleInteractor : ViewInteractor
	{
		private Point _startPoint;
		private Rectangle _dragRectangle = Rectangle.Empty;
		private Color _ghostColor = Color.Black;

		protected DragRectangleInteractor()
			: this(MouseButtons.Left)
		{
		}

		protected DragRectangleInteractor(MouseButtons button)
			: base(button)
		{
		}

		/// <summary>
		/// The rectangle dragged so far, in the coordinates of the view.
		/// </summary>
		protected Rectangle DragRectangle
		{
			get { return _dragRectangle; }
		}

		/// <summary>
		/// Whether the view scrolls when the mouse is dragged beyond its edges.
		/// </summary>
		protected virtual bool CanScroll
		{
			get { return View != null && View.SelectionStyle.AutoScroll; }
		}

		protected internal override void OnMouseDown(MouseEventArgs e)
		{
			if ((e.Button & _button) == 0 || InOperation)
				return;
			_startPoint = e.Location;
			_dragRectangle = new Rectangle(e.Location, Size.Empty);
			StartInteraction();
		}

		protected internal override void OnMouseMove(MouseEventArgs e)
		{
			if (!InOperation)
				return;
			InvalidateView(GetInvalidateRect());
			_dragRectangle = Rectangle.FromLTRB(
				Math.Min(_startPoint.X, e.X), Math.Min(_startPoint.Y, e.Y),
				Math.Max(_startPoint.X, e.X), Math.Max(_startPoint.Y, e.Y));
			InvalidateView(GetInvalidateRect());
			if (CanScroll)
				View.StartAutoScroll(e.Location, this);
		}

		protected internal override void OnMouseUp(MouseEventArgs e)
		{
			if (!InOperation)
				return;
			InvalidateView(GetInvalidateRect());
			try
			{
				DoIt();
			}
			catch (Exception)
			{
				StopInteraction(false);
				throw;
			}
			StopInteraction(true);
		}

		protected internal override void OnKeyDown(KeyEventArgs e)
		{
			if (InOperation && e.KeyCode == Keys.Escape)
			{
				InvalidateView(GetInvalidateRect());
				StopInteraction(false);
			}
		}

		protected override void StopInteraction(bool validate)
		{
			if (View != null)
				View.StopAutoScroll(validate);
			_dragRectangle = Rectangle.Empty;
			base.StopInteraction(validate);
		}

		/// <summary>
		/// The area of the view the ghost of the interactor covers.
		/// </summary>
		protected virtual Rectangle GetInvalidateRect()
		{
			return _dragRectangle;
		}

		/// <summary>
		/// Acts on <see cref="DragRectangle"/> when the mouse button is released.
		/// </summary>
		protected abstract void DoIt();

		/// <summary>
		/// Draws the dragged rectangle as a dotted outline.
		/// </summary>
		protected internal override void DrawGhost(DrawingContext context)
		{
			if (!InOperation || _dragRectangle.IsEmpty)
				return;
			Graphics graphics = context.Graphics;
			SmoothingMode oldMode = graphics.SmoothingMode;
			using (Pen pen = new Pen(_ghostColor, 0f))
			{
				try
				{
					graphics.SmoothingMode = SmoothingMode.None;
					pen.DashStyle = DashStyle.Dot;
					graphics.DrawRectangle(pen, _dragRectangle.X, _dragRectangle.Y,
						_dragRectangle.Width, _dragRectangle.Height);
				}
				finally
				{
					graphics.SmoothingMode = oldMode;
				}
			}
		}
	}
}
