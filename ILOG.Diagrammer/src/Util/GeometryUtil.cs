using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Graphic;

namespace ILOG.Diagrammer.Util
{
	/// <summary>
	/// Geometry helpers shared by the graphic objects: angles (in degrees, clockwise on screen
	/// as in GDI+), distances, bounds and hit tests of paths, text placement.
	/// </summary>
	internal static class GeometryUtil
	{
		private const float Epsilon = 1e-4f;

		[ThreadStatic]
		private static Graphics _defaultGraphics;

		/// <summary>
		/// Brings an angle into [0, 360).
		/// </summary>
		internal static float AdjustAngle(float angle)
		{
			angle = angle % 360f;
			if (angle < 0f)
				angle += 360f;
			return angle;
		}

		internal static bool IsNear0(float value)
		{
			return Math.Abs(value) < Epsilon;
		}

		/// <summary>
		/// Returns 0 for a value closer to 0 than <paramref name="epsilon"/>, the value otherwise.
		/// </summary>
		internal static float RemoveEpsilon(float value, float epsilon)
		{
			return Math.Abs(value) < epsilon ? 0f : value;
		}

		internal static float GetDistance(Point2D p1, Point2D p2)
		{
			float dx = p2.X - p1.X;
			float dy = p2.Y - p1.Y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		internal static Point2D GetCenter(Rectangle2D rect)
		{
			return rect.Center;
		}

		/// <summary>
		/// The angle of the vector from <paramref name="p1"/> to <paramref name="p2"/>, in
		/// degrees, in (-180, 180].
		/// </summary>
		internal static float GetAngleFromVector(Point2D p1, Point2D p2)
		{
			return (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) * 180.0 / Math.PI);
		}

		/// <summary>
		/// The angle, in [0, 360), that turns the vector p1-p2 onto the vector p3-p4.
		/// </summary>
		internal static float GetAngleBetweenVectors(Point2D p1, Point2D p2, Point2D p3, Point2D p4)
		{
			return AdjustAngle(GetAngleFromVector(p3, p4) - GetAngleFromVector(p1, p2));
		}

		/// <summary>
		/// The intersection of the line through p1 and p2 with the line through p3 and p4, or
		/// <see cref="Point2D.Invalid"/> when they are parallel.
		/// </summary>
		internal static Point2D GetLineIntersection(Point2D p1, Point2D p2, Point2D p3, Point2D p4)
		{
			double d1x = p2.X - p1.X;
			double d1y = p2.Y - p1.Y;
			double d2x = p4.X - p3.X;
			double d2y = p4.Y - p3.Y;
			double den = d1x * d2y - d1y * d2x;
			if (Math.Abs(den) < 1e-9)
				return Point2D.Invalid;
			double t = ((p3.X - p1.X) * d2y - (p3.Y - p1.Y) * d2x) / den;
			return new Point2D((float)(p1.X + t * d1x), (float)(p1.Y + t * d1y));
		}

		/// <summary>
		/// The point at <paramref name="ratio"/> of the way from <paramref name="p1"/> to
		/// <paramref name="p2"/>.
		/// </summary>
		internal static Point2D GetPointOnSegment(Point2D p1, Point2D p2, float ratio)
		{
			return new Point2D(p1.X + (p2.X - p1.X) * ratio, p1.Y + (p2.Y - p1.Y) * ratio);
		}

		/// <summary>
		/// The point of the ellipse inscribed in <paramref name="rect"/> at
		/// <paramref name="angle"/> degrees.
		/// </summary>
		internal static Point2D GetPointOnArc(Rectangle2D rect, float angle)
		{
			double a = angle * Math.PI / 180.0;
			Point2D c = rect.Center;
			return new Point2D((float)(c.X + rect.Width / 2.0 * Math.Cos(a)), (float)(c.Y + rect.Height / 2.0 * Math.Sin(a)));
		}

		internal static bool PointInEllipse(Point2D point, Rectangle2D rect)
		{
			if (rect.Width <= 0f || rect.Height <= 0f)
				return false;
			Point2D c = rect.Center;
			double dx = (point.X - c.X) / (rect.Width / 2.0);
			double dy = (point.Y - c.Y) / (rect.Height / 2.0);
			return dx * dx + dy * dy <= 1.0;
		}

		internal static Point2D[] GetPointsFromRectangle(Rectangle2D rect)
		{
			return new Point2D[] { rect.TopLeft, rect.TopRight, rect.BottomRight, rect.BottomLeft };
		}

		internal static Rectangle2D GetRectangleFromPoints(IList<Point2D> points)
		{
			if (points == null || points.Count == 0)
				return Rectangle2D.Empty;
			float left = points[0].X, top = points[0].Y, right = left, bottom = top;
			for (int i = 1; i < points.Count; i++)
			{
				left = Math.Min(left, points[i].X);
				top = Math.Min(top, points[i].Y);
				right = Math.Max(right, points[i].X);
				bottom = Math.Max(bottom, points[i].Y);
			}
			return Rectangle2D.FromLTRB(left, top, right, bottom);
		}

		internal static PointF[] ConvertToPointF(Point2D[] points, Transform t)
		{
			PointF[] result = new PointF[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				Point2D p = t != null ? t.TransformPoint(points[i]) : points[i];
				result[i] = new PointF(p.X, p.Y);
			}
			return result;
		}

		internal static Point2D[] ConvertToPoint2D(PointF[] points, Transform t)
		{
			Point2D[] result = new Point2D[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				Point2D p = new Point2D(points[i].X, points[i].Y);
				result[i] = t != null ? t.TransformPoint(p) : p;
			}
			return result;
		}

		/// <summary>
		/// The point of <paramref name="rect"/> that <paramref name="alignment"/> names.
		/// </summary>
		internal static Point2D GetPointFromAlignment(Rectangle2D rect, ContentAlignment alignment)
		{
			float x;
			float y;
			switch (alignment)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					x = rect.Left;
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					x = rect.Right;
					break;
				default:
					x = rect.X + rect.Width / 2f;
					break;
			}
			switch (alignment)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					y = rect.Top;
					break;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					y = rect.Bottom;
					break;
				default:
					y = rect.Y + rect.Height / 2f;
					break;
			}
			return new Point2D(x, y);
		}

		/// <summary>
		/// True when the transform maps the axes onto the axes (a rotation by a multiple of 90
		/// degrees, with any scaling).
		/// </summary>
		internal static bool IsRotationMultipleOf90(Transform t)
		{
			return (IsNear0(t.M12) && IsNear0(t.M21)) || (IsNear0(t.M11) && IsNear0(t.M22));
		}

		/// <summary>
		/// True when the transform does not rotate (nor skew).
		/// </summary>
		internal static bool IsNotARotation(Transform t)
		{
			return IsNear0(t.M12) && IsNear0(t.M21);
		}

		/// <summary>
		/// The mean scale factor of the transform (the square root of its area scale).
		/// </summary>
		internal static float GetZoomFactor(Transform t)
		{
			return (float)Math.Sqrt(Math.Abs((double)t.M11 * t.M22 - (double)t.M12 * t.M21));
		}

		/// <summary>
		/// Like new Transform(from, to), but a null size on either side never gives a scale of
		/// zero, so that the result can be inverted.
		/// </summary>
		internal static Transform ComputeNonNullTransform(Rectangle2D from, Rectangle2D to)
		{
			return ComputeNonNullTransform(from, to, AspectRatioAlignment.None, false);
		}

		internal static Transform ComputeNonNullTransform(Rectangle2D from, Rectangle2D to, AspectRatioAlignment alignment, bool slice)
		{
			if (from.Width == 0f || to.Width <= 0f)
			{
				to.X = to.X + to.Width / 2f - from.Width / 2f;
				to.Width = from.Width;
			}
			if (from.Height == 0f || to.Height <= 0f)
			{
				to.Y = to.Y + to.Height / 2f - from.Height / 2f;
				to.Height = from.Height;
			}
			return new Transform(from, to, alignment, slice);
		}

		/// <summary>
		/// The width of the pen once the matrix is applied.
		/// </summary>
		internal static float GetWidth(Pen pen, Matrix m)
		{
			if (m == null || m.IsIdentity)
				return pen.Width;
			float[] e = m.Elements;
			return pen.Width * (float)Math.Sqrt(Math.Abs((double)e[0] * e[3] - (double)e[1] * e[2]));
		}

		internal static Rectangle2D GetBounds(GraphicsPath path)
		{
			return GetBounds(path, null, null);
		}

		internal static Rectangle2D GetBounds(GraphicsPath path, Pen pen)
		{
			return GetBounds(path, pen, null);
		}

		/// <summary>
		/// The bounds of the path once transformed by <paramref name="m"/> and stroked with
		/// <paramref name="pen"/> (either may be null).
		/// </summary>
		internal static Rectangle2D GetBounds(GraphicsPath path, Pen pen, Matrix m)
		{
			if (path == null || path.PointCount == 0)
				return Rectangle2D.Empty;
			RectangleF r;
			using (GraphicsPath p = (GraphicsPath)path.Clone())
			{
				if (m != null)
					p.Transform(m);
				r = p.GetBounds();
			}
			if (pen != null)
			{
				float w = pen.Width / 2f;
				if (pen.LineJoin == LineJoin.Miter || pen.LineJoin == LineJoin.MiterClipped)
					w *= Math.Max(1f, Math.Min(pen.MiterLimit, 2f));
				r.Inflate(w, w);
			}
			return (Rectangle2D)r;
		}

		internal static Rectangle2D GetRegionBounds(Region region)
		{
			return GetRegionBounds(region, GetDefaultGraphics());
		}

		internal static Rectangle2D GetRegionBounds(Region region, Graphics g)
		{
			return (Rectangle2D)region.GetBounds(g);
		}

		internal static bool IsRegionEmpty(Region region, Graphics g)
		{
			return region.IsEmpty(g);
		}

		/// <summary>
		/// True when <paramref name="point"/> (in the path's space) lies on the path stroked with
		/// <paramref name="pen"/> widened by <paramref name="inflate"/> on each side; the test runs
		/// in the space of <paramref name="m"/> (device space).
		/// </summary>
		internal static bool HitTest(Point2D point, GraphicsPath path, Pen pen, Matrix m, RectangleF clip, float inflate)
		{
			if (path == null || path.PointCount == 0)
				return false;
			using (GraphicsPath p = (GraphicsPath)path.Clone())
			using (Pen hitPen = (Pen)pen.Clone())
			{
				PointF dp = TransformToDevice(point, m, p);
				hitPen.Width = Math.Max(1f, hitPen.Width + 2f * inflate);
				hitPen.DashStyle = DashStyle.Solid;
				return p.IsOutlineVisible(dp, hitPen);
			}
		}

		/// <summary>
		/// True when <paramref name="point"/> lies inside the filled path, inflated by
		/// <paramref name="inflate"/> device units.
		/// </summary>
		internal static bool HitTest(Point2D point, GraphicsPath path, Matrix m, RectangleF clip, float inflate)
		{
			return HitTestPolygon(point, path, null, m, clip, inflate);
		}

		/// <summary>
		/// True when <paramref name="point"/> lies inside the filled path, or on its outline
		/// stroked with <paramref name="pen"/> (when given) widened by <paramref name="inflate"/>.
		/// </summary>
		internal static bool HitTestPolygon(Point2D point, GraphicsPath path, Pen pen, Matrix m, RectangleF clip, float inflate)
		{
			if (path == null || path.PointCount == 0)
				return false;
			using (GraphicsPath p = (GraphicsPath)path.Clone())
			{
				PointF dp = TransformToDevice(point, m, p);
				if (p.IsVisible(dp))
					return true;
				float width = (pen != null ? pen.Width : 0f) + 2f * inflate;
				if (width <= 0f)
					return false;
				using (Pen hitPen = new Pen(Color.Black, width))
				{
					return p.IsOutlineVisible(dp, hitPen);
				}
			}
		}

		private static PointF TransformToDevice(Point2D point, Matrix m, GraphicsPath path)
		{
			PointF[] pts = new PointF[] { new PointF(point.X, point.Y) };
			if (m != null && !m.IsIdentity)
			{
				path.Transform(m);
				m.TransformPoints(pts);
			}
			return pts[0];
		}

		/// <summary>
		/// The outline of a path as drawn: the stroked path, and the inside when it is filled,
		/// transformed by <paramref name="t"/>.
		/// </summary>
		internal static GraphicsPath GetOutlinePath(GraphicsPath path, Stroke stroke, bool filled, Transform t)
		{
			GraphicsPath result = new GraphicsPath();
			if (path == null || path.PointCount == 0)
				return result;
			using (GraphicsPath p = (GraphicsPath)path.Clone())
			{
				t.TransformGraphicsPath(p);
				if (filled || stroke == null)
				{
					result.AddPath(p, false);
				}
				if (stroke != null)
				{
					using (Pen pen = stroke.GetPenForBounds(t))
					{
						if (pen.Width > 0f)
						{
							try
							{
								p.Widen(pen);
								result.AddPath(p, false);
							}
							catch (OutOfMemoryException)
							{
								// GDI+ reports a path it cannot widen this way; the outline stays
								// the unstroked path.
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The outline of a set of graphic objects, each taken in the space of
		/// <paramref name="t"/> through its own transform.
		/// </summary>
		internal static GraphicsPath GetOutlinePath(IEnumerable objects, Transform t)
		{
			GraphicsPath result = new GraphicsPath();
			foreach (GraphicObject obj in objects)
			{
				if (!obj.IsVisible)
					continue;
				Transform ot = obj.Transform * t;
				IQueryOutlinePath q = obj as IQueryOutlinePath;
				if (q != null)
				{
					using (GraphicsPath p = q.GetOutlinePath(ot))
					{
						if (p != null && p.PointCount != 0)
							result.AddPath(p, false);
					}
				}
				else
				{
					Rectangle2D r = obj.GetBounds(ot);
					if (!r.IsInvalid)
						result.AddRectangle((RectangleF)r);
				}
			}
			return result;
		}

		/// <summary>
		/// Adds to <paramref name="outline"/> the path stroked with <paramref name="pen"/>
		/// (widened when <paramref name="widen"/> is set) after the matrix is applied.
		/// </summary>
		internal static void AddStrokedPathToPath(GraphicsPath outline, GraphicsPath path, Pen pen, bool widen, bool connect, Matrix matrix)
		{
			if (path.PointCount == 0)
				return;
			if (widen && pen.Width > 0f)
			{
				path.Widen(pen, matrix);
			}
			else if (matrix != null)
			{
				path.Transform(matrix);
			}
			outline.AddPath(path, connect);
		}

		/// <summary>
		/// Places a text of size <paramref name="textSize"/> in <paramref name="rect"/> as the
		/// alignments say; a vertical text has its size turned by 90 degrees.
		/// </summary>
		internal static Rectangle2D GetTextBounds(Rectangle2D rect, Size2D textSize, HorizontalTextAlignment horizontal, VerticalTextAlignment vertical, bool verticalText, bool counterClockwise)
		{
			float w = textSize.Width;
			float h = textSize.Height;
			if (verticalText)
			{
				float tmp = w;
				w = h;
				h = tmp;
			}
			float x;
			switch (horizontal)
			{
				case HorizontalTextAlignment.Left:
					x = rect.X;
					break;
				case HorizontalTextAlignment.Right:
					x = rect.Right - w;
					break;
				default:
					x = rect.X + (rect.Width - w) / 2f;
					break;
			}
			float y;
			switch (vertical)
			{
				case VerticalTextAlignment.Top:
					y = rect.Y;
					break;
				case VerticalTextAlignment.Center:
					y = rect.Y + (rect.Height - h) / 2f;
					break;
				default:
					y = rect.Bottom - h;
					break;
			}
			return new Rectangle2D(x, y, w, h);
		}

		internal static StringAlignment GetStringAlignment(HorizontalTextAlignment alignment)
		{
			switch (alignment)
			{
				case HorizontalTextAlignment.Left:
					return StringAlignment.Near;
				case HorizontalTextAlignment.Right:
					return StringAlignment.Far;
				default:
					return StringAlignment.Center;
			}
		}

		internal static StringAlignment GetStringAlignment(VerticalTextAlignment alignment)
		{
			switch (alignment)
			{
				case VerticalTextAlignment.Top:
					return StringAlignment.Near;
				case VerticalTextAlignment.Center:
					return StringAlignment.Center;
				default:
					return StringAlignment.Far;
			}
		}

		internal static System.Windows.Forms.HorizontalAlignment GetHorizontalTextAlignment(HorizontalTextAlignment alignment)
		{
			switch (alignment)
			{
				case HorizontalTextAlignment.Left:
					return System.Windows.Forms.HorizontalAlignment.Left;
				case HorizontalTextAlignment.Right:
					return System.Windows.Forms.HorizontalAlignment.Right;
				default:
					return System.Windows.Forms.HorizontalAlignment.Center;
			}
		}

		/// <summary>
		/// A Graphics to measure with when no device is at hand (one per thread).
		/// </summary>
		internal static Graphics GetDefaultGraphics()
		{
			if (_defaultGraphics == null)
			{
				Bitmap bitmap = new Bitmap(1, 1);
				_defaultGraphics = Graphics.FromImage(bitmap);
			}
			return _defaultGraphics;
		}
	}
}
