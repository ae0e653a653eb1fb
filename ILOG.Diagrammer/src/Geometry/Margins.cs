using System;
using System.ComponentModel;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// Space kept around something, on each of its four sides.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(MarginsConverter))]
	public struct Margins
	{
		public static readonly Margins Empty = new Margins();

		private float _left;
		private float _top;
		private float _right;
		private float _bottom;

		/// <summary>
		/// The same margin on the four sides.
		/// </summary>
		public Margins(float all)
			: this(all, all, all, all)
		{
		}

		/// <summary>
		/// The margins in the order left, right, top, bottom.
		/// </summary>
		public Margins(float left, float right, float top, float bottom)
		{
			_left = left;
			_top = top;
			_right = right;
			_bottom = bottom;
		}

		public float Left
		{
			get { return _left; }
			set { _left = value; }
		}

		public float Top
		{
			get { return _top; }
			set { _top = value; }
		}

		public float Right
		{
			get { return _right; }
			set { _right = value; }
		}

		public float Bottom
		{
			get { return _bottom; }
			set { _bottom = value; }
		}

		/// <summary>
		/// Left + Right.
		/// </summary>
		[Browsable(false)]
		public float Horizontal
		{
			get { return _left + _right; }
		}

		/// <summary>
		/// Top + Bottom.
		/// </summary>
		[Browsable(false)]
		public float Vertical
		{
			get { return _top + _bottom; }
		}

		/// <summary>
		/// Returns the rectangle grown by the margins.
		/// </summary>
		public Rectangle2D Inflate(Rectangle2D rect)
		{
			return new Rectangle2D(rect.X - _left, rect.Y - _top, rect.Width + Horizontal, rect.Height + Vertical);
		}

		/// <summary>
		/// Returns the size grown by the margins.
		/// </summary>
		public Size2D Inflate(Size2D size)
		{
			return new Size2D(size.Width + Horizontal, size.Height + Vertical);
		}

		/// <summary>
		/// Returns the rectangle shrunk by the margins; the size does not go below zero.
		/// </summary>
		public Rectangle2D Deflate(Rectangle2D rect)
		{
			return new Rectangle2D(rect.X + _left, rect.Y + _top, Math.Max(0f, rect.Width - Horizontal), Math.Max(0f, rect.Height - Vertical));
		}

		/// <summary>
		/// Returns the size shrunk by the margins; it does not go below zero.
		/// </summary>
		public Size2D Deflate(Size2D size)
		{
			return new Size2D(Math.Max(0f, size.Width - Horizontal), Math.Max(0f, size.Height - Vertical));
		}

		public static bool operator ==(Margins a, Margins b)
		{
			return a._left == b._left && a._top == b._top && a._right == b._right && a._bottom == b._bottom;
		}

		public static bool operator !=(Margins a, Margins b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is Margins && (Margins)obj == this;
		}

		public override int GetHashCode()
		{
			return _left.GetHashCode() ^ (_top.GetHashCode() << 5) ^ (_right.GetHashCode() << 11) ^ (_bottom.GetHashCode() << 17);
		}

		public override string ToString()
		{
			return "{Left=" + _left + ",Top=" + _top + ",Right=" + _right + ",Bottom=" + _bottom + "}";
		}
	}

	/// <summary>
	/// The radii of the four corners of a rounded rectangle.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(CornerRadiusConverter))]
	public struct CornerRadius
	{
		private float _topLeft;
		private float _topRight;
		private float _bottomRight;
		private float _bottomLeft;

		public CornerRadius(float all)
			: this(all, all, all, all)
		{
		}

		public CornerRadius(float topLeft, float topRight, float bottomRight, float bottomLeft)
		{
			_topLeft = topLeft;
			_topRight = topRight;
			_bottomRight = bottomRight;
			_bottomLeft = bottomLeft;
		}

		public float TopLeft
		{
			get { return _topLeft; }
			set { _topLeft = value; }
		}

		public float TopRight
		{
			get { return _topRight; }
			set { _topRight = value; }
		}

		public float BottomRight
		{
			get { return _bottomRight; }
			set { _bottomRight = value; }
		}

		public float BottomLeft
		{
			get { return _bottomLeft; }
			set { _bottomLeft = value; }
		}

		/// <summary>
		/// True when no corner is rounded.
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get { return _topLeft <= 0f && _topRight <= 0f && _bottomRight <= 0f && _bottomLeft <= 0f; }
		}

		public static bool operator ==(CornerRadius a, CornerRadius b)
		{
			return a._topLeft == b._topLeft && a._topRight == b._topRight && a._bottomRight == b._bottomRight && a._bottomLeft == b._bottomLeft;
		}

		public static bool operator !=(CornerRadius a, CornerRadius b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is CornerRadius && (CornerRadius)obj == this;
		}

		public override int GetHashCode()
		{
			return _topLeft.GetHashCode() ^ (_topRight.GetHashCode() << 5) ^ (_bottomRight.GetHashCode() << 11) ^ (_bottomLeft.GetHashCode() << 17);
		}
	}
}
