using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// The geometry of a path: a list of segments (in the order of the SVG path commands),
	/// with a transform applied to them.
	/// </summary>
	[TypeConverter(typeof(PathDataConverter))]
	public class PathData : ICloneable
	{
		private PathSegmentCollection _segments;
		private Transform _transform = Transform.Identity;
		private Rectangle2D _bounds = Rectangle2D.Invalid;
		private Transform _boundsTransform;

		public PathData()
		{
			_segments = new PathSegmentCollection(this);
		}

		/// <summary>
		/// Occurs before a change of the segments or of the transform.
		/// </summary>
		public event EventHandler Changing;

		/// <summary>
		/// Occurs after a change of the segments or of the transform.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Replaces the segments by those of <paramref name="data"/>, path data in the SVG
		/// syntax (e.g. "M0 0L10 0L10 10z").
		/// </summary>
		public void SetGeometry(string data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			PathDataParser parser = new PathDataParser(data);
			parser.Parse();
			_segments.Clear();
			_segments.AddRange(parser.Segments);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PathSegmentCollection Segments
		{
			get { return _segments; }
		}

		/// <summary>
		/// The transform applied to the segments.
		/// </summary>
		public Transform Transform
		{
			get { return _transform; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (!value.Equals(_transform))
				{
					OnChanging();
					_transform = value;
					InvalidateBounds();
					OnChanged();
				}
			}
		}

		internal void SegmentChanging()
		{
			OnChanging();
		}

		internal void SegmentChanged()
		{
			InvalidateBounds();
			OnChanged();
		}

		private void OnChanging()
		{
			EventHandler handler = Changing;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		private void OnChanged()
		{
			EventHandler handler = Changed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Drops the cached bounds.
		/// </summary>
		internal void InvalidateBounds()
		{
			_bounds = Rectangle2D.Invalid;
			_boundsTransform = null;
		}

		/// <summary>
		/// Adds the figures of the segments, with <see cref="Transform"/> applied, to
		/// <paramref name="path"/>.
		/// </summary>
		public void AddToGraphicsPath(GraphicsPath path)
		{
			using (GraphicsPath figures = new GraphicsPath())
			{
				PointF point = PointF.Empty;
				PointF control = PointF.Empty;
				PointF initial = PointF.Empty;
				foreach (PathSegment segment in _segments)
					segment.AddToGraphicsPath(figures, ref point, ref control, ref initial);
				_transform.TransformGraphicsPath(figures);
				if (figures.PointCount > 0)
					path.AddPath(figures, false);
			}
		}

		/// <summary>
		/// The bounds of the segments mapped by <paramref name="t"/>.
		/// </summary>
		public Rectangle2D GetBounds(Transform t)
		{
			if (!_bounds.IsInvalid && _boundsTransform != null && _boundsTransform.Equals(t))
				return _bounds;
			Rectangle2D bounds;
			using (GraphicsPath figures = new GraphicsPath())
			{
				PointF point = PointF.Empty;
				PointF control = PointF.Empty;
				PointF initial = PointF.Empty;
				foreach (PathSegment segment in _segments)
					segment.AddToGraphicsPath(figures, ref point, ref control, ref initial);
				if (figures.PointCount == 0)
				{
					bounds = t.TransformRectangle(Rectangle2D.Empty);
				}
				else
				{
					using (Matrix m = t.ToMatrix())
					{
						bounds = GeometryUtil.GetBounds(figures, null, m);
					}
				}
			}
			_bounds = bounds;
			_boundsTransform = t;
			return bounds;
		}

		public object Clone()
		{
			PathData clone = new PathData();
			clone._transform = _transform;
			foreach (PathSegment segment in _segments)
				clone._segments.Add((PathSegment)segment.Clone());
			return clone;
		}

		/// <summary>
		/// The segments in the SVG path syntax.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			foreach (PathSegment segment in _segments)
			{
				if (builder.Length > 0)
					builder.Append(" ");
				segment.Append(builder);
			}
			return builder.ToString();
		}
	}

	/// <summary>
	/// The segments of a <see cref="PathData"/>; a change of the list is a change of the
	/// path.
	/// </summary>
	public class PathSegmentCollection : Collection<PathSegment>
	{
		private PathData _owner;

		internal PathSegmentCollection(PathData owner)
		{
			_owner = owner;
		}

		protected override void InsertItems(int index, IEnumerable<PathSegment> collection)
		{
			List<PathSegment> segments = new List<PathSegment>(collection);
			_owner.SegmentChanging();
			foreach (PathSegment segment in segments)
				segment._path = _owner;
			base.InsertItems(index, segments);
			_owner.SegmentChanged();
		}

		protected override void RemoveItems(int index, int count)
		{
			_owner.SegmentChanging();
			for (int i = index; i < index + count; i++)
				this[i]._path = null;
			base.RemoveItems(index, count);
			_owner.SegmentChanged();
		}

		protected override void ClearItems()
		{
			_owner.SegmentChanging();
			foreach (PathSegment segment in this)
				segment._path = null;
			base.ClearItems();
			_owner.SegmentChanged();
		}

		protected override void SetItem(int index, PathSegment item)
		{
			_owner.SegmentChanging();
			this[index]._path = null;
			item._path = _owner;
			base.SetItem(index, item);
			_owner.SegmentChanged();
		}

		protected override void MoveItem(int oldIndex, int newIndex)
		{
			_owner.SegmentChanging();
			base.MoveItem(oldIndex, newIndex);
			_owner.SegmentChanged();
		}
	}
}

namespace ILOG.Diagrammer
{
	/// <summary>
	/// Shows the properties of a path segment in the property grid.
	/// </summary>
	internal class ArcSegmentTypeConverter : ExpandableObjectConverter
	{
	}

	internal class CloseSegmentTypeConverter : ExpandableObjectConverter
	{
	}

	internal class LineSegmentTypeConverter : ExpandableObjectConverter
	{
	}

	internal class StartSegmentTypeConverter : ExpandableObjectConverter
	{
	}

	internal class BezierSegmentTypeConverter : ExpandableObjectConverter
	{
	}
}
