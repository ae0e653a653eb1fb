#region Using directives

using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;
using System;
using System.ComponentModel;
using Type = System.Type;
using System.Drawing.Drawing2D;

#endregion // Using directives 

namespace ILOG.Diagrammer.Graphic {
    /// <summary>
    /// Keeps the owning scale in step with its label list: every mutation that reaches the base
    /// collection is followed by LabelsHasChanged on that scale.
    /// </summary>
    internal class ScaleLabelCollection : System.Collections.ObjectModel.Collection<object> {
        private ScaleBase _scale;
        
        public ScaleLabelCollection(ScaleBase scale) {
            _scale = scale;
        }
        
        protected override void ClearItems() {
            base.ClearItems();
            NotifyScale();
        }
        
        protected override void InsertItem(int index, object item) {
            base.InsertItem(index, item);
            NotifyScale();
        }
        
        protected override void RemoveItem(int index) {
            base.RemoveItem(index);
            NotifyScale();
        }
        
        protected override void SetItem(int index, object item) {
            // Assigning an equal value (by object.Equals, so two nulls also count as equal) is a
            // no-op and raises no notification.
            if (object.Equals(item, this[index])) {
                return;
            }

            base.SetItem(index, item);
            NotifyScale();
        }
        
        private void NotifyScale() {
            _scale.LabelsHasChanged();
        }
    }
     
    /// <summary>
    /// A linear scale.
    /// </summary>
    [CreateObjectInteractor("ILOG.Diagrammer.Windows.Forms.CreateLineInteractor, ILOG.Diagrammer, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340")]
    [SelectionGraphicAttribute(typeof(LineSelectionGraphic))]
    [LocalizedDescription("LinearScale_Description")]
    public class LinearScale : ScaleBase, ILineShape, IPolyPointsShape
        {
        #region Static members

        static readonly object EventTickDirectionChanged = new object();

        static readonly object EventPointsChanged = new object();
        private const LinearScaleTickDirection _defaultTickDirection = LinearScaleTickDirection.Left;

        #endregion // Static members

        #region Fields

        private Point2DCollection _points;
        private LinearScaleTickDirection _tickDirection;

        #endregion // Fields
        
        #region Constructors

        /// <summary>
        /// Constructs a LinearScale object.
        /// </summary>
        /// <remarks>
        /// The StartPoint is (0,0) and the EndPoint is (200,0).
        /// </remarks>
        public LinearScale() {
            // The scale always holds exactly two points: index 0 is StartPoint (value 0) and index
            // 1 is EndPoint.
            _points = new Point2DCollection (
                new Point2D[]{ new Point2D(0, 0), new Point2D(200, 0)}
                );
            // Fixed size keeps the two-point rule, since StartPoint and EndPoint index the
            // collection directly.
            _points.IsFixedSize = true;

            // Point edits reach the graphic only through these handlers, so the changing and
            // changed notifications bracket every point update.
            _points.CollectionChanging += new EventHandler(PointsIsChanging);
            _points.CollectionChanged += new EventHandler(PointsHasChanged); 
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the starting (value=0) point of the scale.
        /// </summary>
        /// <value>The starting point.</value>
        [Localizable(true)]
        [LocalizedDescription("LinearScale_StartPointDescription")]
        [LocalizedCategory("Geometry")]
        public Point2D StartPoint{
            get {
                return _points[0];
            }
            set { 
                _points[0] = value;
            }
        }

        /// <summary>
        /// Gets or sets the ending (maximum value) point of the scale.
        /// </summary>
        /// <value>The ending point.</value>
        [Localizable(true)]
        [LocalizedCategory("Geometry")]
        [LocalizedDescription("LinearScale_EndPointDescription")]
        public Point2D EndPoint{
            get { 
                return _points[1];
            }
            set { 
                _points[1] = value;
            }
        }

        /// <summary>
        /// Gets or sets the direction of the ticks.
        /// </summary>
        /// <value>The tick direction.</value>
        [DefaultValue(LinearScaleTickDirection.Left)]
        [LocalizedDescription("Scale_TickDirectionDescription")]
        [Localizable(true)]
        [LocalizedCategory("Scale_ScaleCategory")]
        public LinearScaleTickDirection TickDirection {
            get {
                return _tickDirection;
            }
            set {
                if (value != _tickDirection) {
                    LinearScaleTickDirection old = _tickDirection;
                    // Raised as a Bounds change, not a geometry change, because flipping the tick
                    // side moves ticks and labels but leaves the baseline where it is.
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
        protected virtual void OnTickDirectionChanged(LinearScaleTickDirection oldvalue, LinearScaleTickDirection newvalue) {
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

        #region ResizeGripperSensor

        /// <summary>
        /// Determines if this graphic supports the <see cref="Diagrammer.PreferredWidth" />
        /// member.
        /// </summary>
        /// <value>false.</value>
        public override bool HasPreferredWidth {
            get {
                return false;
            }
        }

        /// <summary>
        /// Determines if this graphic supports the <see cref="Diagrammer.PreferredHeight" />
        /// member.
        /// </summary>
        /// <value>false.</value>
        public override bool HasPreferredHeight {
            get {
                return false;
            }
        }

        #endregion // IGraphicResizable Members

        #endregion // Properties

        #region Operations

        #region  Interface to implement member
		/// <summary>
        /// Gets bounding rectangle defining this graphic object
        /// in its parent's coordinates.
        /// </summary>
        /// <returns>the bounding rectangle.</returns>
        protected override Rectangle2D GetGeometryBounds() {  
            // The geometry is the box spanned by the two end points, so a horizontal or vertical
            // scale has a zero width or height.
            return Util.GeometryUtil.GetRectangleFromPoints(_points);
        }

        /// <summary>
        /// Sets bounding rectangle defining this graphic object in its
        /// parent's coordinates.
        /// </summary>
        /// <param name="rect">The new rectangle.</param>
        protected override void SetGeometryBounds(Rectangle2D rect) { 
            Point2D[] p = new Point2D[]{StartPoint, EndPoint};
            Rectangle2D geom = GeometryBounds;
            // A scaling transform cannot stretch a zero extent, so when a flat box is given a
            // non-zero size the points are set to the new box corners instead. For example, a line
            // from (0,0) to (200,0) sized to (10,10,50,40) becomes (10,10) to (60,50).
            if (geom.Width == 0 && rect.Width != 0 || geom.Height == 0 && rect.Height != 0) {
                p[0] = rect.Location;
                p[1] = rect.BottomRight;
            } else {
                // Otherwise both points are mapped by the transform that takes the old box onto
                // the new one, keeping their relative place.
                Transform t = Util.GeometryUtil.ComputeNonNullTransform (geom, rect);
                t.TransformPoints(p);
            }
            // Both points are set together, so the collection raises one changing and changed pair
            // rather than one per point.
            _points.Set(p);
        }
        
        /// <summary>
        /// Sets the geometry of the graphic relative to its parent's coordinate
        /// space and given transform.
        /// </summary>
        /// <param name="t">the transform.</param>
        /// <param name="rect">the new geometry.</param>
        public override void SetBounds(Transform t, Rectangle2D rect) {
            // Zoom mode scales the whole graphic through the base class, so the points are left as
            // they are.
            if (ResizeMode == ILOG.Diagrammer.ResizeMode.Zoom) {
                base.SetBounds(t, rect); 
                return;
            }
            Point2D[] p = new Point2D[]{ StartPoint, EndPoint };
            // The old box is measured in the transformed space, which is the same space as rect.
            Rectangle2D geom = GetBounds(t);
            if (geom.Width == 0 && rect.Width != 0 || geom.Height == 0 && rect.Height != 0) {
                p[0] = rect.Location;
                p[1] = rect.BottomRight;
                // The corners of rect are in transformed space, so the inverse maps them back into
                // the scale's own coordinates.
                t = t.Inverse();
            } else {
                Transform tr = Util.GeometryUtil.ComputeNonNullTransform (geom, rect);
                // The box-to-box mapping is computed in transformed space, so the points go
                // forward through t, are mapped, and then come back through the inverse of t.
                tr = t * tr;
                tr *= t.Inverse();
                t = tr;
            }
            t.TransformPoints(p);
            _points.Set(p);
        }
        #endregion // Interface to implement member

        #region Protected members

        #region Redefine AddBaseLine
        /// <summary>
        /// Adds the baseline to the specified path.
        /// </summary>
        /// <param name="path">The path to add the baseline to.</param>
        protected override void AddBaseLine(System.Drawing.Drawing2D.GraphicsPath path) {
            Shape.AddLineShape(path, StartPoint, EndPoint);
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
            Point2D p = this.StartPoint;
            Point2D e = this.EndPoint;
            float tickSign = 1;
            // Horizontal case: ticks are offset straight up or down, so no trigonometry is needed
            // and the coordinates stay exact.
            if (e.Y == p.Y) {
                            p1 = new Point2D((float)(p.X + tickPosition * (e.X - p.X)), p.Y);
                // Left and Right are taken relative to the direction from start to end, so a line
                // drawn right to left flips the offset sign.
                if (this.TickDirection == LinearScaleTickDirection.Left && e.X > p.X ||
                    TickDirection == LinearScaleTickDirection.Right && e.X < p.X)
                {
                                spacing1 = -spacing1;
                    spacing2 = -spacing2;
                    tickSign = -1;
                }
                p2 = new Point2D(p1.X, p1.Y + spacing1);
                p3 = new Point2D(p1.X, p1.Y + spacing1 + spacing2);
                // p4 is 100 units out along the tick direction and gives only the direction, not a
                // tick length.
                p4 = new Point2D(p1.X, p1.Y + 100 * tickSign);
            } else if (e.X == p.X) {
                p1 = new Point2D(p.X, (float)(p.Y + tickPosition * (e.Y - p.Y)));
                if (this.TickDirection == LinearScaleTickDirection.Left &&
                    e.Y < p.Y || TickDirection == LinearScaleTickDirection.Right &&
                    e.Y > p.Y  ) {
                    spacing1 = -spacing1;
                    spacing2 = -spacing2;
                    tickSign = -1;
                }
                p2 = new Point2D(p1.X + spacing1, p1.Y);
                p3 = new Point2D(p1.X + spacing1 + spacing2, p1.Y);
                p4 = new Point2D(p1.X + 100 * tickSign, p1.Y);
            } else {
                p1 = new Point2D((float)(p.X + tickPosition * (e.X - p.X)),
                              (float)(p.Y + tickPosition * (e.Y - p.Y)));
                // General case: the tick runs perpendicular to the baseline, a quarter turn to one
                // side or the other of its direction. For example, with the line along 45 degrees,
                // Left points along -45 degrees.
                double angle = System.Math.Atan2(e.Y - p.Y, e.X - p.X);
                if (this.TickDirection == LinearScaleTickDirection.Left)
                    angle -= System.Math.PI / 2;
                else
                    angle += System.Math.PI / 2;
                double cos = System.Math.Cos(angle);
                double sin = System.Math.Sin(angle);
                p2 = new Point2D((float)(p1.X + spacing1 * cos), (float)(p1.Y + spacing1 * sin));
                p3 = new Point2D((float)(p1.X + (spacing1 + spacing2) * cos), (float)(p1.Y + (spacing1 + spacing2) * sin));
                p4 = new Point2D((float)(p1.X + 100 * cos), (float)(p1.Y + 100 * sin));
            }
        }
        #endregion // Bounds utilities
        
        #region GetPointFromPosition

        /// <summary>
        /// Gets the point at the specified position.
        /// </summary>
        /// <param name="position">a value in [0..1]</param>
        /// <returns>the point at the given position.</returns>
        protected override Point2D GetPointFromPosition(double position) {
            Point2D start = StartPoint;
            Point2D end = EndPoint;
            // Linear interpolation: position 0 gives StartPoint, 1 gives EndPoint, and values
            // outside [0..1] extend the line past its ends.
            return new Point2D ( (float)(start.X + position * (end.X - start.X)),
                                 (float)(start.Y + position * (end.Y - start.Y)));
        }
        #endregion // GetPointFromPosition

        #region GetPositionFromPoint

        /// <summary>
        /// Gets the position from a point. (Converse of GetPointFromPosition)
        /// </summary>
        /// <param name="p">The point.</param>
        /// <returns>A value in [0..1]</returns>
        protected override double GetPositionFromPoint(Point2D p) {
            Point2D start = StartPoint;
            Point2D end = EndPoint;
            // Horizontal line: only X matters. If the two points are equal this divides zero by
            // zero.
            if (end.Y == start.Y) {
                return (float)(p.X - start.X) / (end.X - start.X);
            }
            if (end.X == start.X) {
                return (float)(p.Y - start.Y) / (end.Y - start.Y);
            }
            // Otherwise p is projected onto the baseline along a perpendicular through p, and the
            // ratio is read from X alone, which is non-zero along a slanted line.
            double angle = Math.Atan2(end.Y - start.Y, end.X - start.X) + Math.PI / 2; 
            Point2D p2 = new Point2D((float)(p.X + 100 * Math.Cos(angle)),
                                     (float)(p.Y + 100 * Math.Sin(angle)));
            Point2D pIntersect = ILOG.Diagrammer.Util.GeometryUtil.GetLineIntersection(start, end, p, p2);
            return (pIntersect.X - start.X) / (float)(end.X - start.X);
        }
        #endregion // GetPositionFromPoint

        #endregion // Protected members

        #region Event handlers

        /// <summary>
        /// The graphic's changing notification comes before the points hook, and after a change the
        /// points hook runs before the graphic's changed notification, so the hooks are bracketed
        /// by the graphic notifications.
        /// </summary>
        private void PointsIsChanging(object sender, EventArgs args) {
            OnGraphicChanging(GraphicChange.GeometryBounds);
            OnPointsChanging();
        }

        private void PointsHasChanged(object sender, EventArgs args) {
            OnPointsChanged();
            OnGraphicChanged(GraphicChange.GeometryBounds);
        }

        /// <summary>
        /// On points changing.
        /// </summary>
        protected virtual void OnPointsChanging() { }

        #endregion // Event handlers

        #region Points

        /// <summary>
        /// Called when the points has changed.
        /// </summary>
        protected virtual void OnPointsChanged() {
            InvalidatePathAndCache();
            FireEvent(EventPointsChanged, EventArgs.Empty);
        }
        
        /// <summary>
        /// Occurs when the set of Points has changed.
        /// </summary>
        [LocalizedDescription("LinearScale_PointsChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler PointsChanged {
            add { Events.AddHandler(EventPointsChanged, value); }
            remove { Events.RemoveHandler (EventPointsChanged, value); }
        }
        #endregion // Points

        #endregion // Operations
    
        #region IPolyPointsShape Members

        Util.Collection<Point2D> IPolyPointsShape.Points {
            get {
                return _points;
            }
        }

        bool IPolyPointsShape.IsClosed {
            get {
                return false;
            }
        }

        /// <summary>
        /// Tells editors that points may be moved but never added or removed, matching the
        /// fixed-size collection.
        /// </summary>
        bool IPolyPointsShape.HasFixedNumberOfPoints {
            get {
                return true;
            }
        }

        #endregion

        #region Text

        /// <summary>
        /// Gets/sets the text of the graphic.
        /// </summary>
        /// <value>a string.</value>
        [Browsable(false), EditorBrowsable (EditorBrowsableState.Never) ]
        public new string Text {
            // Hidden from the designer and from IntelliSense; the value is still passed through to
            // the base class.
            get { return base.Text; }
            set { base.Text = value; }
        }
        #endregion // Text
    }
}
