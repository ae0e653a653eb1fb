using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// The outlines a <see cref="Basic2DShape"/> can take.
	/// </summary>
	public enum Basic2DShapeType
	{
		/// <summary>A plain rectangle.</summary>
		Rectangle,
		/// <summary>A rectangle with rounded corners (the corner radius is a fifth of the smaller side).</summary>
		RoundedRectangle,
		/// <summary>An ellipse inscribed in the rectangle.</summary>
		Ellipse,
		/// <summary>A diamond touching the middle of each side.</summary>
		Diamond,
		/// <summary>A triangle pointing up.</summary>
		Triangle,
		/// <summary>A regular-looking hexagon with flat top and bottom.</summary>
		Hexagon,
		/// <summary>An octagon with the corners cut at a quarter of each side.</summary>
		Octagon,
		/// <summary>A parallelogram leaning right.</summary>
		Parallelogram,
		/// <summary>A trapezoid, wider at the bottom.</summary>
		Trapezoid,
	}

	/// <summary>
	/// A shape drawn inside its rectangle in one of the simple outlines of
	/// <see cref="Basic2DShapeType"/>; a plain rectangle by default.
	/// </summary>
	public class Basic2DShape : BoundedShape
	{
		private static readonly object EventShapeTypeChanged = new object();

		private Basic2DShapeType _shapeType = Basic2DShapeType.Rectangle;

		/// <summary>
		/// Creates a rectangle-shaped Basic2DShape with the default bounds (0, 0, 100, 100).
		/// </summary>
		public Basic2DShape()
		{
		}

		/// <summary>
		/// Creates a rectangle-shaped Basic2DShape with the given bounds.
		/// </summary>
		public Basic2DShape(Rectangle2D rect) : base(rect)
		{
		}

		/// <summary>
		/// Creates a Basic2DShape of the given outline with the given bounds.
		/// </summary>
		public Basic2DShape(Basic2DShapeType shapeType, Rectangle2D rect) : base(rect)
		{
			_shapeType = shapeType;
		}

		/// <summary>
		/// The outline drawn inside <see cref="BoundedShape.Rectangle"/>.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[DefaultValue(Basic2DShapeType.Rectangle)]
		public Basic2DShapeType ShapeType
		{
			get { return _shapeType; }
			set
			{
				if (_shapeType == value)
					return;
				GraphicChangeEventArgs e = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "ShapeType");
				OnGraphicChanging(e);
				_shapeType = value;
				InvalidatePathAndCache();
				FireEvent(EventShapeTypeChanged, EventArgs.Empty);
				OnGraphicChanged(e);
			}
		}

		/// <summary>
		/// Raised when <see cref="ShapeType"/> changes.
		/// </summary>
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler ShapeTypeChanged
		{
			add { Events.AddHandler(EventShapeTypeChanged, value); }
			remove { Events.RemoveHandler(EventShapeTypeChanged, value); }
		}

		/// <summary>
		/// Adds the outline of <see cref="ShapeType"/> to the path.
		/// </summary>
		protected override void UpdateGraphicsPath(GraphicsPath path)
		{
			Rectangle2D r = Rectangle;
			float l = r.Left, t = r.Top, w = r.Width, h = r.Height;
			float rt = l + w, b = t + h;
			switch (_shapeType)
			{
				case Basic2DShapeType.RoundedRectangle:
					float radius = Math.Min(w, h) / 5f;
					AddRectShape(path, r, radius, radius);
					break;
				case Basic2DShapeType.Ellipse:
					AddEllipseShape(path, r);
					break;
				case Basic2DShapeType.Diamond:
					AddPolygon(path, l + w / 2f, t, rt, t + h / 2f, l + w / 2f, b, l, t + h / 2f);
					break;
				case Basic2DShapeType.Triangle:
					AddPolygon(path, l + w / 2f, t, rt, b, l, b);
					break;
				case Basic2DShapeType.Hexagon:
					AddPolygon(path, l + w / 4f, t, rt - w / 4f, t, rt, t + h / 2f, rt - w / 4f, b, l + w / 4f, b, l, t + h / 2f);
					break;
				case Basic2DShapeType.Octagon:
					float cx = w / 4f, cy = h / 4f;
					AddPolygon(path, l + cx, t, rt - cx, t, rt, t + cy, rt, b - cy, rt - cx, b, l + cx, b, l, b - cy, l, t + cy);
					break;
				case Basic2DShapeType.Parallelogram:
					AddPolygon(path, l + w / 4f, t, rt, t, rt - w / 4f, b, l, b);
					break;
				case Basic2DShapeType.Trapezoid:
					AddPolygon(path, l + w / 4f, t, rt - w / 4f, t, rt, b, l, b);
					break;
				default:
					AddRectShape(path, r, 0f, 0f);
					break;
			}
		}

		private static void AddPolygon(GraphicsPath path, params float[] xy)
		{
			PointF[] points = new PointF[xy.Length / 2];
			for (int i = 0; i < points.Length; i++)
				points[i] = new PointF(xy[2 * i], xy[2 * i + 1]);
			path.AddPolygon(points);
		}

		/// <summary>
		/// A rectangle's bounds are its transformed rectangle; the other outlines are measured
		/// from the path.
		/// </summary>
		public override Rectangle2D GetBounds(Transform t)
		{
			if (_shapeType == Basic2DShapeType.Rectangle && t.IsScale)
				return t.TransformRectangle(Rectangle);
			return base.GetBounds(t);
		}
	}
}
