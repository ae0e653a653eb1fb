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
	/// The base class of the graphic objects drawn from a <see cref="GraphicsPath"/>: the path
	/// (built by <see cref="UpdateGraphicsPath"/> and cached) is filled with
	/// <see cref="Fill"/> and outlined with <see cref="Stroke"/>.
	/// </summary>
	public abstract class Shape : GraphicObject
	{
		private static readonly object EventFillChanged = new object();
		private static readonly object EventStrokeChanged = new object();

		private Fill _fill;
		private Stroke _stroke;
		private GraphicsPath _path;
		private bool _styledBoundsValid;
		private Rectangle2D _styledBounds;
		private Transform _styledBoundsTransform;

		protected Shape()
		{
			Stroke = ILOG.Diagrammer.Stroke.DefaultStroke;
		}

		#region Fill

		/// <summary>
		/// The fill of the inside of the shape, or null.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("Shape_FillDescription")]
		[StyleProperty(true)]
		[Localizable(true)]
		public virtual Fill Fill
		{
			get { return _fill; }
			set
			{
				if (value != _fill)
				{
					Fill oldValue = _fill;
					GraphicChangeEventArgs arg = new GraphicChangeEventArgs(this, GraphicChange.Style, "Fill");
					OnGraphicChanging(arg);
					if (_fill != null && _fill.Mutable)
					{
						_fill.Changing -= new StyleChangeEventHandler(FillIsChanging);
						_fill.Changed -= new StyleChangeEventHandler(FillHasChanged);
					}
					_fill = value;
					if (_fill != null && _fill.Mutable)
					{
						_fill.Changing += new StyleChangeEventHandler(FillIsChanging);
						_fill.Changed += new StyleChangeEventHandler(FillHasChanged);
					}
					OnFillChanged(value, oldValue);
					OnGraphicChanged(arg);
				}
			}
		}

		protected virtual void OnFillChanged(Fill newvalue, Fill oldvalue)
		{
			FireEvent(EventFillChanged, EventArgs.Empty);
		}

		protected virtual void OnFillChanged(StyleChangeType type)
		{
			FireEvent(EventFillChanged, EventArgs.Empty);
		}

		[LocalizedCategory("PropertyChanged")]
		[LocalizedDescription("Shape_FillChangedDescription")]
		public event EventHandler FillChanged
		{
			add { Events.AddHandler(EventFillChanged, value); }
			remove { Events.RemoveHandler(EventFillChanged, value); }
		}

		private void FillIsChanging(object source, StyleChangeEventArgs args)
		{
			OnGraphicChanging(GraphicChange.Style);
		}

		private void FillHasChanged(object source, StyleChangeEventArgs args)
		{
			OnFillChanged(args.ChangeType);
			OnGraphicChanged(GraphicChange.Style);
		}

		#endregion

		#region Stroke

		/// <summary>
		/// The outline of the shape, or null.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("Shape_StrokeDescription")]
		[StyleProperty(true)]
		[Localizable(true)]
		public virtual Stroke Stroke
		{
			get { return _stroke; }
			set
			{
				if (value != _stroke)
				{
					Stroke oldValue = _stroke;
					GraphicChangeEventArgs arg = new GraphicChangeEventArgs(this, GraphicChange.StyledBounds, "Stroke");
					OnGraphicChanging(arg);
					if (_stroke != null && _stroke.Mutable)
					{
						_stroke.Changing -= new StyleChangeEventHandler(StrokeIsChanging);
						_stroke.Changed -= new StyleChangeEventHandler(StrokeHasChanged);
					}
					_stroke = value;
					if (_stroke != null && _stroke.Mutable)
					{
						_stroke.Changing += new StyleChangeEventHandler(StrokeIsChanging);
						_stroke.Changed += new StyleChangeEventHandler(StrokeHasChanged);
					}
					OnStrokeChanged(value, oldValue);
					OnGraphicChanged(arg);
				}
			}
		}

		protected virtual void OnStrokeChanged(Stroke newvalue, Stroke oldvalue)
		{
			InvalidateStyledBounds();
			FireEvent(EventStrokeChanged, EventArgs.Empty);
		}

		protected virtual void OnStrokeChanged(StyleChangeType type)
		{
			InvalidateStyledBounds();
			FireEvent(EventStrokeChanged, EventArgs.Empty);
		}

		[LocalizedCategory("PropertyChanged")]
		[LocalizedDescription("Shape_StrokeChangedDescription")]
		public event EventHandler StrokeChanged
		{
			add { Events.AddHandler(EventStrokeChanged, value); }
			remove { Events.RemoveHandler(EventStrokeChanged, value); }
		}

		private void StrokeIsChanging(object source, StyleChangeEventArgs args)
		{
			OnGraphicChanging(args.ChangeType == StyleChangeType.Bounds ? GraphicChange.AppearanceAndBoundsMask : GraphicChange.AppearanceMask);
		}

		private void StrokeHasChanged(object source, StyleChangeEventArgs args)
		{
			OnStrokeChanged(args.ChangeType);
			OnGraphicChanged(args.ChangeType == StyleChangeType.Bounds ? GraphicChange.AppearanceAndBoundsMask : GraphicChange.AppearanceMask);
		}

		#endregion

		#region Path

		/// <summary>
		/// The path of the shape, in its own space; built on first use.
		/// </summary>
		[Browsable(false)]
		public GraphicsPath Path
		{
			get
			{
				if (_path == null)
				{
					GraphicsPath path = new GraphicsPath();
					UpdateGraphicsPath(path);
					_path = path;
				}
				return _path;
			}
		}

		/// <summary>
		/// Adds the figures of the shape to <paramref name="path"/>.
		/// </summary>
		protected abstract void UpdateGraphicsPath(GraphicsPath path);

		/// <summary>
		/// Drops the cached path, so that it is built again on next use.
		/// </summary>
		protected void InvalidateGraphicsPath()
		{
			if (_path != null)
			{
				_path.Dispose();
				_path = null;
			}
		}

		/// <summary>
		/// Drops the cached styled bounds.
		/// </summary>
		protected void InvalidateStyledBounds()
		{
			_styledBoundsValid = false;
		}

		/// <summary>
		/// Drops the cached path and the cached bounds (after a change of the geometry).
		/// </summary>
		protected void InvalidatePathAndCache()
		{
			InvalidateGraphicsPath();
			InvalidateStyledBounds();
		}

		protected override void OnGraphicChanged(GraphicChangeEventArgs args)
		{
			if ((args.GraphicChange & GraphicChange.StyledBoundsMask) != 0)
				InvalidateStyledBounds();
			base.OnGraphicChanged(args);
		}

		#endregion

		#region Geometry

		protected override Rectangle2D GetGeometryBounds()
		{
			return GeometryUtil.GetBounds(Path);
		}

		/// <summary>
		/// Moves and scales the shape through its transform so that its geometry fills
		/// <paramref name="rect"/>.
		/// </summary>
		protected override void SetGeometryBounds(Rectangle2D rect)
		{
			Rectangle2D old = GetGeometryBounds();
			if (old == rect)
				return;
			Transform t = GeometryUtil.ComputeNonNullTransform(old, rect);
			Transform = t * Transform;
		}

		/// <summary>
		/// The exact bounds of the path under <paramref name="t"/>.
		/// </summary>
		public override Rectangle2D GetBounds(Transform t)
		{
			if (t.IsScale)
				return t.TransformRectangle(GeometryBounds);
			using (Matrix m = t.ToMatrix())
			{
				return GeometryUtil.GetBounds(Path, null, m);
			}
		}

		public override Rectangle2D GetStyledBounds(Transform t)
		{
			if (_styledBoundsValid && _styledBoundsTransform != null && _styledBoundsTransform.Equals(t))
				return _styledBounds;
			Rectangle2D bounds = ComputeStyledBounds(t);
			_styledBounds = bounds;
			_styledBoundsTransform = t;
			_styledBoundsValid = true;
			return bounds;
		}

		/// <summary>
		/// The bounds of the path under <paramref name="t"/>, stroke included.
		/// </summary>
		protected virtual Rectangle2D ComputeStyledBounds(Transform t)
		{
			Pen pen = _stroke != null ? _stroke.GetPenForBounds(t) : null;
			Matrix m = !t.IsIdentity ? t.ToMatrix() : null;
			try
			{
				return GeometryUtil.GetBounds(Path, pen, m);
			}
			finally
			{
				if (pen != null)
					pen.Dispose();
				if (m != null)
					m.Dispose();
			}
		}

		#endregion

		#region Painting, hit testing

		protected override void PaintCore(DrawingContext context)
		{
			GraphicsPath path = Path;
			if (path.PointCount == 0)
				return;
			if (_fill != null)
				RenderFill(context);
			if (_stroke != null)
				RenderStroke(context);
		}

		/// <summary>
		/// Fills the path.
		/// </summary>
		protected virtual void RenderFill(DrawingContext context)
		{
			GraphicsPath path = Path;
			using (Brush brush = context.GetBrush(_fill, GeometryBounds, path))
			{
				context.Graphics.FillPath(brush, path);
			}
		}

		/// <summary>
		/// Draws the outline of the path.
		/// </summary>
		protected virtual void RenderStroke(DrawingContext context)
		{
			GraphicsPath path = Path;
			Rectangle2D bounds = GetBoundsForStroke(_stroke, context.Transform);
			using (Pen pen = context.GetPen(_stroke, bounds, path))
			{
				context.Graphics.DrawPath(pen, path);
			}
		}

		protected override GraphicObject HitTestCore(Point2D point, DrawingContext context)
		{
			GraphicsPath path = Path;
			if (path.PointCount == 0)
				return null;
			if (_fill != null && _fill.HitTestPolygon(point, path, context))
				return this;
			if (_stroke != null && _stroke.HitTest(point, path, context))
				return this;
			return null;
		}

		protected override bool IntersectsCore(Region region, DrawingContext context)
		{
			using (GraphicsPath outline = GeometryUtil.GetOutlinePath(Path, _stroke, _fill != null, context.Transform))
			{
				if (outline.PointCount == 0)
					return false;
				using (Region r = region.Clone())
				{
					context.Transform.TransformRegion(r);
					r.Intersect(outline);
					return !GeometryUtil.IsRegionEmpty(r, context.Graphics);
				}
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_fill != null && _fill.Mutable)
				{
					_fill.Changing -= new StyleChangeEventHandler(FillIsChanging);
					_fill.Changed -= new StyleChangeEventHandler(FillHasChanged);
				}
				if (_stroke != null && _stroke.Mutable)
				{
					_stroke.Changing -= new StyleChangeEventHandler(StrokeIsChanging);
					_stroke.Changed -= new StyleChangeEventHandler(StrokeHasChanged);
				}
				InvalidateGraphicsPath();
			}
			base.Dispose(disposing);
		}

		#region Path helpers

		/// <summary>
		/// Adds a rectangle with corners rounded by the radii <paramref name="rx"/> and
		/// <paramref name="ry"/>.
		/// </summary>
		public static void AddRectShape(GraphicsPath path, Rectangle2D rect, float rx, float ry)
		{
			if (rect.Width <= 0f || rect.Height <= 0f)
			{
				path.AddLines(new PointF[] { rect.TopLeft, rect.TopRight, rect.BottomRight, rect.BottomLeft });
				path.CloseFigure();
				return;
			}
			rx = Math.Min(rx, rect.Width / 2f);
			ry = Math.Min(ry, rect.Height / 2f);
			if (rx <= 0f || ry <= 0f)
			{
				path.AddRectangle((RectangleF)rect);
				return;
			}
			float dx = 2f * rx;
			float dy = 2f * ry;
			path.StartFigure();
			path.AddArc(rect.X, rect.Y, dx, dy, 180f, 90f);
			path.AddArc(rect.Right - dx, rect.Y, dx, dy, 270f, 90f);
			path.AddArc(rect.Right - dx, rect.Bottom - dy, dx, dy, 0f, 90f);
			path.AddArc(rect.X, rect.Bottom - dy, dx, dy, 90f, 90f);
			path.CloseFigure();
		}

		/// <summary>
		/// Adds a rectangle whose corners are rounded each by its own radius.
		/// </summary>
		public static void AddRectShape(GraphicsPath path, Rectangle2D rect, CornerRadius radius)
		{
			if (radius.IsEmpty || rect.Width <= 0f || rect.Height <= 0f)
			{
				AddRectShape(path, rect, 0f, 0f);
				return;
			}
			float max = Math.Min(rect.Width, rect.Height) / 2f;
			float tl = Math.Min(radius.TopLeft, max);
			float tr = Math.Min(radius.TopRight, max);
			float br = Math.Min(radius.BottomRight, max);
			float bl = Math.Min(radius.BottomLeft, max);
			path.StartFigure();
			if (tl > 0f)
				path.AddArc(rect.X, rect.Y, 2f * tl, 2f * tl, 180f, 90f);
			else
				path.AddLine(rect.X, rect.Y, rect.X, rect.Y);
			if (tr > 0f)
				path.AddArc(rect.Right - 2f * tr, rect.Y, 2f * tr, 2f * tr, 270f, 90f);
			else
				path.AddLine(rect.Right, rect.Y, rect.Right, rect.Y);
			if (br > 0f)
				path.AddArc(rect.Right - 2f * br, rect.Bottom - 2f * br, 2f * br, 2f * br, 0f, 90f);
			else
				path.AddLine(rect.Right, rect.Bottom, rect.Right, rect.Bottom);
			if (bl > 0f)
				path.AddArc(rect.X, rect.Bottom - 2f * bl, 2f * bl, 2f * bl, 90f, 90f);
			else
				path.AddLine(rect.X, rect.Bottom, rect.X, rect.Bottom);
			path.CloseFigure();
		}

		public static void AddEllipseShape(GraphicsPath path, Rectangle2D rect)
		{
			path.AddEllipse((RectangleF)rect);
		}

		/// <summary>
		/// Adds an arc of the ellipse inscribed in <paramref name="rect"/> (angles in degrees,
		/// clockwise).
		/// </summary>
		public static void AddArcShape(GraphicsPath path, Rectangle2D rect, float startAngle, float sweepAngle)
		{
			if (rect.Width <= 0f || rect.Height <= 0f)
				return;
			path.AddArc((RectangleF)rect, startAngle, sweepAngle);
		}

		/// <summary>
		/// Adds a pie; with a hole radius (a fraction of the radius, between 0 and 1) the pie is
		/// cut out of a ring.
		/// </summary>
		public static void AddPieShape(GraphicsPath path, Rectangle2D rect, float startAngle, float sweepAngle, float holeRadius)
		{
			if (rect.Width <= 0f || rect.Height <= 0f)
				return;
			if (holeRadius <= 0f)
			{
				path.AddPie(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
				return;
			}
			holeRadius = Math.Min(holeRadius, 1f);
			Point2D c = rect.Center;
			Rectangle2D inner = new Rectangle2D(c.X - rect.Width * holeRadius / 2f, c.Y - rect.Height * holeRadius / 2f, rect.Width * holeRadius, rect.Height * holeRadius);
			path.StartFigure();
			path.AddArc((RectangleF)rect, startAngle, sweepAngle);
			path.AddArc((RectangleF)inner, startAngle + sweepAngle, -sweepAngle);
			path.CloseFigure();
		}

		public static void AddLineShape(GraphicsPath path, Point2D p1, Point2D p2)
		{
			path.AddLine(p1, p2);
		}

		public static void AddPolylineShape(GraphicsPath path, IList<Point2D> points)
		{
			if (points.Count < 2)
				return;
			path.AddLines(ToPointF(points));
		}

		public static void AddPolygonShape(GraphicsPath path, IList<Point2D> points)
		{
			if (points.Count < 2)
				return;
			path.AddPolygon(ToPointF(points));
		}

		/// <summary>
		/// Adds a cardinal spline through the points.
		/// </summary>
		public static void AddCurveShape(GraphicsPath path, IList<Point2D> points, float tension, bool closed)
		{
			if (points.Count < 2)
				return;
			if (closed)
				path.AddClosedCurve(ToPointF(points), tension);
			else
				path.AddCurve(ToPointF(points), tension);
		}

		/// <summary>
		/// Adds Bezier curves: a start point, then three points for each curve.
		/// </summary>
		public static void AddBezierCurveShape(GraphicsPath path, IList<Point2D> points)
		{
			if (points.Count < 4)
			{
				AddPolylineShape(path, points);
				return;
			}
			path.AddBeziers(ToPointF(points));
		}

		private static PointF[] ToPointF(IList<Point2D> points)
		{
			PointF[] result = new PointF[points.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = new PointF(points[i].X, points[i].Y);
			return result;
		}

		#endregion
	}
}
