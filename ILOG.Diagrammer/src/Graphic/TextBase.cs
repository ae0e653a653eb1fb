/*
 * Abstract base for text graphics that hold a string, font, fill, stroke, horizontal and vertical
 * alignment and an aspect-ratio flag. Every setter follows one pattern: ignore an unchanged value,
 * raise OnGraphicChanging with a change kind, store the value, call a virtual On...Changed hook
 * that clears cached bounds and fires a keyed event, then raise OnGraphicChanged. Styled bounds
 * come from the subclass's ComputeStyledBounds and are cached per transform until something that
 * affects them changes. KeepAspectRatio constrains both assigned transforms and requested bounds.
 * Mutable fills and strokes are subscribed to, so that edits made to them in place propagate here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Util;

using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic {
    [Designer("ILOG.Diagrammer.Design.TextBaseDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(System.ComponentModel.Design.IDesigner))]
    public abstract class TextBase : GraphicObject, IFillProvider, IStrokeProvider {
        // Constructor
        protected TextBase() {
            // These fields are written directly, so they raise no notifications. Fill goes through
            // its setter so that a mutable fill would be subscribed. These defaults match the
            // DefaultValue attributes and the ShouldSerialize/Reset pairs below.
            _keepAspectRatio = true;
            _horizontalAlignment = HorizontalTextAlignment.Left;
            _font = DefaultFont;
            Fill = new SolidFill(Color.Black);
            _verticalAlignment = VerticalTextAlignment.Baseline;
        }

        #region System.IDisposable overloads.
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Handlers are removed only from mutable styles, the same condition under which
                // the setters attached them.
                if (_stroke != null && _stroke.Mutable) {
                    _stroke.Changing -= new StyleChangeEventHandler(StrokeIsChanging);
                    _stroke.Changed -= new StyleChangeEventHandler(StrokeHasChanged);
                }
                if (_fill != null && _fill.Mutable) {
                    _fill.Changed -= new StyleChangeEventHandler(FillHasChanged);
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Various overloads.
        public override Transform Transform {
            get { return base.Transform; }
            set {
                // Every assigned transform passes through CheckTransform. While KeepAspectRatio is
                // set, the stored transform therefore has equal absolute x and y scale.
                value = CheckTransform(value);
                base.Transform = value;
            }
        }
        #endregion

        #region Graphic attributes: text alignment
        /// <summary>
        /// Graphic attribute getter/setter for HorizontalAlignment
        /// </summary>
        [DefaultValue( HorizontalTextAlignment.Left ),
        LocalizedCategory("Appearance"),
        LocalizedDescription("TextBase_HorizontalAlignmentDescription"),
        StyleProperty(true),
        Localizable(true)]
        public HorizontalTextAlignment HorizontalAlignment {
            get { return _horizontalAlignment; }
            set {
                if (_horizontalAlignment != value) {
                    HorizontalTextAlignment oldValue = _horizontalAlignment;
                    // Alignment moves the outline relative to its anchor, so it is reported as a
                    // geometry change.
                    GraphicChangeEventArgs arg = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "HorizontalAlignment");
                    OnGraphicChanging(arg);
                    _horizontalAlignment = value;
                    OnHorizontalAlignmentChanged(value, oldValue);
                    OnGraphicChanged(arg);
                }
            }
        }
        /// <summary>
        /// Event handler that is called when the <see cref="HorizontalAlignment">HorizontalAlignment</see> has changed.
        /// </summary>
        /// <param name="newvalue">The new horizontal alignment.</param>
        /// <param name="oldvalue">The old horizontal alignment.</param>
        protected virtual void OnHorizontalAlignmentChanged(HorizontalTextAlignment newvalue,
                                                    HorizontalTextAlignment oldvalue) {
            // Only styled bounds are cleared here; a subclass that caches geometry must also clear
            // it, as Text does.
            InvalidateStyledBounds();
            FireEvent(EventHorizontalAlignmentChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Called when <see cref="HorizontalAlignment">HorizontalAlignment</see> has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged"),
        LocalizedDescription("TextBase_HorizontalAlignmentChangedDescription")]
        public event EventHandler HorizontalAlignmentChanged {
            add { Events.AddHandler(EventHorizontalAlignmentChanged, value); }
            remove { Events.RemoveHandler(EventHorizontalAlignmentChanged, value); }
        }

        /// <summary>
        /// Graphic attribute getter/setter for VerticalAlignment
        /// </summary>
        [DefaultValue(VerticalTextAlignment.Baseline),
        LocalizedCategory("Appearance"),
        LocalizedDescription("TextBase_VerticalAlignmentDescription"),
        StyleProperty(true),
        Localizable(true)]
        public VerticalTextAlignment VerticalAlignment {
            get { return _verticalAlignment; }
            set {
                if (_verticalAlignment != value) {
                    VerticalTextAlignment oldValue = _verticalAlignment;
                    // Reported as a geometry change for the same reason as horizontal alignment.
                    GraphicChangeEventArgs arg = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "VerticalAlignment");
                    OnGraphicChanging(arg);
                    _verticalAlignment = value;
                    OnVerticalAlignmentChanged(value, oldValue);
                    OnGraphicChanged(arg);
                }
            }
        }

        /// <summary>
        /// Event handler that is called when the <see cref="VerticalAlignment">VerticalAlignment</see> has changed.
        /// </summary>
        /// <param name="newvalue">The new vertical alignment.</param>
        /// <param name="oldvalue">The old vertical alignment.</param>
        protected virtual void OnVerticalAlignmentChanged(VerticalTextAlignment newvalue,
                                                  VerticalTextAlignment oldvalue) {
            InvalidateStyledBounds();
            FireEvent(EventVerticalAlignmentChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Called when <see cref="VerticalAlignment">VerticalAlignment</see> has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged"),
        LocalizedDescription("TextBase_VerticalAlignmentChangedDescription")]
        public event EventHandler VerticalAlignmentChanged {
            add { Events.AddHandler(EventVerticalAlignmentChanged, value); }
            remove { Events.RemoveHandler(EventVerticalAlignmentChanged, value); }
        }
        #endregion

        #region Graphic attributes: KeepAspectRatio
        /// <summary>
        /// Graphic attribute getter/setter for KeepAspectRatio
        /// </summary>
        [LocalizedCategory("Behavior"),
        LocalizedDescription("Text_KeepAspectRatioDescription"),
        StyleProperty(true),
        Localizable(true)]
        public bool KeepAspectRatio {
            get { return _keepAspectRatio; }
            set {
                bool oldValue = _keepAspectRatio;
                if (oldValue != value) {
                    // Reported as a transform change, because enabling the flag may rewrite the
                    // transform.
                    GraphicChangeEventArgs arg = new GraphicChangeEventArgs(this, GraphicChange.Transform, "KeepAspectRatio");
                    OnGraphicChanging(arg);
                    _keepAspectRatio = value;
                    OnKeepAspectRatioChanged(value, oldValue);
                    // Turning the flag on forces the current transform to uniform scale at the
                    // same location. Turning it off leaves the transform as it is.
                    if (value) {
                        UpdateTransform();
                    }
                    OnGraphicChanged(arg);
                }
            }
        }

        /// <summary>
        /// Only false is written out, since true is the default restored by ResetKeepAspectRatio.
        /// </summary>
        private bool ShouldSerializeKeepAspectRatio() {
            return !_keepAspectRatio;
        }

        private void ResetKeepAspectRatio() {
            KeepAspectRatio = true;
        }

        /// <summary>
        /// Event handled that is called when the <see cref="KeepAspectRatio">KeepAspectRatio</see> has changed.
        /// </summary>
        /// <param name="newvalue">The new value.</param>
        /// <param name="oldvalue">The old value.</param>
        protected virtual void OnKeepAspectRatioChanged(bool newvalue, bool oldvalue) {
            FireEvent(EventKeepAspectRatioChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Called when <see cref="KeepAspectRatio">KeepAspectRatio</see> has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged"),
        LocalizedDescription("UserSymbol_KeepAspectRatioChangedDescription")]
        public event EventHandler KeepAspectRatioChanged {
            add { Events.AddHandler(EventKeepAspectRatioChanged, value); }
            remove { Events.RemoveHandler(EventKeepAspectRatioChanged, value); }
        }
        #endregion

        #region Graphic attributes: text & appearance
        /// <summary>
        /// Graphic attribute getter/setter for Text.
        /// </summary>
        [StyleProperty(false)]
        public override string Text {
            get { return _text; }
            set {
                string oldValue = _text;
                // Null is stored as empty, so _text is never null and assigning null to empty text
                // does nothing.
                if (value == null)
                    value = string.Empty;
                if (value != oldValue) {
                    GraphicChangeEventArgs arg = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "Text");
                    OnGraphicChanging(arg);
                    _text = value;
                    OnTextChanged(value, oldValue);
                    OnGraphicChanged(arg);
                }
            }
        }

        /// <summary>
        /// Event handler that is called when the <see cref="Text">Text</see> has changed.
        /// </summary>
        /// <param name="newvalue">the new value of the text.</param> 
        /// <param name="oldvalue">the old value of the text.</param>
        protected override void OnTextChanged(string newvalue, string oldvalue) {
            // Text changes can change the outline and therefore the styled bounds.
            base.OnTextChanged(newvalue, oldvalue);
            InvalidateStyledBounds();
        }

        /// <summary>
        /// Graphic attribute getter/setter for Stroke.
        /// </summary>
        [LocalizedCategory("Appearance"),
        LocalizedDescription("TextBase_StrokeDescription"),
        DefaultValue(null),
        StyleProperty(true),
        Localizable(true)]
        public Stroke Stroke {
            get { return _stroke; }
            set {
                if (value != _stroke) {
                    Stroke oldValue = _stroke;
                    // A stroke only widens the painted outline, so it is reported as a
                    // styled-bounds change.
                    GraphicChangeEventArgs arg = new GraphicChangeEventArgs(this, GraphicChange.StyledBounds, "Stroke");
                    OnGraphicChanging(arg);
                    // Handlers move from the old stroke to the new one. Immutable strokes are
                    // never subscribed, because they cannot change in place.
                    if (_stroke != null && _stroke.Mutable) {
                        _stroke.Changing -= new StyleChangeEventHandler(StrokeIsChanging);
                        _stroke.Changed -= new StyleChangeEventHandler(StrokeHasChanged);
                    }
                    _stroke = value;
                    if (_stroke != null && _stroke.Mutable) {
                        _stroke.Changing += new StyleChangeEventHandler(StrokeIsChanging);
                        _stroke.Changed += new StyleChangeEventHandler(StrokeHasChanged);
                    }
                    OnStrokeChanged(value, oldValue);
                    OnGraphicChanged(arg);
                }
            }
        }

        /// <summary>
        /// Event handler that is called when the <see cref="Stroke">Stroke</see> has changed.
        /// </summary>
        /// <param name="type">How the stroke has changed.</param>
        protected virtual void OnStrokeChanged(StyleChangeType type) {
            InvalidateStyledBounds();
            FireEvent(EventStrokeChanged, EventArgs.Empty);
        }
        protected virtual void OnStrokeChanged(Stroke newvalue, Stroke oldvalue) {
            InvalidateStyledBounds();
            FireEvent(EventStrokeChanged, EventArgs.Empty);
        }
        /// <summary>
        /// Called when <see cref="Stroke">Stroke</see> has changed.
        /// </summary>
        [LocalizedDescription("TextBase_StrokeChangedDescription"),
        LocalizedCategory("PropertyChanged")]
        public event EventHandler StrokeChanged {
            add { Events.AddHandler(EventStrokeChanged, value); }
            remove { Events.RemoveHandler(EventStrokeChanged, value); }
        }
        /// <summary>
        /// Bounds-type edits, such as a new width, are reported as appearance plus bounds; other
        /// edits as appearance only.
        /// </summary>
        private void StrokeHasChanged(Object source, StyleChangeEventArgs args) {
            OnStrokeChanged(args.ChangeType);
            OnGraphicChanged(args.ChangeType == StyleChangeType.Bounds
                                 ? GraphicChange.AppearanceAndBoundsMask
                                 : GraphicChange.AppearanceMask);
        }
        /// <summary>
        /// Raised before a subscribed stroke changes, with the same classification as
        /// StrokeHasChanged.
        /// </summary>
        private void StrokeIsChanging(Object source, StyleChangeEventArgs args) {
            OnGraphicChanging(args.ChangeType == StyleChangeType.Bounds
                                  ? GraphicChange.AppearanceAndBoundsMask
                                  : GraphicChange.AppearanceMask);
        }

        /// <summary>
        /// Graphic attribute getter/setter for Fill.
        /// </summary>
        [LocalizedCategory("Appearance"),
        LocalizedDescription("TextBase_FillDescription"),
        StyleProperty(true),
        Localizable(true)]
        public Fill Fill {
            get { return _fill; }
            set {
                if (value != _fill) {
                    Fill oldValue = _fill;
                    // A fill never changes bounds, so only appearance is reported and the bounds
                    // cache is kept.
                    GraphicChangeEventArgs arg = new GraphicChangeEventArgs(this, GraphicChange.AppearanceMask, "Fill");
                    OnGraphicChanging(arg);
                    if (_fill != null && _fill.Mutable) {
                        _fill.Changed -= new StyleChangeEventHandler(FillHasChanged);
                    }
                    _fill = value;
                    // Only the Changed event of the fill is subscribed; edits to it are reported
                    // through FillHasChanged.
                    if (_fill != null && _fill.Mutable) {
                        _fill.Changed += new StyleChangeEventHandler(FillHasChanged);
                    }
                    OnFillChanged(value, oldValue);
                    OnGraphicChanged(arg);
                }
            }
        }

        /// <summary>
        /// A fill is written out unless it is the default: an unshared, fully opaque black
        /// SolidFill. A null fill is not a SolidFill, so it is written out; a black fill with
        /// opacity 0.5 is written out too.
        /// </summary>
        private bool ShouldSerializeFill() {
            return (!(Fill is SolidFill) ||
                     (Fill.IsShared ||
                      (((SolidFill)Fill).Color != Color.Black) ||
                     (((SolidFill)Fill).Opacity != 1)));
        }

        private void ResetFill() {
            Fill = new SolidFill(Color.Black);
        }

        /// <summary>
        /// Event handler that is called when the <see cref="Fill">Fill</see> has changed.
        /// </summary>
        /// <param name="newvalue">The new fill.</param>
        /// <param name="oldvalue">The old fill.</param>
        protected virtual void OnFillChanged(Fill newvalue, Fill oldvalue) {
            // No bounds invalidation, since the fill does not affect styled bounds.
            FireEvent(EventFillChanged, EventArgs.Empty);
        }
        /// <summary>
        /// Event handler that is called when the <see cref="Fill">Fill</see> has changed.
        /// </summary>
        protected virtual void OnFillChanged() {
            FireEvent(EventFillChanged, EventArgs.Empty);
        }
        /// <summary>
        /// Called when <see cref="Fill">Fill</see> has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged"),
        LocalizedDescription("TextBase_FillChangedDescription")]
        public event EventHandler FillChanged {
            add { Events.AddHandler(EventFillChanged, value); }
            remove { Events.RemoveHandler(EventFillChanged, value); }
        }
        private void FillHasChanged(Object source, StyleChangeEventArgs args) {
            OnFillChanged();
            OnGraphicChanged(GraphicChange.AppearanceMask);
        }

        /// <summary>
        /// Graphic attribute getter/setter for Font.
        /// </summary>
        [LocalizedCategory("Appearance"),
        LocalizedDescription("TextBase_FontDescription"),
        StyleProperty(true),
        Localizable(true)]
        public Font Font {
            get { return _font; }
            set {
                // Font can never become null: null throws, and the constructor starts from
                // DefaultFont.
                if (value == null) {
                    throw new ArgumentException("Font cannot be null");
                }
                // Compared with Equals, so an equal but distinct Font instance is not re-applied.
                if (!_font.Equals(value)) {
                    Font oldValue = _font;
                    // Font metrics size the outline, so this is a geometry change.
                    GraphicChangeEventArgs arg = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "Font");
                    OnGraphicChanging(arg);
                    _font = value;
                    OnFontChanged(value, oldValue);
                    OnGraphicChanged(arg);
                }
            }
        }

        private bool ShouldSerializeFont() {
            // Written out only when it differs from DefaultFont, which ResetFont restores.
            return !DefaultFont.Equals(_font);
        }

        private void ResetFont() {
            Font = DefaultFont;
        }

        /// <summary>
        /// Event handler that is called when the <see cref="Font">Font</see> has changed.
        /// </summary>
        /// <param name="newvalue">The new font.</param>
        /// <param name="oldvalue">The old font.</param>
        protected virtual void OnFontChanged(Font newvalue, Font oldvalue) {
            InvalidateStyledBounds();
            FireEvent(EventFontChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Called when <see cref="Font">Font</see> has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged"),
        LocalizedDescription("TextBase_FontChangedDescription")]
        public event EventHandler FontChanged {
            add { Events.AddHandler(EventFontChanged, value); }
            remove { Events.RemoveHandler(EventFontChanged, value); }
        }
        #endregion

        #region Serialization overloads.
        /// <summary>
        /// Hidden from the designer and serialization. Inherited text painting and hit testing are
        /// disabled below, because subclasses draw the string as their own geometry.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override TextAppearance TextAppearance {
            get { return base.TextAppearance; }
            set { base.TextAppearance = value; }
        }
        #endregion

        #region Bounds and shape
        /// <summary>
        /// The location is read before the transform is constrained, because equalizing the scale
        /// moves the bounds. Restoring it shifts the object back.
        /// </summary>
        private void UpdateTransform() {
            Point2D loc = Location;
            Transform = CheckTransform(Transform);
            Location = loc;
        }

        /// <summary>
        /// Width over height of the untransformed geometry, for example 80x20 gives 4. A zero
        /// dimension yields 1, so callers never divide by zero.
        /// </summary>
        private float AspectRatio {
            get {
                Size2D size = GeometryBounds.Size;
                if (size.Height == 0 || size.Width == 0) {
                    return 1f;
                }
                return size.Width / size.Height;
            }
        }

        private Transform CheckTransform(Transform t) {
            // Both axes take the smaller absolute scale, and each keeps its own sign so mirroring
            // survives; shear and translation are kept. For example, M11 = 3 and M22 = -2 become 2
            // and -2.
            if (KeepAspectRatio && Math.Abs(t.M11) != Math.Abs(t.M22)) {
                float scale = Math.Min(Math.Abs(t.M11), Math.Abs(t.M22));
                float scaleX = t.M11 < 0 ? -scale : scale;
                float scaleY = t.M22 < 0 ? -scale : scale;
                t = new Transform(scaleX, t.M12, t.M21, scaleY, t.DX, t.DY);
            }
            return t;
        }

        /// <summary>
        /// Shrinks the too-large dimension to fit the ratio and centers the result in the requested
        /// box. With ratio 4, a 100x20 box becomes 80x20 with X moved by 10. A 40x20 box becomes
        /// 40x10 with Y moved by 5.
        /// </summary>
        internal Rectangle2D CheckBounds(Rectangle2D rect) {
            if (!KeepAspectRatio)
                return rect;
            float ratio = AspectRatio;
            if (rect.Width > ratio * rect.Height) {
                float newWidth = ratio * rect.Height;
                rect.X += ((rect.Width - newWidth) / 2);
                rect.Width = newWidth;
            }
            else {
                float newHeight = rect.Width / ratio;
                rect.Y += ((rect.Height - newHeight) / 2);
                rect.Height = newHeight;
            }
            return rect;
        }

        protected void InvalidateStyledBounds() {
            // The whole cache is discarded at once; the next GetStyledBounds call recomputes for
            // its transform.
            _styledBoundsCache = null;
        }

        /// <summary>
        /// Values are cached per transform. The cache is created on first use and refilled after
        /// each invalidation.
        /// </summary>
        public override Rectangle2D GetStyledBounds(Transform t) {
            Rectangle2D bounds;
            if (_styledBoundsCache != null && _styledBoundsCache.GetValue(t, out bounds))
                return bounds;

            bounds = ComputeStyledBounds(t);

            if (_styledBoundsCache == null) {
                _styledBoundsCache = new BoundsCache(false);
            }

            _styledBoundsCache.AddValue(t, bounds);
            return bounds;
        }

        /// <summary>
        /// The editing frame is the untransformed styled bounds grown by 6 on every side: 100x20 at
        /// (0,0) becomes 112x32 at (-6,-6).
        /// </summary>
        public override Rectangle2D GetEditTextBounds() {
            // get the original geometry bounds:
            Rectangle2D bounds = GetStyledBounds(Transform.Identity);
            // and inflate it enough to contain the editing rectangle:
            bounds.Inflate(6, 6);
            return bounds;
        }

        /// <summary>
        /// Must include everything painted, such as stroke width, under transform t; results are
        /// cached by GetStyledBounds.
        /// </summary>
        protected abstract Rectangle2D ComputeStyledBounds(Transform t);
        #endregion

        #region used defined Paint and HitTest methods, and Shape
        protected override void PaintText(DrawingContext context) {
        }

        protected override bool HitTestText(Point2D point, DrawingContext context) {
            return false;
        }
        #endregion

        #region Bounds cache management
        protected override void OnTransformChanged(Transform newvalue, Transform oldvalue) {
            // A pure translation keeps the cached styled bounds; any other transform change clears
            // them.
            if (!Transform.IsATranslation(newvalue, oldvalue)) {
                InvalidateStyledBounds();
            }
            base.OnTransformChanged(newvalue, oldvalue);
        }

        /// <summary>
        /// Event handler that is called when some appearance properties of the text has changed.
        /// </summary>
        protected override void OnTextAppearanceChanged(StyleChangeType changeType) { }
        #endregion

        #region Size Methods
        protected override Size2D GetPreferredSizeCore(Size2D proposedSize) {
            // The untransformed geometry size, independent of the proposed size.
            return GeometryBounds.Size;
        }
        /// <summary>
        /// With both proposed dimensions zero, the current size is returned. If only the height is
        /// given, the current size is mapped onto that height and the width follows from the
        /// mapping. Any nonzero width is used instead to derive the height. The ratio is kept
        /// through the mapping when KeepAspectRatio is set, and enlarging is allowed only if the
        /// proposed dimension is at least the current one.
        /// </summary>
        public override Size2D GetPreferredSize(Size2D proposedSize) {
            Size2D preferredSize = Size;
            if (proposedSize.Width == 0f) {
                if (proposedSize.Height != 0f) {
                    Rectangle2D rect = new Rectangle2D(Point2D.Empty, preferredSize);
                    Rectangle2D newBounds = new Rectangle2D(0f, 0f, preferredSize.Width, proposedSize.Height);
                    bool allowEnlarge = proposedSize.Height >= preferredSize.Height;
                    Transform transf = new Transform(rect, newBounds,
                                                      KeepAspectRatio
                                                          ? AspectRatioAlignment.Mask_Mean
                                                          : AspectRatioAlignment.None,
                                                      allowEnlarge);
                    rect = transf.TransformRectangle(rect);
                    preferredSize.Width = rect.Width;
                    preferredSize.Height = proposedSize.Height;
                }
            }
            else {
                Rectangle2D rect = new Rectangle2D(Point2D.Empty, preferredSize);
                Rectangle2D newBounds = new Rectangle2D(0f, 0f, proposedSize.Width, preferredSize.Height);
                bool allowEnlarge = proposedSize.Width >= preferredSize.Width;
                Transform transf = new Transform(rect, newBounds,
                                                  KeepAspectRatio
                                                      ? AspectRatioAlignment.Mask_Mean
                                                      : AspectRatioAlignment.None,
                                                  allowEnlarge);
                rect = transf.TransformRectangle(rect);
                preferredSize.Height = rect.Height;
                preferredSize.Width = proposedSize.Width;
            }
            return preferredSize;
        }

        #endregion
        /// <summary>
        /// Keys for storing each event's handlers in the shared Events list.
        /// </summary>
        private static readonly object EventStrokeChanged = new object();
        private static readonly object EventFillChanged = new object();
        private static readonly object EventFontChanged = new object();
        private static readonly object EventHorizontalAlignmentChanged = new object();
        private static readonly object EventVerticalAlignmentChanged = new object();
        private static readonly object EventKeepAspectRatioChanged = new object();

        private Fill _fill;
        private Stroke _stroke;
        private Font _font;
        /// <summary>
        /// Null means nothing is cached.
        /// </summary>
        private BoundsCache _styledBoundsCache;
        private HorizontalTextAlignment _horizontalAlignment;
        private VerticalTextAlignment _verticalAlignment;
        private bool _keepAspectRatio;
        private string _text = string.Empty;
    }
}
