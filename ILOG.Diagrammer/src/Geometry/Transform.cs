using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// An affine transformation of the plane, with the same layout as a GDI+ <see cref="Matrix"/>:
	/// a point (x, y) maps to (x * M11 + y * M21 + DX, x * M12 + y * M22 + DY).
	/// </summary>
	/// <remarks>
	/// A Transform never changes once made (the view only rounds the translation of one it has
	/// just made): the methods that modify it return a new one.
	/// <c>a * b</c> applies <c>a</c> first, then <c>b</c>.
	/// </remarks>
	[Serializable]
	[TypeConverter(typeof(TransformConverter))]
	public class Transform
	{
		private static readonly Transform _identity = new Transform();

		private readonly float _m11;
		private readonly float _m12;
		private readonly float _m21;
		private readonly float _m22;
		private float _dx;
		private float _dy;

		public Transform()
			: this(1f, 0f, 0f, 1f, 0f, 0f)
		{
		}

		public Transform(float m11, float m12, float m21, float m22, float dx, float dy)
		{
			_m11 = m11;
			_m12 = m12;
			_m21 = m21;
			_m22 = m22;
			_dx = dx;
			_dy = dy;
		}

		public Transform(Matrix matrix)
		{
			float[] e = matrix.Elements;
			_m11 = e[0];
			_m12 = e[1];
			_m21 = e[2];
			_m22 = e[3];
			_dx = e[4];
			_dy = e[5];
		}

		/// <summary>
		/// A translation by the given vector.
		/// </summary>
		public Transform(Point2D translation)
			: this(1f, 0f, 0f, 1f, translation.X, translation.Y)
		{
		}

		/// <summary>
		/// A rotation of <paramref name="angle"/> degrees (clockwise on screen) around
		/// <paramref name="center"/>.
		/// </summary>
		public Transform(float angle, Point2D center)
		{
			double a = angle * Math.PI / 180.0;
			float cos = (float)Math.Cos(a);
			float sin = (float)Math.Sin(a);
			if (angle % 90f == 0f)
			{
				cos = (float)Math.Round(cos);
				sin = (float)Math.Round(sin);
			}
			_m11 = cos;
			_m12 = sin;
			_m21 = -sin;
			_m22 = cos;
			_dx = center.X - center.X * cos + center.Y * sin;
			_dy = center.Y - center.X * sin - center.Y * cos;
		}

		/// <summary>
		/// A scaling by (<paramref name="scaleX"/>, <paramref name="scaleY"/>) that keeps
		/// <paramref name="center"/> in place.
		/// </summary>
		public Transform(float scaleX, float scaleY, Point2D center)
			: this(scaleX, 0f, 0f, scaleY, center.X - center.X * scaleX, center.Y - center.Y * scaleY)
		{
		}

		/// <summary>
		/// The scaling and translation that maps <paramref name="from"/> onto <paramref name="to"/>.
		/// </summary>
		public Transform(Rectangle2D from, Rectangle2D to)
			: this(from, to, AspectRatioAlignment.None, false)
		{
		}

		/// <summary>
		/// Maps <paramref name="from"/> onto <paramref name="to"/>; with
		/// <paramref name="keepAspectRatio"/> the scale is the same on both axes and the result is
		/// centred in <paramref name="to"/>.
		/// </summary>
		public Transform(Rectangle2D from, Rectangle2D to, bool keepAspectRatio)
			: this(from, to, keepAspectRatio ? AspectRatioAlignment.Center : AspectRatioAlignment.None, false)
		{
		}

		/// <summary>
		/// Maps <paramref name="from"/> onto <paramref name="to"/>. Unless
		/// <paramref name="alignment"/> is None (Stretch), the scale is the same on both axes: the
		/// smaller of the two, or the larger one when <paramref name="slice"/> is set, or their
		/// mean for Mask_Mean; the result is then placed in <paramref name="to"/> as the alignment
		/// says.
		/// </summary>
		public Transform(Rectangle2D from, Rectangle2D to, AspectRatioAlignment alignment, bool slice)
		{
			float sx = from.Width != 0f ? to.Width / from.Width : 1f;
			float sy = from.Height != 0f ? to.Height / from.Height : 1f;
			float ox = 0f;
			float oy = 0f;
			if (alignment != AspectRatioAlignment.None)
			{
				float s;
				if (alignment == AspectRatioAlignment.Mask_Mean)
				{
					s = (sx + sy) / 2f;
				}
				else if (from.Width == 0f)
				{
					s = sy;
				}
				else if (from.Height == 0f)
				{
					s = sx;
				}
				else
				{
					s = slice ? Math.Max(sx, sy) : Math.Min(sx, sy);
				}
				float rw = to.Width - from.Width * s;
				float rh = to.Height - from.Height * s;
				switch (alignment)
				{
					case AspectRatioAlignment.XMinYMin:
						break;
					case AspectRatioAlignment.XMidYMin:
						ox = rw / 2f;
						break;
					case AspectRatioAlignment.XMaxYMin:
						ox = rw;
						break;
					case AspectRatioAlignment.XMinYMid:
						oy = rh / 2f;
						break;
					case AspectRatioAlignment.XMaxYMid:
						ox = rw;
						oy = rh / 2f;
						break;
					case AspectRatioAlignment.XMinYMax:
						oy = rh;
						break;
					case AspectRatioAlignment.XMidYMax:
						ox = rw / 2f;
						oy = rh;
						break;
					case AspectRatioAlignment.XMaxYMax:
						ox = rw;
						oy = rh;
						break;
					default:
						ox = rw / 2f;
						oy = rh / 2f;
						break;
				}
				sx = sy = s;
			}
			_m11 = sx;
			_m12 = 0f;
			_m21 = 0f;
			_m22 = sy;
			_dx = to.X + ox - from.X * sx;
			_dy = to.Y + oy - from.Y * sy;
		}

		public static Transform Identity
		{
			get { return _identity; }
		}

		public float M11 { get { return _m11; } }
		public float M12 { get { return _m12; } }
		public float M21 { get { return _m21; } }
		public float M22 { get { return _m22; } }
		/// <summary>
		/// The translation along the x axis; set only on a transform just made (the view
		/// rounds its scrolling offsets on a new transform).
		/// </summary>
		public float DX { get { return _dx; } internal set { _dx = value; } }
		public float DY { get { return _dy; } internal set { _dy = value; } }

		/// <summary>
		/// The length of the image of the unit vector of the x axis.
		/// </summary>
		[Browsable(false)]
		public float ScaleX
		{
			get { return (float)Math.Sqrt(_m11 * _m11 + _m12 * _m12); }
		}

		/// <summary>
		/// The length of the image of the unit vector of the y axis.
		/// </summary>
		[Browsable(false)]
		public float ScaleY
		{
			get { return (float)Math.Sqrt(_m21 * _m21 + _m22 * _m22); }
		}

		[Browsable(false)]
		public bool IsIdentity
		{
			get { return _m11 == 1f && _m12 == 0f && _m21 == 0f && _m22 == 1f && _dx == 0f && _dy == 0f; }
		}

		/// <summary>
		/// True when the transform only scales and translates (no rotation and no skew).
		/// </summary>
		[Browsable(false)]
		public bool IsScale
		{
			get { return _m12 == 0f && _m21 == 0f; }
		}

		[Browsable(false)]
		public bool IsInvertible
		{
			get
			{
				double det = Determinant;
				return det != 0.0 && !double.IsNaN(det) && !double.IsInfinity(det);
			}
		}

		private double Determinant
		{
			get { return (double)_m11 * _m22 - (double)_m12 * _m21; }
		}

		public Transform Inverse()
		{
			double det = Determinant;
			if (det == 0.0 || double.IsNaN(det))
			{
				throw new InvalidOperationException("Transform is not invertible.");
			}
			if (IsIdentity)
				return this;
			double m11 = _m22 / det;
			double m12 = -_m12 / det;
			double m21 = -_m21 / det;
			double m22 = _m11 / det;
			double dx = -(_dx * m11 + _dy * m21);
			double dy = -(_dx * m12 + _dy * m22);
			return new Transform((float)m11, (float)m12, (float)m21, (float)m22, (float)dx, (float)dy);
		}

		/// <summary>
		/// Returns the transform that applies <paramref name="a"/> first, then <paramref name="b"/>.
		/// </summary>
		public static Transform operator *(Transform a, Transform b)
		{
			if (a.IsIdentity)
				return b;
			if (b.IsIdentity)
				return a;
			return new Transform(
				a._m11 * b._m11 + a._m12 * b._m21,
				a._m11 * b._m12 + a._m12 * b._m22,
				a._m21 * b._m11 + a._m22 * b._m21,
				a._m21 * b._m12 + a._m22 * b._m22,
				a._dx * b._m11 + a._dy * b._m21 + b._dx,
				a._dx * b._m12 + a._dy * b._m22 + b._dy);
		}

		/// <summary>
		/// Returns this transform followed by a translation.
		/// </summary>
		public Transform Translate(float dx, float dy)
		{
			if (dx == 0f && dy == 0f)
				return this;
			return new Transform(_m11, _m12, _m21, _m22, _dx + dx, _dy + dy);
		}

		/// <summary>
		/// This transform followed by a rotation of <paramref name="angle"/> degrees about
		/// <paramref name="center"/>.
		/// </summary>
		public Transform RotateAt(float angle, Point2D center)
		{
			return this * new Transform(angle, center);
		}

		/// <summary>
		/// This transform followed by a scaling by (<paramref name="sx"/>,
		/// <paramref name="sy"/>) about <paramref name="center"/>.
		/// </summary>
		public Transform ScaleAt(float sx, float sy, Point2D center)
		{
			return this * new Transform(sx, sy, center);
		}

		public Transform Translate(Point2D vector)
		{
			return Translate(vector.X, vector.Y);
		}

		/// <summary>
		/// Returns this transform followed by a scaling around the origin.
		/// </summary>
		public Transform Scale(float scaleX, float scaleY)
		{
			return new Transform(_m11 * scaleX, _m12 * scaleY, _m21 * scaleX, _m22 * scaleY, _dx * scaleX, _dy * scaleY);
		}

		/// <summary>
		/// Returns the transform that maps what <paramref name="from"/> gives onto what
		/// <paramref name="to"/> gives: <c>from.Inverse() * to</c>.
		/// </summary>
		public static Transform GetTransform(Transform from, Transform to)
		{
			return from.Inverse() * to;
		}

		/// <summary>
		/// True when <paramref name="t1"/> and <paramref name="t2"/> differ by a translation only.
		/// </summary>
		public static bool IsATranslation(Transform t1, Transform t2)
		{
			return t1._m11 == t2._m11 && t1._m12 == t2._m12 && t1._m21 == t2._m21 && t1._m22 == t2._m22;
		}

		/// <summary>
		/// True when <paramref name="t1"/> is <paramref name="t2"/> followed by a scaling and a
		/// translation along the axes (so that a bounding box maps exactly from one to the other).
		/// </summary>
		public static bool IsAScale(Transform t1, Transform t2)
		{
			if (IsATranslation(t1, t2))
				return true;
			if (!t2.IsInvertible)
				return false;
			Transform t = GetTransform(t2, t1);
			return Math.Abs(t._m12) < 1e-6f && Math.Abs(t._m21) < 1e-6f;
		}

		public Point2D TransformPoint(Point2D point)
		{
			return new Point2D(point.X * _m11 + point.Y * _m21 + _dx, point.X * _m12 + point.Y * _m22 + _dy);
		}

		/// <summary>
		/// Maps the points in place.
		/// </summary>
		public void TransformPoints(IList<Point2D> points)
		{
			for (int i = 0; i < points.Count; i++)
			{
				points[i] = TransformPoint(points[i]);
			}
		}

		/// <summary>
		/// Maps a vector: the translation is not applied.
		/// </summary>
		public Point2D TransformVector(Point2D vector)
		{
			return new Point2D(vector.X * _m11 + vector.Y * _m21, vector.X * _m12 + vector.Y * _m22);
		}

		/// <summary>
		/// Maps a size as a vector: the translation is not applied.
		/// </summary>
		public Size2D TransformVector(Size2D size)
		{
			Point2D v = TransformVector(new Point2D(size.Width, size.Height));
			return new Size2D(v.X, v.Y);
		}

		/// <summary>
		/// Returns the bounding box of the image of <paramref name="rect"/>. An invalid rectangle
		/// stays invalid.
		/// </summary>
		public Rectangle2D TransformRectangle(Rectangle2D rect)
		{
			if (rect.IsInvalid || IsIdentity)
				return rect;
			if (IsScale)
			{
				float x1 = rect.X * _m11 + _dx;
				float x2 = rect.Right * _m11 + _dx;
				float y1 = rect.Y * _m22 + _dy;
				float y2 = rect.Bottom * _m22 + _dy;
				return Rectangle2D.FromLTRB(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
			}
			Point2D p1 = TransformPoint(rect.TopLeft);
			Point2D p2 = TransformPoint(rect.TopRight);
			Point2D p3 = TransformPoint(rect.BottomRight);
			Point2D p4 = TransformPoint(rect.BottomLeft);
			float left = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
			float top = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
			float right = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
			float bottom = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));
			return Rectangle2D.FromLTRB(left, top, right, bottom);
		}

		/// <summary>
		/// Maps the path in place and returns it.
		/// </summary>
		public GraphicsPath TransformGraphicsPath(GraphicsPath path)
		{
			if (path != null && !IsIdentity)
			{
				using (Matrix m = ToMatrix())
				{
					path.Transform(m);
				}
			}
			return path;
		}

		/// <summary>
		/// Maps the region in place.
		/// </summary>
		public void TransformRegion(Region region)
		{
			if (region != null && !IsIdentity)
			{
				using (Matrix m = ToMatrix())
				{
					region.Transform(m);
				}
			}
		}

		public Matrix ToMatrix()
		{
			return new Matrix(_m11, _m12, _m21, _m22, _dx, _dy);
		}

		public override bool Equals(object obj)
		{
			Transform t = obj as Transform;
			if (t == null)
				return false;
			return IsATranslation(this, t) && _dx == t._dx && _dy == t._dy;
		}

		public override int GetHashCode()
		{
			return _m11.GetHashCode() ^ (_m12.GetHashCode() << 3) ^ (_m21.GetHashCode() << 7) ^ (_m22.GetHashCode() << 11) ^ (_dx.GetHashCode() << 15) ^ (_dy.GetHashCode() << 19);
		}

		public override string ToString()
		{
			return "[" + _m11 + ", " + _m12 + ", " + _m21 + ", " + _m22 + ", " + _dx + ", " + _dy + "]";
		}
	}

	/// <summary>
	/// How a picture is fitted into a rectangle whose aspect ratio differs from its own: None
	/// (Stretch) scales each axis on its own; the XxxYyy values keep the aspect ratio and align
	/// the picture (Min = left/top, Mid = centre, Max = right/bottom); Mask_Mean keeps the aspect
	/// ratio with the mean of the two scales.
	/// </summary>
	public enum AspectRatioAlignment
	{
		None = 0,
		XMinYMin = 1,
		XMidYMin = 2,
		XMaxYMin = 3,
		XMinYMid = 4,
		XMidYMid = 5,
		XMaxYMid = 6,
		XMinYMax = 7,
		XMidYMax = 8,
		XMaxYMax = 9,
		Mask_Mean = 10,
		Stretch = None,
		Center = XMidYMid
	}
}
