/*
 * Holds the outline drawing attributes of a shape, a Fill plus GDI+ pen settings, and turns them
 * into System.Drawing Pen objects for painting, bounds estimation and hit testing. Each setter
 * does nothing on an unchanged value; otherwise it raises Changing before writing the field and
 * Changed after. The events of a mutable fill are forwarded as the stroke's own, so listeners also
 * see nested fill edits. GetWidth clamps the width per transform so that MinimumWidth and
 * MaximumWidth hold after scaling. The copy constructor, Clone and the ISerializable pair keep
 * fills, arrays and custom caps unshared, and write arrow caps as separate primitive entries.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ILOG.Diagrammer.Serialization;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;
using DesignLocalizedDescriptionAttribute = ILOG.Diagrammer.Design.LocalizedDescriptionAttribute;
using DesignLocalizedCategoryAttribute = ILOG.Diagrammer.Design.LocalizedCategoryAttribute;

namespace ILOG.Diagrammer {

    //----------------------------------------------------------------
    /// <summary>
    /// This class represents the graphical drawing attributes associated
    /// with the outline.
    /// </summary>
    /// <remarks>
    /// This class combines a <see cref="Fill"/> with additional
    /// information about how a path should be stroked by using a virtual pen.
    /// </remarks>
    /// <seealso cref="ILOG.Diagrammer.Fill"/>
    [Serializable]
    [DefaultProperty("Fill")]
    [TypeConverter(typeof(StrokeConverter))]
    [Editor("ILOG.Diagrammer.Design.StrokeEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
    [DesignerSerializer(typeof(StrokeSerializer), typeof(ObjectXmlSerializerBase))]
    [DesignerSerializer(typeof(StrokeCodeDomSerializer), typeof(CodeDomSerializer))]
    public sealed class Stroke : StyleBase, ISerializable {
        /// <summary>
        /// Default miter limit. InternalGetPen and GetPen copy MiterLimit onto a pen only when it
        /// differs from this value, and CanBeCreatedFromColorAndWidth requires it.
        /// </summary>
        const float _defaultMiterLimit = 10.0f;

        /// <summary>
        /// Outline fill. When it is mutable, the stroke subscribes to its Changing and Changed
        /// events, so any code that replaces it must unsubscribe from the old fill first, as the
        /// Fill setter does.
        /// </summary>
        Fill _fill;
        float _width;
        LineJoin _lineJoin;
        DashCap _dashCap;
        DashStyle _dashStyle;
        float _dashOffset;
        float[] _dashPattern;
        PenAlignment _alignment;
        /// <summary>
        /// The formatter does not write custom caps directly. GetObjectData and the serialization
        /// constructor store and rebuild them under their own keys through SerializeCustomLineCap
        /// and DeserializeCustomLineCap.
        /// </summary>
        [NonSerialized]
        CustomLineCap _customStartCap;
        [NonSerialized]
        CustomLineCap _customEndCap;
        /// <summary>
        /// Either null or an even-length array of strictly increasing values in 0..1, as the
        /// CompoundArray setter enforces. The setter stores null instead of an empty array.
        /// </summary>
        float[] _compoundArray;
        /// <summary>
        /// Cached result of UpdateStringConversionFlag, refreshed by the constructors and on every
        /// OnChanged.
        /// </summary>
        bool _supportStringConversion;
        /// <summary>
        /// Clamps on the width after transformation. A negative value, such as the -1 set by the
        /// constructors, disables the clamp in GetWidth.
        /// </summary>
        float _minWidth;
        float _maxWidth;
        float _miterLimit = _defaultMiterLimit;
        static readonly LineCap _defaultLineCap = LineCap.Flat;
        LineCap _endCap = _defaultLineCap;
        LineCap _startCap = _defaultLineCap;

        /// <summary>
        /// Shared frozen fill passed in by the parameterless constructor.
        /// </summary>
        static readonly Fill DefaultFill;

        internal static readonly Stroke DefaultStroke;

        internal static readonly Stroke NullStroke;

        /// <summary>
        /// The order matters. DefaultStroke is built through the parameterless constructor, which
        /// reads DefaultFill, so DefaultFill has to be assigned before it.
        /// </summary>
        static Stroke() {
            // Black zero-width stroke with its own SolidFill, frozen so it can be shared.
            NullStroke = new Stroke(Color.Black, 0.0f);
            NullStroke.Freeze();
            // DefaultFill is frozen before DefaultStroke uses it. The Fill setter only hooks
            // events on mutable fills, so the shared fill never carries handlers from
            // DefaultStroke.
            DefaultFill = new SolidFill(Color.Black);
            DefaultFill.Freeze();
            DefaultStroke = new Stroke();
            DefaultStroke.Freeze();
        }

        /// <summary>
        /// Initializes new instance of the <see cref="Stroke"/> class.
        /// </summary>
        public Stroke()
            : this(DefaultFill, 1.0f) {
        }

        /// <summary>
        /// Initializes new instance of the <see cref="Stroke"/> class with
        /// the specified drawing color.
        /// </summary>
        /// <param name="color">Stroke color.</param>
        public Stroke(Color color)
            : this(new SolidFill(color), 1.0f, DashStyle.Solid) {
        }

        /// <summary>
        /// Initializes new instance of the <see cref="Stroke"/>
        /// class with the specified <see cref="Fill"/>.
        /// </summary>
        /// <param name="fill"><see cref="Fill"/> to use for outlining.</param>
        public Stroke(Fill fill)
            : this(fill, 1.0f, DashStyle.Solid) {
        }

        /// <summary>
        /// Initializes new instance of the <see cref="Stroke"/>
        /// class with the specified drawing color and width.
        /// </summary>
        /// <param name="color">Stroke color.</param>
        /// <param name="width">Stroke width.</param>
        public Stroke(Color color, float width)
            : this(new SolidFill(color), width, DashStyle.Solid) {
        }

        /// <summary>
        /// Initializes new instance of the <see cref="Stroke"/>
        /// class with the specified <see cref="Fill"/> and width.
        /// </summary>
        /// <param name="fill"><see cref="Fill"/> to use for outlining.</param>
        /// <param name="width">Stroke width.</param>
        public Stroke(Fill fill, float width)
            : this(fill, width, DashStyle.Solid) {
        }

        /// <summary>
        /// Initializes new instance of the <see cref="Stroke"/> class with
        /// the specified drawing color, width and dash style.
        /// </summary>
        /// <param name="color">Stroke color.</param>
        /// <param name="width">Stroke width.</param>
        /// <param name="dash">Stroke dash style.</param>
        public Stroke(Color color, float width, DashStyle dash)
            : this(new SolidFill(color), width, dash) {
        }

        /// <summary>
        /// Initializes new instance of the <see cref="Stroke"/> class with
        /// the specified <see cref="Fill"/>, width and dash style.
        /// </summary>
        /// <param name="fill"><see cref="Fill"/> to use for outlining.</param>
        /// <param name="width">Stroke width.</param>
        /// <param name="dash">Stroke dash style.</param>
        public Stroke(Fill fill, float width, DashStyle dash) {
            // Goes through the property, so a null fill throws and a mutable fill gets its events
            // hooked. The OnChanged this triggers computes the string-conversion flag while _width
            // is still 0, which is why the flag is computed again at the end.
            Fill = fill;
            _width = width;
            // Both clamps start disabled.
            _minWidth = -1.0f;
            _maxWidth = -1.0f;
            _dashStyle = dash;
            // For example, a mutable SolidFill with width 1 and every other setting at its default
            // yields true, while width 2 yields false.
            UpdateStringConversionFlag();
        }

        /// <summary>
        /// Initializes new instance of the <see cref="Stroke"/> class with the
        /// specified <see cref="Stroke"/> to use as a base and
        /// drawing color.
        /// </summary>
        /// <param name="baseStroke">Base stroke instance.</param>
        /// <param name="color">Stroke color.</param>
        public Stroke(Stroke baseStroke, Color color)
            : this(baseStroke, new SolidFill(color), baseStroke.Width) {
        }

        /// <summary>
        /// Initializes new instance of the <see cref="Stroke"/> class with the
        /// specified <see cref="Stroke"/> to use as a base, <see cref="Fill"/>
        /// and width.
        ///</summary>
        /// <param name="baseStroke">Base stroke instance.</param>
        /// <param name="fill"><see cref="Fill"/> to use for outlining.</param>
        /// <param name="width">Stroke width.</param>
        public Stroke(Stroke baseStroke, Fill fill, float width) {
            // A null base is reported as an ArgumentException naming the parameter.
            if (baseStroke == null) {
                throw new ArgumentException("base stroke should not be null", "baseStroke");
            }
            // Fields are written directly rather than through setters, so no change events are
            // raised while the object is being built.
            _fill = fill;
            _width = width;
            _minWidth = baseStroke._minWidth;
            _maxWidth = baseStroke._maxWidth;
            _lineJoin = baseStroke._lineJoin;
            _miterLimit = baseStroke._miterLimit;
            _endCap = baseStroke._endCap;
            _startCap = baseStroke._startCap;
            _dashCap = baseStroke._dashCap;
            _dashStyle = baseStroke._dashStyle;
            _dashOffset = baseStroke._dashOffset;
            _dashPattern = baseStroke._dashPattern;
            _alignment = baseStroke._alignment;
            _customStartCap = baseStroke._customStartCap;
            _customEndCap = baseStroke._customEndCap;
            _compoundArray = baseStroke._compoundArray;
            // A mutable fill is cloned so the new stroke owns its fill and its handlers are not
            // attached to the caller's object. A frozen fill is shared as is.
            if (_fill != null && _fill.Mutable) {
                _fill = (Fill)_fill.Clone();
                _fill.Changing += new StyleChangeEventHandler(FillChanging);
                _fill.Changed += new StyleChangeEventHandler(FillChanged);
            }
            // Arrays and custom caps are copied so the two strokes share no array or cap instance.
            if (_dashPattern != null) {
                _dashPattern = (float[])_dashPattern.Clone();
            }
            if (_customStartCap != null) {
                _customStartCap = (CustomLineCap)_customStartCap.Clone();
            }
            if (_customEndCap != null) {
                _customEndCap = (CustomLineCap)_customEndCap.Clone();
            }
            if (_compoundArray != null) {
                _compoundArray = (float[])_compoundArray.Clone();
            }
            // Computed only after every field is in place, because it checks nearly all of them.
            UpdateStringConversionFlag();
        }

        //----------------------------------------------------------------
        // ISerializable API
        //----------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the <see cref="Stroke"/> class and
        /// initializes it from the serialization info.
        /// </summary>
        private Stroke(SerializationInfo info, StreamingContext context)
            : base(info, context) {
            // Keys must match those written by GetObjectData. Values are fetched by name, so the
            // order of these reads is free.
            _alignment = (PenAlignment)info.GetValue("alignment", typeof(PenAlignment));
            _compoundArray = (float[])info.GetValue("compoundArray", typeof(float[]));
            // Custom caps go through DeserializeCustomLineCap, which rebuilds arrow caps from
            // primitive entries rather than from a serialized object.
            _customEndCap = this.DeserializeCustomLineCap("customEndCap", info, context);
            _customStartCap = this.DeserializeCustomLineCap("customStartCap", info, context);
            _dashCap = (DashCap)info.GetValue("dashCap", typeof(DashCap));
            _dashOffset = info.GetSingle("dashOffset");
            _dashPattern = (float[])info.GetValue("dashPattern", typeof(float[]));
            _dashStyle = (DashStyle)info.GetValue("dashStyle", typeof(DashStyle));
            _endCap = (LineCap)info.GetValue("endCap", typeof(LineCap));
            // The fill is read back and, when mutable, hooked like in the other constructors.
            _fill = (Fill)info.GetValue("fill", typeof(Fill));
            if (_fill != null && _fill.Mutable) {
                _fill.Changing += new StyleChangeEventHandler(FillChanging);
                _fill.Changed += new StyleChangeEventHandler(FillChanged);
            }
            _lineJoin = (LineJoin)info.GetValue("lineJoin", typeof(LineJoin));
            _miterLimit = info.GetSingle("miterLimit");
            _startCap = (LineCap)info.GetValue("startCap", typeof(LineCap));
            // The width fields are read with GetSingle, matching the float values AddValue stored.
            _width = info.GetSingle("width");
            _minWidth = info.GetSingle("minWidth");
            _maxWidth = info.GetSingle("maxWidth");
        }

        //----------------------------------------------------------------
        // Cloneable API
        //----------------------------------------------------------------

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns>A new Stroke instance.</returns>
        public override object Clone() {
            // Whatever base.Clone carries over, the reference fields below are then replaced by
            // fresh copies, so the clone shares no mutable fill, array or cap with this stroke.
            Stroke s = (Stroke)base.Clone();
            // Only a mutable fill is cloned and re-hooked, with the handlers bound to the clone s
            // and not to this instance. A frozen fill stays shared.
            if (_fill != null && s._fill.Mutable) {
                s._fill = (Fill)_fill.Clone();
                s._fill.Changing += new StyleChangeEventHandler(s.FillChanging);
                s._fill.Changed += new StyleChangeEventHandler(s.FillChanged);
            }
            // Null arrays and caps stay null in the clone.
            if (_dashPattern != null) {
                s._dashPattern = (float[])_dashPattern.Clone();
            }
            if (_customStartCap != null) {
                s._customStartCap = (CustomLineCap)_customStartCap.Clone();
            }
            if (_customEndCap != null) {
                s._customEndCap = (CustomLineCap)_customEndCap.Clone();
            }
            if (_compoundArray != null) {
                s._compoundArray = (float[])_compoundArray.Clone();
            }
            return s;
        }

        /// <summary>
        /// Freeze this object, set underlying objects mutable flag to false.
        /// </summary>
        public override void Freeze() {
            // Freezing cascades to the fill, so the fill of a frozen stroke is frozen as well.
            base.Freeze();
            if (_fill != null) {
                _fill.Freeze();
            }
        }

        //----------------------------------------------------------------
        // Internal API
        //----------------------------------------------------------------

        internal bool SupportsStringConversion {
            get {
                return _supportStringConversion;
            }
        }

        /// <summary>
        /// True when the stroke differs from a plain pen only by color and width: the fill is a
        /// mutable SolidFill and every other setting is at its default. The checks against Center,
        /// Miter, Flat and Solid also accept never-assigned fields, since those are the zero values
        /// of the GDI+ enums.
        /// </summary>
        internal bool CanBeCreatedFromColorAndWidth() {
            return
                Fill is SolidFill &&
                Fill.Mutable &&
                _minWidth <= 0.0f &&
                _maxWidth <= 0.0f &&
                _alignment == PenAlignment.Center &&
                _lineJoin == LineJoin.Miter &&
                _miterLimit == _defaultMiterLimit &&
                _startCap == _defaultLineCap &&
                _endCap == _defaultLineCap &&
                _dashCap == DashCap.Flat &&
                _dashOffset == 0.0f &&
                _dashStyle == DashStyle.Solid &&
                _dashPattern == null &&
                _customStartCap == null &&
                _customEndCap == null &&
                _compoundArray == null;
        }

        void UpdateStringConversionFlag() {
            // Adds width 1 to the color-and-width test. SupportsStringConversion exposes the
            // result.
            _supportStringConversion = CanBeCreatedFromColorAndWidth() && _width == 1.0f;
        }

        /// <summary>
        /// Estimates the bounding box of a path after stroking it with
        /// the current Stroke.
        /// </summary>
        /// <param name="path">Path to stroke.</param>
        /// <returns>The bounding box.</returns>
        public Rectangle2D GetBounds(GraphicsPath path) {
            // Uses the identity transform, so the min and max clamps act on the unscaled width.
            // The pen is disposed once the bounds are computed.
            using (Pen pen = GetPenForBounds()) {
                return GeometryUtil.GetBounds(path, pen);
            }
        }

        /// <summary>
        /// Estimates the bounding box of a path after transforming it and
        /// stroking it with the current Stroke.
        /// </summary>
        /// <param name="path">Path to stroke.</param>
        /// <param name="t">Transform to apply.</param>
        /// <returns>The bounding box.</returns>
        public Rectangle2D GetBounds(GraphicsPath path, Transform t) {
            // The pen width comes from GetWidth(t) in user units, while the matrix built from t is
            // applied inside GeometryUtil. The outline therefore gets the clamped width after
            // transformation. Both the pen and the matrix are disposed.
            using (Pen pen = GetPenForBounds(t)) {
                using (Matrix m = t.ToMatrix()) {
                    return GeometryUtil.GetBounds(path, pen, m);
                }
            }
        }

        internal Pen GetPenForBounds() {
            return GetPenForBounds(Transform.Identity);
        }

        /// <summary>
        /// Gets <see cref="Pen"/> to use for bounds calculation.
        /// </summary>
        /// <param name="t">DrawingContext to use to transform width.</param>
        /// <returns>Pen instance.</returns>
        public Pen GetPenForBounds(Transform t) {
            // Carries geometry only. Dash settings and the compound array are not applied; see
            // InternalGetPen.
            float width = GetWidth(t);
            return InternalGetPen(width);
        }

        /// <summary>
        /// Builds a geometry-only pen with the clamped width for the context's transform, then
        /// defers to GeometryUtil with the matching matrix and the visible clip bounds. The last
        /// argument is 2 when GeometryUtil.GetWidth reports the pen's width under the matrix as
        /// below 4, and 0 otherwise, so thin and thick strokes are tested with different values.
        /// </summary>
        internal bool HitTestPolygon(Point2D point, GraphicsPath path, DrawingContext context) {
            Transform t = context.Transform;
            float width = GetWidth(t);
            using (Pen pen = InternalGetPen(width)) {
                using (Matrix m = t.ToMatrix()) {
                    return GeometryUtil.HitTestPolygon(point, path, pen, m, context.Graphics.VisibleClipBounds, GeometryUtil.GetWidth(pen, m) < 4.0f ? 2.0f : 0.0f);
                }
            }
        }

        /// <summary>
        /// Same pen, matrix and final argument as HitTestPolygon, but calls GeometryUtil.HitTest.
        /// </summary>
        internal bool HitTest(Point2D point, GraphicsPath path, DrawingContext context) {
            Transform t = context.Transform;
            float width = GetWidth(t);
            using (Pen pen = InternalGetPen(width)) {
                using (Matrix m = t.ToMatrix()) {
                    return GeometryUtil.HitTest(point, path, pen, m, context.Graphics.VisibleClipBounds, GeometryUtil.GetWidth(pen, m) < 4.0f ? 2.0f : 0.0f);
                }
            }
        }

        /// <summary>
        /// Black pen holding only the settings that change the outline's shape: alignment, join,
        /// miter limit, caps and custom caps. Color, fill brush, dashes and compound array are left
        /// out; its callers are the bounds and hit-test paths. Each setting is copied only when it
        /// differs from the Pen default.
        /// </summary>
        Pen InternalGetPen(float width) {
            Pen pen = new Pen(Color.Black, width);
            if (_alignment != PenAlignment.Center) {
                pen.Alignment = _alignment;
            }
            if (_lineJoin != LineJoin.Miter) {
                pen.LineJoin = _lineJoin;
            }
            if (_miterLimit != _defaultMiterLimit) {
                pen.MiterLimit = _miterLimit;
            }
            // SetLineCap sets all three caps in one call, so it runs when any one of them is not
            // flat.
            if (_startCap != LineCap.Flat || _endCap != LineCap.Flat || _dashCap != DashCap.Flat) {
                pen.SetLineCap(_startCap, _endCap, _dashCap);
            }
            if (_customStartCap != null) {
                pen.CustomStartCap = _customStartCap;
            }
            if (_customEndCap != null) {
                pen.CustomEndCap = _customEndCap;
            }
            return pen;
        }

        internal float GetWidth(Transform t) {
            float width = _width;
            // Uses the smaller axis scale. A transform with ScaleX 2 and ScaleY 0.5 is treated as
            // 0.5.
            float scale = Math.Min(t.ScaleX, t.ScaleY);
            float scaledWidth = width * scale;
            // Each clamp applies only when its bound is non-negative; -1 leaves the scaled width
            // alone.
            if (_minWidth >= 0 && scaledWidth < _minWidth) {
                scaledWidth = _minWidth;
            }
            if (_maxWidth >= 0 && scaledWidth > _maxWidth) {
                scaledWidth = _maxWidth;
            }
            // Divides the clamped value back into user units. A zero scale returns 0 instead of
            // dividing by zero. Example: width 2 at scale 0.5 scales to 1; a minimum of 1.5 raises
            // that to 1.5, and the method returns 3, which the 0.5 transform draws as 1.5.
            width = (scale == 0 ? 0.0f : scaledWidth / scale);
            return width;
        }

        /// <summary>
        /// Gets Pen to use for drawing, transformed by the argument
        /// DrawingContext. The caller is responsible for not leaking
        /// resources.
        /// </summary>
        public Pen GetPen(Rectangle2D bbox, Transform t) {
            // Same as the three-argument overload with no path passed to the fill's brush.
            return GetPen(bbox, null, t);
        }

        /// <summary>
        /// Gets Pen to use for drawing, transformed by the argument
        /// DrawingContext. The caller is responsible for not leaking
        /// resources.
        /// </summary>
        public Pen GetPen(Rectangle2D bbox, GraphicsPath path, Transform t) {
            // Unlike InternalGetPen, this pen also carries the fill's color or brush, the dash
            // settings and the compound array. The caller must dispose the returned pen.
            Pen pen;
            float width = GetWidth(t);
            // Solid fills become a colored pen through GetTransparentColor. Any other fill
            // supplies a brush from GetBrush for the given bounding box and optional path.
            if (_fill is SolidFill) {
                SolidFill sf = (SolidFill)_fill;
                Color color = sf.GetTransparentColor(sf.Color);
                pen = new Pen(color, width);
            } else {
                Brush br = _fill.GetBrush(bbox, path);
                pen = new Pen(br, width);
            }
            // As in InternalGetPen, each setting is copied only when it differs from the Pen
            // default.
            if (_alignment != PenAlignment.Center) {
                pen.Alignment = _alignment;
            }
            if (_lineJoin != LineJoin.Miter) {
                pen.LineJoin = _lineJoin;
            }
            if (_miterLimit != _defaultMiterLimit) {
                pen.MiterLimit = _miterLimit;
            }
            if (_startCap != LineCap.Flat ||
                _endCap != LineCap.Flat ||
                _dashCap != DashCap.Flat) {
                pen.SetLineCap(_startCap, _endCap, _dashCap);
            }
            // Dash offset, dash style and dash pattern are applied only here, never to the bounds
            // or hit-test pen.
            if (_dashOffset != 0.0f) {
                pen.DashOffset = _dashOffset;
            }
            if (_dashStyle != DashStyle.Solid) {
                pen.DashStyle = _dashStyle;
            }
            if (_dashPattern != null) {
                pen.DashPattern = _dashPattern;
            }
            if (_customStartCap != null) {
                pen.CustomStartCap = _customStartCap;
            }
            if (_customEndCap != null) {
                pen.CustomEndCap = _customEndCap;
            }
            // Any exception raised while assigning the compound array is discarded, and the pen is
            // returned without it.
            try {
                // GDI+ can raise an exception here
                if (_compoundArray != null) {
                    pen.CompoundArray = _compoundArray;
                }
            } catch (Exception) {
            }
            return pen;
        }

        //----------------------------------------------------------------
        // Public API
        //----------------------------------------------------------------

        /// <summary>
        /// Gets/Sets the minimum width with transformations.
        /// </summary>
        /// <remarks>
        /// This value is honored only if it is not negative and it is used no
        /// matter of the device-to-user transformation.
        /// </remarks>
        [DesignLocalizedDescription("Stroke_MinimumWidthDescription"),
        DesignLocalizedCategory("LineStyle"),
        Localizable(true),
        DefaultValue(-1.0f)]
        public float MinimumWidth {
            get {
                return _minWidth;
            }
            // Raising the minimum above a non-negative maximum drags the maximum up. With a
            // maximum of 2, setting the minimum to 3 leaves both at 3. A negative minimum never
            // moves the maximum.
            set {
                CheckMutable();
                if (_minWidth != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _minWidth = value;
                    if (_maxWidth >= 0.0f && _maxWidth < _minWidth) {
                        _maxWidth = _minWidth;
                    }
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the maximum width with transformations.
        /// </summary>
        /// <remarks>
        /// This value is honored only if it is not negative and it is used no
        /// matter of the device-to-user transformation.
        /// </remarks>
        [DesignLocalizedDescription("Stroke_MaximumWidthDescription"),
        DesignLocalizedCategory("LineStyle"),
        Localizable(true),
        DefaultValue(-1.0f)]
        public float MaximumWidth {
            get {
                return _maxWidth;
            }
            // Lowering the maximum below a non-negative minimum pulls the minimum down. With a
            // minimum of 3, setting the maximum to 2 leaves both at 2. A negative maximum disables
            // the clamp and leaves the minimum alone.
            set {
                CheckMutable();
                if (_maxWidth != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _maxWidth = value;
                    if (_maxWidth >= 0.0f && _minWidth >= 0.0f && _minWidth > _maxWidth) {
                        _minWidth = _maxWidth;
                    }
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the <see cref="Fill"/> to use for outlining.
        /// </summary>
        /// <value>Default is a SolidFill with the color black.</value>
        [DesignLocalizedDescription("Stroke_FillDescription"),
        DesignLocalizedCategory("LineStyle"),
        Localizable(true),
        Editor("ILOG.Diagrammer.Design.FillEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
        public Fill Fill {
            get {
                return _fill;
            }
            // Null is rejected even though the getter can return null on a stroke built from a
            // base stroke. Assigning the same instance raises no events.
            set {
                CheckMutable();
                if (value == null) {
                    throw new ArgumentException("Fill cannot be null");
                }
                if (_fill != value) {
                    // Fill and DashCap changes raise Appearance; every other setter raises Bounds,
                    // since those settings can change the stroked extent.
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
                    OnChanging(args);
                    // Handlers are moved from the old fill to the new one, and only mutable fills
                    // are ever subscribed. Removing with a fresh delegate works because C# matches
                    // delegates by target and method.
                    if (_fill != null && _fill.Mutable) {
                        _fill.Changing -= new StyleChangeEventHandler(FillChanging);
                        _fill.Changed -= new StyleChangeEventHandler(FillChanged);
                    }
                    _fill = value;
                    if (_fill != null && _fill.Mutable) {
                        _fill.Changing += new StyleChangeEventHandler(FillChanging);
                        _fill.Changed += new StyleChangeEventHandler(FillChanged);
                    }
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Re-raises the fill's event as this stroke's own with the same args object. Through the
        /// OnChanged override, FillChanged also refreshes the string-conversion flag.
        /// </summary>
        void FillChanging(object source, StyleChangeEventArgs args) {
            OnChanging(args);
        }

        void FillChanged(object source, StyleChangeEventArgs args) {
            OnChanged(args);
        }

        /// <summary>
        /// Gets/Sets pen alignment to use when outlining.
        /// </summary>
        /// <value>Default is PenAlignment.Center.</value>
        [DesignLocalizedDescription("Stroke_AlignmentDescription"),
        DesignLocalizedCategory("LineStyle"),
        Localizable(true),
        DefaultValue(PenAlignment.Center)]
        public PenAlignment Alignment {
            get {
                return _alignment;
            }
            // Like the other setters, returns early when the value is unchanged; otherwise it
            // raises Changing, writes the field, then raises Changed.
            set {
                CheckMutable();
                if (_alignment != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _alignment = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets cap style to use for the start and end of the dashes.
        /// </summary>
        /// <value>Default is DashCap.Flat.</value>
        [DesignLocalizedDescription("Stroke_DashCapDescription"),
        DesignLocalizedCategory("LineCap"),
        Localizable(true),
        DefaultValue(DashCap.Flat)]
        public DashCap DashCap {
            get {
                return _dashCap;
            }
            // Reported as an Appearance change, unlike the start and end caps.
            set {
                CheckMutable();
                if (_dashCap != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
                    OnChanging(args);
                    _dashCap = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets cap style to use at the end of outline.
        /// </summary>
        /// <value>Default is LineCap.Flat.</value>
        [DesignLocalizedDescription("Stroke_EndCapDescription"),
        DesignLocalizedCategory("LineCap"),
        Localizable(true),
        DefaultValue(LineCap.Flat)]
        public LineCap EndCap {
            get {
                return _endCap;
            }
            set {
                CheckMutable();
                // Unlike DashCap, the end cap raises a Bounds change.
                if (_endCap != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _endCap = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets dash style to use when outlining.
        /// </summary>
        /// <value>Default is DashStyle.Solid.</value>
        [DesignLocalizedDescription("Stroke_DashStyleDescription"),
        DesignLocalizedCategory("LineStyle"),
        Localizable(true),
        DefaultValue(DashStyle.Solid),
        Editor("ILOG.Diagrammer.Design.DashStyleEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
        public DashStyle DashStyle {
            get {
                return _dashStyle;
            }
            set {
                CheckMutable();
                // The dash style reaches only GetPen; InternalGetPen ignores it.
                if (_dashStyle != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _dashStyle = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets dash offset to use when outlining.
        /// </summary>
        /// <value>Default is 0.0.</value>
        [DesignLocalizedDescription("Stroke_DashOffsetDescription"),
        DesignLocalizedCategory("LineStyle"),
        Localizable(true),
        DefaultValue(0.0f)]
        public float DashOffset {
            get {
                return _dashOffset;
            }
            set {
                CheckMutable();
                // A value of 0 leaves Pen.DashOffset at its default in GetPen.
                if (_dashOffset != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _dashOffset = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets dash pattern to use for outlining.
        /// </summary>
        [DesignLocalizedDescription("Stroke_DashPatternDescription"),
        DesignLocalizedCategory("LineStyle"),
        Localizable(true),
        TypeConverter(typeof(FloatArrayConverter))]
        public float[] DashPattern {
            // Returns an empty array when no pattern is set; otherwise returns the stored array
            // itself.
            get {
                if (_dashPattern == null) {
                    return new float[0];
                }
                return _dashPattern;
            }
            set {
                CheckMutable();
                // An empty array is stored as null, so null and empty are the same state and
                // FloatArrayEquals treats them as equal here.
                if (value != null && value.Length == 0) {
                    value = null;
                }
                // The comparison comes first, so assigning an equal pattern raises no events and
                // skips validation.
                if (!FloatArrayEquals(_dashPattern, value)) {
                    if (value != null) {
                        foreach (float dash in value) {
                            // Each element must be strictly positive. For example, {3, 0} throws
                            // before any event is raised.
                            if (dash <= 0.0f) {
                                throw new ArgumentException("Dash pattern elements must be greater than zero.");
                            }
                        }
                    }
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _dashPattern = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// ShouldSerializeX and ResetX are the names the designer's property descriptors look up.
        /// Reset goes through the setter, so it raises change events.
        /// </summary>
        private bool ShouldSerializeDashPattern() {
            return _dashPattern != null && _dashPattern.Length != 0;
        }

        private void ResetDashPattern() {
            DashPattern = null;
        }

        /// <summary>
        /// Gets/Sets cap style to use at the start of outline.
        /// </summary>
        /// <value>Default is LineCap.Flat.</value>
        [DesignLocalizedDescription("Stroke_StartCapDescription"),
        DesignLocalizedCategory("LineCap"),
        Localizable(true),
        DefaultValue(LineCap.Flat)]
        public LineCap StartCap {
            get {
                return _startCap;
            }
            set {
                CheckMutable();
                // Compared and stored like the other cap settings. InternalGetPen and GetPen apply
                // it together with EndCap and DashCap in one SetLineCap call.
                if (_startCap != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _startCap = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets Join style to use when outlining.
        /// </summary>
        /// <value>Default is LineJoin.Miter.</value>
        [DesignLocalizedDescription("Stroke_LineJoinDescription"),
        DesignLocalizedCategory("LineJoin"),
        Localizable(true),
        DefaultValue(LineJoin.Miter)]
        public LineJoin LineJoin {
            get {
                return _lineJoin;
            }
            set {
                CheckMutable();
                // A non-miter join is copied onto both the bounds pen and the drawing pen.
                if (_lineJoin != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _lineJoin = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the limit of thickness of the join on a mitered corner to
        /// the nominal line width.
        /// </summary>
        /// <remarks>
        /// <para>Default is 10.0</para>
        /// </remarks>
        [DesignLocalizedDescription("Stroke_MiterLimitDescription"),
        DesignLocalizedCategory("LineJoin"),
        Localizable(true),
        DefaultValue(_defaultMiterLimit)]
        public float MiterLimit {
            get {
                return _miterLimit;
            }
            set {
                CheckMutable();
                // Any value other than 10 is copied onto both pens. CanBeCreatedFromColorAndWidth
                // fails for any other value.
                if (_miterLimit != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _miterLimit = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the nominal outline width.
        /// </summary>
        /// <remarks>
        /// <para>Default is 1.0</para>
        /// <value>The new value of the property could not be negative.</value>
        /// </remarks>
        [DesignLocalizedDescription("Stroke_WidthDescription"),
        DesignLocalizedCategory("LineStyle"),
        Localizable(true),
        DefaultValue(1.0f)]
        public float Width {
            get {
                return _width;
            }
            set {
                CheckMutable();
                // Zero is accepted, as NullStroke shows. A negative value throws before any event
                // is raised.
                if (value < 0) {
                    throw new ArgumentException("Width should be positive");
                }
                // Width is excluded from CanBeCreatedFromColorAndWidth, but
                // UpdateStringConversionFlag requires it to equal 1.
                if (_width != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _width = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the custom cap style to use at the start of outline.
        /// </summary>
        [DesignLocalizedDescription("Stroke_CustomStartCapDescription"),
        DesignLocalizedCategory("LineCap"),
        Localizable(true),
        TypeConverter(typeof(CustomLineCapConverter)),
        Editor("ILOG.Diagrammer.Design.CustomStartCapEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor)),
        DefaultValue(null)]
        public CustomLineCap CustomStartCap {
            get {
                return _customStartCap;
            }
            set {
                CheckMutable();
                // Compared by reference, so assigning an equivalent but distinct cap still raises
                // events. The cap is stored without copying; only Clone and the copy constructor
                // duplicate it.
                if (_customStartCap != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _customStartCap = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the custom cap style to use at the end of outline.
        /// </summary>
        [DesignLocalizedDescription("Stroke_CustomEndCapDescription"),
        DesignLocalizedCategory("LineCap"),
        Localizable(true),
        TypeConverter(typeof(CustomLineCapConverter)),
        Editor("ILOG.Diagrammer.Design.CustomEndCapEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor)),
        DefaultValue(null)]
        public CustomLineCap CustomEndCap {
            get {
                return _customEndCap;
            }
            set {
                CheckMutable();
                // Same reference comparison and storage as CustomStartCap.
                if (_customEndCap != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _customEndCap = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Gets/Sets compound array to use for outlining.
        /// </summary>
        [DesignLocalizedDescription("Stroke_CompoundArrayDescription"),
        DesignLocalizedCategory("LineStyle"),
        Localizable(true),
        TypeConverter(typeof(FloatArrayConverter)),
        Editor("ILOG.Diagrammer.Design.CompoundArrayEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
        public float[] CompoundArray {
            get {
                if (_compoundArray == null) {
                    return new float[0];
                }
                return _compoundArray;
            }
            set {
                CheckMutable();
                // Empty is normalised to null, as for DashPattern.
                if (value != null && value.Length == 0) {
                    value = null;
                }
                if (!FloatArrayEquals(_compoundArray, value)) {
                    if (value != null) {
                        // The length is checked first. A three-element array fails here before its
                        // values are looked at.
                        if (value.Length % 2 != 0) {
                            throw new ArgumentException("Compound array length must be even.");
                        }
                        // previous starts at -1, so the first entry only needs to be within 0..1,
                        // and each later entry must be strictly larger than the one before. {0,
                        // 0.3, 0.7, 1} passes; {0, 0.5, 0.5, 1} throws at the second 0.5.
                        float previous = -1.0f;
                        foreach (float entry in value) {
                            if (entry <= previous || entry < 0.0f || entry > 1.0f) {
                                throw new ArgumentException("The elements in the compound array must be in increasing order, not less than 0, and not greater than 1.");
                            }
                            previous = entry;
                        }
                    }
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Bounds);
                    OnChanging(args);
                    _compoundArray = value;
                    OnChanged(args);
                }
            }
        }

        /// <summary>
        /// Same designer pattern as for the dash pattern.
        /// </summary>
        private bool ShouldSerializeCompoundArray() {
            return _compoundArray != null && _compoundArray.Length != 0;
        }

        private void ResetCompoundArray() {
            CompoundArray = null;
        }

        /// <summary>
        /// The flag is refreshed before base.OnChanged raises Changed, so handlers reading
        /// SupportsStringConversion already see the new value.
        /// </summary>
        protected override void OnChanged(StyleChangeEventArgs args) {
            UpdateStringConversionFlag();
            base.OnChanged(args);
        }

        //----------------------------------------------------------------
        // Object API
        //----------------------------------------------------------------

        public override int GetHashCode() {
            // XORs the fields that Equals also compares, with each custom cap contributing only
            // its base-cap properties. Arrays are hashed by content through FloatArrayHashCode, so
            // equal contents give equal hashes.
            return _fill.GetHashCode() ^ _dashCap.GetHashCode() ^ _dashOffset.GetHashCode() ^ _dashStyle.GetHashCode() ^ FloatArrayHashCode(_dashPattern) ^ _endCap.GetHashCode() ^ _lineJoin.GetHashCode() ^ _miterLimit.GetHashCode() ^ _startCap.GetHashCode() ^ _width.GetHashCode() ^ _minWidth.GetHashCode() ^ _maxWidth.GetHashCode() ^
                (_customStartCap != null ? _customStartCap.BaseCap.GetHashCode() ^ _customStartCap.BaseInset.GetHashCode() ^ _customStartCap.StrokeJoin.GetHashCode() ^ _customStartCap.WidthScale.GetHashCode() : 0) ^
                (_customEndCap != null ? _customEndCap.BaseCap.GetHashCode() ^ _customEndCap.BaseInset.GetHashCode() ^ _customEndCap.StrokeJoin.GetHashCode() ^ _customEndCap.WidthScale.GetHashCode() : 0) ^ FloatArrayHashCode(_compoundArray);
        }

        /// <summary>
        /// Compares field by field, including the Mutable flag, so a frozen stroke and an otherwise
        /// identical unfrozen one are not equal. The fill is compared with Fill.Equals, custom caps
        /// through CompareCustomLineCap, and arrays by content.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is Stroke) {
                Stroke s = (Stroke)obj;
                if (s == this) {
                    return true;
                }
                return
                    s._fill.Equals(_fill) &&
                    s._dashCap == _dashCap &&
                    s._dashOffset == _dashOffset &&
                    s._dashStyle == _dashStyle &&
                    FloatArrayEquals(s._dashPattern, _dashPattern) &&
                    s._endCap == _endCap &&
                    s._lineJoin == _lineJoin &&
                    s.Mutable == Mutable &&
                    s._startCap == _startCap &&
                    s._width == _width && s._minWidth == _minWidth && s._maxWidth == _maxWidth &&
                    s._miterLimit == _miterLimit &&
                    s._alignment == _alignment &&
                    CompareCustomLineCap(s._customStartCap, _customStartCap) &&
                    CompareCustomLineCap(s._customEndCap, _customEndCap) &&
                    FloatArrayEquals(s._compoundArray, _compoundArray);
            }
            return false;
        }

        static bool CompareCustomLineCap(CustomLineCap cap1, CustomLineCap cap2) {
            // The same reference, or both null, counts as equal.
            if (cap1 == cap2) {
                return true;
            }
            // Caps of different runtime types are never equal; same-type caps are compared on
            // their base-cap properties.
            if (cap1 != null && cap2 != null && cap1.GetType() == cap2.GetType()) {
                bool sameCap = cap1.BaseCap == cap2.BaseCap && cap1.BaseInset == cap2.BaseInset && cap1.StrokeJoin == cap2.StrokeJoin && cap1.WidthScale == cap2.WidthScale;
                // Arrow caps must also match in Filled, Height, MiddleInset and Width. Two arrows
                // with equal base properties but different heights are unequal.
                if (sameCap && cap1.GetType() == typeof(AdjustableArrowCap)) {
                    AdjustableArrowCap ar1 = cap1 as AdjustableArrowCap, ar2 = cap2 as AdjustableArrowCap;
                    sameCap = ar1.Filled == ar2.Filled && ar1.Height == ar2.Height && ar1.MiddleInset == ar2.MiddleInset && ar1.Width == ar2.Width;
                }
                return sameCap;
            }
            return false;
        }

        /// <summary>
        /// Shows only the fill, so strokes that differ in width or dashes print the same text.
        /// </summary>
        public override string ToString() {
            return Fill.ToString();
        }

        /// <summary>
        /// XOR of the element hashes. Null and empty both give 0, and order does not matter: {1, 2}
        /// and {2, 1} hash the same.
        /// </summary>
        static int FloatArrayHashCode(float[] p) {
            if (p == null || p.Length == 0) {
                return 0;
            }
            int res = 0;
            for (int i = 0; i < p.Length; i++) {
                res ^= p[i].GetHashCode();
            }
            return res;
        }

        /// <summary>
        /// Element-wise comparison. Null and an empty array compare unequal here, but the setters
        /// never store an empty array.
        /// </summary>
        static bool FloatArrayEquals(float[] p1, float[] p2) {
            if (p1 == p2) {
                return true;
            }
            if (p1 == null || p2 == null) {
                return false;
            }
            if (p1.Length != p2.Length) {
                return false;
            }
            for (int i = 0; i < p1.Length; i++) {
                if (p1[i] != p2[i]) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Under code access security, callers must hold the SerializationFormatter permission.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        internal override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // Each key written below is read back by name in the private serialization
            // constructor, so the two lists must be kept in step.
            base.GetObjectData(info, context);
            info.AddValue("alignment", _alignment);
            info.AddValue("compoundArray", _compoundArray);
            info.AddValue("dashCap", _dashCap);
            info.AddValue("dashOffset", _dashOffset);
            info.AddValue("dashPattern", _dashPattern);
            info.AddValue("dashStyle", _dashStyle);
            info.AddValue("endCap", _endCap);
            info.AddValue("fill", _fill);
            info.AddValue("lineJoin", _lineJoin);
            info.AddValue("miterLimit", _miterLimit);
            info.AddValue("startCap", _startCap);
            info.AddValue("width", _width);
            info.AddValue("minWidth", _minWidth);
            info.AddValue("maxWidth", _maxWidth);
            // Custom caps are written last through SerializeCustomLineCap, because their fields
            // are excluded from default serialization.
            SerializeCustomLineCap("customEndCap", _customEndCap, info, context);
            SerializeCustomLineCap("customStartCap", _customStartCap, info, context);
        }

        CustomLineCap DeserializeCustomLineCap(string p, SerializationInfo info, StreamingContext context) {
            // The key is the prefix plus a suffix. For "customEndCap", the flag is read from
            // "customEndCap_isArrow".
            if (info.GetBoolean(p + "_isArrow")) {
                // The arrow is rebuilt from its width, height and fill flag. MiddleInset is not a
                // constructor parameter, so it is set afterwards.
                AdjustableArrowCap ar = new AdjustableArrowCap(info.GetSingle(p + "_Width"), info.GetSingle(p + "_Height"), info.GetBoolean(p + "_Filled"));
                ar.MiddleInset = info.GetSingle(p + "_MiddleInset");
                return ar;
            }
            // Non-arrow caps come back from the stored object. The as cast yields null when the
            // stored value was null.
            return info.GetValue(p, typeof(CustomLineCap)) as CustomLineCap;
        }

        static void SerializeCustomLineCap(string p, CustomLineCap customCap, SerializationInfo info, StreamingContext context) {
            // The flag is always written, so DeserializeCustomLineCap can read it for any cap,
            // including null.
            info.AddValue(p + "_isArrow", customCap is AdjustableArrowCap);
            AdjustableArrowCap ar = customCap as AdjustableArrowCap;
            // Arrow caps are written as four primitives, which DeserializeCustomLineCap passes
            // back to the AdjustableArrowCap constructor.
            if (ar != null) {
                info.AddValue(p + "_Width", ar.Width);
                info.AddValue(p + "_Height", ar.Height);
                info.AddValue(p + "_Filled", ar.Filled);
                info.AddValue(p + "_MiddleInset", ar.MiddleInset);
            } else {
                // A null cap is written here as a null value with its flag false, and
                // DeserializeCustomLineCap returns it as null.
                info.AddValue(p, customCap);
            }
        }
    }
}
