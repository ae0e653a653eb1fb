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
	/// The base class of the shapes defined by a list of points (links, polylines, polygons).
	/// A change of the list is a change of the geometry of the shape.
	/// </summary>
	public abstract class PolyPoints : Shape, IPolyPointsShape
	{
		private Point2DCollection _points;

		protected PolyPoints(IEnumerable<Point2D> points)
		{
			_points = new Point2DCollection(points);
			_points.CollectionChanging += PointsChanging;
			_points.CollectionChanged += PointsChanged;
		}

		/// <summary>
		/// The points of the shape, in its own space.
		/// </summary>
		[LocalizedCategory("Geometry")]
		[LocalizedDescription("PolyPoints_PointsDescription")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Collection<Point2D> Points
		{
			get
			{
				ComputePointsIfNecessary();
				return _points;
			}
		}

		/// <summary>
		/// The list of points as it is, without computing it first.
		/// </summary>
		internal Collection<Point2D> GetPoints()
		{
			return _points;
		}

		/// <summary>
		/// Replaces all the points at once.
		/// </summary>
		internal void SetPoints(IList<Point2D> points)
		{
			_points.Set(new List<Point2D>(points));
		}

		/// <summary>
		/// Lets a shape that computes its points (a link) do it before they are read.
		/// </summary>
		internal virtual void ComputePointsIfNecessary()
		{
		}

		/// <summary>
		/// True when the shape is closed (a polygon).
		/// </summary>
		[Browsable(false)]
		public virtual bool IsClosed
		{
			get { return false; }
		}

		/// <summary>
		/// True when points may not be added or removed.
		/// </summary>
		[Browsable(false)]
		public virtual bool HasFixedNumberOfPoints
		{
			get { return false; }
		}

		Collection<Point2D> IPolyPointsShape.Points
		{
			get { return Points; }
		}

		private void PointsChanging(object sender, EventArgs e)
		{
			OnGraphicChanging(new GraphicChangeEventArgs(this, GraphicChange.Geometry, "Points"));
		}

		private void PointsChanged(object sender, EventArgs e)
		{
			InvalidatePathAndCache();
			OnPointsChanged();
			OnGraphicChanged(new GraphicChangeEventArgs(this, GraphicChange.Geometry, "Points"));
		}

		/// <summary>
		/// Called after the points changed.
		/// </summary>
		protected virtual void OnPointsChanged()
		{
		}

		/// <summary>
		/// Moves and scales the points so that their bounds become <paramref name="rect"/>.
		/// </summary>
		protected override void SetGeometryBounds(Rectangle2D rect)
		{
			Rectangle2D old = GetGeometryBounds();
			if (old == rect)
				return;
			Transform t = GeometryUtil.ComputeNonNullTransform(old, rect);
			Point2D[] points = GetPoints().ToArray();
			t.TransformPoints(points);
			SetPoints(points);
		}

		protected override Rectangle2D GetGeometryBounds()
		{
			ComputePointsIfNecessary();
			if (_points.Count == 0)
				return Rectangle2D.Empty;
			return GeometryUtil.GetRectangleFromPoints(_points.ToArray());
		}

		public override Rectangle2D GetBounds(Transform t)
		{
			ComputePointsIfNecessary();
			if (_points.Count == 0)
				return t.TransformRectangle(Rectangle2D.Empty);
			Point2D[] points = _points.ToArray();
			t.TransformPoints(points);
			return GeometryUtil.GetRectangleFromPoints(points);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_points.CollectionChanging -= PointsChanging;
				_points.CollectionChanged -= PointsChanged;
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Orders crossing points along the axes: by x, then by y.
	/// </summary>
	internal class PointsComparer : IComparer<CrossingPoint>
	{
		public int Compare(CrossingPoint a, CrossingPoint b)
		{
			int c = a.point.X.CompareTo(b.point.X);
			return c != 0 ? c : a.point.Y.CompareTo(b.point.Y);
		}
	}

	/// <summary>
	/// An open line through a list of points.
	/// </summary>
	[LocalizedDescription("PolylineDescription")]
	public class Polyline : PolyPoints
	{
		private static readonly object EventCanEditPointsChanged = new object();
		private bool _canEditPoints = true;

		public Polyline()
			: this(new Point2D[0])
		{
		}

		public Polyline(IEnumerable<Point2D> points)
			: base(points)
		{
			Fill = null;
		}

		/// <summary>
		/// Whether the points can be moved interactively.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		public bool CanEditPoints
		{
			get { return _canEditPoints; }
			set
			{
				if (value != _canEditPoints)
				{
					GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, "CanEditPoints");
					OnGraphicChanging(args);
					_canEditPoints = value;
					FireEvent(EventCanEditPointsChanged, EventArgs.Empty);
					OnGraphicChanged(args);
				}
			}
		}

		protected override void UpdateGraphicsPath(GraphicsPath path)
		{
			AddPolylineShape(path, Points.ToArray());
		}

		protected override GraphicObject HitTestCore(Point2D point, DrawingContext context)
		{
			GraphicsPath path = Path;
			if (path.PointCount == 0)
				return null;
			if (Stroke != null && Stroke.HitTest(point, path, context))
				return this;
			return null;
		}
	}
}
