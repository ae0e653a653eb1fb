using System;
using System.Collections.Generic;
using System.ComponentModel;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Graphic;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// One end of a segment of a crossable object.
	/// </summary>
	public class CrossingEnd
	{
		internal Point2D point;

		internal CrossingEnd(Point2D point)
		{
			this.point = point;
		}

		public Point2D Point
		{
			get { return point; }
		}
	}

	/// <summary>
	/// A segment of the polyline of a crossable object: its ends (left is the one with the
	/// smaller x), the object and the index of the segment in its polyline.
	/// </summary>
	public class CrossingSegment
	{
		internal CrossingEnd left;
		internal CrossingEnd right;
		internal ICrossable owner;
		internal int polylineIndex;

		/// <summary>
		/// The segment from points[index] to points[index + 1] (no ends when
		/// <paramref name="points"/> is null).
		/// </summary>
		public CrossingSegment(Point2D[] points, int index, ICrossable owner, int polylineIndex)
		{
			if (points != null)
			{
				Point2D p1 = points[index];
				Point2D p2 = points[index + 1];
				bool swap = p1.X > p2.X || (p1.X == p2.X && p1.Y > p2.Y);
				left = new CrossingEnd(swap ? p2 : p1);
				right = new CrossingEnd(swap ? p1 : p2);
			}
			this.owner = owner;
			this.polylineIndex = polylineIndex;
		}

		public CrossingEnd Left
		{
			get { return left; }
		}

		public CrossingEnd Right
		{
			get { return right; }
		}

		public ICrossable Owner
		{
			get { return owner; }
		}

		public int PolylineIndex
		{
			get { return polylineIndex; }
		}
	}

	/// <summary>
	/// A point where a segment of a crossable object (segment1) crosses another segment
	/// (segment2).
	/// </summary>
	public class CrossingPoint
	{
		internal Point2D point;
		internal CrossingSegment segment1;
		internal CrossingSegment segment2;
		internal CrossingPointType type;
		internal int index;

		public CrossingPoint(CrossingPointType type, Point2D point, CrossingSegment segment1)
		{
			this.type = type;
			this.point = point;
			this.segment1 = segment1;
		}

		public Point2D Point
		{
			get { return point; }
		}

		public CrossingSegment Segment1
		{
			get { return segment1; }
		}

		public CrossingSegment Segment2
		{
			get { return segment2; }
		}
	}
}

namespace ILOG.Diagrammer
{
	/// <summary>
	/// The crossings of the links of a container: when enabled, each link of the container
	/// gets the points where it passes over the links before it in the painting order, and
	/// draws them as its crossing style says. The style and size are the defaults of the links
	/// of the container.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class LinkCrossings
	{
		private GraphicContainer _container;
		private LinkCrossingsEnableMode _enabled = LinkCrossingsEnableMode.False;
		private LinkCrossingsStyle _style = LinkCrossingsStyle.Default;
		private float _size;
		private bool _dirty = true;
		private bool _updating;

		[DefaultValue(LinkCrossingsEnableMode.False)]
		public LinkCrossingsEnableMode Enabled
		{
			get { return _enabled; }
			set
			{
				if (value != _enabled)
				{
					_enabled = value;
					Invalidate();
					if (_enabled == LinkCrossingsEnableMode.False)
						Clear();
				}
			}
		}

		[DefaultValue(LinkCrossingsStyle.Default)]
		public LinkCrossingsStyle Style
		{
			get { return _style; }
			set
			{
				if (value != _style)
				{
					_style = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The size of the crossings (0: the default).
		/// </summary>
		[DefaultValue(0f)]
		public float Size
		{
			get { return _size; }
			set
			{
				if (value != _size)
				{
					_size = value;
					Invalidate();
				}
			}
		}

		[Browsable(false)]
		public GraphicContainer Container
		{
			get { return _container; }
			set
			{
				if (value == _container)
					return;
				if (_container != null)
				{
					_container.ChildChanged -= ContainerChildChanged;
					_container.ChildrenHierarchyChanged -= ContainerChildrenHierarchyChanged;
					_container.Painting -= ContainerPainting;
				}
				_container = value;
				if (_container != null)
				{
					_container.ChildChanged += ContainerChildChanged;
					_container.ChildrenHierarchyChanged += ContainerChildrenHierarchyChanged;
					_container.Painting += ContainerPainting;
				}
				Invalidate();
			}
		}

		internal bool IsDefault()
		{
			return _enabled == LinkCrossingsEnableMode.False && _style == LinkCrossingsStyle.Default && _size == 0f;
		}

		private void Invalidate()
		{
			_dirty = true;
			if (_container != null && !_updating)
				_container.Invalidate();
		}

		private void ContainerChildChanged(object sender, GraphicChangeEventArgs e)
		{
			if (!_updating && e.Source is ICrossable && e.IsBoundsChangeEvent)
				_dirty = true;
		}

		private void ContainerChildrenHierarchyChanged(object sender, ChildrenHierarchyChangeEventArgs e)
		{
			_dirty = true;
		}

		private void ContainerPainting(object sender, EventArgs e)
		{
			Update();
		}

		/// <summary>
		/// Computes the crossings when something changed since the last time.
		/// </summary>
		internal void Update()
		{
			if (!_dirty || _updating || _container == null || _enabled != LinkCrossingsEnableMode.True)
				return;
			_dirty = false;
			_updating = true;
			try
			{
				Compute();
			}
			finally
			{
				_updating = false;
			}
		}

		private void Clear()
		{
			if (_container == null)
				return;
			_updating = true;
			try
			{
				foreach (object o in ((IManageChildren)_container).Children)
				{
					ICrossable c = o as ICrossable;
					if (c != null && c.CrossingPoints != null)
						c.CrossingPoints = null;
				}
			}
			finally
			{
				_updating = false;
			}
		}

		/// <summary>
		/// Each crossable gets the points where its segments cross the segments of the
		/// crossables painted before it; the points are in the space of the children.
		/// </summary>
		private void Compute()
		{
			List<ICrossable> crossables = new List<ICrossable>();
			List<CrossingSegment[]> segments = new List<CrossingSegment[]>();
			foreach (object o in ((IManageChildren)_container).Children)
			{
				ICrossable c = o as ICrossable;
				GraphicObject g = o as GraphicObject;
				if (c == null || g == null || !g.IsVisible)
					continue;
				Point2D[] points = c.CrossingSegments;
				if (!c.CrossingsEnabled || points == null || points.Length < 2)
				{
					if (c.CrossingPoints != null)
						c.CrossingPoints = null;
					continue;
				}
				points = (Point2D[])points.Clone();
				g.Transform.TransformPoints(points);
				CrossingSegment[] s = new CrossingSegment[points.Length - 1];
				for (int i = 0; i < s.Length; i++)
					s[i] = new CrossingSegment(points, i, c, i);
				crossables.Add(c);
				segments.Add(s);
			}
			for (int i = 0; i < crossables.Count; i++)
			{
				List<CrossingPoint> list = new List<CrossingPoint>();
				foreach (CrossingSegment s1 in segments[i])
				{
					for (int j = 0; j < i; j++)
					{
						foreach (CrossingSegment s2 in segments[j])
						{
							Point2D p;
							if (Intersect(s1, s2, out p))
							{
								CrossingPoint cp = new CrossingPoint(CrossingPointType.Intersection, p, s1);
								cp.segment2 = s2;
								list.Add(cp);
							}
						}
					}
				}
				if (list.Count > 0)
				{
					CrossingPoint[] a = list.ToArray();
					Array.Sort(a, new PointsComparer());
					crossables[i].CrossingPoints = a;
				}
				else if (crossables[i].CrossingPoints != null)
				{
					crossables[i].CrossingPoints = null;
				}
			}
		}

		/// <summary>
		/// True when the two segments cross at a point inside both.
		/// </summary>
		private static bool Intersect(CrossingSegment s1, CrossingSegment s2, out Point2D p)
		{
			p = Point2D.Empty;
			Point2D a = s1.left.point;
			Point2D b = s1.right.point;
			Point2D c = s2.left.point;
			Point2D d = s2.right.point;
			if (Math.Max(a.X, b.X) < Math.Min(c.X, d.X) || Math.Max(c.X, d.X) < Math.Min(a.X, b.X)
				|| Math.Max(a.Y, b.Y) < Math.Min(c.Y, d.Y) || Math.Max(c.Y, d.Y) < Math.Min(a.Y, b.Y))
				return false;
			double d1x = b.X - a.X, d1y = b.Y - a.Y, d2x = d.X - c.X, d2y = d.Y - c.Y;
			double den = d1x * d2y - d1y * d2x;
			if (Math.Abs(den) < 1e-9)
				return false;
			double t = ((c.X - a.X) * d2y - (c.Y - a.Y) * d2x) / den;
			double u = ((c.X - a.X) * d1y - (c.Y - a.Y) * d1x) / den;
			const double eps = 1e-6;
			if (t <= eps || t >= 1 - eps || u <= eps || u >= 1 - eps)
				return false;
			p = new Point2D((float)(a.X + t * d1x), (float)(a.Y + t * d1y));
			return true;
		}
	}
}
