/*
 * Static helpers for System.Drawing matrices: they test whether a matrix only translates or only
 * scales and translates, apply just its linear part to a vector, and compute axis-aligned bounding
 * boxes of a region or a transformed rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ILOG.Diagrammer 
{
	internal sealed class MatrixUtil
	{
		internal static readonly Matrix IdentityMatrix = new Matrix();

		/// <summary>
		/// Scratch buffer for TransformRect, reused on every call; each use holds a lock on it so
		/// concurrent callers do not overwrite each other's corners.
		/// </summary>
		private static readonly PointF[] _tmpPoints = new PointF[4];

		private MatrixUtil() {}

		public static bool IsTranslation(Matrix transform)
		{
			if  (transform.IsIdentity)
				return true;
			// Elements is ordered m11, m12, m21, m22, dx, dy; a pure translation has an identity
			// 2x2 part.
			float[] elements = transform.Elements;
			return elements[0] == 1 && elements[1] == 0 && elements[2] == 0 && elements[3] == 1;
		}

		public static bool IsScaleTranslate(Matrix transform)
		{
			if  (transform.IsIdentity)
				return true;
			float[] elements = transform.Elements;
			return elements[1] == 0 && elements[2] == 0;
		}

		/// <summary>
		/// The offsets in elements 4 and 5 are ignored, so this maps a direction or size, not a
		/// point: with scale 2 and offset 10, (1, 1) becomes (2, 2).
		/// </summary>
		public static Point2D ApplyMatrixToVector(Matrix m, Point2D p) {
			float[] elements = m.Elements;
			double x = elements[0] * p.X + elements[2] * p.Y;
			double y = elements[1] * p.X + elements[3] * p.Y;
			return new Point2D((float) x, (float) y);
		}

		public static Rectangle2D GetRegionBounds(Region region, Matrix transform)
		{
			// The region comes back as scan rectangles already in transformed coordinates; their
			// union is the bounds, and no scans give an empty rectangle.
			RectangleF[] scans = region.GetRegionScans(transform);
			if  (scans.Length == 0)
				return Rectangle2D.Empty;
			Rectangle2D rect = (Rectangle2D)scans[0];
			for (int i = 1; i < scans.Length; i++) 
			{
				rect = Rectangle2D.Union (rect, (Rectangle2D)scans[i]);
			}
			return rect;
		}

		public static Rectangle2D TransformRect(Rectangle2D rect, Matrix transform)
		{
			if (transform.IsIdentity)
				return rect;
			// All four corners are transformed because a rotation or shear can move any of them to
			// an extreme; the min and max over them give an axis-aligned box that may be larger
			// than the turned shape.
			lock (_tmpPoints)
			{
				_tmpPoints[0].X = rect.Left;
				_tmpPoints[0].Y = rect.Top;
				_tmpPoints[1].X = rect.Left;
				_tmpPoints[1].Y = rect.Bottom;
				_tmpPoints[2].X = rect.Right;
				_tmpPoints[2].Y = rect.Top;
				_tmpPoints[3].X = rect.Right;
				_tmpPoints[3].Y = rect.Bottom;
				transform.TransformPoints (_tmpPoints);
				float xmin = Math.Min (_tmpPoints[0].X, Math.Min(_tmpPoints[1].X, Math.Min (_tmpPoints[2].X, _tmpPoints[3].X)));
				float ymin = Math.Min (_tmpPoints[0].Y, Math.Min(_tmpPoints[1].Y, Math.Min (_tmpPoints[2].Y, _tmpPoints[3].Y)));
				float xmax = Math.Max (_tmpPoints[0].X, Math.Max(_tmpPoints[1].X, Math.Max (_tmpPoints[2].X, _tmpPoints[3].X)));
				float ymax = Math.Max (_tmpPoints[0].Y, Math.Max(_tmpPoints[1].Y, Math.Max (_tmpPoints[2].Y, _tmpPoints[3].Y)));
				rect.X = xmin;
				rect.Y = ymin;
				rect.Width = xmax - xmin;
				rect.Height = ymax - ymin;
				return rect;
			}
		}
	}
}
