using System;
using System.ComponentModel;
using System.Drawing;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// A width and a height in the floating-point coordinate spaces of the diagram.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(Size2DConverter))]
	public struct Size2D
	{
		public static readonly Size2D Empty = new Size2D();

		private float _width;
		private float _height;

		public Size2D(float width, float height)
		{
			_width = width;
			_height = height;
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
		public bool IsEmpty
		{
			// Both dimensions must be exactly zero. (5, 0) is not empty here, unlike
			// Rectangle2D.IsEmpty, which counts any zero or negative dimension.
			get { return _width == 0f && _height == 0f; }
		}

		public static Size2D operator +(Size2D a, Size2D b)
		{
			return new Size2D(a._width + b._width, a._height + b._height);
		}

		public static Size2D operator -(Size2D a, Size2D b)
		{
			// Nothing is clamped: (2, 2) - (5, 1) gives (-3, 1).
			return new Size2D(a._width - b._width, a._height - b._height);
		}

		public static bool operator ==(Size2D a, Size2D b)
		{
			return a._width == b._width && a._height == b._height;
		}

		public static bool operator !=(Size2D a, Size2D b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Going to SizeF needs a cast, while SizeF and Size turn into Size2D implicitly.
		/// </summary>
		public static explicit operator SizeF(Size2D s)
		{
			return new SizeF(s._width, s._height);
		}

		public static implicit operator Size2D(SizeF s)
		{
			return new Size2D(s.Width, s.Height);
		}

		public static implicit operator Size2D(Size s)
		{
			return new Size2D(s.Width, s.Height);
		}

		public override bool Equals(object obj)
		{
			return obj is Size2D && (Size2D)obj == this;
		}

		public override int GetHashCode()
		{
			// Shifting Height's hash makes (1, 2) and (2, 1) unlikely to collide.
			return _width.GetHashCode() ^ (_height.GetHashCode() << 7);
		}

		public override string ToString()
		{
			return "{Width=" + _width + ",Height=" + _height + "}";
		}
	}
}
