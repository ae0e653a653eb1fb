#region Using directives

using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;
using System;
using System.ComponentModel;
using Type = System.Type;
using System.Drawing;
using System.Drawing.Drawing2D;

#endregion // Using directives

namespace ILOG.Diagrammer.Graphic {
    /// <summary>
    /// A scale based on an arc geometry.
    /// </summary>
    [SelectionGraphicAttribute(typeof(ArcSelectionGraphic))]
    [LocalizedDescription("CircularScale_Description")]
    public class CircularScale : ScaleBase, IArcShape, IRectangularShape
        {
        #region Static members

        static readonly object EventRectangleChanged = new object();

        static readonly object EventStartAngleChanged = new object();

        static readonly object EventSweepAngleChanged = new object();

        static readonly object EventTickDirectionChanged = new object();
        /// <summary>
        /// The start and sweep angle fields and the DefaultValue attributes of StartAngle and
        /// SweepAngle take their defaults from these. The tick direction default is written out
        /// again in TickDirection's DefaultValue attribute and is the field's zero value, so those
        /// must be changed together with it.
        /// </summary>
        private const float _defaultStartAngle = 180;
        private const float _defaultSweepAngle = 180;
        private const CircularScaleTickDirection _defaultTickDirection = CircularScaleTickDirection.Outside;

        #endregion // Static members
        
        #region Fields
        private CircularScaleTickDirection _tickDirection;
        /// <summary>
        /// Both the arc and its ticks are inscribed in this box, an ellipse whose half-axes are
        /// half the width and half the height.
        /// </summary>
        private Rectangle2D _rectangle = new Rectangle2D(0,0,100,100);
        private float _startAngle = _defaultStartAngle;
        private float _sweepAngle = _defaultSweepAngle;
        #endregion // Fields

        #region Constructors
        /// <summary>
        /// Construct a circular scale with default values.
        /// </summary>
        public CircularScale() {}
        #endregion // Constructors
        
        #region Properties

        #region Rectangle Property

        /// <summary>
        /// Gets/Sets the bounding rectangle defining the scale.
        /// </summary>
        /// <value>a Rectangle2D.</value>
        /// <remarks>
        /// The initial values are (0,0,100,100).
        /// </remarks>
        [LocalizedCategory("Geometry")]
        [Localizable(true)]
        [LocalizedDescription("CircularScale_RectangleDescription")]
        public Rectangle2D Rectangle {
            get { return _rectangle; }
            set 
                {
                if (value != _rectangle)
                    {
                    Rectangle2D oldValue = _rectangle;
                    // Unlike TickDirection, a new rectangle changes the geometry bounds
                    // themselves.
                    GraphicChangeEventArgs e = new GraphicChangeEventArgs (this, GraphicChange.GeometryBounds, "Rectangle");
                    OnGraphicChanging(e);
                    _rectangle = value;
                    OnRectangleChanged (oldValue, value);
                    OnGraphicChanged (e);
                    }
                }
            }

        /// <summary>
        /// Called after the Rectangle property has changed.
        /// </summary>
        protected virtual void OnRectangleChanged(Rectangle2D oldvalue, Rectangle2D newvalue) {
            InvalidatePathAndCache();
            FireEvent(EventRectangleChanged, EventArgs.Empty);
            }

        /// <summary>
        /// Occurs when the property has changed.
        /// </summary>
        [LocalizedDescription("CircularScale_RectangleChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler RectangleChanged {
            add { Events.AddHandler(EventRectangleChanged, value); }
            remove { Events.RemoveHandler (EventRectangleChanged, value); }
        }

        #endregion // Rectangle Property

        #region StartAngle Property  

        /// <summary>
        /// Gets/sets the start angle of the base scale.
        /// </summary>
        /// <value>The start angle.</value>
        /// <remarks>
        /// StartAngle is a value, in degrees counterclockwise, between -360 and +360.
        /// 0 is at the right, 90 is at the top, 180 is at the left and 270 or -90 is at the bottom.
        /// </remarks>
        [LocalizedDescription("CircularScale_StartAngleDescription")]
        [LocalizedCategory("Geometry")]
        [DefaultValue(_defaultStartAngle)]
        [Localizable(true)]
        public float StartAngle {
            get { 
                return _startAngle;
            }
            set {
                if (value != _startAngle) {
                    float old = _startAngle;
                    GraphicChangeEventArgs e = new GraphicChangeEventArgs (this, GraphicChange.GeometryBounds, "StartAngle");
                    OnGraphicChanging(e);
                    _startAngle = value;
                    OnStartAngleChanged (old, value);
                    OnGraphicChanged (e);
                }
            }
        }

        /// <summary>
        /// Called when the start angle has changed.
        /// </summary>
        /// <param name="oldvalue">The old value.</param>
        /// <param name="newvalue">The new value.</param>
        protected virtual void OnStartAngleChanged(float oldvalue, float newvalue) {
            InvalidatePathAndCache();
            FireEvent(EventStartAngleChanged, EventArgs.Empty);
            }

        /// <summary>
        /// Occurs when the start angle has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("CircularScale_StartAngleChangedDescription")]
        public event EventHandler StartAngleChanged {
            add { Events.AddHandler(EventStartAngleChanged, value); }
            remove { Events.RemoveHandler (EventStartAngleChanged, value); }
        }
        #endregion // StartAngle Property  
        
        #region SweepAngle Property

        /// <summary>
        /// Gets/Sets the sweep angle of the base scale.
        /// </summary>
        [LocalizedDescription("CircularScale_SweepAngleDescription")]
        [Localizable(true)]
        [LocalizedCategory("Geometry")]
        [DefaultValue(_defaultSweepAngle)]
        public float SweepAngle {
            get { return _sweepAngle; }
            set {
                if (value != _sweepAngle) {
                    float old = _sweepAngle;
                    GraphicChangeEventArgs e = new GraphicChangeEventArgs (this, GraphicChange.GeometryBounds, "SweepAngle");
                    OnGraphicChanging(e);
                    _sweepAngle = value;
                    OnSweepAngleChanged (old, value);
                    OnGraphicChanged (e);
                }
            }
        }

        /// <summary>
        /// Called when the sweep angle has changed.
        /// </summary>
        /// <param name="oldvalue">The old value.</param>
        /// <param name="newvalue">The new value.</param>
        protected virtual void OnSweepAngleChanged(float oldvalue, float newvalue) {
            InvalidatePathAndCache(); 
            FireEvent(EventSweepAngleChanged, EventArgs.Empty);
            }

        /// <summary>
        /// Occurs when the sweep angle has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("CircularScale_SweepAngleChangedDescription")]
        public event EventHandler SweepAngleChanged {
            add { Events.AddHandler(EventSweepAngleChanged, value); }
            remove { Events.RemoveHandler (EventSweepAngleChanged, value); }
        }
        #endregion // SweepAngle Property

        /// <summary>
        /// Gets or sets the direction of the ticks.
        /// </summary>
        /// <value>The tick direction.</value>
        [DefaultValue(CircularScaleTickDirection.Outside)]
        [Localizable(true)]
        [LocalizedDescription("Scale_TickDirectionDescription")]
        [LocalizedCategory("Scale_ScaleCategory")]
        public CircularScaleTickDirection TickDirection {
            get {
                return _tickDirection;
            }
            set {
                if (value != _tickDirection) {
                    CircularScaleTickDirection old = _tickDirection;
                    GraphicChangeEventArgs e = new GraphicChangeEventArgs (this, GraphicChange.Bounds, "TickDirection");
                    OnGraphicChanging(e);
                    _tickDirection = value;
                    OnTickDirectionChanged (old, value);
                    OnGraphicChanged (e);
                }
            }
        }
        /// <summary>
        /// Called when TickDirection has changed.
        /// </summary>
        /// <param name="oldvalue">The old value.</param>
        /// <param name="newvalue">The new value.</param>
        /// <remarks>
        /// Sets the current path to Invalid and calls the TickDirectionChanged events.
        /// </remarks>
        protected virtual void OnTickDirectionChanged(CircularScaleTickDirection oldvalue, CircularScaleTickDirection newvalue) {
            InvalidatePathAndCache();
            FireEvent(EventTickDirectionChanged, EventArgs.Empty);
            }

        /// <summary>
        /// Occurs when the TickDirection property has changed.
        /// </summary>
        [LocalizedDescription("Scale_TickDirectionChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler TickDirectionChanged {
            add { Events.AddHandler(EventTickDirectionChanged, value); }
            remove { Events.RemoveHandler (EventTickDirectionChanged, value); }
        }

        #endregion // Properties

        #region Operations

        #region -- Interface to implement member --
		/// <summary>
        /// Gets bounding rectangle defining this graphic object
        /// in its parent's coordinates.
        /// </summary>
        /// <returns>the bounding rectangle.</returns>
        protected override Rectangle2D GetGeometryBounds() {  
            return _rectangle;
        }

        /// <summary>
        /// Sets bounding rectangle defining this graphic object in its
        /// parent's coordinates.
        /// </summary>
        /// <param name="rect">the new rectangle.</param>
        protected override void SetGeometryBounds(Rectangle2D rect) { 
            Rectangle = rect;
        }
        #endregion // Interface to implement member

        #region Protected members

        #region Redefine AddBaseLine
        /// <summary>
        /// Adds the baseline to the specified path.
        /// </summary>
        /// <param name="path">The path to add the baseline to.</param>
        protected override void AddBaseLine(System.Drawing.Drawing2D.GraphicsPath path) {
            Shape.AddArcShape(path, _rectangle, _startAngle, _sweepAngle);
        }
        #endregion // Redefine AddBaseLine
        
        #region Bounds utilities
        /// <summary>
        /// Computes coordinates to draw a tick.
        /// </summary>
        /// <param name="tickPosition">The position of the tick in [0..1]</param>
        /// <param name="p1">The center of the axis of the tick.</param>
        /// <param name="spacing1">The length along the axis between the center of the axis and the label.</param>
        /// <param name="p2">The position where a label should be drawn.</param>
        /// <param name="spacing2">The length along the axis betwen the text and the del end of the tick.</param>
        /// <param name="p3">The end of the tick.</param>
        /// <param name="p4">The end of this graphic.</param>
        protected internal override void ComputeTickPoints(double tickPosition, out Point2D p1, float spacing1, out Point2D p2, float spacing2, out Point2D p3, out Point2D p4) {
            // Angles are in degrees, and tickPosition 0 to 1 covers StartAngle to StartAngle +
            // SweepAngle. For example, with 180 and 180, position 0.5 is 270.
            double angle = StartAngle + SweepAngle * tickPosition;
            float w = Rectangle.Width * 0.5f;
            float h = Rectangle.Height * 0.5f;
            // The arc angle is mapped to the ellipse's parametric angle so that the tick lands on
            // the curve drawn by AddArcShape.
            double angle2 = ScaleAngle(angle, w, h);

            // angle keeps the unscaled direction, used for the tick direction; angle2 places the
            // point on the ellipse.
            angle *= Math.PI / 180;
            angle2 *= Math.PI / 180;
            double cos = Math.Cos(angle2);
            double sin = Math.Sin(angle2);
            float cx = Rectangle.X + w;
            float cy = Rectangle.Y + h;
            p1 = new Point2D((float)(cx + cos * w),
                          (float)(cy + sin * h));
            
            // The Inside direction points toward the centre, so the offsets are negated.
            if (this.TickDirection == CircularScaleTickDirection.Inside) {
                spacing1 = -spacing1;
                spacing2 = -spacing2;
            }

            // With no spacing and no label rotation, p2 to p4 collapse onto p1 and the
            // trigonometry is skipped.
            if (spacing1 != 0 || spacing2 != 0 || AutoRotateLabels) {
                // On a non-circular ellipse the ticks follow the unscaled angle from the centre,
                // not the parametric one.
                if (angle != angle2) {
                    cos = Math.Cos(angle);
                    sin = Math.Sin(angle);
                }
                p2 = new Point2D((float)(p1.X + cos * spacing1),
                              (float)(p1.Y + sin * spacing1));
                p3 = new Point2D((float)(p2.X + cos * spacing2),
                              (float)(p2.Y + sin * spacing2));
                p4 = new Point2D((float)(p1.X + cos * 100),
                              (float)(p1.Y + sin * 100));
            } else {
                p2 = p1;
                p3 = p1;
                p4 = p1;
            }
        }
        
        /// <summary>
        /// Maps a drawing angle in degrees to the parametric angle of an ellipse with half-axes w
        /// and h, keeping it in the same quadrant. With w equal to h the angle comes back
        /// unchanged.
        /// </summary>
        internal static double ScaleAngle(double angle, float w, float h) {
            // Only a single turn is removed, so the input must already lie within about -720 to
            // 720.
            if (angle > 360) {
                angle -= 360;
            } else if (angle < -360) {
                angle += 360;
            }
            angle = angle * Math.PI / 180;
            // Atan only returns values in -90 to 90, so the branches below move the result back
            // into the quadrant of the input. For example, 135 gives -45 plus 180, which is 135
            // when w equals h.
            double res = Math.Atan(Math.Tan(angle) * w / h);
            angle = angle * 180 / Math.PI;
            res = res * 180 / Math.PI;
                
                if (angle > 270) {
                res += 360;
                } else if (angle > 90) {
                res += 180;
                } else if (angle < -270) {
                res -= 360;
                } else if (angle < -90) {
                res -= 180;
                }
            return res;
        }
        #endregion // Bounds utilities

        #region Redefine GetLabelObject
        /// <summary>
        /// Gets the object to convert to string. 
        /// </summary>
        /// <param name="tickValue">The numeric value corresponding to the position.</param>
        /// <param name="labelIndex">The index of the Label</param>
        /// <returns>The object to convert to string. </returns>
        protected override object GetLabelObject(float tickValue, int labelIndex) {
            // On a full circle the minimum and maximum meet at the same point, so the minimum
            // label is left out to avoid printing over it.
            if (this.SweepAngle == 360 && tickValue == Minimum) 
                // each value is displayed twice so omit one.
                return null;
            return base.GetLabelObject(tickValue, labelIndex);
        }
        #endregion // Redefine GetLabelObject

        #region GetPointFromPosition

        /// <summary>
        /// Gets the point at the specified position.
        /// </summary>
        /// <param name="position">a value in [0..1]</param>
        /// <returns>the point at the given position.</returns>
        protected override Point2D GetPointFromPosition(double position) {
            double angle = StartAngle + SweepAngle * position;
            float w = Rectangle.Width * 0.5f;
            float h = Rectangle.Height * 0.5f;
            angle = ScaleAngle(angle, w, h);

            angle *= Math.PI / 180;
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            float cx = Rectangle.X + w;
            float cy = Rectangle.Y + h;
            return new Point2D((float)(cx + cos * w),
                              (float)(cy + sin * h));
        }
        #endregion // GetPointFromPosition

        #region GetPositionFromPoint

        /// <summary>
        /// Gets the position from a point. (Converse of GetPointFromPosition)
        /// </summary>
        /// <param name="p">The point.</param>
        /// <returns>A value in [0..1]</returns>
        protected override double GetPositionFromPoint(Point2D p) {
            float w = Rectangle.Width * 0.5f;
            float h = Rectangle.Height * 0.5f;
            float cx = Rectangle.X + w;
            float cy = Rectangle.Y + h; 
            double angle = Math.Atan2((p.Y - cy) / h, (p.X - cx) / w);
            angle = angle * 180 / Math.PI;
            // The half-axes are swapped here because this is the inverse of the mapping in
            // GetPointFromPosition.
            angle = ScaleAngle(angle, h, w);
            
            // The angle is unwrapped in the direction of the sweep so that points past the start
            // give a position in [0..1] rather than a negative one.
            if (SweepAngle > 0) {
                if (angle < _startAngle)
                    angle += 360;
            }
            else if(angle > _startAngle)
                    angle -= 360;
          
            return (angle - StartAngle)/SweepAngle;
        }
        #endregion // GetPositionFromPoint

        #endregion // Protected members

        #endregion // Operations

    }
}
