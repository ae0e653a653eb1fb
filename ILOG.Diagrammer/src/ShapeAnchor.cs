using System;
using System.ComponentModel;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// Determines the position of a link by computing the intersection of the outline of the
	/// owner with a ray originating from the reference point.
	/// </summary>
	[DesignTimeVisible (false), ToolboxItem (false)]
	public class ShapeAnchor : Anchor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeAnchor"/> class.
		/// </summary>
		public ShapeAnchor ()
		{
		}

		/// <summary>
		/// Gets or sets the distance between the connection border and the connection location.
		/// </summary>
		/// <value>This is a positive value used to specify a custom distance between the
		/// connection location and the connection border. The default is 0, which means
		/// the connection is attached directly to the border in the direction of the
		/// connection point.
		/// </value>
		[DefaultValue(0f)]
		[LocalizedCategory("Geometry")]
		[Localizable(true)]
		[LocalizedDescription("The distance between the shape and the connection point.")]
		public float Distance
		{
			get
			{
				return _distance;
			}
			set
			{
				if (_distance != value)
				{
					OnAnchorChanging ();
					_distance = value;
					OnAnchorChanged ();
				}
			}
		}

		/// <summary>
		/// Gets or sets the shape center offset.
		/// </summary>
		/// <value>
		/// The float values are expressed relative to the shape's bounding box.
		/// The default value is the empty point.
		/// </value>
		[LocalizedDescription("ShapeAnchor_CenterOffsetDescription")]
		[LocalizedCategory("Geometry")]
		[Localizable(true)]
		[DefaultValue(typeof(Point2D), "0,0")]
		public Point2D CenterOffset
		{
			get
			{
				return _centerOffset;
			}
			set
			{
				if (_centerOffset != value)
				{
					OnAnchorChanging ();
					_centerOffset = value;
					OnAnchorChanged ();
				}
			}
		}

		/// <summary>
		/// Gets the connection point and origin point for a reference point.
		/// </summary>
		/// <param name="referencePoint">
		/// The reference point.
		/// </param>
		/// <param name="connectionPoint">
		/// Contains the connection point when this function returns.
		/// </param>
		/// <param name="originPoint">
		/// Contains the origin point when this function returns.
		/// </param>
		public override void GetPoint (Point2D referencePoint, out Point2D connectionPoint, out Point2D originPoint)
		{
			Rectangle2D bounds = Owner.GetStyledBounds (Transform.Identity);
			Point2D center = bounds.Center;
			float pathMin = Math.Min (bounds.Width, bounds.Height);
			// Degenerate bounds, or a reference point at the center, give no direction, so both
			// points collapse to the center.
			if (GeometryUtil.IsNear0 (pathMin) || center == referencePoint)
			{
				connectionPoint = originPoint = center;
				return;
			}

			Transform t = Transform.Identity;
			// The smaller side is scaled to MINIMUM_BOUNDS_SIZE: 40x200 bounds give scale 12.5.
			float scale = MINIMUM_BOUNDS_SIZE / pathMin;
			t = new Transform (scale, scale, center);
			referencePoint = t.TransformPoint (referencePoint);

			connectionPoint = GetPointOnOutline (referencePoint, t, out originPoint);
			originPoint = t.Inverse ().TransformPoint (originPoint);
			connectionPoint = t.Inverse ().TransformPoint (connectionPoint);

			// adjust if "Distance" is different from 0
			float dx = originPoint.X - connectionPoint.X;
			float dy = originPoint.Y - connectionPoint.Y;
			float length = (float) Math.Sqrt (dx * dx + dy * dy);
			float ratio;
			if (!GeometryUtil.IsNear0 (length))
			{
				ratio = _distance / length;
				connectionPoint.X = connectionPoint.X - dx * ratio;
				connectionPoint.Y = connectionPoint.Y - dy * ratio;
			}
		}

		/// <summary>
		/// Returns <see langword="true" />.
		/// </summary>
		public override bool NeedsReferencePoint ()
		{
			return true;
		}

		/// <summary>
		/// Returns the formatted name of this instance.
		/// </summary>
		public override string ToString ()
		{
			return Properties.Resources.Anchor_ShapeAnchorFormat;
		}

		/// <summary>
		/// Indicates whether the specified anchor and this anchor are the same type
		/// and have the same distances.
		/// </summary>
		public override bool IsSame (Anchor obj)
		{
			if (!base.IsSame (obj))
				return false;
			// CenterOffset is not compared, only the type, the duplicate flags and Distance.
			return (obj is ShapeAnchor && ((ShapeAnchor) obj).Distance == Distance);
		}

		/// <summary>
		/// This anchor is valid for all types of shape.
		/// </summary>
		public override bool ValidFor (GraphicObject obj)
		{
			return true;
		}

		private Point2D GetPointOnOutline (Point2D referencePoint, Transform t, out Point2D originPoint)
		{
			Rectangle2D bounds = Owner.GetStyledBounds (t);
			originPoint = GeometryUtil.GetCenter (bounds);
			// The offset is a fraction of the scaled bounds: 0.25 on width 500 adds 125, which is
			// the same quarter width once mapped back.
			if (!_centerOffset.IsEmpty)
			{
				originPoint.X += bounds.Width * _centerOffset.X;
				originPoint.Y += bounds.Height * _centerOffset.Y;
			}
			return AnchorUtil.GetPointOnOutline (Owner, bounds, t, referencePoint, originPoint);
		}

		/// <summary>
		/// Holds the value of the distance of this instance that gets returned by the public
		/// property of the same name.
		/// </summary>
		private float _distance;

		/// <summary>
		/// Holds the value of the center offset of this instance that gets returned by the public
		/// property of the same name.
		/// </summary>
		private Point2D _centerOffset = Point2D.Empty;
	}
}
