using System;
using System.ComponentModel;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// Represents a link attachment point on the specified sides or corner
	/// of the bounding box of a graphic object.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false)]
	public class BoundsAnchor : Anchor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BoundsAnchor"/> class.
		/// </summary>
		/// <param name="position">
		/// The position.
		/// </param>
		public BoundsAnchor (AnchorPosition position)
		{
			Position = position;
			CoordinateSpace = CoordinateSpace.ObjectBBox;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="BoundsAnchor"/> class positioned to <see cref="AnchorPosition.Center" />.
		/// </summary>
		public BoundsAnchor () : this (AnchorPosition.Center)
		{
		}

		/// <summary>
		/// Gets or sets the position of this anchor.
		/// </summary>
		/// <value>
		/// The default value is <see cref="AnchorPosition.Center" />.
		/// </value>
		[LocalizedCategory("Geometry")]
		[Localizable(true)]
		[LocalizedDescription ("BoundsAnchor_PositionDescription")]
		[DefaultValue(AnchorPosition.Center)]
		public AnchorPosition Position
		{
			get
			{
				return _position;
			}
			set
			{
				if (_position != value)
				{
					OnAnchorChanging ();
					_position = value;
					OnAnchorChanged ();
				}
			}
		}

		/// <summary>
		/// Gets or sets the connection point offset of this <see cref="BoundsAnchor" />.
		/// </summary>
		/// <value>
		/// The default value is the empty point.
		/// </value>
		[LocalizedDescription ("BoundsAnchor_OffsetDescription")]
		[Localizable(true)]
		[LocalizedCategory("Geometry")]
		[DefaultValue(typeof(Point2D), "0,0")]
		public Point2D Offset
		{
			get
			{
				return _offset;
			}
			set
			{
				if (_offset != value)
				{
					OnAnchorChanging ();
					_offset = value;
					OnAnchorChanged ();
				}
			}
		}

		/// <summary>
		/// Gets or sets the coordinate space in which the value of the <see cref="Offset"/> property is expressed.
		/// </summary>
		/// <value>
		/// The offset is expressed relative to the graphic object's bounding box.
		/// The default value is <see cref="Diagrammer.CoordinateSpace.ObjectBBox"/>.
		/// </value>
		[LocalizedCategory("Geometry")]
		[DefaultValue(CoordinateSpace.ObjectBBox)]
		[Localizable(true)]
		[LocalizedDescription ("BoundsAnchor_CoordinateSpaceDescription")]
		public CoordinateSpace CoordinateSpace
		{
			get
			{
				return _coordinateSpace;
			}
			set
			{
				if (_coordinateSpace != value)
				{
					OnAnchorChanging ();
					_coordinateSpace = value;
					OnAnchorChanged ();
				}
			}
		}

		/// <summary>
		/// Returns the bounds of the owner for the specified transform; by default
		/// these are the graphic's styled bounds.
		/// </summary>
		protected virtual Rectangle2D GetOwnerBounds (Transform t)
		{
			return Owner.GetStyledBounds (t);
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
			// Unless the reference point is the center or the bounds are degenerate, the geometry
			// is scaled about the center so that the smaller side becomes MINIMUM_BOUNDS_SIZE.
			// Example: 20x100 bounds give scale 25, or 500x2500. Otherwise t stays identity.
			Rectangle2D bounds = GetOwnerBounds (Transform.Identity);
			Point2D center = GeometryUtil.GetCenter (bounds);
			Transform t = Transform.Identity;
			float pathMin = Math.Min (bounds.Width, bounds.Height);
			float scale;
			if (center != referencePoint && !GeometryUtil.IsNear0 (pathMin))
			{
				scale = MINIMUM_BOUNDS_SIZE / pathMin;
				t = new Transform (scale, scale, bounds.Center);
			}
			referencePoint = t.TransformPoint (referencePoint);

			// we need to keep track of the undistorted path in order to calculate
			// connection points correctly in the scale case.
			Rectangle2D undistortedBounds = bounds;
			// The owner is asked for its bounds under t, and the side points are taken from that
			// scaled result.
			bounds = GetOwnerBounds (t);
			center = GeometryUtil.GetCenter (bounds);

			// compute dynamically
			if (_position == AnchorPosition.Automatic)
			{
				// check all 4 sides and get the closest.

				// top
				Point2D p = GetPointFromPosition (AnchorPosition.Top, bounds, center);
				// Automatic picks the nearest of the points for Top, Right, Bottom and Left. The
				// comparison is strict, so on a tie the earlier side in that order wins.
				double dist = GeometryUtil.GetDistance (p, referencePoint);
				double dist2 = dist;
				connectionPoint = p;

				// right
				p = GetPointFromPosition (AnchorPosition.Right, bounds, center);
				dist = GeometryUtil.GetDistance (p, referencePoint);
				if (dist < dist2)
				{
					dist2 = dist;
					connectionPoint = p;
				}

				// bottom
				p = GetPointFromPosition (AnchorPosition.Bottom, bounds, center);
				dist = GeometryUtil.GetDistance (p, referencePoint);
				if (dist < dist2)
				{
					dist2 = dist;
					connectionPoint = p;
				}

				// left
				p = GetPointFromPosition (AnchorPosition.Left, bounds, center);
				dist = GeometryUtil.GetDistance (p, referencePoint);
				if (dist < dist2)
				{
					dist2 = dist;
					connectionPoint = p;
				}
			}
			else
			{
				// current position
				connectionPoint = GetPointFromPosition (_position, bounds, center);
			}

			// restore the undistorted path.
			bounds = undistortedBounds;

			// The results are mapped back to unscaled space before the offset is applied, so the
			// offset uses the undistorted bounds.
			connectionPoint = t.Inverse ().TransformPoint (connectionPoint);
			originPoint = t.Inverse ().TransformPoint (center);

			// apply offset
			float dx, dy;
			// In ObjectBBox space the offset is a fraction of the bounds: X 0.1 on width 200 gives
			// dx 20. The same shift is applied to the origin as well, so the link direction is
			// kept.
			if (!_offset.IsEmpty)
			{
				if (_coordinateSpace == CoordinateSpace.ObjectBBox)
					dx = _offset.X * bounds.Width;
				else
					dx = _offset.X;
				if (_coordinateSpace == CoordinateSpace.ObjectBBox)
					dy = _offset.Y * bounds.Height;
				else
					dy = _offset.Y;

				connectionPoint.X += dx;
				connectionPoint.Y += dy;
				originPoint.X += dx;
				originPoint.Y += dy;
			}
		}

		private static Point2D GetPointFromPosition (AnchorPosition position, Rectangle2D bounds, Point2D center)
		{
			// horizontal position
			float x;
			// The tests run in order: Left beats CenterH, and with neither bit set the right edge
			// is used. The vertical test works the same way with Top, CenterV and Bottom.
			if ((position & AnchorPosition.Left) != 0)
				x = bounds.X;
			else if ((position & AnchorPosition.CenterH) != 0)
				x = center.X;
			else
				x = bounds.Right;

			// vertical position
			float y;
			if ((position & AnchorPosition.Top) != 0)
				y = bounds.Y;
			else if ((position & AnchorPosition.CenterV) != 0)
				y = center.Y;
			else
				y = bounds.Bottom;

			return new Point2D (x, y);
		}

		/// <summary>
		/// Returns <see langword="true" /> when the position is <see cref="AnchorPosition.Automatic"/>.
		/// </summary>
		public override bool NeedsReferencePoint ()
		{
			return _position == AnchorPosition.Automatic;
		}

		/// <summary>
		/// Returns the formatted name of this instance.
		/// </summary>
		public override string ToString ()
		{
			return String.Format (Properties.Resources.Anchor_BoundsAnchorFormat, _position);
		}

		/// <summary>
		/// Indicates whether the specified anchor and this anchor are of the same type
		/// and have the same position.
		/// </summary>
		public override bool IsSame (Anchor anchor)
		{
			// Offset and CoordinateSpace are not compared, so anchors at the same Position with
			// different offsets count as the same.
			if (!base.IsSame (anchor))
				return false;
			BoundsAnchor other = anchor as BoundsAnchor;
			return other != null && other._position == _position;
		}

		/// <summary>
		/// This anchor can be dragged when its not calculated automatically.
		/// </summary>
		protected override bool SupportsMove ()
		{
			// An Automatic anchor is recomputed from each reference point, so there is no fixed
			// position to drag.
			return Position != AnchorPosition.Automatic;
		}

		/// <summary>
		/// Moves this instance.
		/// </summary>
		/// <param name="offset">
		/// The offset in which the anchor must be moved.
		/// </param>
		public override void Move (Point2D offset)
		{
			float x = offset.X;
			float y = offset.Y;
			// In ObjectBBox space the delta is converted to a fraction: 20 on width 200 adds 0.1.
			// A zero width or height gives an infinite or NaN offset rather than an exception.
			if (_coordinateSpace == CoordinateSpace.ObjectBBox)
			{
				Rectangle2D bounds = GetOwnerBounds (Transform.Identity);
				x /= bounds.Width;
				y /= bounds.Height;
			}
			Offset = new Point2D (_offset.X + x, _offset.Y + y);
		}

		/// <summary>
		/// Holds the value of the position of this instance that gets returned by the public
		/// property of the same name.
		/// </summary>
		AnchorPosition _position;

		/// <summary>
		/// Holds the value of the offset of this instance that gets returned by the public
		/// property of the same name.
		/// </summary>
		Point2D _offset;

		/// <summary>
		/// Holds the value of the coordinate space of this instance that gets returned by the public
		/// property of the same name.
		/// </summary>
		CoordinateSpace _coordinateSpace;
	}
}
