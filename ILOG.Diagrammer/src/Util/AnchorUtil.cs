using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Graphic;

namespace ILOG.Diagrammer.Util
{
	/// <summary>
	/// Geometry shared by the anchors.
	/// </summary>
	internal static class AnchorUtil
	{
		/// <summary>
		/// The point where the line from <paramref name="originPoint"/> towards
		/// <paramref name="referencePoint"/> leaves the outline of <paramref name="owner"/>
		/// (whose geometry, transformed by <paramref name="t"/>, has the bounds
		/// <paramref name="bounds"/>). The crossing nearest the reference point on its side of the
		/// origin is taken; a line that crosses nothing gives the origin.
		/// </summary>
		internal static Point2D GetPointOnOutline(GraphicObject owner, Rectangle2D bounds, Transform t, Point2D referencePoint, Point2D originPoint)
		{
			PointF[] outline = null;
			IQueryOutlinePath query = owner as IQueryOutlinePath;
			if (query != null)
			{
				using (GraphicsPath path = query.GetOutlinePath(t))
				{
					if (path != null && path.PointCount > 0)
					{
						path.Flatten();
						outline = path.PathPoints;
					}
				}
			}
			if (outline == null)
			{
				outline = new PointF[] {
					new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top),
					new PointF(bounds.Right, bounds.Bottom), new PointF(bounds.Left, bounds.Bottom) };
			}
			float dx = referencePoint.X - originPoint.X;
			float dy = referencePoint.Y - originPoint.Y;
			if (GeometryUtil.IsNear0(dx) && GeometryUtil.IsNear0(dy))
				return originPoint;
			// The best crossing at or before the reference point (largest parameter up to 1),
			// else the first one beyond it.
			float before = float.NaN;
			float after = float.NaN;
			for (int i = 0; i < outline.Length; i++)
			{
				PointF a = outline[i];
				PointF b = outline[(i + 1) % outline.Length];
				float ex = b.X - a.X;
				float ey = b.Y - a.Y;
				float denominator = dx * ey - dy * ex;
				if (denominator == 0)
					continue;
				float ax = a.X - originPoint.X;
				float ay = a.Y - originPoint.Y;
				float s = (ax * ey - ay * ex) / denominator;
				float u = (ax * dy - ay * dx) / denominator;
				if (s < 0 || u < 0 || u > 1)
					continue;
				if (s <= 1)
				{
					if (float.IsNaN(before) || s > before)
						before = s;
				}
				else if (float.IsNaN(after) || s < after)
					after = s;
			}
			float k = !float.IsNaN(before) ? before : after;
			if (float.IsNaN(k))
				return originPoint;
			return new Point2D(originPoint.X + dx * k, originPoint.Y + dy * k);
		}
	}
}
