/*
 * Models the segments of a path owned by a PathData: move, line, cubic Bezier, elliptical arc and
 * close. Each segment can write itself in SVG-style path syntax with invariant-culture numbers,
 * add itself to a GDI+ GraphicsPath, and be transformed in place. AddToGraphicsPath is called
 * segment by segment with three cursor values passed by ref: the current point, the last control
 * point and the start of the current figure. Each segment therefore draws from where the previous
 * one ended and updates the cursor for the next. Changes are bracketed by OnChanging and
 * OnChanged, which notify the owning PathData when there is one.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Text;
using System.Globalization;

namespace ILOG.Diagrammer
{
	public abstract class PathSegment : ICloneable
	{
		/// <summary>
		/// The owning path, or null for a detached segment; while it is null, changes raise no
		/// notifications.
		/// </summary>
		internal PathData _path = null;
		
		protected PathSegment()
		{
		}

		internal abstract void Transform(Transform t);
		internal abstract Point2D EndPoint{get;}
		internal abstract void Append(StringBuilder builder);
		/// <summary>
		/// p is the current point, control the last control point and initial the start of the
		/// current figure; each override leaves p at the segment's end.
		/// </summary>
		internal abstract void AddToGraphicsPath(GraphicsPath path, ref PointF point, ref PointF control, ref PointF initial);
		internal void OnChanged(){
			if( _path!=null )
				_path.SegmentChanged();
		}
		internal void OnChanging()
		{
			if( _path!=null )
				_path.SegmentChanging();
		}

		#region ICloneable mbr

		/// <summary>
		/// Create a deep copy of the PathSegment object
		/// </summary>
		/// <returns>A deep copy of the PathSegment object</returns>
		public virtual object Clone(){
			// The copy starts detached: clearing _path keeps edits to the clone from notifying the
			// original's path.
			PathSegment o = (PathSegment)this.MemberwiseClone();
			o._path = null;
			return o;
		}

		#endregion

	}

	[TypeConverter(typeof( ArcSegmentTypeConverter ))]
	public sealed class ArcSegment : PathSegment
	{

		private Point2D _point;
		private bool _large;
		private bool _sweep;
		private Size2D _size;
		private double _xRotation;

		public ArcSegment() : this( Point2D.Empty, Size2D.Empty, 0, false, false)
		{
		}

		public ArcSegment( Point2D point, Size2D size, double xRotation, bool largeArc, bool sweep )
		{
			_point = point;
			_large = largeArc;
			_size = size;
			_xRotation = xRotation;
			_sweep = sweep;
		}

		internal override void AddToGraphicsPath(GraphicsPath path, ref PointF p, ref PointF control, ref PointF initial)
		{
			// Draws the arc from the current point p to Point, using the radii in Size, the
			// rotation and the two flags.
			PathUtilities.AddArc(path,p.X,p.Y,_size.Width,_size.Height,_xRotation,_large,_sweep,this.Point.X,this.Point.Y);
			p = (PointF)this.Point;
			control = p;
		}

		internal override void Append(StringBuilder builder)
		{
			// Writes "A w h rotation large sweep x y". For example, size 10x5, rotation 0, large
			// on, sweep off and end point (20,30) give A10 5 0 1 0 20 30. Invariant culture keeps
			// '.' as the decimal separator on any locale.
			builder.Append("A");
			builder.Append(_size.Width.ToString(CultureInfo.InvariantCulture));
			builder.Append(" ");
			builder.Append(_size.Height.ToString(CultureInfo.InvariantCulture));
			builder.Append(" ");
			builder.Append(_xRotation.ToString(CultureInfo.InvariantCulture));
			builder.Append(" ");
			builder.Append(_large?"1":"0");
			builder.Append(" ");
			builder.Append(_sweep?"1":"0");
			builder.Append(" ");
			builder.Append(_point.X.ToString(CultureInfo.InvariantCulture));
			builder.Append(" ");
			builder.Append(_point.Y.ToString(CultureInfo.InvariantCulture));
		}

		internal override void Transform(Transform t)
		{
			// The point and size are written to the fields directly, so one OnChanging/OnChanged
			// pair covers both, and it is raised even when nothing changes. Size goes through
			// TransformVector because it is a size, not a position.
			this.OnChanging();
			this._point = t.TransformPoint(this.Point);
			this._size = t.TransformVector(this.Size);
			this.OnChanged();
		}
		
		#region inherited mbr

		internal override Point2D EndPoint{
			get{
				return Point;
			}
		}

		#endregion

		
		#region public mbr

		public double XRotation{
			get{
				return _xRotation;
			}
			set{
				// Each setter compares first, so assigning the current value raises no change
				// notifications.
				if( _xRotation!=value ){
					this.OnChanging();
					_xRotation = value;
					OnChanged();
				}
			}
		}
		
		public bool SweepFlag{
			get{
				return _sweep;
			}
			set{
				if( _sweep!=value ){
					this.OnChanging();
					_sweep = value;
					this.OnChanged();
				}
			}
		}

		public bool LargeArc{
			get{
				return _large;
			}
			set{
				if( _large!=value ){
					this.OnChanging();
					_large = value;
					OnChanged();
				}
			}
		}

		public Size2D Size{
			get{
				return _size;
			}
			set{
				if( _size!=value ){
					this.OnChanging();
					_size = value;
					this.OnChanged();
				}
			}
		}

		public Point2D Point{
			get{
					return _point;
			}	
				set{
				if( _point!=value ){
					this.OnChanging();
					_point = value;
					this.OnChanged();
				}
			}
		}

		#endregion

	}

	[TypeConverter(typeof( CloseSegmentTypeConverter ))]
	public sealed class CloseSegment : PathSegment
	{

		public CloseSegment()
		{
		}

		#region inherited mbr

		/// <summary>
		/// A close segment has no coordinates, so transforming it changes nothing.
		/// </summary>
		internal override void Transform(Transform t)
		{
		}

		internal override Point2D EndPoint{
			get{
				// A close segment stores no point. The drawing position after a close comes from
				// AddToGraphicsPath, which moves back to initial.
				return Point2D.Empty;
			}
		}

		internal override void AddToGraphicsPath(GraphicsPath path, ref PointF p, ref PointF control, ref PointF initial)
		{
			// Closing the figure returns the cursor to the figure's start, so the next segment
			// begins there.
			path.CloseFigure();
			p = initial;
			control = initial;
		}

		internal override void Append(StringBuilder builder)
		{
			builder.Append("z");
		}

		#endregion
	}

	[TypeConverter(typeof ( LineSegmentTypeConverter ))]
	public sealed class LineSegment : PathSegment
	{
		private Point2D _p;

		public LineSegment() : this( 0,0 )
		{}

		public LineSegment( float x, float y)
		{
			_p = new Point2D( x, y);
		}

		public LineSegment( Point2D point )
		{
			_p = point;
		}
		
		#region inherited mbr

		internal override Point2D EndPoint{
			get{
				return Point;
			}
		}
		
		internal override void AddToGraphicsPath(GraphicsPath path, ref PointF p, ref PointF control, ref PointF initial)
		{
			path.AddLine(p.X,p.Y,_p.X,_p.Y);
			p = (PointF)_p;
			control = p;
		}

		internal override void Append(StringBuilder builder)
		{
			builder.Append("L");
			builder.Append(_p.X.ToString(CultureInfo.InvariantCulture));
			builder.Append(" ");
			builder.Append(_p.Y.ToString(CultureInfo.InvariantCulture));
		}

		internal override void Transform(Transform t)
		{
			// Goes through the Point setter, so an unchanged point raises no notifications, unlike
			// ArcSegment and BezierSegment, which always notify.
			this.Point = t.TransformPoint(this.Point);
		}
		
		#endregion

		#region public mbr

		public Point2D Point{
			get{
				return _p;
			}
			set{
				if( _p!=value ){
					OnChanging();
					_p = value;
						OnChanged();
				}
			}
		}

		#endregion

	}

	[TypeConverter(typeof( StartSegmentTypeConverter ))]
	public sealed class StartSegment : PathSegment
	{
		private Point2D _point;

		public StartSegment() : this( 0,0 )
		{}

		public StartSegment( float x, float y )
			:
			this( new Point2D( x,y ))
		{}

		public StartSegment( Point2D point )
		{
			_point = point;
		}

		#region inherited mbr

		internal override void Transform(Transform t)
		{
			this.Point = t.TransformPoint(this.Point);
		}

		internal override Point2D EndPoint{
			get{
				return Point;
			}
		}
		
		internal override void AddToGraphicsPath(GraphicsPath path, ref PointF p, ref PointF control, ref PointF initial)
		{
			// Starts a new figure in the GraphicsPath and records the point as initial, which a
			// later CloseSegment returns to.
			path.StartFigure();
			p = (PointF)this.Point;
			initial = p;
			control = p;
		}

		internal override void Append(StringBuilder builder)
		{
			// Writes "M x y"; for example, (5, 7.5) gives M5 7.5.
			builder.Append("M");
			builder.Append(_point.X.ToString(CultureInfo.InvariantCulture));
			builder.Append(" ");
			builder.Append(_point.Y.ToString(CultureInfo.InvariantCulture));
		}

		#endregion
		
		#region public mbr

		public Point2D Point{
			get{
				return _point;
			}
			set{
				if( _point!=value ){
					this.OnChanging();
					_point = value;
					OnChanged();
				}
			}
		}

		#endregion

	}

	[TypeConverter(typeof( BezierSegmentTypeConverter ))]
	public sealed class BezierSegment : PathSegment
	{

		private Point2D _point1;
		private Point2D _point2;
		private Point2D _point3;

		public BezierSegment() : this( 0,0,0,0,0,0 )
		{
		}


		public BezierSegment( float x1, float y1, float x2, float y2, float x3, float y3)
		{
			_point1 = new Point2D( x1,y1);
			_point2 = new Point2D( x2,y2);
			_point3 = new Point2D( x3,y3);
		}

		public BezierSegment( Point2D point1 , Point2D point2, Point2D point3 )
		{
			_point1 = point1;
			_point2 = point2;
			_point3 = point3;
		}
		
		#region inherited abstract mbr

		internal override Point2D EndPoint {
			get{
				return Point3;
			}
		}
		#endregion


		#region public mbr

		public Point2D Point1{
			get{
					return _point1;
			}
			set{
				if( _point1!=value ){
					this.OnChanging();
					_point1 = value;
					OnChanged();
				}
			}
		}
		public Point2D Point2{
			get{
					return _point2;
			}
				set{
				if( _point2!=value ){
					this.OnChanging();
					_point2 = value;
					OnChanged();
				}
			}
		}
		public Point2D Point3{
			get{
					return _point3;
			}
				set{
				if( _point3!=value ){
					this.OnChanging();
					_point3 = value;
					OnChanged();
				}
			}
		}

		#endregion
	
		internal override void Transform(Transform t)
		{
			// All three points change under one OnChanging/OnChanged pair, which is raised even
			// when the transform leaves them unchanged.
			this.OnChanging();
			_point1 = t.TransformPoint(_point1);
			_point2 = t.TransformPoint(_point2);
			_point3 = t.TransformPoint(_point3);
			this.OnChanged();
		}

		internal override void AddToGraphicsPath(GraphicsPath path, ref PointF p, ref PointF control, ref PointF initial)
		{
			// Cubic curve from the current point p, pulled by Point1 and Point2, ending at Point3.
			path.AddBezier(p.X,p.Y,Point1.X,Point1.Y,Point2.X,Point2.Y,Point3.X,Point3.Y);
			// control records the second control point, and p moves to the end point Point3.
			control = (PointF)Point2;
			p = (PointF)Point3;
		}

		/// <summary>
		/// Writes "C x1 y1 x2 y2 x3 y3" with the same invariant-culture number formatting as the
		/// other segments.
		/// </summary>
		internal override void Append(StringBuilder builder)
		{
			builder.Append("C");
			builder.Append(_point1.X.ToString(CultureInfo.InvariantCulture));
			builder.Append(" ");
			builder.Append(_point1.Y.ToString(CultureInfo.InvariantCulture));
			builder.Append(" ");
			builder.Append(_point2.X.ToString(CultureInfo.InvariantCulture));
			builder.Append(" ");
			builder.Append(_point2.Y.ToString(CultureInfo.InvariantCulture));
			builder.Append(" ");
			builder.Append(_point3.X.ToString(CultureInfo.InvariantCulture));
			builder.Append(" ");
			builder.Append(_point3.Y.ToString(CultureInfo.InvariantCulture));
		}
	}
}
