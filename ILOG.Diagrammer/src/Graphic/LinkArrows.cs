using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// The arrow drawn at one end of a <see cref="Link"/> (<see cref="Start"/> tells which).
	/// </summary>
	[TypeConverter(typeof(LinkArrowConverter))]
	public abstract class LinkArrow : StyleBase
	{
		private bool _start;
		private Size2D _size;

		protected LinkArrow(Size2D size)
		{
			_size = size;
		}

		/// <summary>
		/// True for the arrow at the start of the link, false for the one at its end.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(false)]
		public bool Start
		{
			get { return _start; }
			set
			{
				if (_start != value)
				{
					OnChanging(StyleChangeType.Bounds);
					_start = value;
					OnChanged(StyleChangeType.Bounds);
				}
			}
		}

		/// <summary>
		/// The length (Width) and breadth (Height) of the arrow; an empty size draws no arrow.
		/// </summary>
		[LocalizedCategory("Appearance")]
		public Size2D Size
		{
			get { return _size; }
			set
			{
				if (_size != value)
				{
					CheckMutable();
					OnChanging(StyleChangeType.Bounds);
					_size = value;
					OnSizeChanged();
					OnChanged(StyleChangeType.Bounds);
				}
			}
		}

		internal virtual void OnSizeChanged()
		{
		}

		/// <summary>
		/// The tip of the arrow (the end point of the link) and the unit vector pointing from
		/// the link to the tip, in the geometry of the link; false when the link has no
		/// segment.
		/// </summary>
		internal bool GetTip(Link link, out Point2D tip, out Point2D direction)
		{
			IList<Point2D> points = link.GetPoints();
			tip = Point2D.Empty;
			direction = Point2D.Empty;
			if (points.Count < 2)
				return false;
			int last = _start ? 0 : points.Count - 1;
			int step = _start ? 1 : -1;
			tip = points[last];
			for (int i = last + step; i >= 0 && i < points.Count; i += step)
			{
				float dx = tip.X - points[i].X;
				float dy = tip.Y - points[i].Y;
				float length = (float)Math.Sqrt(dx * dx + dy * dy);
				if (length > 0.0001f)
				{
					direction = new Point2D(dx / length, dy / length);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// How far the stroke of the link stops before its end point, so that it does not show
		/// beyond the arrow.
		/// </summary>
		internal virtual float GetOffset(Link link)
		{
			return 0f;
		}

		/// <summary>
		/// The bounds of the arrow drawn on <paramref name="link"/>, transformed by
		/// <paramref name="t"/>.
		/// </summary>
		internal abstract Rectangle2D GetBounds(Link link, Transform t);

		/// <summary>
		/// Draws the arrow of <paramref name="link"/> (in the geometry of the link).
		/// </summary>
		internal abstract void Paint(DrawingContext context, Link link);

		/// <summary>
		/// Whether <paramref name="point"/> (in the geometry of the link) is on the arrow.
		/// </summary>
		internal abstract bool HitTest(Point2D point, Link link, DrawingContext context);

		public override bool Equals(object obj)
		{
			LinkArrow arrow = obj as LinkArrow;
			return arrow != null && arrow.GetType() == GetType() && arrow._size == _size;
		}

		public override int GetHashCode()
		{
			return GetType().GetHashCode() ^ _size.GetHashCode();
		}
	}

	/// <summary>
	/// An arrow drawn by the pen of the link, as a line cap: a triangle, filled or not, whose
	/// size is given in widths of the stroke.
	/// </summary>
	public class CapArrow : LinkArrow
	{
		private bool _filled;
		internal AdjustableArrowCap _cap;

		public CapArrow()
			: this(true)
		{
		}

		public CapArrow(bool filled)
			: base(new Size2D(3f, 3f))
		{
			_filled = filled;
			UpdateCap();
		}

		/// <summary>
		/// Whether the triangle is filled.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[DefaultValue(true)]
		public bool Filled
		{
			get { return _filled; }
			set
			{
				if (_filled != value)
				{
					CheckMutable();
					OnChanging(StyleChangeType.Appearance);
					_filled = value;
					UpdateCap();
					OnChanged(StyleChangeType.Appearance);
				}
			}
		}

		internal override void OnSizeChanged()
		{
			UpdateCap();
		}

		private void UpdateCap()
		{
			if (_cap != null)
				_cap.Dispose();
			_cap = new AdjustableArrowCap(Size.Height, Size.Width, _filled);
		}

		public override object Clone()
		{
			CapArrow clone = (CapArrow)base.Clone();
			clone._cap = null;
			clone.UpdateCap();
			return clone;
		}

		private float GetStrokeWidth(Link link)
		{
			Stroke stroke = link.Stroke;
			return stroke != null ? Math.Max(1f, stroke.Width) : 1f;
		}

		internal override Rectangle2D GetBounds(Link link, Transform t)
		{
			Point2D tip, direction;
			if (!GetTip(link, out tip, out direction))
				return Rectangle2D.Empty;
			float width = GetStrokeWidth(link);
			float length = Size.Width * width;
			float breadth = Size.Height * width / 2;
			Point2D back = new Point2D(tip.X - direction.X * length, tip.Y - direction.Y * length);
			Point2D[] points = new Point2D[] {
				tip,
				new Point2D(back.X - direction.Y * breadth, back.Y + direction.X * breadth),
				new Point2D(back.X + direction.Y * breadth, back.Y - direction.X * breadth) };
			t.TransformPoints(points);
			Rectangle2D bounds = GeometryUtil.GetRectangleFromPoints(points);
			bounds.Inflate(width, width);
			return bounds;
		}

		/// <summary>
		/// Nothing to draw: the pen of the link draws the cap.
		/// </summary>
		internal override void Paint(DrawingContext context, Link link)
		{
		}

		/// <summary>
		/// The cap is part of the stroke, which the link hit-tests itself.
		/// </summary>
		internal override bool HitTest(Point2D point, Link link, DrawingContext context)
		{
			return false;
		}

		public override bool Equals(object obj)
		{
			return base.Equals(obj) && ((CapArrow)obj)._filled == _filled;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode() ^ _filled.GetHashCode();
		}

		public override string ToString()
		{
			return _filled ? "Filled cap" : "Cap";
		}
	}

	/// <summary>
	/// An arrow drawn as a shape (<see cref="Shape"/>) with its own fill and stroke, whose size
	/// is given in the units of the link.
	/// </summary>
	public class ShapeArrow : LinkArrow
	{
		private ArrowShape _shape;
		private Fill _fill;
		private Stroke _stroke;
		private float _offset;

		public ShapeArrow()
			: this(ArrowShape.Triangle)
		{
		}

		public ShapeArrow(ArrowShape shape)
			: base(new Size2D(10f, 8f))
		{
			_shape = shape;
			_fill = new SolidFill(Color.Black);
			_stroke = new Stroke(Color.Black);
		}

		[LocalizedCategory("Appearance")]
		[DefaultValue(ArrowShape.Triangle)]
		public ArrowShape Shape
		{
			get { return _shape; }
			set
			{
				if (_shape != value)
				{
					CheckMutable();
					OnChanging(StyleChangeType.Bounds);
					_shape = value;
					OnChanged(StyleChangeType.Bounds);
				}
			}
		}

		[LocalizedCategory("Appearance")]
		public Fill Fill
		{
			get { return _fill; }
			set
			{
				if (_fill != value)
				{
					CheckMutable();
					OnChanging(StyleChangeType.Appearance);
					_fill = value;
					OnChanged(StyleChangeType.Appearance);
				}
			}
		}

		[LocalizedCategory("Appearance")]
		public Stroke Stroke
		{
			get { return _stroke; }
			set
			{
				if (_stroke != value)
				{
					CheckMutable();
					OnChanging(StyleChangeType.Bounds);
					_stroke = value;
					OnChanged(StyleChangeType.Bounds);
				}
			}
		}

		/// <summary>
		/// How far the arrow stands back from the end point of the link.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[DefaultValue(0f)]
		public float Offset
		{
			get { return _offset; }
			set
			{
				if (_offset != value)
				{
					CheckMutable();
					OnChanging(StyleChangeType.Bounds);
					_offset = value;
					OnChanged(StyleChangeType.Bounds);
				}
			}
		}

		/// <summary>
		/// The stroke of the link stops at the back of a closed arrow; it goes to the tip of an
		/// open one.
		/// </summary>
		internal override float GetOffset(Link link)
		{
			if (Size.IsEmpty)
				return 0f;
			switch (_shape)
			{
				case ArrowShape.Open:
					return _offset;
				case ArrowShape.Sunken:
				case ArrowShape.Curved:
					return _offset + Size.Width * 0.75f;
				default:
					return _offset + Size.Width;
			}
		}

		/// <summary>
		/// The outline of the arrow: in a frame whose x axis runs from the back of the arrow
		/// (0) to its tip (Size.Width) and whose y axis is across it.
		/// </summary>
		private GraphicsPath CreateShapePath()
		{
			float l = Size.Width;
			float h = Size.Height / 2;
			GraphicsPath path = new GraphicsPath();
			switch (_shape)
			{
				case ArrowShape.Triangle:
					path.AddPolygon(new PointF[] { new PointF(l, 0), new PointF(0, -h), new PointF(0, h) });
					break;
				case ArrowShape.Open:
					path.AddLines(new PointF[] { new PointF(0, -h), new PointF(l, 0), new PointF(0, h) });
					break;
				case ArrowShape.Sunken:
					path.AddPolygon(new PointF[] { new PointF(l, 0), new PointF(0, -h), new PointF(l * 0.25f, 0), new PointF(0, h) });
					break;
				case ArrowShape.Curved:
					path.AddBezier(new PointF(l, 0), new PointF(l * 0.5f, -h * 0.2f), new PointF(l * 0.2f, -h * 0.6f), new PointF(0, -h));
					path.AddBezier(new PointF(0, -h), new PointF(l * 0.3f, -h * 0.3f), new PointF(l * 0.3f, h * 0.3f), new PointF(0, h));
					path.AddBezier(new PointF(0, h), new PointF(l * 0.2f, h * 0.6f), new PointF(l * 0.5f, h * 0.2f), new PointF(l, 0));
					path.CloseFigure();
					break;
				case ArrowShape.Diamond:
					path.AddPolygon(new PointF[] { new PointF(l, 0), new PointF(l / 2, -h), new PointF(0, 0), new PointF(l / 2, h) });
					break;
				case ArrowShape.Square:
					path.AddRectangle(new RectangleF(0, -h, l, 2 * h));
					break;
				case ArrowShape.Circle:
					path.AddEllipse(new RectangleF(0, -h, l, 2 * h));
					break;
				case ArrowShape.Star:
					PointF[] star = new PointF[10];
					for (int i = 0; i < 10; i++)
					{
						double angle = Math.PI * i / 5;
						float r = (i % 2 == 0) ? 1f : 0.4f;
						star[i] = new PointF(l / 2 + (float)Math.Cos(angle) * r * l / 2, (float)Math.Sin(angle) * r * h);
					}
					path.AddPolygon(star);
					break;
			}
			return path;
		}

		/// <summary>
		/// The path of the arrow on <paramref name="link"/>, in the geometry of the link, or
		/// null when there is nothing to draw.
		/// </summary>
		private GraphicsPath GetPath(Link link)
		{
			Point2D tip, direction;
			if (Size.IsEmpty || !GetTip(link, out tip, out direction))
				return null;
			GraphicsPath path = CreateShapePath();
			float l = Size.Width + _offset;
			using (Matrix m = new Matrix(direction.X, direction.Y, -direction.Y, direction.X,
				tip.X - direction.X * l, tip.Y - direction.Y * l))
			{
				path.Transform(m);
			}
			return path;
		}

		internal override Rectangle2D GetBounds(Link link, Transform t)
		{
			using (GraphicsPath path = GetPath(link))
			{
				if (path == null)
					return Rectangle2D.Empty;
				using (Matrix m = t.ToMatrix())
				{
					path.Transform(m);
				}
				Rectangle2D bounds = (Rectangle2D)path.GetBounds();
				float width = _stroke != null ? _stroke.Width * Math.Max(t.ScaleX, t.ScaleY) : 0f;
				bounds.Inflate(width, width);
				return bounds;
			}
		}

		internal override void Paint(DrawingContext context, Link link)
		{
			using (GraphicsPath path = GetPath(link))
			{
				if (path == null)
					return;
				if (_fill != null && _shape != ArrowShape.Open)
				{
					using (Brush brush = context.GetBrush(_fill, (Rectangle2D)path.GetBounds(), path))
					{
						context.Graphics.FillPath(brush, path);
					}
				}
				if (_stroke != null)
				{
					using (Pen pen = context.GetPen(_stroke, (Rectangle2D)path.GetBounds(), path))
					{
						context.Graphics.DrawPath(pen, path);
					}
				}
			}
		}

		internal override bool HitTest(Point2D point, Link link, DrawingContext context)
		{
			using (GraphicsPath path = GetPath(link))
			{
				if (path == null)
					return false;
				if (path.IsVisible((PointF)point))
					return true;
				using (Pen pen = new Pen(Color.Black, (_stroke != null ? _stroke.Width : 0f) + 2f))
				{
					return path.IsOutlineVisible((PointF)point, pen);
				}
			}
		}

		public override bool Equals(object obj)
		{
			if (!base.Equals(obj))
				return false;
			ShapeArrow arrow = (ShapeArrow)obj;
			return arrow._shape == _shape && arrow._offset == _offset
				&& Object.Equals(arrow._fill, _fill) && Object.Equals(arrow._stroke, _stroke);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode() ^ _shape.GetHashCode();
		}

		public override string ToString()
		{
			return _shape.ToString();
		}
	}
}
