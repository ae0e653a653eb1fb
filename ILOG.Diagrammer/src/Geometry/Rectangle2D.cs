using System;
using System.ComponentModel;
using System.Drawing;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// A rectangle in the floating-point coordinate spaces of the diagram.
	/// </summary>
	/// <remarks>
	/// <see cref="Invalid"/> (a negative size) stands for "no rectangle", for example the
	/// bounds of nothing; <see cref="Union"/> ignores it.
	/// </remarks>
	[Serializable]
	[TypeConverter(typeof(Rectangle2DConverter))]
	public struct Rectangle2D
	{
		public static readonly Rectangle2D Empty = new Rectangle2D();

		/// <summary>
		/// A width and height of -1 make Invalid both invalid and empty. Empty (all zeros) is empty
		/// but not invalid.
		/// </summary>
		public static readonly Rectangle2D Invalid = new Rectangle2D(0f, 0f, -1f, -1f);

		private float _x;
		private float _y;
		private float _width;
		private float _height;

		public Rectangle2D(float x, float y, float width, float height)
		{
			_x = x;
			_y = y;
			_width = width;
			_height = height;
		}

		public Rectangle2D(Point2D location, Size2D size)
			: this(location.X, location.Y, size.Width, size.Height)
		{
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

		public float Width
		{
			get { return _width; }
			set { _width = value; }
		}

		public float Height
		{
			get { return _height; }
			set { _height = value; }
		}

		[Browsable(false)]
		public float Left
		{
			get { return _x; }
		}

		[Browsable(false)]
		public float Top
		{
			get { return _y; }
		}

		[Browsable(false)]
		public float Right
		{
			get { return _x + _width; }
		}

		[Browsable(false)]
		public float Bottom
		{
			get { return _y + _height; }
		}

		[Browsable(false)]
		public Point2D Location
		{
			get { return new Point2D(_x, _y); }
			set { _x = value.X; _y = value.Y; }
		}

		[Browsable(false)]
		public Size2D Size
		{
			get { return new Size2D(_width, _height); }
			set { _width = value.Width; _height = value.Height; }
		}

		[Browsable(false)]
		public Point2D Center
		{
			get { return new Point2D(_x + _width / 2f, _y + _height / 2f); }
		}

		[Browsable(false)]
		public Point2D TopLeft
		{
			get { return new Point2D(_x, _y); }
		}

		[Browsable(false)]
		public Point2D TopRight
		{
			get { return new Point2D(Right, _y); }
		}

		[Browsable(false)]
		public Point2D BottomLeft
		{
			get { return new Point2D(_x, Bottom); }
		}

		[Browsable(false)]
		public Point2D BottomRight
		{
			get { return new Point2D(Right, Bottom); }
		}

		/// <summary>
		/// True when the rectangle has no area (a zero or negative width or height).
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			// A zero-width rectangle counts as empty here, yet Contains still accepts points on
			// its edge line.
			get { return _width <= 0f || _height <= 0f; }
		}

		/// <summary>
		/// True when the size is negative, as in <see cref="Invalid"/>.
		/// </summary>
		[Browsable(false)]
		public bool IsInvalid
		{
			get { return _width < 0f || _height < 0f; }
		}

		public static Rectangle2D FromLTRB(float left, float top, float right, float bottom)
		{
			// A right smaller than left gives a negative width, which IsInvalid reports.
			// FromLTRB(10, 0, 5, 4) has a width of -5.
			return new Rectangle2D(left, top, right - left, bottom - top);
		}

		public bool Contains(float x, float y)
		{
			// All four edges are inclusive, so BottomRight is contained.
			return x >= _x && x <= Right && y >= _y && y <= Bottom;
		}

		public bool Contains(Point2D point)
		{
			return Contains(point.X, point.Y);
		}

		public bool Contains(Rectangle2D rect)
		{
			return rect._x >= _x && rect.Right <= Right && rect._y >= _y && rect.Bottom <= Bottom;
		}

		public bool IntersectsWith(Rectangle2D rect)
		{
			// Inclusive edges: (0,0,10,10) and (10,0,5,5) intersect even though they only share an
			// edge.
			return rect._x <= Right && rect.Right >= _x && rect._y <= Bottom && rect.Bottom >= _y;
		}

		/// <summary>
		/// Replaces this rectangle by its intersection with <paramref name="rect"/>, or by
		/// <see cref="Empty"/> when they do not meet.
		/// </summary>
		public void Intersect(Rectangle2D rect)
		{
			// Assigning to this changes only the variable the call is made on. Calling it on a
			// copy, such as a property's returned value, changes just that copy. The same holds
			// for Inflate and Offset.
			this = Intersect(this, rect);
		}

		public static Rectangle2D Intersect(Rectangle2D a, Rectangle2D b)
		{
			float left = Math.Max(a._x, b._x);
			float top = Math.Max(a._y, b._y);
			float right = Math.Min(a.Right, b.Right);
			float bottom = Math.Min(a.Bottom, b.Bottom);
			// Touching rectangles give a zero-size result at the touch line. For example,
			// (0,0,10,10) and (10,0,5,5) give (10,0,0,5). Disjoint ones give Empty at the origin.
			if (right >= left && bottom >= top)
			{
				return new Rectangle2D(left, top, right - left, bottom - top);
			}
			return Empty;
		}

		/// <summary>
		/// Returns the smallest rectangle that holds both; an invalid rectangle is ignored.
		/// </summary>
		public static Rectangle2D Union(Rectangle2D a, Rectangle2D b)
		{
			// Two invalid rectangles give b, which is invalid. Empty is not invalid, so a union
			// with Empty stretches the result to the origin.
			if (a.IsInvalid)
				return b;
			if (b.IsInvalid)
				return a;
			float left = Math.Min(a._x, b._x);
			float top = Math.Min(a._y, b._y);
			float right = Math.Max(a.Right, b.Right);
			float bottom = Math.Max(a.Bottom, b.Bottom);
			return new Rectangle2D(left, top, right - left, bottom - top);
		}

		public void Inflate(float x, float y)
		{
			// The rectangle grows by x on each side, so its width grows by 2x. (0,0,10,10)
			// inflated by (2,3) gives (-2,-3,14,16). Negative amounts shrink it and can make it
			// invalid.
			_x -= x;
			_y -= y;
			_width += 2f * x;
			_height += 2f * y;
		}

		public void Inflate(Size2D size)
		{
			Inflate(size.Width, size.Height);
		}

		public void Offset(float x, float y)
		{
			_x += x;
			_y += y;
		}

		public void Offset(Point2D vector)
		{
			Offset(vector.X, vector.Y);
		}

		public static bool operator ==(Rectangle2D a, Rectangle2D b)
		{
			return a._x == b._x && a._y == b._y && a._width == b._width && a._height == b._height;
		}

		public static bool operator !=(Rectangle2D a, Rectangle2D b)
		{
			return !(a == b);
		}

		public static implicit operator RectangleF(Rectangle2D r)
		{
			return new RectangleF(r._x, r._y, r._width, r._height);
		}

		public static implicit operator Rectangle2D(RectangleF r)
		{
			return new Rectangle2D(r.X, r.Y, r.Width, r.Height);
		}

		public static explicit operator Rectangle2D(Rectangle r)
		{
			return new Rectangle2D(r.X, r.Y, r.Width, r.Height);
		}

		public override bool Equals(object obj)
		{
			return obj is Rectangle2D && (Rectangle2D)obj == this;
		}

		public override int GetHashCode()
		{
			return _x.GetHashCode() ^ (_y.GetHashCode() << 5) ^ (_width.GetHashCode() << 11) ^ (_height.GetHashCode() << 17);
		}

		public override string ToString()
		{
			return "{X=" + _x + ",Y=" + _y + ",Width=" + _width + ",Height=" + _height + "}";
		}
	}
}
