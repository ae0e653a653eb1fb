/*
 * Renders one string as a vector outline. The string, font, alignment and location are turned into
 * a GraphicsPath that is cached in _shape. Geometry bounds, styled bounds, painting, hit testing
 * and region intersection are all read from that one path. Any change to text, font, alignment or
 * location disposes the cached path, and the next query rebuilds it through EnsureShapeComputed. A
 * resize that keeps the size moves TextLocation; other resizes are trimmed to the aspect ratio and
 * applied as a transform. The selection graphic accepts only this type, resizes by zoom and hides
 * middle handles while the ratio is locked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Util;

using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic {
    [Designer("ILOG.Diagrammer.Design.TextDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(System.ComponentModel.Design.IDesigner)),
    SelectionGraphic(typeof(TextSelectionGraphic)),
    LocalizedDescription("TextObjectDescription")]
    public class Text : TextBase, IQueryGraphicsPath, IQueryOutlinePath {
        /// <summary>
        /// Empty text at the origin gives an empty path and zero-size bounds anchored at the
        /// location, so the object can still be moved.
        /// </summary>
        public Text() : this(Point2D.Empty, string.Empty, HorizontalTextAlignment.Left) { }
        public Text(Point2D location, string text) : this(location, text, HorizontalTextAlignment.Left) { }
        /// <summary>
        /// The location is written to the field, so it raises no change notification; text and
        /// alignment go through their setters and do raise them.
        /// </summary>
        public Text(Point2D location, string text, HorizontalTextAlignment alignment) {
            _textLocation = location;
            Text = text;
            HorizontalAlignment = alignment;
        }

        #region Graphic attributes
        /// <summary>
        /// Graphic attribute getter/setter for TextLocation.
        /// </summary>
        [LocalizedCategory("Geometry"),
        LocalizedDescription("TextObject_TextLocationDescription"),
        Localizable(true)]
        public Point2D TextLocation {
            get { return _textLocation; }
            set {
                // Assigning the current value does nothing, so no changing/changed pair is raised.
                if (_textLocation != value) {
                    Point2D oldValue = _textLocation;
                    // Reported as a geometry change because moving the anchor moves the whole
                    // outline.
                    GraphicChangeEventArgs arg = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "TextLocation");
                    OnGraphicChanging(arg);
                    _textLocation = value;
                    OnTextLocationChanged(value, oldValue);
                    OnGraphicChanged(arg);
                }
            }
        }

        /// <summary>
        /// Event handler that is called when the <see cref="TextLocation">TextLocation</see> has changed.
        /// </summary>
        /// <param name="newvalue">The new value of text location.</param>
        /// <param name="oldvalue">The old value of text location.</param>
        protected virtual void OnTextLocationChanged(Point2D newvalue, Point2D oldvalue) {
            // Both caches are dropped: the base class's styled bounds and the outline path here.
            // The path is rebuilt lazily on the next query.
            InvalidateStyledBounds();
            InvalidateTextShape();
            FireEvent(EventTextLocationChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Called when <see cref="TextLocation">TextLocation</see> has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged"),
        LocalizedDescription("TextObject_TextLocationChangedDescription")]
        public event EventHandler TextLocationChanged {
            add { Events.AddHandler(EventTextLocationChanged, value); }
            remove { Events.RemoveHandler(EventTextLocationChanged, value); }
        }
        #endregion

        #region Bounds and shape
        /// <summary>
        /// When the requested size equals the current transformed size, this is treated as a move.
        /// The screen-space offset is mapped back through the inverse transform and applied to
        /// GeometryBounds, which reaches SetGeometryBounds and TextLocation. For example, under a
        /// uniform scale of 2, a move of (10,4) becomes a local offset of (5,2).
        /// </summary>
        public override void SetBounds(Transform t, Rectangle2D rect) {
            Rectangle2D originalRect = GetBounds(t);
            if (rect.Size == originalRect.Size) {
                // only update the location
                Point2D vector = new Point2D(rect.X - originalRect.X, rect.Y - originalRect.Y);
                vector = t.Inverse().TransformVector(vector);
                rect = GeometryBounds;
                rect.Offset(vector);
                GeometryBounds = rect;
                return;
            }
            // A real resize is first trimmed to the text's aspect ratio when KeepAspectRatio is
            // set, then applied as a transform change.
            rect = CheckBounds(rect);
            SetBoundsWithTransform(t, originalRect, rect);
        }

        /// <summary>
        /// Only the rectangle's location is used, since the size comes from the font. The anchor
        /// shifts by the same offset as the bounds' corner: bounds at (10,20) asked to be at
        /// (15,18) move TextLocation by (5,-2).
        /// </summary>
        protected override void SetGeometryBounds(Rectangle2D rect) {
            Point2D loc = GeometryBounds.Location;
            TextLocation = new Point2D(_textLocation.X + (rect.X - loc.X), _textLocation.Y + (rect.Y - loc.Y));
        }

        protected override Rectangle2D GetGeometryBounds() {
            EnsureShapeComputed();
            return _geometryBounds;
        }

        /// <summary>
        /// Bounds of the bare outline without pen width; the identity case skips building a matrix.
        /// </summary>
        public override Rectangle2D GetBounds(Transform t) {
            EnsureShapeComputed();
            if (t.IsIdentity)
                return GeometryUtil.GetBounds(_shape);
            using (Matrix m = t.ToMatrix()) {
                return GeometryUtil.GetBounds(_shape, null, m);
            }
        }

        /// <summary>
        /// Unlike GetBounds, this widens the outline by the stroke's pen. The pen and matrix are
        /// GDI+ objects, so they are disposed in finally even if measuring throws.
        /// </summary>
        protected override Rectangle2D ComputeStyledBounds(Transform t) {
            EnsureShapeComputed();

            Pen pen = Stroke != null ? Stroke.GetPenForBounds(t) : null;
            Matrix m = !t.IsIdentity ? t.ToMatrix() : null;
            try {
                return GeometryUtil.GetBounds(_shape, pen, m);
            }
            finally {
                if (pen != null)
                    pen.Dispose();
                if (m != null)
                    m.Dispose();
            }
        }

        /// <summary>
        /// The old path is disposed before it is dropped, because GraphicsPath holds native
        /// resources.
        /// </summary>
        private void InvalidateTextShape() {
            if (_shape != null)
                _shape.Dispose();
            _shape = null;
        }

        /// <summary>
        /// Builds the outline lazily. Font design-unit metrics are scaled to pixels, then the
        /// anchor is moved according to the vertical alignment. Finally the string is added with
        /// the typographic format, which omits GDI+ padding.
        /// </summary>
        private void EnsureShapeComputed() {
            if (_shape != null)
                return;

            string text = Text;
            // A non-null empty path marks the shape as computed, so empty text does not rebuild it
            // on every query.
            if (string.IsNullOrEmpty(text)) {
                _shape = new GraphicsPath();
                _geometryBounds = new Rectangle2D(_textLocation, Size2D.Empty);
                return;
            }

            Font font = Font;
            FontFamily family = font.FontFamily;
            int ascent = family.GetCellAscent(font.Style);
            int descent = family.GetCellDescent(font.Style);
            // Point size is converted to pixels at 96 per inch: 12pt gives 16.
            float emSize = font.SizeInPoints*96/72;
            int lineSpace = family.GetEmHeight(font.Style);
            // Design units are converted to pixels in proportion to the em height. With an em
            // height of 2048, an ascent of 1536 and emSize 16, ascentSize is 12.
            float ascentSize = (emSize*ascent)/lineSpace;
            float descentSize = (emSize*descent)/lineSpace;
            float lineHeight = ascentSize + descentSize;

            Point2D location = _textLocation;

            GraphicsPath path = new GraphicsPath();
            using (StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic)) {
                // Left keeps the default near alignment; Center and Right make the anchor's x the
                // middle or the right end of the string.
                switch (HorizontalAlignment) {
                case HorizontalTextAlignment.Center:
                    stringFormat.Alignment = StringAlignment.Center;
                    break;
                case HorizontalTextAlignment.Right:
                    stringFormat.Alignment = StringAlignment.Far;
                    break;
                }
                // The path is placed with the anchor at the top of the line. Baseline lifts it by
                // the ascent so the anchor sits on the baseline, Center lifts it by half the line
                // height and Bottom by the full height. Any other value leaves it as the top.
                switch (VerticalAlignment) {
                case VerticalTextAlignment.Baseline:
                    location.Y -= ascentSize;
                    break;
                case VerticalTextAlignment.Center:
                    location.Y -= lineHeight/2;
                    break;
                case VerticalTextAlignment.Bottom:
                    location.Y -= lineHeight;
                    break;
                }

                // The size is given in pixels, and the style is cast to int as this AddString
                // overload expects.
                path.AddString(text, family, (int)font.Style, emSize, (PointF)location, stringFormat);
            }

            _shape = path;
            // The geometry bounds are cached together with the path and cleared only with it.
            _geometryBounds = GeometryUtil.GetBounds(_shape);
        }

        private GraphicsPath Shape {
            get {
                EnsureShapeComputed();
                return _shape;
            }
        }

        /// <summary>
        /// Returns a new path in local coordinates that the caller owns.
        /// </summary>
        public GraphicsPath GetGraphicsPath() {
            return ((IQueryGraphicsPath)this).GetGraphicsPath(Transform.Identity);
        }

        GraphicsPath IQueryGraphicsPath.GetGraphicsPath(Transform t) {
            // The path is cloned so the transform does not alter the cached shape; the caller
            // disposes the result.
            return t.TransformGraphicsPath(Shape.Clone() as GraphicsPath);
        }

        GraphicsPath IQueryOutlinePath.GetOutlinePath(Transform t) {
            if (Shape == null)
                return new GraphicsPath();
            // The outline takes the stroke into account, and whether a fill exists.
            return GeometryUtil.GetOutlinePath(Shape, Stroke, Fill != null, t);
        }
        #endregion

        #region used defined Paint and HitTest methods
        /// <summary>
        /// The fill is painted before the stroke so the stroke lies on top. The brush is built from
        /// the geometry bounds and the path; the pen is built from the stroke bounds under the
        /// context transform.
        /// </summary>
        protected override void PaintCore(DrawingContext context) {
            Graphics g = context.Graphics;
            GraphicsPath shape = Shape;

            if (Fill != null) {
                using (Brush brush = Fill.GetBrush(GeometryBounds, shape)) {
                    g.FillPath(brush, shape);
                }
            }

            if (Stroke != null) {
                Rectangle2D boundsForHandler = GetBoundsForStroke(Stroke, context.Transform);
                using (Pen pen = context.GetPen(Stroke, boundsForHandler, shape)) {
                    g.DrawPath(pen, shape);
                }
            }
        }

        protected override GraphicObject HitTestCore(Point2D point, DrawingContext context) {
            if (Shape == null)
                return null;

            // The fill is tested first with a tolerance of 2; a hit on either fill or stroke
            // returns this object.
            if (Fill != null && Fill.HitTest(point, Shape, context, 2f))
                return this;
            if (Stroke != null && Stroke.HitTest(point, Shape, context))
                return this;
            return null;
        }

        protected override bool IntersectsCore(Region region, DrawingContext context) {
            if (Shape == null)
                return false;

            // The outline is built under the context transform. An empty outline can intersect
            // nothing.
            using (GraphicsPath path = ((IQueryOutlinePath)this).GetOutlinePath(context.Transform)) {
                if (path.PointCount == 0)
                    return false;
                // The region is cloned so the caller's region stays untouched. The clone is moved
                // into the same space as the outline before intersecting, and is disposed by the
                // using block.
                using (region = region.Clone()) {
                    context.Transform.TransformRegion(region);
                    region.Intersect(path);
                    return !GeometryUtil.IsRegionEmpty(region, context.Graphics);
                }
            }
        }
        #endregion

        #region Various overloads
        /// <summary>
        /// Each override lets the base class clear styled bounds and fire its event, then drops the
        /// cached outline so it is rebuilt with the new value.
        /// </summary>
        protected override void OnTextChanged(string newvalue, string oldvalue) {
            base.OnTextChanged(newvalue, oldvalue);
            InvalidateTextShape();
        }

        protected override void OnHorizontalAlignmentChanged(HorizontalTextAlignment newvalue,
                                                             HorizontalTextAlignment oldvalue) {
            base.OnHorizontalAlignmentChanged(newvalue, oldvalue);
            InvalidateTextShape();
        }

        protected override void OnVerticalAlignmentChanged(VerticalTextAlignment newvalue,
                                                           VerticalTextAlignment oldvalue) {
            base.OnVerticalAlignmentChanged(newvalue, oldvalue);
            InvalidateTextShape();
        }

        protected override void OnFontChanged(Font newvalue, Font oldvalue) {
            base.OnFontChanged(newvalue, oldvalue);
            InvalidateTextShape();
        }
        /// <summary>
        /// A new list is returned on each call, with one bounds anchor per side: left, top, right
        /// and bottom.
        /// </summary>
        public override ICollection<Anchor> GetDefaultAnchors() {
            ICollection<Anchor> list = new List<Anchor>();
            list.Add( new BoundsAnchor(AnchorPosition.Left));
            list.Add( new BoundsAnchor(AnchorPosition.Top));
            list.Add( new BoundsAnchor(AnchorPosition.Right));
            list.Add( new BoundsAnchor(AnchorPosition.Bottom));
            return list;
        }
        #endregion
        /// <summary>
        /// Key under which TextLocationChanged handlers are stored in the shared Events list.
        /// </summary>
        private static readonly object EventTextLocationChanged = new object();

        private Point2D _textLocation;
        /// <summary>
        /// Valid only while _shape is non-null; both are set together in EnsureShapeComputed.
        /// </summary>
        private Rectangle2D _geometryBounds;
        /// <summary>
        /// Null means the outline must be rebuilt; this object owns and disposes it.
        /// </summary>
        private GraphicsPath _shape;
    }

    public class TextSelectionGraphic : ReshapeSelectionGraphic {
        public TextSelectionGraphic(GraphicObject obj) : base(obj) { }
        protected override bool IsTypeSupported(Type type) {
            return typeof(Text).IsAssignableFrom(type);
        }
        /// <summary>
        /// Handles resize by zooming the object rather than moving individual points.
        /// </summary>
        protected override ResizeMode SelectedObjectResizeMode {
            get { return ResizeMode.Zoom; }
        }
        protected override bool KeepAspectRatio {
            // The ratio is locked if either the base selection rule or the text's own flag asks
            // for it.
            get { return base.KeepAspectRatio || ((Text)SelectedObject).KeepAspectRatio; }
        }
        protected override bool ShowMiddleHandles {
            // Middle handles would stretch one axis alone, so they appear only when the ratio is
            // free.
            get { return !((Text)SelectedObject).KeepAspectRatio; }
        }
    }
}
