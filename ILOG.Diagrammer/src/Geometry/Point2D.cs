using System;
using System.ComponentModel;
using System.Drawing;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// A point (or a vector) in the floating-point coordinate spaces of the diagram.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(Point2DConverter))]
	public struct Point2D
	{
		/// <summary>
		/// The origin (0, 0).
		/// </summary>
		public static readonly Point2D Empty = new Point2D();

		/// <summary>
		/// The value that stands for an unspecified point (-Infinity, Infinity).
		/// </summary>
		public static readonly Point2D Invalid = new Point2D(Single.NegativeInfinity, Single.PositiveInfinity);

		private float _x;
		private float _y;

		public Point2D(float x, float y)
		{
			_x = x;
			_y = y;
		}

		public float X
		{
			get { return _x; }
			set { _x = value; }
		}

		public float Y
		{
			get { return _y; }
			set { _y = value; }
		}

		[Browsable(false)]
		public bool IsEmpty
		{
			// Exact comparison: -0 counts as zero, but any tiny nonzero coordinate makes the point
			// non-empty.
			get { return _x == 0f && _y == 0f; }
		}

		[Browsable(false)]
		public bool IsInvalid
		{
			// Only this pair of infinities marks Invalid. (+Infinity, -Infinity) is an ordinary
			// point.
			get { return Single.IsNegativeInfinity(_x) && Single.IsPositiveInfinity(_y); }
		}

		public static Point2D operator +(Point2D p, Point2D v)
		{
			return new Point2D(p._x + v._x, p._y + v._y);
		}

		public static Point2D operator -(Point2D p, Point2D v)
		{
			return new Point2D(p._x - v._x, p._y - v._y);
		}

		public static Point2D operator +(Point2D p, Size2D s)
		{
			return new Point2D(p._x + s.Width, p._y + s.Height);
		}

		public static Point2D operator -(Point2D p, Size2D s)
		{
			return new Point2D(p._x - s.Width, p._y - s.Height);
		}

		public static bool operator ==(Point2D a, Point2D b)
		{
			// Plain float comparison: a point with a NaN coordinate is unequal to itself, under
			// both == and Equals.
			return a._x == b._x && a._y == b._y;
		}

		public static bool operator !=(Point2D a, Point2D b)
		{
			return !(a == b);
		}

		public static implicit operator PointF(Point2D p)
		{
			return new PointF(p._x, p._y);
		}

		public static implicit operator Point2D(PointF p)
		{
			return new Point2D(p.X, p.Y);
		}

		public static implicit operator Point2D(Point p)
		{
			return new Point2D(p.X, p.Y);
		}

		public static explicit operator Point(Point2D p)
		{
			// Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
			return new Point((int)Math.Round(p._x), (int)Math.Round(p._y));
		}

		public override bool Equals(object obj)
		{
			return obj is Point2D && (Point2D)obj == this;
		}

		public override int GetHashCode()
		{
			// Shifting Y's hash makes (1, 2) and (2, 1) unlikely to collide.
			return _x.GetHashCode() ^ (_y.GetHashCode() << 7);
		}

		public override string ToString()
		{
			return "{X=" + _x + ",Y=" + _y + "}";
		}
	}
}
