using System;
using System.Drawing;

namespace ILOG.Diagrammer.Windows.Forms
{
	/// <summary>
	/// The transform computations of the views: zoom limits, scroll limits, zooming at a point,
	/// fitting the content and bringing things into view.
	/// </summary>
	internal static class ViewUtil
	{
		/// <summary>
		/// Keeps the zoom of <paramref name="t"/> within [minZoom, maxZoom] (a limit of 0 is no
		/// limit), scaling around the centre of the view. The flags tell which axis is at a limit;
		/// <paramref name="transformerAtLimit"/> receives the clamped transform.
		/// </summary>
		internal static Transform CheckMinMaxZoom(Transform t, float minZoom, float maxZoom, Rectangle viewRect, ref bool atXLimit, ref bool atYLimit, ref Transform transformerAtLimit)
		{
			float sx = t.ScaleX;
			float sy = t.ScaleY;
			float fx = GetFactor(sx, minZoom, maxZoom);
			float fy = GetFactor(sy, minZoom, maxZoom);
			atXLimit = fx != 1f;
			atYLimit = fy != 1f;
			if (!atXLimit && !atYLimit)
			{
				transformerAtLimit = null;
				return t;
			}
			Point2D center = new Point2D(viewRect.Width / 2f, viewRect.Height / 2f);
			t = t * new Transform(fx, fy, center);
			transformerAtLimit = t;
			return t;
		}

		private static float GetFactor(float scale, float minZoom, float maxZoom)
		{
			if (scale <= 0f)
				return 1f;
			if (minZoom > 0f && scale < minZoom)
				return minZoom / scale;
			if (maxZoom > 0f && scale > maxZoom)
				return maxZoom / scale;
			return 1f;
		}

		/// <summary>
		/// Keeps the content visible: content smaller than the view stays inside it, content
		/// larger than the view keeps covering it.
		/// </summary>
		internal static Transform CheckInfiniteScroll(Rectangle2D viewRect, Rectangle2D contentBounds, Transform t)
		{
			if (contentBounds.IsInvalid || contentBounds.IsEmpty || viewRect.IsEmpty)
				return t;
			Rectangle2D cb = t.TransformRectangle(contentBounds);
			float dx = GetShift(cb.Left, cb.Right, viewRect.Left, viewRect.Right);
			float dy = GetShift(cb.Top, cb.Bottom, viewRect.Top, viewRect.Bottom);
			return t.Translate(dx, dy);
		}

		private static float GetShift(float cmin, float cmax, float vmin, float vmax)
		{
			if (cmax - cmin <= vmax - vmin)
			{
				if (cmin < vmin)
					return vmin - cmin;
				if (cmax > vmax)
					return vmax - cmax;
			}
			else
			{
				if (cmin > vmin)
					return vmin - cmin;
				if (cmax < vmax)
					return vmax - cmax;
			}
			return 0f;
		}

		/// <summary>
		/// Zooms the view by (sx, sy) around <paramref name="point"/> (view coordinates); with
		/// <paramref name="recenter"/> the point is then brought to the centre of the view.
		/// </summary>
		internal static void Zoom(Point point, float sx, float sy, bool recenter, DiagramView view, Rectangle2D contentBounds)
		{
			Point2D p = new Point2D(point.X, point.Y);
			Transform t = view.Transform * new Transform(sx, sy, p);
			if (recenter)
			{
				Size2D size = ((IDiagramView)view).ViewSize;
				t = t.Translate(size.Width / 2f - p.X, size.Height / 2f - p.Y);
			}
			if (!t.IsInvertible)
				throw new ArgumentException("The zoom gives a transform that cannot be inverted.");
			view.Transform = t;
		}

		/// <summary>
		/// The transform that shows the whole content in <paramref name="rect"/> less the
		/// margins, or <see cref="Transform.Identity"/> when there is nothing to show.
		/// </summary>
		internal static Transform ShowAllInRectangle(Rectangle rect, bool keepAspectRatio, Margins contentMargins, Rectangle2D contentBounds)
		{
			if (contentBounds.IsInvalid || contentBounds.IsEmpty)
				return Transform.Identity;
			Rectangle2D target = contentMargins.Deflate((Rectangle2D)rect);
			if (target.IsEmpty)
				return Transform.Identity;
			Transform t = new Transform(contentBounds, target, keepAspectRatio);
			if (!t.IsInvertible)
				throw new ArgumentException("The zoom gives a transform that cannot be inverted.");
			return t;
		}

		/// <summary>
		/// The translation that brings <paramref name="bounds"/> into <paramref name="viewRect"/>
		/// (its top-left corner first when it does not fit).
		/// </summary>
		internal static Point2D ComputeEnsureVisibleDelta(Rectangle2D bounds, Rectangle2D viewRect)
		{
			if (bounds.IsInvalid)
				return Point2D.Empty;
			return new Point2D(GetDelta(bounds.Left, bounds.Right, viewRect.Left, viewRect.Right),
				GetDelta(bounds.Top, bounds.Bottom, viewRect.Top, viewRect.Bottom));
		}

		internal static Point2D ComputeEnsureVisibleDelta(Point2D point, Rectangle2D viewRect)
		{
			return ComputeEnsureVisibleDelta(new Rectangle2D(point, Size2D.Empty), viewRect);
		}

		private static float GetDelta(float min, float max, float vmin, float vmax)
		{
			if (min < vmin)
				return vmin - min;
			if (max > vmax)
				return Math.Max(vmax - max, vmin - min);
			return 0f;
		}
	}
}
