using System;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Diagrammer.Windows.Forms
{
	/// <summary>
	/// What the two scroll bars of a <see cref="DiagramView"/> share: the range of a bar covers
	/// the content bounds (grown by the margins) and the visible area, in pixels of the view;
	/// its value is the position of the visible area, and scrolling translates the view.
	/// </summary>
	internal sealed class DiagramScrollBarController
	{
		private DiagramView _view;
		private ScrollBar _bar;
		private bool _horizontal;
		private bool _updating;
		internal Margins Margins = new Margins(10);
		internal bool InfiniteScroll;
		internal bool InstantScroll = true;

		internal DiagramScrollBarController(DiagramView view, ScrollBar bar, bool horizontal)
		{
			_view = view;
			_bar = bar;
			_horizontal = horizontal;
			_view.TransformChanged += ViewChanged;
			_view.ContentBoundsChanged += ViewChanged;
			((IDiagramView)_view).ViewSizeChanged += ViewChanged;
			_bar.Scroll += BarScroll;
			_bar.SizeChanged += ViewChanged;
		}

		internal void Detach()
		{
			_view.TransformChanged -= ViewChanged;
			_view.ContentBoundsChanged -= ViewChanged;
			((IDiagramView)_view).ViewSizeChanged -= ViewChanged;
			_bar.Scroll -= BarScroll;
			_bar.SizeChanged -= ViewChanged;
		}

		private void ViewChanged(object sender, EventArgs e)
		{
			UpdateRange();
		}

		/// <summary>
		/// The position of the visible area along the bar: minus the translation of the view.
		/// </summary>
		private float Position
		{
			get { return _horizontal ? -_view.Transform.DX : -_view.Transform.DY; }
		}

		internal void UpdateRange()
		{
			if (_updating)
				return;
			Rectangle viewRectangle = _view.ViewRectangle;
			float visible = _horizontal ? viewRectangle.Width : viewRectangle.Height;
			float position = Position;
			float start = position;
			float end = position + visible;
			Rectangle2D content = _view.ContentBounds;
			if (!content.IsInvalid && !content.IsEmpty)
			{
				// The content in view pixels, without the translation of the view.
				Transform t = _view.Transform;
				Rectangle2D bounds = new Transform(t.M11, t.M12, t.M21, t.M22, 0, 0).TransformRectangle(content);
				bounds = Margins.Inflate(bounds);
				start = Math.Min(start, _horizontal ? bounds.Left : bounds.Top);
				end = Math.Max(end, _horizontal ? bounds.Right : bounds.Bottom);
			}
			if (InfiniteScroll)
			{
				start -= visible;
				end += visible;
			}
			_updating = true;
			try
			{
				int largeChange = Math.Max(1, (int)visible);
				int minimum = (int)Math.Floor(start);
				int maximum = Math.Max(minimum, (int)Math.Ceiling(end) - 1);
				_bar.Minimum = Math.Min(minimum, _bar.Minimum);
				_bar.Maximum = Math.Max(maximum, _bar.Maximum);
				_bar.Value = Math.Max(minimum, Math.Min(maximum, (int)Math.Round(position)));
				_bar.Minimum = minimum;
				_bar.Maximum = maximum;
				_bar.LargeChange = largeChange;
				_bar.SmallChange = Math.Max(1, largeChange / 10);
			}
			finally
			{
				_updating = false;
			}
		}

		private void BarScroll(object sender, ScrollEventArgs e)
		{
			if (_updating)
				return;
			if (!InstantScroll && e.Type == ScrollEventType.ThumbTrack)
				return;
			float delta = Position - e.NewValue;
			if (delta == 0)
				return;
			_updating = true;
			try
			{
				if (_horizontal)
					_view.Translate(delta, 0);
				else
					_view.Translate(0, delta);
			}
			finally
			{
				_updating = false;
			}
			UpdateRange();
		}
	}

	/// <summary>
	/// The horizontal scroll bar of a <see cref="DiagramView"/>.
	/// </summary>
	internal class DiagramHScrollBar : HScrollBar
	{
		private DiagramScrollBarController _controller;

		internal DiagramHScrollBar(DiagramView view)
		{
			_controller = new DiagramScrollBarController(view, this, true);
		}

		internal Margins Margins
		{
			get { return _controller.Margins; }
			set { _controller.Margins = value; _controller.UpdateRange(); }
		}

		internal bool InfiniteScroll
		{
			get { return _controller.InfiniteScroll; }
			set { _controller.InfiniteScroll = value; _controller.UpdateRange(); }
		}

		internal bool InstantScroll
		{
			get { return _controller.InstantScroll; }
			set { _controller.InstantScroll = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_controller.Detach();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// The vertical scroll bar of a <see cref="DiagramView"/>.
	/// </summary>
	internal class DiagramVScrollBar : VScrollBar
	{
		private DiagramScrollBarController _controller;

		internal DiagramVScrollBar(DiagramView view)
		{
			_controller = new DiagramScrollBarController(view, this, false);
		}

		internal Margins Margins
		{
			get { return _controller.Margins; }
			set { _controller.Margins = value; _controller.UpdateRange(); }
		}

		internal bool InfiniteScroll
		{
			get { return _controller.InfiniteScroll; }
			set { _controller.InfiniteScroll = value; _controller.UpdateRange(); }
		}

		internal bool InstantScroll
		{
			get { return _controller.InstantScroll; }
			set { _controller.InstantScroll = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_controller.Detach();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// The ruler along the top of a <see cref="DiagramView"/>.
	/// </summary>
	public class DiagramHRuler : DiagramRuler
	{
		protected override Orientation Orientation
		{
			get { return Orientation.Horizontal; }
		}
	}

	/// <summary>
	/// The ruler along the side of a <see cref="DiagramView"/>.
	/// </summary>
	public class DiagramVRuler : DiagramRuler
	{
		protected override Orientation Orientation
		{
			get { return Orientation.Vertical; }
		}
	}
}
