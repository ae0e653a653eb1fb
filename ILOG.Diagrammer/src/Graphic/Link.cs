/*
 * Implements a connector graphic that routes a polyline between two anchors on figures, or between
 * free points, and draws it with optional arrows, a border, rounded corners, curves, gaps at
 * crossings and text labels. Anchor and property changes only invalidate cached state through
 * InvalidateLinkPoints. The points are recomputed lazily by ComputePointsIfNecessary when bounds
 * are queried, which calls ComputeLinkPoints and then SetLinkPoints to fill the inherited point
 * list. UpdateGraphicsPath turns those points into the drawing path, cutting it at crossings and
 * text. ComputeBorder widens that path into a border, and RenderStroke paints border, stroke and
 * arrows in that order. Most boolean state is packed into one bit-flag field, and optional values
 * sit in the inherited Properties store only while they differ from their inherited or default
 * value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;


namespace ILOG.Diagrammer.Graphic {


    /// <summary>
    /// A <see cref="Link"/> is connected to two figures
    /// (called the start and end figures of the link) and has two
    /// connection points (called the start and end points of the link).
    /// <p>
    /// A link is connected to areas on a figure called "anchors".
    /// </p>
    /// <p>
    /// A link has two endings called "arrows".
    /// In addition to the arrows, crossings can appear on the link (see <see cref="CrossingStyle"/>)
    /// as well as text items. Text items are instances of <see cref="LinkTextItem"/>.
    /// </p>
    /// </summary>
    [ILOG.Diagrammer.Design.LocalizedDescription("LinkDescription")]
    [AnchorAttribute(typeof(PolylineAnchor))]
    [SelectionGraphicAttribute(typeof(LinkSelectionGraphic))]
    [System.ComponentModel.Designer("ILOG.Diagrammer.Design.LinkDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(System.ComponentModel.Design.IDesigner))]
    [CreateObjectInteractor("ILOG.Diagrammer.Windows.Forms.CreateLinkInteractor, ILOG.Diagrammer, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340")]
    public class Link : PolyPoints, ILink, ICrossable, IQueryOutlinePath, ISupportInitialize{

        /// <summary>
        /// Half-length of the short tick drawn at each end of a Bridge crossing, added to the
        /// stroke width. With a stroke 2 wide, each tick reaches 5 units on either side of its
        /// centre, so it is 10 units long.
        /// </summary>
        private const float _bridgeSize = 3;
        /// <summary>
        /// Tension used when none is stored in Properties. The CurveTension setter removes the
        /// stored entry when the value returns to this default, so only non-default tensions occupy
        /// the store.
        /// </summary>
        private const float _defaultCurveTension = 0.5f;
        /// <summary>
        /// Tolerance, in link coordinates, for treating two coordinates as equal. It snaps nearly
        /// aligned end points and decides whether points and segment ends coincide.
        /// FixStartEndSegment also adds it to cap spurs so they are strictly longer than the cap.
        /// </summary>
        internal const float epsilon = 0.001f;

        #region Fields

        /// <summary>
        /// Stored start point, used when no anchor drives the start. OnPointsChanged keeps it equal
        /// to the first point of any externally set point list. It returns to the default when that
        /// list is emptied.
        /// </summary>
        private Point2D _startPoint = _defaultStartPoint;
        /// <summary>
        /// Stored end point, the mirror of the start point: OnPointsChanged keeps it equal to the
        /// last point of any externally set point list.
        /// </summary>
        private Point2D _endPoint = _defaultEndPoint;
        /// <summary>
        /// Styled bounds last computed by ComputeStyledBounds: the stroke with its caps, the
        /// border, the arrows and the text, all under the requested transform.
        /// </summary>
        private Rectangle2D _bounds;
        /// <summary>
        /// Bounds of the widened border path, filled by ComputeBorder. They are merged into the
        /// styled bounds only while a border is painted.
        /// </summary>
        private Rectangle2D _borderBounds;
        /// <summary>
        /// Cached outline of the stroke widened by its pen. ComputeBorder rebuilds it, and
        /// InvalidateBorderPath disposes it whenever bounds or the stroke change.
        /// </summary>
        private GraphicsPath _borderPath;
        /// <summary>
        /// Transform the cached border path was built for. A query with a different transform makes
        /// ComputeBorder rebuild the path.
        /// </summary>
        private Transform _borderPathTransform;
        /// <summary>
        /// Effect applied by DrawSimplePath. It changes only how the same path is painted, so its
        /// setter does not invalidate the link points.
        /// </summary>
        private LinkFillEffect _fillEffect;
        /// <summary>
        /// Arrow at the first point. Its setter sets Start to true on the arrow object, and only a
        /// mutable arrow gets change handlers.
        /// </summary>
        private LinkArrow _startArrow;
        private LinkArrow _endArrow;
        /// <summary>
        /// Corner radius in link units. Zero disables rounding and, when there are no crossings or
        /// text cuts, lets UpdateGraphicsPath take its simple path.
        /// </summary>
        private float _radius;
        /// <summary>
        /// Created lazily by TextItems or by the Text setter. Null and an empty collection both
        /// mean the link has no text.
        /// </summary>
        private LinkTextItemCollection _textItems;
        /// <summary>
        /// Last known user-defined point list, including both ends. SetLinkPoints reuses its inner
        /// points for Free and editable Orthogonal shapes, so bends survive when the anchored ends
        /// move. Null means nothing has been recorded yet.
        /// </summary>
        private Point2D[] _internalPoints;

        /// <summary>
        /// Shared default stroke assigned by the default constructor and restored by ResetStroke.
        /// ShouldSerializeStroke compares the current stroke against it.
        /// </summary>
        internal static Stroke _defaultStroke;
        /// <summary>
        /// Shared cap arrow that every link built with the default constructor gets as its end
        /// arrow. ShouldSerializeEndArrow and ResetEndArrow compare against it.
        /// </summary>
        private static CapArrow _defaultEndArrow;

        /// <summary>
        /// Explicit dash arrays used by DrawPipeOrNeon for the standard dash styles, because it
        /// must rescale the pattern between passes. GDI+ dash values are multiples of the pen
        /// width. The method clones the array it picks before scaling, so these shared arrays stay
        /// unchanged.
        /// </summary>
        private static readonly float[] _dash = new float[] { 3f, 1f };
        private static readonly float[] _dash_dot = new float[] { 3f, 1f, 1f, 1f };
        private static readonly float[] _dash_dot_dot = new float[] { 3f, 1f, 1f, 1f, 1f, 1f };
        private static readonly float[] _dot = new float[] { 1f, 1f };

        /// <summary>
        /// Default first and last points, used until points are set or computed. OnPointsChanged
        /// restores both when the point list becomes empty.
        /// </summary>
        private static readonly Point2D _defaultStartPoint = new Point2D(0f, 0f);
        private static readonly Point2D _defaultEndPoint = new Point2D(100f, 0f);

        /// <summary>
        /// Keys into the inherited Properties store. Each key holds a value only while this link
        /// overrides the inherited or default setting, and removing the entry returns the link to
        /// that setting.
        /// </summary>
        private static readonly object _crossingStyleProperty = new object();
        private static readonly object _crossingSizeProperty = new object();
        private static readonly object _curveTensionProperty = new object();

        /// <summary>
        /// Builds the shared default stroke and end arrow once and freezes them before any link
        /// uses them. The Stroke and arrow setters attach change handlers only to styles whose
        /// Mutable is true.
        /// </summary>
        static Link()
        {
            _defaultStroke = new Stroke(Color.Black, 2f);
            _defaultStroke.Freeze();
            _defaultEndArrow = new CapArrow();
            _defaultEndArrow.Freeze();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs the link with no connections.
        /// </summary>
        public Link() : base(new Point2D[0]) {
            // Assigned through the property setters so their usual change handling runs, including
            // marking the arrow as the end arrow. The start arrow stays null, and the point list
            // starts empty.
            Stroke = _defaultStroke;
            EndArrow = _defaultEndArrow;
        }

        /// <summary>
        /// Constructs the link between <paramref name="startAnchor"/>
        /// and <paramref name="endAnchor"/>.
        /// </summary>
        public Link(ILOG.Diagrammer.Anchor startAnchor, ILOG.Diagrammer.Anchor endAnchor) : this() {
            // Anchors are attached with SetStartAnchor and SetEndAnchor rather than through the
            // properties, so no change notifications are raised during construction. Points are
            // computed later, on the first bounds query.
            SetStartAnchor(startAnchor);
            SetEndAnchor(endAnchor);
        }

        /// <summary>
        /// Constructs the link between <paramref name="start"/> and <paramref name="end"/>
        /// figures.
        /// The link is connected to the automatic anchors
        /// of the figures.
        /// </summary>
        public Link(GraphicObject start, GraphicObject end)
            : this() {
            // GetOrCreateAnchor reuses the figure's automatic bounds anchor or adds a new one. It
            // returns null for a null figure, which leaves that end free.
            SetStartAnchor(GetOrCreateAnchor(start));
            SetEndAnchor(GetOrCreateAnchor(end));
        }

        #endregion

        #region Dispose

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Both anchors are detached first, which unsubscribes from their events and calls
            // Disconnect, so the disposed link stops receiving anchor notifications. The finally
            // block still runs base disposal if detaching throws.
            try
            {
                SetStartAnchor(null);
                SetEndAnchor(null);

                if (disposing)
                {
                    // Only a mutable border stroke had handlers attached by the BorderStroke
                    // setter, so only such a stroke needs them removed.
                    if (_borderStroke != null && _borderStroke.Mutable)
                    {
                        _borderStroke.Changing -= BorderIsChanging;
                        _borderStroke.Changed -= BorderHasChanged;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Bit flags

        /// <summary>
        /// All boolean state of the link lives in this field. It starts with CUT_AT_TEXT and
        /// CARDINAL_SPLINE set, which matches the DefaultValue(true) attributes of CutAtText and
        /// CardinalSpline.
        /// </summary>
        ushort _flags = (ushort)(CUT_AT_TEXT | CARDINAL_SPLINE);
        /// <summary>
        /// Sets or clears every bit of the given mask and leaves all other bits alone. For example,
        /// SetFlag(CURVED | MOVING, false) clears both of those bits at once.
        /// </summary>
        internal void SetFlag(ushort flag, bool value)
        {
            if (value)
            {
                _flags |= flag;
            }
            else
            {
                _flags = (ushort)(_flags & ~flag);
            }
        }

        /// <summary>
        /// True when any bit of the mask is set. A combined mask therefore tests whether at least
        /// one of its flags is on, not whether all are.
        /// </summary>
        internal bool GetFlag(ushort flag)
        {
            return ((_flags & flag) != 0);
        }

        /// <summary>
        /// Each flag is a distinct power of two, and fifteen of the sixteen bits of the ushort are
        /// in use. CHANGED_LOCK stops OnPointsChanged from recording points that the link computed
        /// itself as if the user had set them.
        /// </summary>
        static readonly ushort CHANGED_LOCK = 1;
        /// <summary>
        /// Set while ComputePointsIfNecessary runs. It blocks re-entry and mutes OnGraphicChanging
        /// and OnGraphicChanged, so a lazy recomputation triggered by a bounds query emits no
        /// notifications.
        /// </summary>
        static readonly ushort COMPUTING_POINTS = 2;
        /// <summary>
        /// CURVED, CUT_AT_TEXT, CARDINAL_SPLINE, BEVEL_BORDER and ORTHOGONAL_EDITABLE each back the
        /// public boolean property of the same meaning.
        /// </summary>
        static readonly ushort CURVED = 4;
        static readonly ushort CUT_AT_TEXT = 8;
        /// <summary>
        /// Set when the point list has been emptied from outside. SetLinkPoints then returns at
        /// once, so the link keeps no points until new ones are set.
        /// </summary>
        static readonly ushort POINTS_CLEARED = 16;
        static readonly ushort CARDINAL_SPLINE = 32;
        static readonly ushort BEVEL_BORDER = 64;
        /// <summary>
        /// Set by CheckCollapsed when an end figure is hidden inside a collapsed container.
        /// IsCollapsed and IsVisible combine it with the link's own Visibility.
        /// </summary>
        static readonly ushort COLLAPSED = 128;
        /// <summary>
        /// Records that the current path contains gaps, from crossings or text cuts. RenderStroke
        /// and ComputeBorder then handle each sub-path separately so custom caps appear only at the
        /// true ends.
        /// </summary>
        static readonly ushort HAS_SUB_FIGURES = 256;
        /// <summary>
        /// Cleared by InvalidateLinkPoints and set after a computation. While it is set,
        /// ComputePointsIfNecessary does nothing.
        /// </summary>
        static readonly ushort LINK_POINTS_VALID = 512;
        /// <summary>
        /// Backs CanEditOrthogonalShape. When it is set, Orthogonal links keep user bends, as Free
        /// links do.
        /// </summary>
        static readonly ushort ORTHOGONAL_EDITABLE = 1024;
        /// <summary>
        /// Set between BeginEditingPoints and EndEditingPoints to suspend automatic recomputation
        /// during an interactive edit.
        /// </summary>
        static readonly ushort EDITING_INTERACTIVELY = 2048;
        /// <summary>
        /// Set around whole-link bound changes, so OnPointsChanged can tell a move from a point
        /// edit.
        /// </summary>
        static readonly ushort MOVING = 4096;
        /// <summary>
        /// Set between BeginInit and EndInit. Points are not computed meanwhile, and recorded bends
        /// are not written back.
        /// </summary>
        static readonly ushort INITIALIZING = 8192;
        /// <summary>
        /// Set by AnchorHasChanged only while it handles a change of an anchored figure. During
        /// that time SetLinkPoints writes adjusted end bends back into the recorded points.
        /// </summary>
        static readonly ushort NODE_CHANGED = 16384;

        #endregion

        #region OrthogonalSpacing property

        /// <summary>
        /// Clearance that ComputeOrthogonal leaves between routed segments and the figures' bounds.
        /// With the default 20, a route over two figures whose tops are at 80 and 40 runs at y =
        /// 20, in the rotated frame where the start leaves upward.
        /// </summary>
        [LocalizedDescription("Link_OrthogonalSpacingDescription")]
        [DefaultValue(20f)]
        [LocalizedCategory("Behavior")]
        [Localizable(true)]
        public float OrthogonalSpacing
        {
            get { return _orthogonalSpacing; }
            set
            {
                float old = _orthogonalSpacing;
                if (value != old)
                {
                    // Reported as a geometry change because the spacing moves routed segments.
                    // OnOrthogonalSpacingChanged invalidates the points, so the link is rerouted
                    // on the next bounds query.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "StartAnchor");
                    OnGraphicChanging(args);
                    _orthogonalSpacing = value;
                    OnOrthogonalSpacingChanged(value, old);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// Backing field for OrthogonalSpacing; its initial value matches the DefaultValue
        /// attribute.
        /// </summary>
        private float _orthogonalSpacing = 20;

        /// <summary>
        /// A placeholder for the code to execute when the orthogonal spacing of this link has changed.
        /// This method is called when <see cref="OrthogonalSpacing"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks> 
        protected virtual void OnOrthogonalSpacingChanged(float newvalue, float oldvalue)
        {
            // Only Orthogonal and Oblique routing reads the spacing, but the points are
            // invalidated for every shape and recomputed on demand.
            InvalidateLinkPoints();
            FireEvent(EventOrthogonalSpacingChanged, EventArgs.Empty);
        }

        static readonly object EventOrthogonalSpacingChanged = new object();

        /// <summary>
        /// Occurs when the orthogonal spacing of this link has changed.
        /// </summary>
        ///
        /// <remarks>
        /// <para>Add listeners with a C# '+=' statement or a Visual Basic 'AddHandler' statement.
        /// Listeners receive a <see cref="System.EventArgs"/> when the event occurs.</para>
        /// <para>Note that instead of listening for this event on this object you may alternatively
        /// override the <see cref="OnOrthogonalSpacingChanged"/> method, which is the standard
        /// way for a class to listen for events that occur on itself or a derived class.</para>
        /// </remarks>
        [LocalizedDescription("Link_OrthogonalSpacingChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler OrthogonalSpacingChanged
        {
            add
            {
                // Handlers are kept in the inherited Events list under a private key object. Each
                // change method raises its event through FireEvent with the same key, and every
                // other event of the link follows this pattern.
                Events.AddHandler(EventOrthogonalSpacingChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventOrthogonalSpacingChanged, value);
            }
        }

        #endregion

        #region Border Stroke, Fill and BevelBorder properties

        private Stroke _borderStroke;
        /// <summary>
        /// The border is built by widening the stroke's path, so no border is painted when Stroke
        /// is null, even when a border stroke or the bevel flag is set.
        /// </summary>
        private bool BorderPainted
        {
            get
            {
                return ((_borderStroke != null || GetFlag(BEVEL_BORDER)) && Stroke != null);
            }
        }

        /// <summary>
        /// The border stroke property is set to paint a border along the link.
        /// </summary>
        [Localizable(true)]
        [LocalizedDescription("Link_BorderStrokeDescription")]
        [LocalizedCategory("Appearance")]
        [DefaultValue(null)]
        [StyleProperty(true)]
        public Stroke BorderStroke
        {
            get { return _borderStroke; }
            set
            {
                // Handlers move from the old stroke to the new one only for mutable strokes.
                // In-place edits of a mutable border stroke then reach the link through
                // BorderIsChanging and BorderHasChanged.
                if (value != _borderStroke)
                {
                    Stroke old = _borderStroke;
                    // Reported as a styled-bounds change: a wider border enlarges the painted area
                    // without moving any point.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.StyledBounds, "BorderStroke");
                    OnGraphicChanging(args);
                    if (_borderStroke != null && _borderStroke.Mutable)
                    {
                        _borderStroke.Changing -= BorderIsChanging;
                        _borderStroke.Changed -= BorderHasChanged;
                    }
                    _borderStroke = value;
                    if (_borderStroke != null && _borderStroke.Mutable)
                    {
                        _borderStroke.Changing += BorderIsChanging;
                        _borderStroke.Changed += BorderHasChanged;
                    }
                    OnBorderStrokeChanged(value, old);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// This method is called when <see cref="BorderStroke"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks>
        protected virtual void OnBorderStrokeChanged(Stroke newvalue, Stroke oldvalue)
        {
            // Invalidating the link points also drops the cached path. The bounds change reported
            // by the setter disposes the border path, so both are rebuilt on the next use.
            InvalidateLinkPoints();
            FireEvent(EventBorderStrokeChanged, EventArgs.Empty);
        }

        /// <summary>
        /// This method is called when the style has changed.
        /// </summary>
        /// <remarks>
        /// You should not need to overload this method. It accepts notifications of
        /// border stroke changed events and can be useful to repaint the link.
        /// </remarks>
        protected virtual void OnBorderStrokeChanged(StyleChangeType type)
        {
            // Called from BorderHasChanged when the border stroke object is edited in place rather
            // than replaced. The invalidation is the same as for a replacement.
            InvalidateLinkPoints();
            FireEvent(EventBorderStrokeChanged, EventArgs.Empty);
        }

        static readonly object EventBorderStrokeChanged = new object();

        /// <summary>
        /// Occurs when the border stroke of this link has changed.
        /// </summary>
        [LocalizedDescription("Link_BorderStrokeChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler BorderStrokeChanged
        {
            add
            {
                Events.AddHandler(EventBorderStrokeChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventBorderStrokeChanged, value);
            }
        }

        [Localizable(true)]
        [LocalizedDescription("Link_BevelBorderDescription")]
        [LocalizedCategory("Appearance")]
        [DefaultValue(false)]
        [StyleProperty(true)]
        public bool BevelBorder
        {
            // Reads the flag bit directly. The bevel draws a shaded band whose width comes from
            // the stroke, not from a border stroke of its own.
            get { return ((_flags & BEVEL_BORDER) != 0); }
            set
            {
                bool oldvalue = BevelBorder;
                if (value != oldvalue)
                {
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.StyledBounds, "BevelBorder");
                    OnGraphicChanging(args);
                    // The bits are changed between OnGraphicChanging and OnBevelBorderChanged, so
                    // handlers of the changing notification still see the old value.
                    if (value)
                    {
                        _flags |= BEVEL_BORDER;
                    }
                    else
                    {
                        _flags &= (ushort)~BEVEL_BORDER;
                    }
                    OnBevelBorderChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// Occurs when the bevel border of this link has changed.
        /// </summary>
        [LocalizedDescription("Link_BevelBorderChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler BevelBorderChanged
        {
            add
            {
                Events.AddHandler(EventBevelBorderChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventBevelBorderChanged, value);
            }
        }

        /// <summary>
        /// A placeholder for code to be executed when the bevel border of this link has changed.
        /// This method is called when <see cref="BevelBorder"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks> 
        protected virtual void OnBevelBorderChanged(bool newvalue, bool oldvalue)
        {
            InvalidateLinkPoints();
            FireEvent(EventBevelBorderChanged, EventArgs.Empty);
        }

        static readonly object EventBevelBorderChanged = new object();

        [LocalizedDescription("Link_FillEffectDescription")]
        [LocalizedCategory("Appearance")]
        [DefaultValue(LinkFillEffect.None)]
        [StyleProperty(true)]
        [Localizable(true)]
        public LinkFillEffect FillEffect
        {
            get { return _fillEffect; }
            set
            {
                LinkFillEffect old = _fillEffect;
                if (value != _fillEffect)
                {
                    // Reported as an appearance-only change: the pipe and neon effects redraw the
                    // same path at the same or smaller widths, so bounds and points are
                    // unaffected.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.AppearanceMask, "FillEffect");
                    OnGraphicChanging(args);
                    _fillEffect = value;
                    OnFillEffectChanged(value, old);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// Occurs when the fill effect of this link has changed.
        /// </summary>
        [LocalizedDescription("Link_FillEffectChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler FillEffectChanged
        {
            add
            {
                Events.AddHandler(EventFillEffectChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventFillEffectChanged, value);
            }
        }

        /// <summary>
        /// A placeholder for the code to execute when the fill effect of this link has changed.
        /// This method is called when <see cref="FillEffect"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks> 
        protected virtual void OnFillEffectChanged(ILOG.Diagrammer.LinkFillEffect newvalue, ILOG.Diagrammer.LinkFillEffect oldvalue)
        {
            // Unlike most change methods here, this one does not invalidate link points, because
            // the geometry does not depend on the fill effect.
            FireEvent(EventFillEffectChanged, EventArgs.Empty);
        }

        static readonly object EventFillEffectChanged = new object();

        #endregion

        #region Arrows

        /// <summary>
        /// The start arrow of the link.
        /// </summary>
        [StyleProperty(true)]
        [LocalizedDescription("Link_StartArrowDescription")]
        [LocalizedCategory("Arrows")]
        [TypeConverter(typeof(CreateLinkArrowConverter))]
        [Editor("ILOG.Diagrammer.Design.StartLinkArrowEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
        [DefaultValue(null)]
        [Localizable(true)]
        public LinkArrow StartArrow
        {
            get { return _startArrow; }
            set
            {
                LinkArrow old = _startArrow;
                if (value != old)
                {
                    // Arrows are reported as geometry changes: an arrow's offset shortens the
                    // first segment in UpdateGraphicsPath, and its size enters the styled bounds.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "StartArrow");
                    OnGraphicChanging(args);
                    if (_startArrow != null && _startArrow.Mutable)
                    {
                        _startArrow.Changing -= ArrowIsChanging;
                        _startArrow.Changed -= ArrowHasChanged;
                    }
                    _startArrow = value;
                    if (_startArrow != null)
                    {
                        // Marks the arrow object as the start arrow, so one arrow instance records
                        // which end of the link it currently decorates.
                        _startArrow.Start = true;
                        if (_startArrow.Mutable)
                        {
                            // Only mutable arrows are subscribed. Their in-place edits then arrive
                            // through ArrowIsChanging and ArrowHasChanged.
                            _startArrow.Changing += ArrowIsChanging;
                            _startArrow.Changed += ArrowHasChanged;
                        }
                    }
                    OnStartArrowChanged(value, old);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// Occurs when the start arrow of this link has changed.
        /// </summary>
        [LocalizedDescription("Link_StartArrowChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler StartArrowChanged
        {
            add
            {
                Events.AddHandler(EventStartArrowChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventStartArrowChanged, value);
            }
        }

        /// <summary>
        /// A placeholder for code to execute when the start arrow of this link has changed.
        /// This method is called when <see cref="StartArrow"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks>
        protected virtual void OnStartArrowChanged(LinkArrow newvalue, LinkArrow oldvalue)
        {
            // Invalidates the points so the path is rebuilt with the new arrow's offset and cap.
            InvalidateLinkPoints();
            FireEvent(EventStartArrowChanged, EventArgs.Empty);
        }

        /// <summary>
        /// This method is called when the style of the start arrow has changed.
        /// </summary>
        /// 
        /// <remarks>
        /// You should not need to overload this method. It accepts notifications of
        /// start arrow changed events and can be useful to repaint the link.
        /// </remarks>
        protected virtual void OnStartArrowChanged(StyleChangeType type)
        {
            // Called from ArrowHasChanged when the start arrow object is edited in place. The link
            // reacts exactly as it does to a replacement.
            InvalidateLinkPoints();
            FireEvent(EventStartArrowChanged, EventArgs.Empty);
        }

        static readonly object EventStartArrowChanged = new object();

        /// <summary>
        /// The end arrow of the link.
        /// </summary>
        [StyleProperty(true)]
        [LocalizedDescription("Link_EndArrowDescription")]
        [LocalizedCategory("Arrows")]
        [TypeConverter(typeof(CreateLinkArrowConverter))]
        [Editor("ILOG.Diagrammer.Design.EndLinkArrowEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
        [Localizable(true)]
        public LinkArrow EndArrow
        {
            get { return _endArrow; }
            set
            {
                LinkArrow old = _endArrow;
                if (value != old)
                {
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "EndArrow");
                    OnGraphicChanging(args);
                    if (_endArrow != null && _endArrow.Mutable)
                    {
                        _endArrow.Changing -= ArrowIsChanging;
                        _endArrow.Changed -= ArrowHasChanged;
                    }
                    _endArrow = value;
                    if (_endArrow != null)
                    {
                        // Marks the arrow object as the end arrow, the counterpart of the start
                        // arrow setter.
                        _endArrow.Start = false;
                        if (_endArrow.Mutable)
                        {
                            _endArrow.Changing += ArrowIsChanging;
                            _endArrow.Changed += ArrowHasChanged;
                        }
                    }
                    OnEndArrowChanged(value, old);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// The default end arrow is a cap arrow, not null. A link without an end arrow must
        /// therefore serialize null explicitly, and any arrow not equal to the shared default is
        /// serialized as well.
        /// </summary>
        private bool ShouldSerializeEndArrow()
        {
            return _endArrow == null || !_endArrow.Equals(_defaultEndArrow);
        }

        private void ResetEndArrow()
        {
            // Restores the shared, frozen default arrow rather than a new instance.
            EndArrow = _defaultEndArrow;
        }

        /// <summary>
        /// Occurs when the end arrow of this link has changed.
        /// </summary>
        [LocalizedDescription("Link_EndArrowChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler EndArrowChanged
        {
            add
            {
                Events.AddHandler(EventEndArrowChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventEndArrowChanged, value);
            }
        }

        /// <summary>
        /// A placeholder for code to execute when the end arrow of this link has changed.
        /// This method is called when <see cref="EndArrow"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks>
        protected virtual void OnEndArrowChanged(LinkArrow newvalue, LinkArrow oldvalue)
        {
            // Invalidates the points so the last segment is shortened for the new arrow's offset
            // and its cap is applied.
            InvalidateLinkPoints();
            FireEvent(EventEndArrowChanged, EventArgs.Empty);
        }

        /// <summary>
        /// This method is called when the style of the end arrow has changed.
        /// </summary>
        /// 
        /// <remarks>
        /// You should not need to overload this method. It accepts notifications of
        /// end arrow changed events and can be useful to repaint the link.
        /// </remarks>
        protected virtual void OnEndArrowChanged(StyleChangeType type)
        {
            InvalidateLinkPoints();
            FireEvent(EventEndArrowChanged, EventArgs.Empty);
        }

        static readonly object EventEndArrowChanged = new object();

        private void ArrowIsChanging(object sender, StyleChangeEventArgs args)
        {
            // Bounds-affecting arrow edits become geometry changes, and other edits become
            // appearance changes. ArrowHasChanged uses the same mapping, so the changing and
            // changed notifications match.
            OnGraphicChanging(args.ChangeType == StyleChangeType.Bounds
                              ? GraphicChange.GeometryBounds
                              : GraphicChange.AppearanceMask);
        }

        private void ArrowHasChanged(object sender, StyleChangeEventArgs args)
        {
            // Any sender other than the start arrow is treated as the end arrow, since the two
            // arrows are the only objects subscribed to these handlers.
            if (sender == _startArrow)
            {
                OnStartArrowChanged(args.ChangeType);
            }
            else
            {
                OnEndArrowChanged(args.ChangeType);
            }
            if (args.ChangeType == StyleChangeType.Bounds)
            {
                OnGraphicChanged(GraphicChange.GeometryBounds);
            }
            else
            {
                OnGraphicChanged(GraphicChange.AppearanceMask);
            }
        }

        #endregion

        #region CrossingStyle, CrossingSize

        /// <summary>
        /// The style of the crossings of this link.
        /// </summary>
        /// <remarks>
        /// When the style is <c>Default</c>, the style of the closest parent
        /// defining link crossings is used, otherwise <c>Tunnel</c>.
        /// </remarks>
        [LocalizedCategory("Crossings")]
        [LocalizedDescription("Link_CrossingStyleDescription")]
        [DefaultValue(LinkCrossingsStyle.Tunnel)]
        [AmbientValue(LinkCrossingsStyle.Default)]
        [Localizable(true)]
        [StyleProperty(true)]
        public LinkCrossingsStyle CrossingStyle
        {
            get
            {
                // Resolution order: the link's own stored value, then the nearest ancestor
                // container whose crossings style is not Default, then Tunnel. The getter never
                // returns Default.
                LinkCrossingsStyle style = LinkCrossingsStyle.Default;
                object value = Properties[_crossingStyleProperty];
                if (value != null)
                {
                    style = (LinkCrossingsStyle)value;
                }
                if (style != LinkCrossingsStyle.Default)
                {
                    return style;
                }
                for (GraphicContainer container = Parent; container != null; container = container.Parent)
                {
                    LinkCrossings crossings = container.LinkCrossingsInternal;
                    if (crossings != null && crossings.Style != LinkCrossingsStyle.Default)
                    {
                        return crossings.Style;
                    }
                }
                return LinkCrossingsStyle.Tunnel;
            }
            set
            {
                // The comparison uses the resolved value. Setting the style that is already
                // inherited therefore changes and stores nothing, while setting Default always
                // proceeds and removes the stored value.
                LinkCrossingsStyle old = CrossingStyle;
                if (value != old)
                {
                    // Crossing style changes the shape of the path (arcs, ticks or gaps), so a
                    // geometry change is reported and the points are invalidated.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "CrossingStyle");
                    OnGraphicChanging(args);
                    if (value != LinkCrossingsStyle.Default)
                    {
                        Properties[_crossingStyleProperty] = value;
                    }
                    else
                    {
                        Properties.Remove(_crossingStyleProperty);
                    }
                    OnCrossingStyleChanged(value, old);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// Occurs when the crossing style of this link has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("Link_CrossingStyleChangedDescription")]
        public event EventHandler CrossingStyleChanged
        {
            add
            {
                Events.AddHandler(EventCrossingStyleChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCrossingStyleChanged, value);
            }
        }

        /// <summary>
        /// A placeholder for code to execute when the crossing style of this link has changed.
        /// This method is called when <see cref="CrossingStyle"/> is set.
        /// </summary>
        protected virtual void OnCrossingStyleChanged(LinkCrossingsStyle newvalue, LinkCrossingsStyle oldvalue)
        {
            InvalidateLinkPoints();
            FireEvent(EventCrossingStyleChanged, EventArgs.Empty);
        }

        static readonly object EventCrossingStyleChanged = new object();

        /// <summary>
        /// The size of the crossings of this link.
        /// </summary>
        /// <remarks>
        /// When the size is not positive, the size of the closest parent
        /// defining link crossings is used, otherwise 10.
        /// </remarks>
        [DefaultValue(10f)]
        [LocalizedCategory("Crossings")]
        [LocalizedDescription("Link_CrossingSizeDescription")]
        [AmbientValue(0f)]
        [Localizable(true)]
        [StyleProperty(true)]
        public float CrossingSize
        {
            get
            {
                // Same resolution as CrossingStyle: a positive stored size wins, then the first
                // ancestor with a positive crossings size, then 10. For example, a link with no
                // size inside a container whose crossings size is 6 reports 6.
                float size = 0f;
                object value = Properties[_crossingSizeProperty];
                if (value != null)
                {
                    size = (float)value;
                }
                if (size > 0f)
                {
                    return size;
                }
                for (GraphicContainer container = Parent; container != null; container = container.Parent)
                {
                    LinkCrossings crossings = container.LinkCrossingsInternal;
                    if (crossings != null && crossings.Size > 0f)
                    {
                        return crossings.Size;
                    }
                }
                return 10f;
            }
            set
            {
                // Compared against the resolved size. Any non-positive value removes the stored
                // size, so the link inherits again.
                float old = CrossingSize;
                if (value != old)
                {
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "CrossingStyle");
                    OnGraphicChanging(args);
                    if (value > 0f)
                    {
                        Properties[_crossingSizeProperty] = value;
                    }
                    else
                    {
                        Properties.Remove(_crossingSizeProperty);
                    }
                    OnCrossingSizeChanged(value, old);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// Occurs when the crossing size of this link has changed.
        /// </summary>
        [LocalizedDescription("Link_CrossingSizeChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler CrossingSizeChanged
        {
            add
            {
                Events.AddHandler(EventCrossingSizeChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCrossingSizeChanged, value);
            }
        }

        /// <summary>
        /// A placeholder for code to execute when the crossing size of this link has changed.
        /// This method is called when <see cref="CrossingSize"/> is set.
        /// </summary>
        protected virtual void OnCrossingSizeChanged(float newvalue, float oldvalue)
        {
            InvalidateLinkPoints();
            FireEvent(EventCrossingSizeChanged, EventArgs.Empty);
        }

        static readonly object EventCrossingSizeChanged = new object();

        #endregion

        #region HitTest

        /// <summary>
        /// Returns this link if the point hits its stroke, its border or its arrows.
        /// </summary>
        /// <returns>This link or null.</returns>
        protected override GraphicObject HitTestCore(Point2D point, DrawingContext context)
        {
            // Tests the stroke, then the border, then the two arrows, and returns at the first
            // hit. Text is tested separately in HitTestText.
            Transform t = context.Transform;

            GraphicsPath path = Path;
            if (path != null)
            {
                Stroke stroke = this.Stroke;
                if (stroke != null)
                {
                    using (Pen pen = stroke.GetPenForBounds(t))
                    {
                        // Cap arrows are drawn as part of the pen, so they are put on the pen
                        // before testing and the caps count as hits.
                        SetCapArrows(pen);
                        using (Matrix matrix = t.ToMatrix())
                        {
                            // The last argument is 2 when the pen is narrower than 4 units after
                            // the transform, and 0 otherwise, so thin links get a different test
                            // margin from wide ones.
                            if (GeometryUtil.HitTest(point, path, pen, matrix, context.Graphics.VisibleClipBounds, GeometryUtil.GetWidth(pen, matrix) < 4 ? 2 : 0))
                                return this;
                        }
                    }
                }
            }

            // Refreshes the border path for the current transform. ComputeBorder returns
            // immediately when its cache already matches.
            ComputeBorder(t);

            if (BorderPainted)
            {
                if (_borderStroke != null)
                {
                    if (_borderStroke.HitTest(point, _borderPath, context))
                        return this;
                }
                else
                {
                    // A bevel border has no stroke of its own, so a plain pen of the bevel width
                    // stands in for the hit test; its colour does not matter.
                    using (Pen pen1 = new Pen(Color.Black))
                    {
                        pen1.Width = GetBevelWidth(t);
                        using (Matrix matrix2 = t.ToMatrix())
                        {
                            if (GeometryUtil.HitTest(point, _borderPath, pen1, matrix2, context.Graphics.VisibleClipBounds, 2))
                                return this;
                        }
                    }
                }
            }

            if (_startArrow != null)
            {
                if (_startArrow.HitTest(point, this, context))
                    return this;
            }

            if (_endArrow != null)
            {
                if (_endArrow.HitTest(point, this, context))
                    return this;
            }

            return null;
        }

        /// <summary>
        /// True when the point lies inside the text box of any text item. A link with no text items
        /// never hits.
        /// </summary>
        protected override bool HitTestText(Point2D point, DrawingContext context)
        {
            if (_textItems != null)
            {
                foreach (LinkTextItem item in _textItems)
                {
                    if (item.TextContains(point))
                        return true;
                }
            }
            return false;
        }

        #endregion

        #region Ports

        /// <summary>
        /// The link's start point, if no figure is connected to the start of the link,
        /// or the position of the anchor on the start figure.
        /// </summary>
        /// <remarks>
        /// <para>This method does not force link points to be computed.</para>
        /// </remarks>
        [LocalizedDescription("Link_StartPointDescription")]
        [LocalizedCategory("StartEndCategory")]
        [System.ComponentModel.Localizable(true)]
        [Browsable(false)]
        public Point2D StartPoint
        {
            get
            {
                // When the start anchor is not serialized, the getter returns the position last
                // computed from that anchor. The serialized StartPoint then reproduces where the
                // anchor put the link.
                return DontSerializeStartAnchor ? _startAnchorPoint : _startPoint;
            }
            set
            {
                // The comparison uses the stored point, not the getter's value. The stored point
                // only takes effect when no anchor computes the start.
                if (value != _startPoint)
                {
                    OnGraphicChanging(ILOG.Diagrammer.GraphicChange.GeometryBounds);
                    _startPoint = value;
                    // The points are invalidated and then recomputed at once, so the new points
                    // are already in place when OnGraphicChanged reports the change.
                    InvalidateLinkPoints();
                    ComputePointsIfNecessary();
                    OnGraphicChanged(ILOG.Diagrammer.GraphicChange.GeometryBounds);
                }
            }
        }

        /// <summary>
        /// Serialized when the start is free or its anchor is not serialized; otherwise the anchor
        /// alone reproduces the point.
        /// </summary>
        private bool ShouldSerializeStartPoint()
        {
            return _startAnchor == null || DontSerializeStartAnchor;
        }

        private void ResetStartPoint()
        {
            // Resets to Point2D.Empty, not to the default first point used by a new link.
            StartPoint = Point2D.Empty;
        }

        /// <summary>
        /// The link's end point, if no figure is connected to the end of the link,
        /// or the position of the anchor on the end figure.
        /// </summary>
        /// <remarks>
        /// <para>This method does not force link points to be computed.</para>
        /// </remarks>
        [LocalizedDescription("Link_EndPointDescription")]
        [LocalizedCategory("StartEndCategory")]
        [System.ComponentModel.Localizable(true)]
        [Browsable(false)]
        public Point2D EndPoint
        {
            get
            {
                // Same rule as StartPoint: with an unserialized end anchor, the last position
                // computed from it is returned.
                return DontSerializeEndAnchor ? _endAnchorPoint : _endPoint;
            }
            set
            {
                // Like StartPoint, this updates the stored end point and recomputes immediately,
                // so anchored links overwrite it on computation.
                if (value != _endPoint)
                {
                    OnGraphicChanging(ILOG.Diagrammer.GraphicChange.GeometryBounds);
                    _endPoint = value;
                    InvalidateLinkPoints();
                    ComputePointsIfNecessary();
                    OnGraphicChanged(ILOG.Diagrammer.GraphicChange.GeometryBounds);
                }
            }
        }

        private bool ShouldSerializeEndPoint()
        {
            // Serialized when the end is free or its anchor is not serialized.
            return _endAnchor == null || DontSerializeEndAnchor;
        }

        private void ResetEndPoint()
        {
            EndPoint = Point2D.Empty;
        }

        #endregion

        #region PointsChanged

        /// <summary>
        /// Stores the start and end points and the internal points
        /// when the points are not computed by the link itself.
        /// </summary>
        protected override void OnPointsChanged()
        {
            // While the link computes its own points, ComputeLinkPoints sets CHANGED_LOCK. The
            // change is then passed to the base class without being recorded as user input.
            if (!GetFlag(CHANGED_LOCK))
            {
                ILOG.Diagrammer.Util.Collection<Point2D> points = GetPoints();
                if (points.Count > 0)
                {
                    // The first and last points become the free start and end points, so a free
                    // link keeps ends that were dragged or set through Points.
                    _startPoint = points[0];
                    _endPoint = points[points.Count - 1];
                    SetFlag(POINTS_CLEARED, false);
                }
                else
                {
                    // An empty list restores the default ends and sets POINTS_CLEARED.
                    // SetLinkPoints then keeps the list empty instead of recomputing it.
                    _startPoint = _defaultStartPoint;
                    _endPoint = _defaultEndPoint;
                    SetFlag(POINTS_CLEARED, true);
                }
                // The list is recorded as internal points when points are editable, when the
                // change is not part of a bounds move, or when internal points already exist.
                // Moving a non-editable link therefore never starts recording its computed bends.
                if (PointsEditable || !GetFlag(MOVING) || _internalPoints != null)
                {
                    _internalPoints = points.ToArray();
                }
                // Invalidating here means anchored ends are reapplied to the new bends on the next
                // bounds query.
                InvalidateLinkPoints();
            }
            base.OnPointsChanged();
        }

        #endregion

        #region ShapeType

        [LocalizedDescription("Link_ShapeTypeDescription")]
        [DefaultValue(LinkShapeType.Free)]
        [StyleProperty(true)]
        [LocalizedCategory("Behavior")]
        [Localizable(true)]
        [Editor("ILOG.Diagrammer.Design.LinkShapeTypeEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
        public LinkShapeType ShapeType
        {
            get { return _shapeType; }
            set
            {
                LinkShapeType oldvalue = ShapeType;
                if (value != oldvalue)
                {
                    // Each shape type selects a different branch of SetLinkPoints, so the change
                    // is reported as geometry and the link is rerouted on the next query.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "ShapeType");
                    OnGraphicChanging(args);
                    _shapeType = value;
                    OnShapeTypeChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// Backing field for ShapeType; Free matches the DefaultValue attribute.
        /// </summary>
        private LinkShapeType _shapeType = LinkShapeType.Free;

        /// <summary>
        /// Occurs when the shape type of this link has changed.
        /// </summary>
        [LocalizedDescription("Link_ShapeTypeChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler ShapeTypeChanged
        {
            add
            {
                Events.AddHandler(EventShapeTypeChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventShapeTypeChanged, value);
            }
        }

        /// <summary>
        /// A placeholder for code to execute when the shape type of this link has changed.
        /// This method is called when <see cref="ShapeType"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks>
        protected virtual void OnShapeTypeChanged(LinkShapeType newvalue, LinkShapeType oldvalue)
        {
            InvalidateLinkPoints();
            FireEvent(EventShapeTypeChanged, EventArgs.Empty);
        }

        static readonly object EventShapeTypeChanged = new object();

        #endregion

        #region CardinalSpline and CurveTension events

        /// <summary>
        /// Occurs when the cardinal spline property of this link has changed.
        /// </summary>
        [LocalizedDescription("Link_CardinalSplineChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler CardinalSplineChanged
        {
            add
            {
                Events.AddHandler(EventCardinalSplineChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCardinalSplineChanged, value);
            }
        }

        /// <summary>
        /// Occurs when the curve tension of this link has changed.
        /// </summary>
        [LocalizedDescription("Link_CurveTensionChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler CurveTensionChanged
        {
            add
            {
                Events.AddHandler(EventCurveTensionChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCurveTensionChanged, value);
            }
        }

        #endregion

        #region SetLinkPoints, AddCrossings

        /// <summary>
        /// Computes the lines composing the link between the two given points.
        /// </summary>
        /// <remarks>
        /// The link's method subclasses may overload this method
        /// to produce links with special shapes. 
        /// <para>The <paramref name="startOrigin"/> and <paramref name="endOrigin"/>
        /// are used to determine the link's initial and final direction.</para>
        /// </remarks>
        /// <param name="startPoint">The first point.</param>
        /// <param name="startOrigin">The second point, used to determine the first line direction.</param>
        /// <param name="endPoint">The third point.</param>
        /// <param name="endOrigin">The fourth point, used to determine the last line direction.</param>
        protected virtual void SetLinkPoints(Point2D startPoint,
                             Point2D startOrigin,
                             Point2D endPoint,
                             Point2D endOrigin)
        {
            // A cleared point list stays empty until points are set again.
            if (GetFlag(POINTS_CLEARED))
                return;

            // Nearly equal coordinates are made exactly equal, so ends within epsilon of alignment
            // give exactly horizontal or vertical segments. For example, start (10, 5) and end
            // (10.0005, 80) give the end (10, 80).
            if (Math.Abs(startPoint.X - endPoint.X) <= epsilon)
                endPoint.X = startPoint.X;

            if (Math.Abs(startPoint.Y - endPoint.Y) <= epsilon)
                endPoint.Y = startPoint.Y;

            // Nothing is computed when both ends are empty points.
            if (startPoint.IsEmpty && endPoint.IsEmpty)
                return;

            switch (_shapeType)
            {
                case LinkShapeType.Free:
                    // Free shape: with no more than two recorded points, the link becomes a single
                    // straight segment and that pair is recorded. Otherwise the recorded bends are
                    // kept and only the first and last entries are replaced by the new ends.
                    if (_internalPoints == null || _internalPoints.Length <= 2)
                    {
                        _internalPoints = new Point2D[] { startPoint, endPoint };
                        SetPoints(_internalPoints);
                        break;
                    }
                    Point2D[] pts = _internalPoints;
                    if (pts.Length > 0)
                    {
                        // A clone is changed, so the recorded array itself is left as it was. When
                        // ComputeLinkPoints is the caller, the OnPointsChanged call triggered by
                        // SetPoints runs under CHANGED_LOCK and does not overwrite it.
                        pts = (Point2D[])pts.Clone();
                        pts[0] = startPoint;
                        pts[pts.Length - 1] = endPoint;
                    }
                    SetPoints(pts);
                    break;
                case LinkShapeType.Straight:
                    // Straight always uses just the two ends and ignores any recorded bends.
                    SetPoints(new Point2D[] { startPoint, endPoint });
                    break;
                case LinkShapeType.Orthogonal:
                case LinkShapeType.Oblique:
                    List<Point2D> lp = new List<Point2D>();
                    // The start direction is the way the anchor faces, from its origin to its
                    // connection point. When the anchor gives no distinct origin, the direction
                    // toward the end point is used. For example, start (0, 0) with the same origin
                    // and end (50, -100) give Top, because the vertical distance dominates.
                    AnchorPosition startDirection = !SamePoint(startPoint, startOrigin, epsilon) 
                                                ? GetDirection(startOrigin, startPoint)
                                                : GetDirection(startPoint, endPoint);
                    // The end direction is chosen the same way; without a distinct origin it
                    // points from the end toward the start point.
                    AnchorPosition endDirection = !SamePoint(endPoint, endOrigin, epsilon)
                                                 ? GetDirection(endOrigin, endPoint)
                                                 : GetDirection(endPoint, startPoint);
                    Rectangle2D startBounds;
                    Rectangle2D endBounds;
                    // The start point is added first. ComputeOrthogonal only appends intermediate
                    // bends, and the end point is appended after it.
                    lp.Add(startPoint);
                    if (Parent != null)
                    {
                        // Routing steers around the connected figures using their bounds in parent
                        // coordinates: the anchor's connection bounds, else the figure's bounds,
                        // else an empty rectangle at the point.
                        if (_startAnchor != null)
                            startBounds = _startAnchor.GetRelativeConnectionBounds(Parent);
                        else if (Start != null)
                            startBounds = Start.GetRelativeBounds(Parent);
                        else
                            startBounds = new Rectangle2D(startPoint, Size2D.Empty);
                        if (_endAnchor != null)
                            endBounds = _endAnchor.GetRelativeConnectionBounds(Parent);
                        else if (End != null)
                            endBounds = End.GetRelativeBounds(Parent);
                        else
                            endBounds = new Rectangle2D(endPoint, Size2D.Empty);
                    }
                    else
                    {
                        // Without a parent there is no shared coordinate space, so empty
                        // rectangles at the two ends stand in for the figures.
                        startBounds = new Rectangle2D(startPoint, Size2D.Empty);
                        endBounds = new Rectangle2D(endPoint, Size2D.Empty);
                    }
                    // An editable orthogonal link first tries to keep its recorded bends and
                    // routes automatically only when they cannot be reused.
                    if (_shapeType == LinkShapeType.Orthogonal && CanEditOrthogonalShape)
                    {
                        if (_internalPoints == null)
                        {
                            // With nothing recorded, the current points serve as the bends.
                            _internalPoints = GetPoints().ToArray();
                        }
                        // An empty point list leaves the points as they are.
                        if (_internalPoints.Length == 0)
                        {
                            return;
                        }
                        // The recorded bends are reused only if there are more than two points and
                        // every segment between inner points is horizontal or vertical. The first
                        // and last segments are not checked, since the ends may have moved. For
                        // example, [S, (0,50), (100,50), (100,90), E] qualifies, while one
                        // diagonal inner segment sends the link to automatic routing.
                        bool adjust = _internalPoints != null && _internalPoints.Length > 2;
                        if (adjust)
                        {
                            for (int i = 1; i < _internalPoints.Length - 2; i++)
                            {
                                if (_internalPoints[i].X != _internalPoints[i + 1].X
                                    && _internalPoints[i].Y != _internalPoints[i + 1].Y)
                                {
                                    adjust = false;
                                    break;
                                }
                            }
                        }
                        if (adjust)
                        {
                            // The inner recorded points are copied between the new start and end,
                            // keeping the user's route.
                            for (int i = 1; i < _internalPoints.Length - 1; i++)
                            {
                                lp.Add(_internalPoints[i]);
                            }
                            lp.Add(endPoint);
                            // AdjustEndPoint moves the bend next to each end, so each end segment
                            // becomes axis-aligned again while the following segment keeps its
                            // direction.
                            AdjustEndPoint(lp, 0, 1);
                            AdjustEndPoint(lp, lp.Count - 1, -1);
                            // Only when the anchored figure itself changed are the adjusted
                            // neighbours written back into the recorded bends. Later
                            // recomputations then start from the adjusted route.
                            if (_internalPoints.Length >= 2 && GetFlag(NODE_CHANGED))
                            {
                                // The internal points are not updated while the link or one of its parents is initializing.
                                bool initializing = IsInitializing;
                                if (!initializing)
                                {
                                    // Ancestors are checked too, since a container being loaded
                                    // makes the figure positions provisional.
                                    for (GraphicContainer p = Parent; p != null; p = p.Parent)
                                    {
                                        if (p.IsInitializing)
                                        {
                                            initializing = true;
                                            break;
                                        }
                                    }
                                }
                                if (!initializing)
                                {
                                    _internalPoints[1] = lp[1];
                                    _internalPoints[_internalPoints.Length - 2] = 
                                    lp[lp.Count - 2];
                                }
                            }
                        }
                        else
                        {

                            // The recorded bends are no longer orthogonal, so a fresh route is
                            // computed around both figures.
                            ComputeOrthogonal(startPoint,
                                              startDirection,
                                              startBounds,
                                              endPoint,
                                              endDirection,
                                              endBounds,
                                              lp);
                            lp.Add(endPoint);
                        }
                    }
                    else
                    {
                        // Non-editable orthogonal and all oblique links are always routed from
                        // scratch from the two ends, their directions and the figures' bounds.
                        ComputeOrthogonal(startPoint,
                                          startDirection,
                                          startBounds,
                                          endPoint,
                                          endDirection,
                                          endBounds,
                                          lp);
                        lp.Add(endPoint);
                    }
                    // Oblique turns the middle leg of each vertical-horizontal-vertical or
                    // horizontal-vertical-horizontal run into a diagonal. The points list is
                    // edited in place as the window of four points slides along it.
                    if (_shapeType == LinkShapeType.Oblique)
                    {
                        for (int i = 0; i < lp.Count - 3; i++)
                        {
                            Point2D pi = lp[i];
                            Point2D pip1 = lp[i + 1];
                            Point2D pip2 = lp[i + 2];
                            Point2D pip3 = lp[i + 3];
                            // Vertical first and last legs. For example, (0,0), (0,100), (40,100),
                            // (40,200) give delta 20, and the inner points become (0,80) and
                            // (40,120). The middle leg then rises 40 over 40, a 45-degree
                            // diagonal.
                            if (pi.X == pip1.X && pip2.X == pip3.X)
                            {
                                float delta = Math.Abs(pip2.X - pi.X) / 2.0f;
                                float diffi = pip1.Y - pi.Y;
                                float diffip2 = pip3.Y - pip2.Y;
                                // The change applies only when both vertical legs run the same way
                                // and each is at least delta long, so shortening them by delta
                                // never reverses a leg.
                                if (((diffi > 0 && diffip2 > 0) || (diffi < 0 && diffip2 < 0))
                                     && Math.Abs(diffi) >= delta && Math.Abs(diffip2) >= delta)
                                {
                                    if (diffi > 0)
                                    {
                                        lp[i + 1] = new Point2D(pip1.X, pip1.Y - delta);
                                        lp[i + 2] = new Point2D(pip2.X, pip2.Y + delta);
                                    }
                                    else
                                    {
                                        lp[i + 1] = new Point2D(pip1.X, pip1.Y + delta);
                                        lp[i + 2] = new Point2D(pip2.X, pip2.Y - delta);
                                    }
                                }
                            }
                            else if (pi.Y == pip1.Y && pip2.Y == pip3.Y)
                            {
                                // Horizontal first and last legs: the same rule with the X and Y
                                // roles swapped, shortening the horizontal legs by half of the
                                // vertical gap.
                                float delta = Math.Abs(pip2.Y - pi.Y) / 2.0f;
                                float diffi = pip1.X - pi.X;
                                float diffip2 = pip3.X - pip2.X;
                                if ((diffi > 0 && diffip2 > 0) || (diffi < 0 && diffip2 < 0))
                                {
                                    if (Math.Abs(diffi) >= delta && Math.Abs(diffip2) >= delta)
                                    {
                                        if (diffi > 0)
                                        {
                                            lp[i + 1] = new Point2D(pip1.X - delta, pip1.Y);
                                            lp[i + 2] = new Point2D(pip2.X + delta, pip2.Y);
                                        }
                                        else
                                        {
                                            lp[i + 1] = new Point2D(pip1.X + delta, pip1.Y);
                                            lp[i + 2] = new Point2D(pip2.X - delta, pip2.Y);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // SetPoints fires OnPointsChanged. When ComputeLinkPoints is the caller,
                    // CHANGED_LOCK stops these computed points from being recorded as user bends.
                    SetPoints(lp);
                    break;
            }
        }

        /// <summary>
        /// Adds the gaps corresponding to crossing
        /// points to the given path.
        /// </summary>
        /// <param name="path">The path to which crossings are added.</param>
        /// <param name="crossingPoints">The crossings.</param>
        /// <param name="crossingSize">The maximum width of a crossing.</param>
        /// <param name="angle">The angle of the current line.</param>
        /// <param name="start">The start point of the current line.</param>
        /// <param name="end">The end point of the current line.</param>
        /// <param name="startTruncated">True if the start of the current line is too
        /// close to a crossing.</param>
        /// <param name="endTruncated">True if the end of the current line is too
        /// close to a crossing.</param>
        protected virtual void AddCrossings(GraphicsPath path,
                                            CrossingPoint[] crossingPoints,
                                            float crossingSize, float angle, Point2D start, Point2D end, bool startTruncated, bool endTruncated)
        {
            // Adds only the decoration for one packet of nearby crossings. The caller adds the
            // straight part before it and continues the line after it.
            switch (CrossingStyle)
            {
                case LinkCrossingsStyle.Tunnel:
                    {
                        // Tunnel: arcs of radius size, half the crossing size, centred on the
                        // crossing points.
                        float size = crossingSize / 2;
                        // dir is +1 for segment angles up to 45 degrees or above 225 degrees, and
                        // -1 otherwise. The sweep sense therefore reverses for segments running
                        // the other way.
                        int dir = ((angle <= 45 || angle > 225) ? 1 : -1);
                        if (crossingPoints.Length == 1 && !startTruncated && !endTruncated)
                        {

                            // A single crossing away from both segment ends gets a half circle
                            // starting at angle - 180. For a crossing at (50, 0) with size 10 on a
                            // segment at angle 0, the arc lies in the square from (45, -5) to (55,
                            // 5).
                            path.AddArc(
                                           new RectangleF(
                                               (float)
                                                    (crossingPoints[0].point.X - size),
                                               (float)
                                               (crossingPoints[0].point.Y - size),
                                               crossingSize, crossingSize),
                                           angle - 180,
                                           dir * 180);
                        }
                        else
                        {
                            // Several crossings, or one close to a segment end, get a quarter arc
                            // at the first crossing and a quarter arc at the last. GraphicsPath
                            // joins consecutive arcs with a straight line, which bridges the whole
                            // packet.
                            double tstart = angle - 180;
                            double dstart = dir * 90;
                            if (startTruncated)
                            {
                                // A truncated start shortens the first arc by acos(d / radius)
                                // degrees, where d is the distance from the segment start to the
                                // crossing. For a radius of 5 and d = 2.5 that is 60 degrees,
                                // leaving a 30-degree arc.
                                double dm1 =
                                    Math.Sqrt(
                                        (start.X - crossingPoints[0].point.X)*
                                        (start.X - crossingPoints[0].point.X) +
                                        (start.Y - crossingPoints[0].point.Y)*
                                        (start.Y - crossingPoints[0].point.Y));
                                double tdm1 = Math.Acos(dm1/size)*180/Math.PI;
                                tstart += dir*tdm1;
                                dstart -= dir*tdm1;
                            }
                            path.AddArc(
                                new RectangleF(
                                    (float)
                                    (crossingPoints[0].point.X - size),
                                    (float)
                                    (crossingPoints[0].point.Y - size),
                                    crossingSize, crossingSize),
                                (float)tstart,
                                (float)dstart);
                            tstart = angle - dir*90;
                            dstart = dir*90;
                            if (endTruncated)
                            {
                                // A truncated end shortens the sweep of the last arc the same way,
                                // using the distance from the segment end to the last crossing.
                                double de1 =
                                    Math.Sqrt(
                                        (end.X - crossingPoints[crossingPoints.Length - 1].point.X)*
                                        (end.X - crossingPoints[crossingPoints.Length - 1].point.X) +
                                        (end.Y - crossingPoints[crossingPoints.Length - 1].point.Y)*
                                        (end.Y - crossingPoints[crossingPoints.Length - 1].point.Y));
                                double tde1 = Math.Acos(de1/size)*180/Math.PI;
                                dstart -= dir*tde1;
                            }
                            path.AddArc(
                                new RectangleF(
                                    (float)
                                    (crossingPoints[crossingPoints.Length - 1].point.X - size),
                                    (float)
                                    (crossingPoints[crossingPoints.Length - 1].point.Y - size),
                                    crossingSize, crossingSize),
                                (float)tstart, (float)dstart);
                        }
                        break;
                    }
                case LinkCrossingsStyle.Bridge:
                    {
                        // Bridge: the tick half-length grows with the stroke width, so ticks stay
                        // visible beside wide strokes.
                        float sizeEpsilon = (Stroke != null) ? Stroke.Width + _bridgeSize : _bridgeSize;
                        // The tick at each end of the packet is drawn parallel to the crossed
                        // segment (segment2), converted into the parent's coordinates. If that
                        // conversion throws, the untransformed points are used.
                        CrossingSegment cs = crossingPoints[0].segment2;
                        PointF p1 = cs.Left.point;
                        PointF p2 = cs.Right.point;
                        try
                        {
                            Transform tr = ((GraphicObject)cs.Owner).GetGeometryToContainerTransform(Parent);
                            p1 = tr.TransformPoint(p1);
                            p2 = tr.TransformPoint(p2);
                        }
                        catch (Exception)
                        { }
                        float alpha = GeometryUtil.AdjustAngle(GeometryUtil.GetAngleFromVector(p1, p2));
                        PointF p11;
                        PointF p12;
                        Rotate(alpha, start, sizeEpsilon, out p11, out p12);
                        // Each tick is its own figure, and the final StartFigure makes the
                        // caller's next line start a new figure. This leaves a gap in the link
                        // between the two ticks.
                        path.StartFigure();
                        path.AddLine(p11, p12);
                        cs = crossingPoints[crossingPoints.Length - 1].segment2;
                        p1 = cs.Left.point;
                        p2 = cs.Right.point;
                        try
                        {
                            Transform tr = ((GraphicObject)cs.Owner).GetGeometryToContainerTransform(Parent);
                            p1 = tr.TransformPoint(p1);
                            p2 = tr.TransformPoint(p2);
                        }
                        catch (Exception)
                        { }
                        alpha = GeometryUtil.AdjustAngle(GeometryUtil.GetAngleFromVector(p1, p2));
                        Rotate(alpha, end, sizeEpsilon, out p11, out p12);
                        path.StartFigure();
                        path.AddLine(p11, p12);
                        path.StartFigure();
                        // Marks the path as having sub-figures, so caps and the border are handled
                        // per figure.
                        SetFlag(HAS_SUB_FIGURES, true);
                        break;
                    }
                case LinkCrossingsStyle.Cut:
                    {
                        // Cut: only a new figure is started, leaving a plain gap between the
                        // packet's start and end.
                        path.StartFigure();
                        SetFlag(HAS_SUB_FIGURES, true);
                        break;
                    }
            }
        }

        /// <summary>
        /// Makes the segment from points[i] to its neighbour points[i + d] axis-aligned by moving
        /// the neighbour, with d = 1 for the start and -1 for the end. Nothing changes if that
        /// segment is already horizontal or vertical within epsilon, and the list must hold at
        /// least three points.
        /// </summary>
        private static void AdjustEndPoint(List<Point2D> points, int i, int d)
        {
            Point2D e = points[i];
            Point2D j = points[i + d];
            if (Math.Abs(e.X - j.X) > epsilon && Math.Abs(e.Y - j.Y) > epsilon)
            {
                Point2D i2 = points[i + d + d];
                bool horizontal;
                // The orientation of the segment after the neighbour decides the move. If it is
                // horizontal, the neighbour takes the end's X and keeps its Y. For example, end
                // (0, 0), neighbour (10, 20) and next (50, 20) give the neighbour (0, 20): a
                // vertical end segment followed by the unchanged horizontal one.
                float dx = Math.Abs(j.X - i2.X);
                float dy = Math.Abs(j.Y - i2.Y);
                // When the neighbour and the next point share an X within epsilon and the list has
                // more than three points, the segment after the next point is examined instead,
                // with the comparison reversed.
                if (dx < epsilon && dx < epsilon && points.Count > 3)
                {
                    j = i2;
                    Point2D k = points[i + d + d + d];
                    dx = Math.Abs(j.X - k.X);
                    dy = Math.Abs(j.Y - k.Y);
                    horizontal = (dx < dy);
                }
                else
                {
                    horizontal = (dx > dy);
                }
                if (horizontal)
                {
                    points[i + d] = new Point2D(e.X, j.Y);
                }
                else
                {
                    points[i + d] = new Point2D(j.X, e.Y);
                }
            }
        }

        /// <summary>
        /// Returns the dominant axis of the vector from the origin to the connection point. (0,0)
        /// to (10,3) gives Right, and (0,0) to (2,-9) gives Top. Ties go to the horizontal axis,
        /// and a zero vector gives Left.
        /// </summary>
        private static AnchorPosition GetDirection(Point2D originPoint, Point2D connectionPoint)
        {
            float dx = connectionPoint.X - originPoint.X;
            float dy = connectionPoint.Y - originPoint.Y;
            if (Math.Abs(dx) >= Math.Abs(dy))
            {
                return dx > 0 ? AnchorPosition.Right : AnchorPosition.Left;
            }
            return dy > 0 ? AnchorPosition.Bottom : AnchorPosition.Top;
        }

        #endregion

        #region Clone, HasFixedNumberOfPoints, GetDefaultAnchors, HasPreferredWidth, HasPreferredHeight

        /// <summary>
        /// Clone the link.
        /// <para>
        /// The links related to this link are prepared for duplication before
        /// cloning and cleaned up afterwards (see
        /// <see cref="ILOG.Diagrammer.Util.DiagramUtil.PrepareLinksForDuplication"/>).
        /// </para>
        /// </summary>
        /// <returns>The clone.</returns>
        public override GraphicObject Clone()
        {
            try
            {
                // The links related to this one are prepared before the base clone. The finally
                // block always runs the cleanup, even when cloning throws.
                DiagramUtil.PrepareLinksForDuplication(new GraphicObject[] { this });
                return base.Clone();
            }
            finally
            {
                DiagramUtil.CleanupDuplicatedLinks(new GraphicObject[] { this });
            }
        }

        /// <summary>
        /// Returns true if and only if the link's shape type is <see cref="ILOG.Diagrammer.LinkShapeType.Straight"/>.
        /// </summary>
        public override bool HasFixedNumberOfPoints
        {
            get
            {
                // Only straight links have a fixed number of points, namely two; every other shape
                // may add or keep bends.
                return _shapeType == LinkShapeType.Straight;
            }
        }

        /// <summary>
        /// See <see cref="GraphicObject.GetDefaultAnchors"/>.
        /// Links have no anchors by default.
        /// </summary>
        public override ICollection<ILOG.Diagrammer.Anchor> GetDefaultAnchors()
        {
            // Returns a new empty list on each call, so callers may modify it.
            return new List<ILOG.Diagrammer.Anchor>();
        }

        /// <summary>
        /// Links do not have a preferred width.
        /// </summary>
        public override bool HasPreferredWidth
        {
            get { return false; }
        }

        /// <summary>
        /// Links do not have a preferred height.
        /// </summary>
        public override bool HasPreferredHeight
        {
            get { return false; }
        }

        /// <summary>
        /// True.
        /// </summary>
        protected internal override bool ShouldReceiveParentChangeNotifications
        {
            get { return true; }
        }

        #endregion

        #region Change events

        /// <summary>
        /// Called before parent has changed.
        /// </summary>
        /// <remarks>Notifying before parent has changed that 
        /// the geometry is about to modify, GraphicChange.GeometryBounds
        /// because the coordinates are relative to the parent.</remarks>
        protected internal override void OnParentChanging(GraphicChangeEventArgs args)
        {
	        // The link's points are relative to its parent, so reparenting moves its geometry. The
	        // change is reported before the parent changes and again after it, when the points are
	        // also invalidated.
	        base.OnParentChanging(args);
            OnGraphicChanging(GraphicChange.GeometryBounds);
        }

        /// <summary>
        /// Called after parent has changed.
        /// </summary>
        /// <remarks>Notifying after parent has changed that 
        /// the geometry has modified, GraphicChange.GeometryBounds
        /// because the coordinates are relative to the parent.</remarks>
        protected internal override void OnParentChanged(GraphicChangeEventArgs args)
        {
            base.OnParentChanged(args);
            // Invalidation comes after the base notification, so the anchor positions are resolved
            // against the new parent on the next query.
            InvalidateLinkPoints();
            OnGraphicChanged(GraphicChange.GeometryBounds);
        }
        
        #endregion

        #region OnGraphicChanging, OnGraphicChanged

        /// <summary>
        /// This method is called when the graphic is about to change.
        /// </summary>
        /// 
        /// <param name="args">Information about the modification.</param>
        /// 
        /// <remarks>
        /// Notifications are ignored while the link points are computed.
        /// </remarks>
        protected override void OnGraphicChanging(GraphicChangeEventArgs args)
        {
            // Points are computed lazily from GetBounds, so without this check a bounds query
            // would emit change notifications from inside the computation.
            if (GetFlag(COMPUTING_POINTS))
                return;

            base.OnGraphicChanging(args);
        }

        /// <summary>
        /// This method is called when the graphic has changed.
        /// </summary>
        /// 
        /// <param name="args">Information about the modification.</param>
        /// 
        /// <remarks>
        /// Notifications are ignored while the link points are computed.
        /// </remarks>
        protected override void OnGraphicChanged(GraphicChangeEventArgs args)
        {
            if (GetFlag(COMPUTING_POINTS))
                return;

            // Any bounds-related change makes the widened border path stale, so it is disposed
            // before listeners are notified.
            if ((args.GraphicChange & GraphicChange.BoundsMask) != 0)
                InvalidateBorderPath();

            base.OnGraphicChanged(args);
        }

        #endregion

        #region Bounds

        private void InvalidateBorderPath()
        {
            // Disposes and forgets the border path. ComputeBorder rebuilds it on its next use.
            if (_borderPath != null)
            {
                _borderPath.Dispose();
                _borderPath = null;
            }
        }

        /// <summary>
        /// This method moves the whole link based on the GeometryBounds parameter
        /// </summary>
        /// <param name="rect">The new geometric bounds.</param>
        protected override void SetGeometryBounds(Rectangle2D rect)
        {
            // MOVING lets OnPointsChanged tell a whole-link move from a point edit. The previous
            // value is restored rather than cleared, so nested calls keep the flag set.
            bool moving = GetFlag(MOVING);
            SetFlag(MOVING, true);
            base.SetGeometryBounds(rect);
            SetFlag(MOVING, moving);
        }

        /// <inheritdoc/>
        public override void SetBounds(Transform t, Rectangle2D rect)
        {
            // Same bracketing as SetGeometryBounds, for bounds set through a transform.
            bool moving = GetFlag(MOVING);
            SetFlag(MOVING, true);
            base.SetBounds(t, rect);
            SetFlag(MOVING, moving);
        }

        /// <summary>
        /// This members overrides <see cref="ILOG.Diagrammer.GraphicObject.CanMove"/>
        /// to return <see langword="false"/> if the link's
        /// start or end is connected.
        /// </summary>
        public override bool CanMove
        {
            get
            {
                // A link with either end connected follows its figures and cannot be moved on its
                // own, whatever the stored value says.
                if (Start != null || End != null)
                {
                    return false;
                }
                else
                {
                    // For a free link, the stored value decides.
                    return base.CanMove;
                }
            }
            set
            {
                base.CanMove = value;
            }
        }

        private bool ShouldSerializeCanMove()
        {
            // Serialized only for unconnected links whose stored value is false, the non-default
            // case. The stored value is never written for connected links.
            if (Start != null || End != null)
            {
                return false;
            }
            else
            {
                return !CanMove;
            }
        }

        /// <summary>
        /// This members overrides <see cref="ILOG.Diagrammer.GraphicObject.CanReparent"/>
        /// to return <see langword="false"/> if the link's
        /// start or end is connected.
        /// </summary>
        public override bool CanReparent
        {
            get
            {
                // Connected links cannot be reparented, whatever the stored value says.
                if (Start != null || End != null)
                {
                    return false;
                }
                else
                {
                    return base.CanReparent;
                }
            }
            set
            {
                base.CanReparent = value;
            }
        }

        private bool ShouldSerializeCanReparent()
        {
            // Serialized under the same rule as CanMove: only for free links whose stored value is
            // false.
            if (Start != null || End != null)
            {
                return false;
            }
            else
            {
                return !CanReparent;
            }
        }

        #endregion

        #region Transform

        /// <summary>
        /// Overrides setter to notify a geometry change of the whole link.
        /// </summary>
        public override Transform Transform {
	        get
	        {
		        return base.Transform;
	        }
	        set
	        {
                // The whole link is reported as a geometry change around the base setter, inside a
                // BeginUpdate/EndUpdate bracket.
                if (Transform != value)
                {
                    BeginUpdate();
                    OnGraphicChanging(GraphicChange.GeometryBounds);
                    base.Transform = value;
                    OnGraphicChanged(GraphicChange.GeometryBounds);
                    EndUpdate();
                }
	        }
        }

        private bool ShouldSerializeTransform()
        {
            // Only a non-identity transform is serialized.
            return IsTransformed;
        }

        private void ResetTransform()
        {
            // Resets to the identity transform.
            Transform = ILOG.Diagrammer.Transform.Identity;
        }

        /// <summary>
        /// Invalidates the link points when the transform changes.
        /// </summary>
        protected override void OnTransformChanged(Transform newvalue, Transform oldvalue)
        {
            // Anchor positions are converted into link coordinates with the inverse transform, so
            // the points must be recomputed after a transform change.
            InvalidateLinkPoints();
            base.OnTransformChanged(newvalue, oldvalue);
        }

        #endregion

        #region Points

        /// <inheritdoc/>
        public new ILOG.Diagrammer.Util.Collection<Point2D> Points
        {
            get
            {
                // Re-exposed with new so ShouldSerializePoints can control its serialization.
                return base.Points;
            }
        }

        private bool ShouldSerializePoints()
        {
            // Only editable links persist their points. Other shapes rebuild them from the anchors
            // and the routing rules when loaded.
            return PointsEditable;
        }

        #endregion

        #region IsVisible

        /// <summary>
        /// Returns whether this link is collapsed. This property
        /// is readonly. See <see cref="GraphicObject.Visibility"/> for more information about how to
        /// collapse graphic objects.
        /// </summary>
        public override bool IsCollapsed
        {
            get
            {
                // A link is collapsed by its own Visibility, or because CheckCollapsed found an
                // end figure hidden inside a collapsed container.
                return Visibility == ILOG.Diagrammer.Visibility.Collapsed || GetFlag(COLLAPSED);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this link is visible.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                // Visible only when its own Visibility is Visible and no collapsed end figure
                // hides it.
                return ((Visibility == ILOG.Diagrammer.Visibility.Visible) && !GetFlag(COLLAPSED));
            }
        }

        #endregion

        #region Points and compute

        /// <summary>
        /// Whether this link has free points.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasFreePoints
        {
            get
            {
                // True when either end is not attached to an anchor with an owner, or when
                // editable points include at least one bend.
                return (_startAnchor == null
                    || _startAnchor.Owner == null
                    || _endAnchor == null
                    || _endAnchor.Owner == null
                    || (PointsEditable && Points.Count > 2));
            }
        }

        internal bool PointsEditable
        {
            // Free links are always editable. Orthogonal links are editable only with
            // CanEditOrthogonalShape, and Straight and Oblique links never are.
            get { return _shapeType == LinkShapeType.Free || (_shapeType == LinkShapeType.Orthogonal && CanEditOrthogonalShape); }
        }

        internal override void ComputePointsIfNecessary()
        {
            // Runs only when the link is not initializing and none of the valid, computing and
            // interactive-editing bits is set. The computing bit, cleared in finally, blocks
            // re-entry from bounds queries made during the computation.
            if (!IsInitializing &&
               (_flags & (LINK_POINTS_VALID | COMPUTING_POINTS | EDITING_INTERACTIVELY)) == 0)
            {
                SetFlag(COMPUTING_POINTS, true);
                try
                {
                    ComputeLinkPoints();
                    // Marked valid once ComputeLinkPoints returns. That method catches its own
                    // exceptions, so a computation that threw is marked valid too and is not
                    // retried until the next invalidation.
                    SetFlag(LINK_POINTS_VALID, true);
                }
                finally
                {
                    SetFlag(COMPUTING_POINTS, false);
                }
            }
        }

        internal void BeginEditingPoints()
        {
            // While this flag is set, recomputation is suspended so an interactive edit of the
            // points is not overwritten. EndEditingPoints must be called to resume it.
            SetFlag(EDITING_INTERACTIVELY, true);
        }

        internal void EndEditingPoints()
        {
            SetFlag(EDITING_INTERACTIVELY, false);
        }

        /// <summary>
        /// Returns the bounds of this link.
        /// </summary>
        /// <param name="t">The transform.</param>
        /// <returns>The bounds of this link.</returns>
        public override Rectangle2D GetBounds(Transform t)
        {
            // The bounds query is the usual trigger of the lazy point computation.
            ComputePointsIfNecessary();
            return base.GetBounds(t);
        }

        #endregion

        #region ComputeStyledBounds

        /// <summary>
        /// Overrides <see cref="GraphicShape.ComputeStyledBounds"/>.
        /// </summary>
        /// <param name="t">The transform to apply to the points
        /// when computing the bounds.</param>
        /// <returns>The styled bounding box of this link,
        /// after applying a transform.</returns>
        protected override Rectangle2D ComputeStyledBounds(Transform t)
        {
            // Points and text placement are brought up to date first, because both feed the path.
            // Without text items, the text crossings are cleared so the path is not cut.
            ComputePointsIfNecessary();

            bool hasTextItems = HasTextItems;
            if (hasTextItems)
                ComputeText();
            else
                TextCrossings = null;

            Stroke stroke = this.Stroke;
            // The pen carries the cap arrows, so custom caps count in the bounds. The pen and the
            // matrix are both disposed in finally.
            Pen pen = (stroke != null) ? stroke.GetPenForBounds(t) : null;
            if (pen != null)
                SetCapArrows(pen);
            // A null matrix stands for the identity transform.
            Matrix m = !t.IsIdentity ? t.ToMatrix() : null;
            try
            {
                _bounds = ILOG.Diagrammer.Util.GeometryUtil.GetBounds(Path, pen, m);
            }
            finally
            {
                if (pen != null)
                    pen.Dispose();
                if (m != null)
                    m.Dispose();
            }

            // Border, arrows with a non-empty size, and text render bounds are added by union.
            // Empty rectangles are skipped so they cannot widen the result.
            if (BorderPainted)
            {
                ComputeBorder(t);
                if (!_borderBounds.IsEmpty)
                {
                    _bounds = Rectangle2D.Union(_bounds, _borderBounds);
                }
            }

            if (_startArrow != null)
            {
                Size2D size = _startArrow.Size;
                if (!size.IsEmpty)
                {
                    Rectangle2D arrowBounds = _startArrow.GetBounds(this, t);
                    if (!arrowBounds.IsEmpty)
                    {
                        _bounds = Rectangle2D.Union(_bounds, arrowBounds);
                    }
                }
            }

            if (_endArrow != null)
            {
                if (!_endArrow.Size.IsEmpty)
                {
                    Rectangle2D arrowBounds = _endArrow.GetBounds(this, t);
                    if (!arrowBounds.IsEmpty)
                    {
                        _bounds = Rectangle2D.Union(_bounds, arrowBounds);
                    }
                }
            }

            if (hasTextItems)
            {
                // Each placed text graphic contributes its render bounds under the same transform.
                foreach (LinkTextItem item in _textItems)
                {
                    if (item.TextGraphic != null)
                    {
                        Rectangle2D textBounds = item.TextGraphic.GetRenderBounds(t);
                        _bounds = Rectangle2D.Union(_bounds, textBounds);
                    }
                }
            }
            return _bounds;
        }

        /// <summary>
        /// Only CapArrow arrows become GDI+ custom line caps on the pen. Other arrow kinds rely on
        /// their Paint call in RenderStroke.
        /// </summary>
        private void SetCapArrows(System.Drawing.Pen pen)
        {
            CapArrow d = _startArrow as CapArrow;
            if (d != null)
            {
                pen.StartCap = LineCap.Custom;
                pen.CustomStartCap = (CustomLineCap)d._cap;
            }
            d = _endArrow as CapArrow;
            if (d != null)
            {
                pen.EndCap = LineCap.Custom;
                pen.CustomEndCap = (CustomLineCap)d._cap;
            }
        }

        #endregion

        #region RenderStroke

        /// <summary>
        /// This method is called to paint the link to a
        /// <see cref="DrawingContext"/>.
        /// </summary>
        /// <param name="context">The drawing context into which this
        /// link is painted.</param>
        protected override void RenderStroke(DrawingContext context)
        {
            // The border goes first so the stroke lies over it, and the arrows last so they lie
            // over the stroke.
            if (BorderPainted)
                DrawBorder(context);

            Transform t = context.Transform;
            Stroke stroke = this.Stroke;
            Rectangle2D bounds = GetBoundsForStroke(stroke, t);
            GraphicsPath path = Path;
            using (Pen pen = stroke.GetPen(bounds, path, t))
            {
                SetCapArrows(pen);

                // Cap sizes are adjusted to the context transform before the path is drawn.
                DrawingContext.FixArrowCapsSize(pen, context.Transform);
                // GDI+ draws caps on every open figure, so a path with gaps drawn in one call
                // would show caps at every gap. Each sub-path is drawn separately instead: the end
                // cap is held back until the last sub-path, and the start cap is dropped after the
                // first.
                if (GetFlag(HAS_SUB_FIGURES) && (pen.StartCap == LineCap.Custom || pen.EndCap == LineCap.Custom))
                {
                    GraphicsPathIterator iter = new GraphicsPathIterator(path);
                    int count = iter.SubpathCount;
                    bool closed;
                    GraphicsPath subPath = new GraphicsPath();
                    LineCap endCap = LineCap.Flat;
                    CustomLineCap customEndCap = null;
                    if (pen.EndCap == LineCap.Custom)
                    {
                        endCap = pen.EndCap;
                        customEndCap = pen.CustomEndCap;
                        pen.EndCap = LineCap.Flat;
                    }
                    // For example, with three sub-paths the first gets the start cap only, the
                    // second no cap, and the third the end cap only.
                    for (int i = 0; i < count; i++)
                    {
                        subPath.Reset();
                        iter.NextSubpath(subPath, out closed);
                        if (i == count - 1)
                        {
                            pen.EndCap = endCap;
                            if (customEndCap != null)
                                pen.CustomEndCap = customEndCap;
                        }
                        DrawSimplePath(context, subPath, pen);

                        if (pen.StartCap == LineCap.Custom)
                            pen.StartCap = LineCap.Flat;
                    }
                }
                else
                {
                    // Without gaps or custom caps, the whole path is drawn in one call.
                    DrawSimplePath(context, path, pen);
                }
            }

            // Arrows with an empty size are skipped; the others paint themselves over the stroke.
            if (_startArrow != null)
            {
                Size2D size = _startArrow.Size;
                if (!size.IsEmpty)
                {
                    _startArrow.Paint(context, this);
                }
            }

            if (_endArrow != null)
            {
                if (!_endArrow.Size.IsEmpty)
                {
                    _endArrow.Paint(context, this);
                }
            }
        }

        private void DrawSimplePath(DrawingContext context, GraphicsPath path, Pen pen)
        {
            // Pipe and Neon fall back to a plain DrawPath when DrawPipeOrNeon cannot apply the
            // effect, which happens for a zero-width pen or a brush that is not solid.
            switch (_fillEffect)
            {
                case LinkFillEffect.None:
                    {
                        context.Graphics.DrawPath(pen, path);
                        break;
                    }
                case LinkFillEffect.Pipe:
                case LinkFillEffect.Neon:
                    {
                        if (!DrawPipeOrNeon(context, pen, path))
                        {
                            context.Graphics.DrawPath(pen, path);
                        }
                        break;
                    }
            }
        }

        #endregion

        #region UpdateGraphicsPath

        /// <summary>
        /// Computes the path of this link, including crossings, text cuts and rounded corners.
        /// </summary>
        /// 
        /// <param name="path">The path to compute.</param>
        /// 
        /// <remarks>
        /// See <see cref="AddCrossings"/> to see how to customize the crossings rendering.
        /// </remarks>
        protected override void UpdateGraphicsPath(GraphicsPath path)
        {
            // Cleared before building; crossings and text cuts set it again when they leave gaps.
            SetFlag(HAS_SUB_FIGURES, false);
            // Works on a copy, so removing duplicates and shortening ends for arrows never changes
            // the link's points.
            IList<Point2D> pts = Points.ToArray();
            if (pts.Count == 0)
                return;

            // mapPoints maps each index of the deduplicated list back to the original segment
            // index. Crossing points carry original polyline indices, so this keeps them matched.
            // For [A, A, B], the single remaining segment A-B maps to original segment 1.
            int[] mapPoints = null;
            int count = 0;

            //
            // Remove duplicate points.
            //
            for (int i = 0; i < pts.Count - 1; i++)
            {
                if (mapPoints != null)
                    mapPoints[i] = count;
                count++;

                // Equal consecutive points are removed by copying into a shorter array. Stepping i
                // back rechecks the new neighbour, so runs of three or more equal points collapse
                // too.
                if (pts[i] == pts[i + 1])
                {
                    if (mapPoints == null)
                    {
                        mapPoints = new int[pts.Count];
                        for (int k = 0; k <= i; k++)
                        {
                            mapPoints[k] = k;
                        }
                    }
                    Point2D[] newArray = new Point2D[pts.Count - 1];
                    System.Array.Copy((Point2D[])pts, 0, newArray, 0, i);
                    System.Array.Copy((Point2D[])pts, i + 1, newArray, i, pts.Count - i - 1);
                    pts = newArray;
                    i--;
                }
            }
            // A link whose points all coincide is added as a single-point polyline.
            if (pts.Count == 1)
            {
                Shape.AddPolylineShape(path, pts);
                return;
            }
            // Arrow offsets pull the first and last points inward, so the line stops where a
            // painted arrow begins. This applies only when there is a stroke.
            float startOffset = _startArrow != null ? _startArrow.GetOffset(this) : 0;
            float endOffset = _endArrow != null ? _endArrow.GetOffset(this) : 0;
            if ((startOffset != 0 || endOffset != 0))
            {
                Stroke stroke = Stroke;
                if (stroke != null)
                {
                    if (startOffset != 0)
                    {
                        // ShortenSegment moves the first point toward the second by the offset. If
                        // the offset is at least the segment length, the point goes to the
                        // segment's midpoint instead.
                        Point2D p0 = pts[0];
                        Point2D p1 = pts[1];
                        Point2D p;
                        ShortenSegment(p0, p1, ref startOffset, out p);
                        pts[0] = p;
                    }
                    if (endOffset != 0)
                    {
                        Point2D pn_1 = pts[pts.Count - 1];
                        Point2D pn_2 = pts[pts.Count - 2];
                        Point2D p;
                        ShortenSegment(pn_1, pn_2, ref endOffset, out p);
                        pts[pts.Count - 1] = p;
                    }
                }
            }
            CrossingPoint[] crossingPoints = CrossingPoints;
            // Crossing style is resolved only when crossings exist; otherwise None routes straight
            // to the simple path.
            LinkCrossingsStyle crossingStyle = (crossingPoints != null)
                ? CrossingStyle
                : LinkCrossingsStyle.None;
            if (crossingPoints == null || crossingPoints.Length == 0 || crossingStyle == LinkCrossingsStyle.None)
            {
                // Simple path: with no crossings, no text cuts and no radius, the points go
                // straight into a curve or polyline.
                if (TextCrossings == null && _radius == 0f)
                {
                    if (IsCurve())
                    {
                        AddCurve(path, pts);
                    }
                    else
                    {
                        Shape.AddPolylineShape(path, pts);
                    }
                    FixStartEndSegments(path);
                    return;
                }
            }
            // The detailed path needs straight pieces for crossings, text cuts and rounding, so a
            // curved link is replaced by its flattened points.
            if (IsCurve())
            {
                pts = GetFlattenedCurvePoints(pts);
            }

            float crossingSize = CrossingSize;
            // start carries the running start of the next segment. A rounded corner moves it past
            // the arc.
            Point2D start = pts[0];

            // A corner arc is not added when it is computed. It is held in these variables and
            // added just before the next segment, so it joins the shortened end of one segment to
            // the shortened start of the next.
            bool arc = false;
            Rectangle2D boundsArc = Rectangle2D.Empty;
            float startArc = 0f;
            float sweepArc = 0f;

            for (int m = 0; m < pts.Count - 1; m++)
            {
                // i is the original segment index used to match crossing points to this segment.
                int i = mapPoints != null ? mapPoints[m] : m;

                // x is this segment's start, possibly moved past the previous arc, and point its
                // end, possibly pulled back for the next arc.
                Point2D x = start;
                Point2D point = pts[m + 1];
                // Equal X marks a vertical segment. The comparisons along the segment then use Y
                // instead of X.
                bool vertical = (pts[m].X == pts[m + 1].X);
                start = point;
                float arcPosition = 0f;
                float arcAngle = 0f;
                float radius = _radius;
                bool segmentArc = false;

                // Rounding applies at every inner corner, that is at every point that has a
                // following segment.
                if (radius > 0 && m < pts.Count - 2)
                {
                    arcPosition = GeometryUtil.GetAngleFromVector(pts[m], pts[m + 1]);
                    float next = GeometryUtil.GetAngleFromVector(pts[m + 1], pts[m + 2]);
                    // The turn angle is folded into the range -180 to 180, so a turn of 270
                    // degrees is treated as -90. A zero turn needs no arc.
                    arcAngle = next - arcPosition;
                    if (arcAngle > 180)
                        arcAngle -= 360;
                    if (arcAngle < -180)
                        arcAngle += 360;
                    if (arcAngle == 0)
                    {
                        radius = 0;
                    }
                    else
                    {
                        // The arc touches each segment at tangent length e = radius * tan(turn /
                        // 2). For a 90-degree turn with radius 10, e is 10.
                        double tan = Math.Abs(Math.Tan((arcAngle * Math.PI / 360)));
                        float e = (float)(radius * tan);
                        // The incoming segment already starts after any previous arc, so its full
                        // remaining length is available. If it is shorter than e, e shrinks to
                        // that length and the radius is reduced to e / tan.
                        if (!ShortenSegmentForRadius(pts[m + 1], x, ref e, out point, false))
                            radius = (float)(e / tan);
                        // The outgoing segment is shared with the next corner, so only half its
                        // length may be used. For example, radius 20 on a 90-degree turn with an
                        // outgoing length of 30 gives e = 15, and the incoming end is re-shortened
                        // to match with radius 15.
                        if (!ShortenSegmentForRadius(pts[m + 1], pts[m + 2], ref e, out start, true))
                        {
                            ShortenSegmentForRadius(pts[m + 1], x, ref e, out point, false);
                            radius = (float)(e / tan);
                        }
                        // Arcs with a radius of 0.1 or less are not drawn.
                        segmentArc = radius > 0.1f;
                    }
                }

                CrossingPoint[] textCrossings = TextCrossings;
                if (textCrossings != null)
                {
                    // vertical2 is true when the segment runs toward decreasing X, or decreasing Y
                    // when vertical. It orients the tests for which crossings lie inside the
                    // segment.
                    bool vertical2 = GreaterThanExact(x, point, vertical);
                    List<CrossingPoint> polylineCrossings = new List<CrossingPoint>();
                    for (int j = 0; j < textCrossings.Length; j++)
                    {
                        CrossingPoint cp = textCrossings[j];
                        // Only text crossings recorded for this segment and lying between its two
                        // ends are kept. Each starts out classified as a plain intersection.
                        if (cp.segment1.polylineIndex == i
                            && (GreaterThanExact(x, cp.point, vertical) == vertical2)
                            && (GreaterThanExact(cp.point, point, vertical) == vertical2))
                        {
                            cp.type = CrossingPointType.Intersection;
                            polylineCrossings.Add(cp);
                        }
                    }
                    // The crossings are sorted, then reversed for segments running backward, so
                    // they are visited in the direction of travel.
                    polylineCrossings.Sort(new PointsComparer());
                    if (vertical2)
                    {
                        polylineCrossings.Reverse();
                    }
                    // Two crossings with the same text item index bracket that text: the first
                    // becomes Right, where drawing stops, and the later becomes Left, where it
                    // resumes. Crossings between them are discarded as hidden under the text.
                    List<CrossingPoint> removed = new List<CrossingPoint>();
                    for (int j = 0; j < polylineCrossings.Count; j++)
                    {
                        CrossingPoint cp = polylineCrossings[j];
                        for (int k = j + 1; k < polylineCrossings.Count; k++)
                        {
                            if (polylineCrossings[k].index == cp.index)
                            {
                                cp.type = CrossingPointType.Right;
                                polylineCrossings[k].type = CrossingPointType.Left;
                                for (int h = j + 1; h < k; h++)
                                {
                                    if (!removed.Contains(polylineCrossings[h]))
                                        removed.Add(polylineCrossings[h]);
                                }
                            }
                        }
                        // An unpaired crossing is an exit (Left) when the segment starts inside
                        // that text, and earlier crossings are then dropped. It is an entry
                        // (Right) when the segment ends inside it, and later crossings are
                        // dropped. Otherwise it is discarded.
                        if (cp.type == CrossingPointType.Intersection)
                        {
                            if (_textItems[cp.index].TextContains(x))
                            {
                                cp.type = CrossingPointType.Left;
                                for (int h = 0; h < j; h++)
                                {
                                    removed.Add(polylineCrossings[h]);
                                }
                            }
                            else if (_textItems[cp.index].TextContains(point))
                            {
                                cp.type = CrossingPointType.Right;
                                for (int h = (j + 1); h < polylineCrossings.Count; h++)
                                {
                                    removed.Add(polylineCrossings[h]);
                                }
                            }
                            else
                            {
                                removed.Add(cp);
                            }
                        }
                    }
                    foreach (CrossingPoint c in removed)
                    {
                        polylineCrossings.Remove(c);
                    }
                    // With no usable crossings, a segment lying wholly inside one text is skipped
                    // by starting a new figure. Any other segment is drawn normally.
                    if (polylineCrossings.Count == 0)
                    {
                        if (SegmentInsideText(x, point))
                        {
                            path.StartFigure();
                            _flags |= HAS_SUB_FIGURES;
                            // The arc for this corner is dropped, because it would connect to a
                            // hidden segment.
                            segmentArc = false;
                        }
                        else
                        {
                            // The pending arc from the previous corner is added before the segment
                            // it leads into.
                            if (arc)
                                path.AddArc(boundsArc, startArc, sweepArc);
                            DoSegment(path, crossingSize, i, ref x, ref point, vertical);
                        }
                    }
                    else
                    {
                        Point2D temp = x;
                        CrossingPoint tempCP = null;
                        // The segment is drawn piece by piece: up to each entry (Right) unless
                        // that piece lies inside text, and a new figure starts at each exit. temp
                        // tracks where drawing resumes.
                        foreach (CrossingPoint cp in polylineCrossings)
                        {
                            if (cp.type == CrossingPointType.Right
                                && !SegmentInsideText(temp, cp.point))
                            {
                                if (arc)
                                {
                                    path.AddArc(boundsArc, startArc, sweepArc);
                                    arc = false;
                                }
                                Point2D nextPoint = cp.point;
                                DoSegment(path, crossingSize, i, ref temp, ref nextPoint, vertical);
                            }
                            else
                            {
                                path.StartFigure();
                                _flags |= HAS_SUB_FIGURES;
                                temp = cp.point;
                                arc = false;
                            }
                            tempCP = cp;
                        }
                        // After the last crossing, the rest of the segment is drawn only if the
                        // last crossing was an exit and the rest is outside text. Otherwise the
                        // path is left open with a new figure.
                        if (tempCP.type == CrossingPointType.Left && !SegmentInsideText(tempCP.point, point))
                        {
                            Point2D lastPoint = tempCP.point;
                            DoSegment(path, crossingSize, i, ref lastPoint, ref point, vertical);
                        }
                        else
                        {
                            path.StartFigure();
                            _flags |= HAS_SUB_FIGURES;
                            segmentArc = false;
                        }
                    }
                }
                else
                {
                    // Without text cuts, the pending arc is added and then the whole segment with
                    // any link crossings.
                    if (arc)
                        path.AddArc(boundsArc, startArc, sweepArc);
                    DoSegment(path, crossingSize, i, ref x, ref point, vertical);
                }
                if (segmentArc)
                {
                    // The arc centre lies radius away from the shortened end, perpendicular to the
                    // incoming direction; the side depends on the turn's sign. The arc starts at
                    // that perpendicular angle and sweeps the turn angle.
                    arcPosition = GeometryUtil.AdjustAngle(arcAngle > 0 ? arcPosition - 90 : arcPosition + 90);
                    PointF center;
                    PointF opposite;
                    Rotate(arcPosition, point, radius, out center, out opposite);
                    arc = true;
                    boundsArc = new RectangleF(center.X - radius, center.Y - radius, radius * 2, radius * 2);
                    startArc = arcPosition;
                    sweepArc = arcAngle;
                }
                else
                {
                    arc = false;
                }
            }
            // End segments may still be too short for custom caps; see FixStartEndSegments.
            FixStartEndSegments(path);
        }

        private bool IsCurve()
        {
            // A cardinal spline with tension 0 draws straight lines, so it counts as not curved.
            // Crossings and text cuts then work on the raw points.
            return Curved && (!CardinalSpline || CurveTension != 0.0f);
        }

        private void AddCurve(GraphicsPath path, IList<Point2D> points)
        {
            // Two points cannot form a curve, so they are added as a single line.
            if (points.Count <= 2)
            {
                Shape.AddPolylineShape(path, points);
                return;
            }
            if (CardinalSpline)
            {
                Shape.AddCurveShape(path, points, CurveTension, false);
                return;
            }
            // Bézier mode: each inner point becomes the shared control target of a cubic segment,
            // with segments joined at the midpoints of the inner edges. For A(0,0), B(100,0),
            // C(100,100) and t = 0.5, the curve is A, (50,0), (100,50), C.
            List<Point2D> lst = new List<Point2D>();
            Point2D firstPoint = points[0];
            lst.Add(firstPoint);
            float t = CurveTension;
            for (int i = 0; i < points.Count - 2; i++)
            {
                Point2D p2 = points[i + 1];
                lst.Add(GetPointOnSegment(firstPoint, p2, t));
                if (i < points.Count - 3)
                    firstPoint = GetPointOnSegment(p2, points[i + 2], 0.5f);
                else
                    firstPoint = points[i + 2];
                lst.Add(GetPointOnSegment(firstPoint, p2, t));
                lst.Add(firstPoint);
            }
            Shape.AddBezierCurveShape(path, lst);
        }

        /// <summary>
        /// Point at fraction r from p1 to p2. r = 0.5 between (0,0) and (100,0) gives (50,0).
        /// </summary>
        private Point2D GetPointOnSegment(Point2D p1, Point2D p2, float r)
        {
            return new Point2D(p1.X + (p2.X - p1.X) * r,
                p1.Y + (p2.Y - p1.Y) * r);
        }

        /// <summary>
        /// Makes the end segments long enough for the cap arrows.
        /// </summary>
        private void FixStartEndSegments(GraphicsPath path)
        {
            // Paths with fewer than two points have no end segment, and without a stroke there are
            // no caps to make room for.
            if (path.PointCount < 2)
                return;
            Stroke stroke = this.Stroke;
            if (stroke != null)
            {
                FixStartEndSegment(path, stroke, true);
                FixStartEndSegment(path, stroke, false);
            }
        }

        private void FixStartEndSegment(GraphicsPath path, Stroke stroke, bool end)
        {
            // Only CapArrow arrows need room, because GDI+ draws them as custom caps along the
            // last segment.
            CapArrow arrow = (end ? EndArrow : StartArrow) as CapArrow;
            if (arrow != null)
            {
                AdjustableArrowCap cap = arrow._cap;
                int iCap, iCapMinus1;
                if (end)
                {
                    iCap = path.PointCount - 1;
                    iCapMinus1 = iCap - 1;
                }
                else
                {
                    iCap = 0;
                    iCapMinus1 = 1;
                }
                // Room is needed for cap width × width scale × stroke width. For example, a cap 3
                // wide at scale 1 on a 2-wide stroke needs 6 units.
                float capWidth = cap.Width * cap.WidthScale * stroke.Width;
                PointF capPoint = path.PathPoints[iCap];
                PointF capPointMinus1 = path.PathPoints[iCapMinus1];
                // Only axis-aligned end segments are extended. A vertical end segment no longer
                // than the cap gets a spur of capWidth + epsilon, pointing back past the previous
                // point.
                if (capPoint.X == capPointMinus1.X)
                {
                    if (Math.Abs(capPoint.Y - capPointMinus1.Y) <= capWidth)
                    {
                        PointF newPoint = capPoint;
                        float newDelta = capWidth + epsilon;
                        if (capPointMinus1.Y <= capPoint.Y)
                        {
                            newPoint.Y -= newDelta;
                        }
                        else
                        {
                            newPoint.Y += newDelta;
                        }
                        AddPoint(path, newPoint, end);
                    }
                }
                else if (capPoint.Y == capPointMinus1.Y)
                {
                    if (Math.Abs(capPoint.X - capPointMinus1.X) <= capWidth)
                    {
                        PointF newPoint = capPoint;
                        float newDelta = capWidth + epsilon;
                        if (capPointMinus1.X <= capPoint.X)
                        {
                            newPoint.X -= newDelta;
                        }
                        else
                        {
                            newPoint.X += newDelta;
                        }
                        AddPoint(path, newPoint, end);
                    }
                }
            }
        }

        /// <summary>
        /// The spur goes out and back, so the path still ends at the original point but its final
        /// segment is long enough to orient the cap. For the start, the path is rebuilt as
        /// first→new→first and the original path is appended, connected.
        /// </summary>
        private static void AddPoint(GraphicsPath path, PointF newPoint, bool end)
        {
            if (end)
            {
                PointF lastPoint = path.GetLastPoint();
                path.AddLine(lastPoint, newPoint);
                path.AddLine(newPoint, lastPoint);
            }
            else
            {
                GraphicsPath newPath = (GraphicsPath)path.Clone();
                PointF firstPoint = path.PathPoints[0];
                path.Reset();
                path.AddLine(firstPoint, newPoint);
                path.AddLine(newPoint, firstPoint);
                path.AddPath(newPath, true);
            }
        }

        /// <summary>
        /// True only when one text item contains both ends. This assumes the text boxes are convex
        /// and the segment straight.
        /// </summary>
        private bool SegmentInsideText(Point2D p1, Point2D p2)
        {
            foreach (LinkTextItem textItem in _textItems)
            {
                if (textItem.TextContains(p1) && textItem.TextContains(p2))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Component-wise comparison within epsilon, a square tolerance rather than a distance.
        /// </summary>
        internal static bool SamePoint(Point2D p1, Point2D p2, float epsilon)
        {
            return Math.Abs(p1.X - p2.X) <= epsilon && Math.Abs(p1.Y - p2.Y) <= epsilon;
        }

        /// <summary>
        /// Moves from p1 toward p2 by e. The segment must be at least e long, or at least 2e when
        /// half is set. Otherwise e becomes the whole length, or half of it, and the method returns
        /// false. A zero length or zero e returns p1 and true.
        /// </summary>
        private static bool ShortenSegmentForRadius(Point2D p1, Point2D p2, ref float e, out Point2D result, bool half)
        {
            float dx = p2.X - p1.X;
            float dy = p2.Y - p1.Y;
            float L = (float)Math.Sqrt(dx * dx + dy * dy);
            if (L == 0 || e == 0)
            {
                result = p1;
                return true;
            }
            bool shortened;
            if (L >= (half ? 2f * e : e))
                shortened = true;
            else
            {
                shortened = false;
                e = half ? L * 0.5f : L;
            }
            result = new Point2D(p1.X + dx * e / L, p1.Y + dy * e / L);
            return shortened;
        }

        #endregion

        #region ComputeOrthogonal, Rotate points

        /// <summary>
        /// Routes between two facing directions by rotating the problem so the start always leaves
        /// toward smaller Y (Top). Each end-direction case then handles only that orientation, and
        /// the added bends are rotated back.
        /// </summary>
        private void ComputeOrthogonal(Point2D startPoint,
                                       AnchorPosition startDirection, Rectangle2D startBounds,
                                       Point2D endPoint,
                                       AnchorPosition endDirection, Rectangle2D endBounds,
                                       List<Point2D> points)
        {
            // Quarter turns that bring the start direction to Top: Left needs 1, Bottom 2 and
            // Right 3, matching the index shift in Rotate(ref AnchorPosition, int).
            int rotateCount = 0;
            switch (startDirection)
            {
                case AnchorPosition.Bottom:
                    rotateCount = 2;
                    break;
                case AnchorPosition.Left:
                    rotateCount = 1;
                    break;
                case AnchorPosition.Right:
                    rotateCount = 3;
                    break;
                case AnchorPosition.Top:
                    break;
            }
            Rotate(ref startPoint, rotateCount);
            Rotate(ref startDirection, rotateCount);
            Rotate(ref startBounds, rotateCount);
            Rotate(ref endPoint, rotateCount);
            Rotate(ref endDirection, rotateCount);
            Rotate(ref endBounds, rotateCount);
            float coord;
            // The switch is on the rotated end direction; every case adds only intermediate bends,
            // never the end point.
            switch (endDirection)
            {
                case AnchorPosition.Top:
                    {
                        // Top with the end figure entirely above the start figure: when the
                        // start's X is outside the end figure, the route goes over both tops by
                        // the spacing. For a start at (0, 100), start top 80, end (200, 50) with
                        // top 40, bottom 60 and X range 180 to 220, the bends are (0, 20) and
                        // (200, 20).
                        if (endBounds.Bottom < startBounds.Top)
                        {
                            if (endBounds.Left > startPoint.X || endBounds.Right < startPoint.X)
                            {
                                coord = Math.Min(startBounds.Top, endBounds.Top) - _orthogonalSpacing;
                                points.Add(new Point2D(startPoint.X, coord));
                                points.Add(new Point2D(endPoint.X, coord));
                            }
                            else
                            {
                                // The end figure sits directly above the start point, so the route
                                // rises halfway to it, sidesteps past its near side by the
                                // spacing, climbs over its top and comes down onto the end.
                                coord = (startPoint.Y + endBounds.Bottom) / 2.0f;
                                points.Add(new Point2D(startPoint.X, coord));
                                float x;
                                if (endPoint.X > startPoint.X)
                                {
                                    x = endBounds.Left - _orthogonalSpacing;
                                }
                                else
                                {
                                    x = endBounds.Right + _orthogonalSpacing;
                                }
                                points.Add(new Point2D(x, coord));
                                coord = endBounds.Top - _orthogonalSpacing;
                                points.Add(new Point2D(x, coord));
                                points.Add(new Point2D(endPoint.X, coord));
                            }
                        }
                        else if (endBounds.Top > startBounds.Bottom)
                        {
                            if (endPoint.X > startBounds.Right || endPoint.X < startBounds.Left)
                            {
                                coord = Math.Min(startBounds.Top, endBounds.Top) - _orthogonalSpacing;
                                points.Add(new Point2D(startPoint.X, coord));
                                points.Add(new Point2D(endPoint.X, coord));
                            }
                            else
                            {
                                coord = startBounds.Top - _orthogonalSpacing;
                                points.Add(new Point2D(startPoint.X, coord));
                                float x;
                                if (endPoint.X < startPoint.X)
                                {
                                    x = startBounds.Left - _orthogonalSpacing;
                                }
                                else
                                {
                                    x = startBounds.Right + _orthogonalSpacing;
                                }
                                points.Add(new Point2D(x, coord));
                                coord = (endPoint.Y + startBounds.Bottom) / 2.0f;
                                points.Add(new Point2D(x, coord));
                                points.Add(new Point2D(endPoint.X, coord));
                            }
                        }
                        else
                        {
                            // Figures overlapping vertically: the route goes over the higher top
                            // of the two by the spacing.
                            coord = Math.Min(startBounds.Top, endBounds.Top) - _orthogonalSpacing;
                            points.Add(new Point2D(startPoint.X, coord));
                            points.Add(new Point2D(endPoint.X, coord));
                        }
                        break;
                    }
                case AnchorPosition.Bottom:
                    {
                        // Bottom with the end above the start: two bends at the halfway Y join
                        // them. For a start at (0, 100) and an end at (50, 0), the bends are (0,
                        // 50) and (50, 50). Equal X adds no bend, giving a straight vertical line.
                        if (endPoint.Y < startPoint.Y)
                        {
                            if (endPoint.X != startPoint.X)
                            {
                                coord = (startPoint.Y + endPoint.Y) / 2.0f;
                                points.Add(new Point2D(startPoint.X, coord));
                                points.Add(new Point2D(endPoint.X, coord));
                            }
                        }
                        else if (endBounds.Left > startBounds.Right || endBounds.Right < startBounds.Left)
                        {
                            coord = startBounds.Top - _orthogonalSpacing;
                            points.Add(new Point2D(startPoint.X, coord));
                            float x;
                            if (endBounds.Left > startBounds.Right)
                            {
                                x = (endBounds.Left + startBounds.Right) / 2.0f;
                            }
                            else
                            {
                                x = (endBounds.Right + startBounds.Left) / 2.0f;
                            }
                            points.Add(new Point2D(x, coord));
                            coord = endBounds.Bottom + _orthogonalSpacing;
                            points.Add(new Point2D(x, coord));
                            points.Add(new Point2D(endPoint.X, coord));
                        }
                        else
                        {
                            // The end is below and the figures overlap horizontally, so the route
                            // loops around the outer side of both figures.
                            coord = Math.Min(startBounds.Top, endBounds.Top) - _orthogonalSpacing;
                            points.Add(new Point2D(startPoint.X, coord));
                            float x;
                            if (endPoint.X > startPoint.X)
                            {
                                x = Math.Max(startBounds.Right, endBounds.Right) + _orthogonalSpacing;
                            }
                            else
                            {
                                x = Math.Min(startBounds.Left, endBounds.Left) - _orthogonalSpacing;
                            }
                            points.Add(new Point2D(x, coord));
                            coord = endBounds.Bottom + _orthogonalSpacing;
                            points.Add(new Point2D(x, coord));
                            points.Add(new Point2D(endPoint.X, coord));
                        }
                        break;
                    }
                case AnchorPosition.Left:
                    {
                        // Left, with the end figure reaching left of the start point: if that
                        // figure lies entirely above the start, the route goes halfway up, passes
                        // left of it and meets the end's Y. Otherwise it goes around the tops and
                        // left sides of both figures.
                        if (endBounds.Left < startPoint.X)
                        {
                            if (endBounds.Bottom < startPoint.Y)
                            {
                                coord = (startPoint.Y + endBounds.Bottom) / 2.0f;
                                points.Add(new Point2D(startPoint.X, coord));
                                float x = endBounds.Left - _orthogonalSpacing;
                                points.Add(new Point2D(x, coord));
                                points.Add(new Point2D(x, endPoint.Y));
                            }
                            else
                            {
                                coord = Math.Min(endBounds.Top, startBounds.Top) - _orthogonalSpacing;
                                points.Add(new Point2D(startPoint.X, coord));
                                float x = Math.Min(endBounds.Left, startBounds.Left) - _orthogonalSpacing;
                                points.Add(new Point2D(x, coord));
                                points.Add(new Point2D(x, endPoint.Y));
                            }
                        }
                        else if (endPoint.Y < startBounds.Top)
                        {
                            points.Add(new Point2D(startPoint.X, endPoint.Y));
                        }
                        else if (endBounds.Left > startBounds.Right)
                        {
                            coord = startBounds.Top - _orthogonalSpacing;
                            points.Add(new Point2D(startPoint.X, coord));
                            float x = (startBounds.Right + endBounds.Left) / 2.0f;
                            points.Add(new Point2D(x, coord));
                            points.Add(new Point2D(x, endPoint.Y));
                        }
                        else
                        {
                            coord = Math.Min(endBounds.Top, startBounds.Top) - _orthogonalSpacing;
                            points.Add(new Point2D(startPoint.X, coord));
                            float x = Math.Min(endBounds.Left, startBounds.Left) - _orthogonalSpacing;
                            points.Add(new Point2D(x, coord));
                            points.Add(new Point2D(x, endPoint.Y));
                        }
                        break;
                    }
                // The Right cases mirror the Left ones, using right sides and the maximum right
                // edge.
                case AnchorPosition.Right:
                    {
                        if (endBounds.Right > startPoint.X)
                        {
                            if (endBounds.Bottom < startPoint.Y)
                            {
                                coord = (startPoint.Y + endBounds.Bottom) / 2.0f;
                                points.Add(new Point2D(startPoint.X, coord));
                                float x = endBounds.Right + _orthogonalSpacing;
                                points.Add(new Point2D(x, coord));
                                points.Add(new Point2D(x, endPoint.Y));
                            }
                            else
                            {
                                coord = Math.Min(endBounds.Top, startBounds.Top) - _orthogonalSpacing;
                                points.Add(new Point2D(startPoint.X, coord));
                                float x = Math.Max(endBounds.Right, startBounds.Right) + _orthogonalSpacing;
                                points.Add(new Point2D(x, coord));
                                points.Add(new Point2D(x, endPoint.Y));
                            }
                        }
                        else if (endPoint.Y < startBounds.Top)
                        {
                            points.Add(new Point2D(startPoint.X, endPoint.Y));
                        }
                        else if (endBounds.Right < startBounds.Left)
                        {
                            coord = startBounds.Top - _orthogonalSpacing;
                            points.Add(new Point2D(startPoint.X, coord));
                            float x = (startBounds.Left + endBounds.Right) / 2.0f;
                            points.Add(new Point2D(x, coord));
                            points.Add(new Point2D(x, endPoint.Y));
                        }
                        else
                        {
                            coord = Math.Min(endBounds.Top, startBounds.Top) - _orthogonalSpacing;
                            points.Add(new Point2D(startPoint.X, coord));
                            float x = Math.Max(endBounds.Right, startBounds.Right) + _orthogonalSpacing;
                            points.Add(new Point2D(x, coord));
                            points.Add(new Point2D(x, endPoint.Y));
                        }
                        break;
                    }
            }
            
            // The bends are rotated back by the complementary count. Index 0 is the caller's start
            // point, which was never rotated, so it is skipped.
            if (rotateCount != 0)
            {
                rotateCount = 4 - rotateCount;
                for (int i = 1; i < points.Count; i++)
                {
                    Point2D p = points[i];
                    Rotate(ref p, rotateCount);
                    points[i] = p;
                }
            }
        }

        /// <summary>
        /// Quarter-turn rotation of a direction through the order Top, Right, Bottom, Left. Left
        /// with a count of 1 wraps to Top.
        /// </summary>
        private static void Rotate(ref AnchorPosition position, int count)
        {
            int i = 0;
            switch (position)
            {
                case AnchorPosition.Top:
                    i = 0;
                    break;
                case AnchorPosition.Right:
                    i = 1;
                    break;
                case AnchorPosition.Bottom:
                    i = 2;
                    break;
                case AnchorPosition.Left:
                    i = 3;
                    break;
            }

            position = _rotatePositions[(i + count) % 4];
        }

        /// <summary>
        /// Quarter turns of a point about the origin. A count of 1 maps (x, y) to (-y, x), so a
        /// leftward vector (-1, 0) becomes (0, -1), which points toward Top.
        /// </summary>
        private static void Rotate(ref Point2D p, int count)
        {
            switch (count)
            {
                case 1:
                    {
                        float x = p.X;
                        p.X = -p.Y;
                        p.Y = x;
                        break;
                    }
                case 2:
                    {
                        p.X = -p.X;
                        p.Y = -p.Y;
                        break;
                    }
                case 3:
                    {
                        float x = p.X;
                        p.X = p.Y;
                        p.Y = -x;
                        break;
                    }
            }
        }

        /// <summary>
        /// Rotates a rectangle consistently with the point rotation, swapping width and height for
        /// odd counts. With a count of 1, the Y range [Y, Y+H] maps to the X range [-Y-H, -Y].
        /// </summary>
        private static void Rotate(ref Rectangle2D r, int count)
        {
            switch (count)
            {
                case 1:
                    {
                        float x = r.X;                        
                        r.X = - r.Y - r.Height;
                        r.Y = x;
                        x = r.Width;
                        r.Width = r.Height;
                        r.Height = x;
                        break;
                    }
                case 2:
                    {
                        r.X = - r.X - r.Width;
                        r.Y = - r.Y - r.Height;
                        break;
                    }
                case 3:
                    {
                        float x = r.X;
                        r.X = r.Y;
                        r.Y = - x - r.Width;
                        x = r.Width;
                        r.Width = r.Height;
                        r.Height = x;
                        break;
                    }
            }
        }

        #endregion

        #region Link points computation

        /// <summary>
        /// Drops the cached path and marks the points stale. Nothing is computed here; the next
        /// bounds query does the work.
        /// </summary>
        internal void InvalidateLinkPoints()
        {
            InvalidatePathAndCache();
            SetFlag(LINK_POINTS_VALID, false);
        }

        private void ComputeLinkPoints()
        {
            // The whole computation is wrapped in a catch-all, so any exception leaves the points
            // as they were.
            try
            {
                // Defaults come from the stored or anchor-derived ends, with the origins equal to
                // the points, which means no anchor direction.
                Point2D startPoint = StartPoint, endPoint = EndPoint,
                    startOrigin = startPoint, endOrigin = endPoint;
                if (Parent != null)
                {
                    // Anchors answer in parent coordinates, and the inverse of the link's
                    // transform brings their results into link coordinates.
                    Transform t1 = Transform;
                    Transform ti = t1.Inverse();
                    // An anchor is used only when its owner is itself in the tree; otherwise the
                    // stored start point is kept.
                    if (_startAnchor != null && _startAnchor.Owner != null && _startAnchor.Owner.Parent != null)
                    {
                        Point2D point = Point2D.Empty;
                        // Some anchors need a reference point to choose where to connect. When the
                        // other end has no anchor, that point is also passed through the link's
                        // transform.
                        if (_startAnchor.IsReferencePointNeeded)
                        {
                            point = GetReferencePoint(false);
                            if (_endAnchor == null)
                                point = t1.TransformPoint(point);
                        }
                        // Compute connection and origin points relative to the parent.
                        _startAnchor.GetRelativePoint(Parent, point, out startPoint, out startOrigin);
                        // Convert to points relative to the link points
                        startPoint = ti.TransformPoint(startPoint);
                        startOrigin = ti.TransformPoint(startOrigin);
                        // The last anchor-derived position is remembered. StartPoint returns it
                        // when the anchor is not serialized, and AnchorDisposed freezes it as the
                        // free point.
                        _startAnchorPoint = startPoint;
                    }
                    if (_endAnchor != null && _endAnchor.Owner != null && _endAnchor.Owner.Parent != null)
                    {
                        Point2D point = Point2D.Empty;
                        if (_endAnchor.IsReferencePointNeeded)
                        {
                            point = GetReferencePoint(true);
                            if (_startAnchor == null)
                                point = Transform.TransformPoint(point);
                        }
                        _endAnchor.GetRelativePoint(Parent, point, out endPoint, out endOrigin);
                        endPoint = ti.TransformPoint(endPoint);
                        endOrigin = ti.TransformPoint(endOrigin);
                        _endAnchorPoint = endPoint;
                    }
                }

                // CHANGED_LOCK is set for the duration and its previous value restored.
                // OnPointsChanged then ignores the points that SetLinkPoints produces.
                bool changedLockSave = GetFlag(CHANGED_LOCK);
                try
                {
                    SetFlag(CHANGED_LOCK, true);
                    SetLinkPoints(startPoint, startOrigin,
                                   endPoint, endOrigin);
                }
                finally
                {
                    SetFlag(CHANGED_LOCK, changedLockSave);
                }
            }
            catch (Exception)
            {
                // nop
            }
        }

        /// <summary>
        /// Returns, in parent coordinates, the point the given end's segment comes from. The start
        /// parameter is true when the end anchor asks; the start anchor's call passes false.
        /// </summary>
        private Point2D GetReferencePoint(bool start)
        {
            if (PointsEditable && Points.Count > 2)
            {
                // With editable bends, the bend next to the asking end is used: the second point
                // for the start anchor, the second-to-last for the end anchor.
                Point2D p = start ? Points[Points.Count - 2] : Points[1];
                return GetGeometryToContainerTransform(Parent).TransformPoint(p);
            }
            else
            {
                Anchor anchor = start ? _startAnchor : _endAnchor;
                // Otherwise the opposite anchor's own position is used, when it does not itself
                // need a reference; this avoids the two anchors depending on each other.
                if (anchor != null && anchor.Owner != null
                    && !anchor.IsReferencePointNeeded)
                {
                    return anchor.GetRelativePoint(Parent, Point2D.Empty);
                }
                // Failing that, the centre of the opposite figure serves. If its bounds cannot be
                // obtained, or there is no such figure, the opposite stored end point is used.
                GraphicObject o = start ? (_startAnchor != null ? _startAnchor.Owner : null)
                                        : (_endAnchor != null ? _endAnchor.Owner : null);
                if (o != null && o.Parent != null)
                {
                    Rectangle2D r;
                    try
                    {
                        r = o.GetRelativeBounds(Parent);
                    }
                    catch (Exception)
                    {
                        return start ? StartPoint : EndPoint;
                    }
                    return ILOG.Diagrammer.Util.GeometryUtil.GetCenter(r);
                }
                else
                {
                    return start ? StartPoint : EndPoint;
                }
            }
        }

        #endregion

        #region Anchors

        private void AnchorIsChanging(Object sender, AnchorChangeEventArgs args)
        {
            // Any anchor change may move an end, so it is announced as a geometry change.
            OnGraphicChanging(GraphicChange.GeometryBounds);
        }

        private void AnchorHasChanged(Object sender, AnchorChangeEventArgs args)
        {
            try
            {
                // NODE_CHANGED marks that the anchored figure itself changed. SetLinkPoints may
                // then write adjusted end bends back, and the finally block clears it again.
                if (args.AnchorChange == AnchorChange.Graphic)
                {
                    SetFlag(NODE_CHANGED, true);
                }
                if (sender == _startAnchor)
                {
                    // The start anchor is identified by reference; any other sender is the end
                    // anchor.
                    OnStartAnchorChanged(args.AnchorChange);
                }
                else
                {
                    OnEndAnchorChanged(args.AnchorChange);
                }
                // A visibility change of a figure may hide or show the link. When CheckCollapsed
                // has already sent its own full notification, the usual one is skipped.
                if (args.AnchorChange == AnchorChange.Graphic
                    && (args.GraphicChange & GraphicChange.VisibilityMask) != 0)
                {
                    if (CheckCollapsed())
                        return;
                }
                OnGraphicChanged(GraphicChange.GeometryBounds);
            }
            finally
            {
                if (args.AnchorChange == AnchorChange.Graphic)
                    SetFlag(NODE_CHANGED, false);
            }
        }

        private bool CheckCollapsed()
        {
            // The link is collapsed when either end figure is hidden by collapsing; the rule is in
            // CheckCollapsed(GraphicObject).
            bool collapsed = ((_startAnchor != null && _startAnchor.Owner != null
                && CheckCollapsed(_startAnchor.Owner))
                || (_endAnchor != null && _endAnchor.Owner != null
                && CheckCollapsed(_endAnchor.Owner)));

            if (collapsed != GetFlag(COLLAPSED))
            {
                // When the link is not collapsed by its own Visibility, the flag change alters
                // what is shown and is notified with bounds, size, collapse and visibility masks.
                if (Visibility != ILOG.Diagrammer.Visibility.Collapsed)
                {
                    OnGraphicChanging(GraphicChange.GeometryBounds | GraphicChange.Size | GraphicChange.CollapseMask | GraphicChange.VisibilityMask);
                    SetFlag(COLLAPSED, collapsed);
                    OnGraphicChanged(GraphicChange.GeometryBounds | GraphicChange.Size | GraphicChange.CollapseMask | GraphicChange.VisibilityMask);
                    return true; // Don't notify that the link has changed (double notification).
                }
                else
                {
                    // A link already collapsed by its own Visibility shows no difference, so the
                    // flag is updated silently.
                    SetFlag(COLLAPSED, collapsed);
                }
            }
            return false;
        }

        /// <summary>
        /// Walks up from the owner. A visible owner becomes hidden once any ancestor is collapsed.
        /// A collapsed owner is not hidden when some higher ancestor is not collapsed and supports
        /// collapsed anchors.
        /// </summary>
        private bool CheckCollapsed(GraphicObject owner)
        {
            bool collapse = owner.Visibility == ILOG.Diagrammer.Visibility.Collapsed;
            for (GraphicContainer parent = owner.Parent; parent != null; parent = parent.Parent)
            {
                if (collapse)
                {
                    if (parent.Visibility != ILOG.Diagrammer.Visibility.Collapsed && parent.SupportsCollapsedAnchor())
                    {
                        return false;
                    }
                }
                else
                {
                    if (parent.Visibility == ILOG.Diagrammer.Visibility.Collapsed)
                    {
                        collapse = true;
                    }
                }
            }
            return collapse;
        }

        /// <summary>
        /// Swaps the start anchor without any change notifications. It unsubscribes from and
        /// disconnects the old anchor, then subscribes to and connects the new one. Callers that
        /// need notifications go through StartAnchor.
        /// </summary>
        private void SetStartAnchor(Anchor anchor)
        {
            if (anchor != _startAnchor)
            {
                if (_startAnchor != null)
                {
                    _startAnchor.Changing -= AnchorIsChanging;
                    _startAnchor.Changed -= AnchorHasChanged;
                    _startAnchor.Disposed -= AnchorDisposed;
                    _startAnchor.Disconnect(this);
                }
                _startAnchor = anchor;
                if (_startAnchor != null)
                {
                    _startAnchor.Changing += AnchorIsChanging;
                    _startAnchor.Changed += AnchorHasChanged;
                    _startAnchor.Disposed += AnchorDisposed;
                    _startAnchor.Connect(this);
                }
            }
        }

        /// <summary>
        /// Same as SetStartAnchor, for the end anchor.
        /// </summary>
        private void SetEndAnchor(Anchor anchor)
        {
            if (anchor != _endAnchor)
            {
                if (_endAnchor != null)
                {
                    _endAnchor.Changing -= AnchorIsChanging;
                    _endAnchor.Changed -= AnchorHasChanged;
                    _endAnchor.Disposed -= AnchorDisposed;
                    _endAnchor.Disconnect(this);
                }
                _endAnchor = anchor;
                if (_endAnchor != null)
                {
                    _endAnchor.Changing += AnchorIsChanging;
                    _endAnchor.Changed += AnchorHasChanged;
                    _endAnchor.Disposed += AnchorDisposed;
                    _endAnchor.Connect(this);
                }
            }
        }

        /// <summary>
        /// When an anchor is disposed, its last computed position becomes the free point before the
        /// anchor is dropped, so the link stays where it was. The component change events surround
        /// both steps.
        /// </summary>
        private void AnchorDisposed(object sender, EventArgs args)
        {
            DiagramUtil.RaiseComponentChanging(this, null);
            if (sender == _startAnchor)
            {
                StartPoint = _startAnchorPoint;
                StartAnchor = null;
            }
            else if(sender == _endAnchor)
            {
                EndPoint = _endAnchorPoint;
                EndAnchor = null;
            }
            DiagramUtil.RaiseComponentChanged(this, null);
        }

        private Anchor _startAnchor;
        private Anchor _endAnchor;
        /// <summary>
        /// Reuses the figure's first automatic BoundsAnchor, so several links to the same figure
        /// share one anchor. A new one is added only when none exists.
        /// </summary>
        internal static Anchor GetOrCreateAnchor(GraphicObject obj)
        {
            if (obj == null)
                return null;
            foreach (Anchor anchor in obj.Anchors)
            {
                if (anchor is BoundsAnchor && (anchor as BoundsAnchor).Position == AnchorPosition.Automatic)
                    return anchor;
            }

            // The new anchor is added through DiagramUtil, so the figure owns it like any other
            // anchor.
            Anchor _defaultAnchor = new BoundsAnchor(AnchorPosition.Automatic);
            DiagramUtil.AddAnchors(obj, new Anchor[] { _defaultAnchor });
            return _defaultAnchor;
        }
        /// <summary>
        /// Last positions computed from each anchor, in link coordinates; see ComputeLinkPoints.
        /// </summary>
        private Point2D _startAnchorPoint;
        private Point2D _endAnchorPoint;

        #endregion

        #region Start/End points

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedCategory("StartEndCategory")]
        [LocalizedDescription("Link_StartDescription")]
        [Browsable(false)]
        public GraphicObject Start {
	      get
	      {
		      // A free start has no figure, even when a point is stored.
		      if (_startAnchor == null)
		      {
			      return null;
		      }
		      return _startAnchor.Owner;
	      }
	      set
	      {
		      // Setting a figure attaches to its automatic anchor. Null detaches the start, and
		      // the same figure changes nothing.
		      if (!ReferenceEquals(value, Start))
		      {
			      StartAnchor = GetOrCreateAnchor(value);
		      }	
	      }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedCategory("StartEndCategory")]
        [LocalizedDescription("Link_EndDescription")]
        [Browsable(false)]
        public GraphicObject End {
	      get
	      {
		      if (_endAnchor == null)
		      {
			      return null;
		      }
		      return _endAnchor.Owner;
	      }
	      set
	      {
		      // Same rule for the end figure.
		      if (!ReferenceEquals(value, End))
		      {
			      EndAnchor = GetOrCreateAnchor(value);
		      }	
	      }
        }
        #endregion

        #region Start/End anchors

        /// <summary>
        /// The anchor of the link's start, if any.
        /// </summary>
        [LocalizedDescription("Link_StartAnchorDescription")]
        [LocalizedCategory("StartEndCategory")]
        [Editor("ILOG.Diagrammer.Design.StartAnchorEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
        public Anchor StartAnchor {
            get { return _startAnchor; }
            set
            {
                // Reported as a geometry change, since the start position depends on the anchor.
                if (value != _startAnchor)
                {
                    Anchor old = _startAnchor;
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "StartAnchor");
                    OnGraphicChanging(args);
                    // SetStartAnchor handles the subscriptions; this setter adds the notifications
                    // and the invalidation around it.
                    SetStartAnchor(value);
                    OnStartAnchorChanged(value, old);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// A placeholder for the code to execute when the start anchor of this link has changed.
        /// This method is called when <see cref="StartAnchor"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks> 
        protected virtual void OnStartAnchorChanged(Anchor newvalue, Anchor oldvalue)
        {
            // The points are invalidated so the start is recomputed from the new anchor on the
            // next query.
            InvalidateLinkPoints();
            FireEvent(EventStartAnchorChanged, EventArgs.Empty);
        }

        /// <summary>
        /// This method is called when the start anchor has changed.
        /// </summary>
        /// <remarks>
        /// You should not need to overload this method. It accepts notifications of
        /// start anchor changed events and can be useful to reset the link if needed.
        /// </remarks>
        protected virtual void OnStartAnchorChanged(AnchorChange change)
        {
            // Called from AnchorHasChanged for edits of the current anchor or its figure. Any such
            // change may move the start, so the points are invalidated.
            InvalidateLinkPoints();
            FireEvent(EventStartAnchorChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the start anchor of this link has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("Link_StartAnchorChangedDescription")]
        public event EventHandler StartAnchorChanged {
            add
            {
                Events.AddHandler(EventStartAnchorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventStartAnchorChanged, value);
            }
        }

        static readonly object EventStartAnchorChanged = new object();

        internal bool DontSerializeStartAnchor {
            // A flag stored by its presence in Properties; the internal setter adds or removes the
            // entry.
            get { return Properties[_dontSerializeStartAnchor] != null; }
            set
            {
                if (value)
                {
                    Properties[_dontSerializeStartAnchor] = true;
                }
                else
                {
                    Properties.Remove(_dontSerializeStartAnchor);
                }
            }
        }

        private bool ShouldSerializeStartAnchor()
        {
            // The start anchor is serialized unless the flag says otherwise; StartPoint is
            // serialized in its place then.
            return !DontSerializeStartAnchor;
        }

        private void ResetStartAnchor()
        {
            StartAnchor = null;
        }

        /// <summary>
        /// The anchor of the link's end, if any.
        /// </summary>
        [LocalizedDescription("Link_EndAnchorDescription")]
        [LocalizedCategory("StartEndCategory")]
        [Editor("ILOG.Diagrammer.Design.EndAnchorEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
        public Anchor EndAnchor {
            get { return _endAnchor; }
            set
            {
                // Reported as a geometry change, since the end position depends on the anchor.
                if (value != _endAnchor)
                {
                    Anchor old = _endAnchor;
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "EndAnchor");
                    OnGraphicChanging(args);
                    SetEndAnchor(value);
                    OnEndAnchorChanged(value, old);
                    OnGraphicChanged(args);
                }
            }
        }            
        
        /// <summary>
        /// A placeholder for the code to execute when the end anchor of this link has changed.
        /// This method is called when <see cref="EndAnchor"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks> 
        protected virtual void OnEndAnchorChanged(Anchor newvalue, Anchor oldvalue)
        {
            // The points are invalidated so the end is recomputed from the new anchor on the next
            // query.
            InvalidateLinkPoints();
            FireEvent(EventEndAnchorChanged, EventArgs.Empty);
        }

        /// <summary>
        /// This method is called when the end anchor has changed.
        /// </summary>
        /// <remarks>
        /// You should not need to overload this method. It accepts notifications of
        /// end anchor changed events and can be useful to reset the link if needed.
        /// </remarks>
        protected virtual void OnEndAnchorChanged(AnchorChange change)
        {
            InvalidateLinkPoints();
            FireEvent(EventEndAnchorChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the end anchor of this link has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("Link_EndAnchorChangedDescription")]
        public event EventHandler EndAnchorChanged {
            add
            {
                Events.AddHandler(EventEndAnchorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventEndAnchorChanged, value);
            }
        }

        static readonly object EventEndAnchorChanged = new object();

        internal bool DontSerializeEndAnchor {
            // A flag stored by its presence in Properties, the same as for the start anchor.
            get { return Properties[_dontSerializeEndAnchor] != null; }
            set
            {
                if (value)
                {
                    Properties[_dontSerializeEndAnchor] = true;
                }
                else
                {
                    Properties.Remove(_dontSerializeEndAnchor);
                }
            }
        }

        private bool ShouldSerializeEndAnchor()
        {
            return !DontSerializeEndAnchor;
        }

        private void ResetEndAnchor()
        {
            EndAnchor = null;
        }

        /// <summary>
        /// Instance keys for the two flags in the Properties store.
        /// </summary>
        readonly object _dontSerializeStartAnchor = new object();
        readonly object _dontSerializeEndAnchor = new object();

        #endregion

        #region CanEditOrthogonalShape

        /// <summary>
        /// Allowing link editing with orthogonal shapes link
        /// </summary>
        /// See <see cref="ShapeType"/>
        [LocalizedDescription("Link_CanEditOrthogonalShapeDescription")]
        [DefaultValue(false)]
        [StyleProperty(true)]
        [LocalizedCategory("Behavior")]
        [Localizable(true)]
        public bool CanEditOrthogonalShape
        {
            // Read from its flag bit. The setter marks the change without a change-type mask and
            // does not invalidate the points.
            get { return GetFlag(ORTHOGONAL_EDITABLE); }
            set
            {
                bool oldvalue = CanEditOrthogonalShape;
                if (value != oldvalue)
                {
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, "CanEditOrthogonalShape");
                    OnGraphicChanging(args);
                    SetFlag(ORTHOGONAL_EDITABLE, value);
                    OnCanEditOrthogonalShapeChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// A placeholder for code to execute when the ability to edit the orthogonal shape
        /// of this link has changed. 
        /// This method is called when <see cref="CanEditOrthogonalShape"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks>
        protected virtual void OnCanEditOrthogonalShapeChanged(bool newvalue, bool oldvalue)
        {
            // The points are not recomputed here. The setting takes effect through PointsEditable
            // at the next invalidation.
            FireEvent(EventCanEditOrthogonalShapeChanged, EventArgs.Empty);
        }

        static readonly object EventCanEditOrthogonalShapeChanged = new object();

        /// <summary>
        /// Occurs when this link's <see cref="CanEditOrthogonalShape"/> property has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("Link_CanEditOrthogonalShapeChangedDescription")]
        public event EventHandler CanEditOrthogonalShapeChanged
        {
            add
            {
                Events.AddHandler(EventCanEditOrthogonalShapeChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCanEditOrthogonalShapeChanged, value);
            }
        }

        #endregion

        #region Crossings

        private static readonly object _crossingsProperty = new object();

        bool ICrossable.CrossingsEnabled
        {
            // Crossings are off when the style resolves to None and for curved links, whose paths
            // are not straight segments.
            get { return CrossingStyle != LinkCrossingsStyle.None && !IsCurve(); }
        }

        CrossingPoint[] ICrossable.CrossingPoints
        {
            get { return (Properties[_crossingsProperty] as CrossingPoint[]); }
            set
            {
                // Notifies and invalidates even when the same array is assigned again.
                GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "CrossingPoints");
                OnGraphicChanging(args);
                // Crossing points are filtered before they are stored. An empty or null array
                // removes the entry.
                if (value != null && value.Length > 0)
                {
                    Properties[_crossingsProperty] = CleanupCrossings(value);
                }
                else
                {
                    Properties.Remove(_crossingsProperty);
                }
                InvalidateLinkPoints();
                OnGraphicChanged(args);
            }
        }

        /// <summary>
        /// Drops crossing points lying within epsilon of an end of either crossing segment, so only
        /// crossings strictly inside both segments are decorated. The list is created only at the
        /// first drop, and the original array is returned when nothing is dropped.
        /// </summary>
        private CrossingPoint[] CleanupCrossings(CrossingPoint[] crossings)
        {
            List<CrossingPoint> list = null;
            for (int i = 0; i < crossings.Length; i++)
            {
                CrossingPoint cp = crossings[i];
                if ((Math.Abs(cp.point.X - cp.segment1.left.point.X) < epsilon
                        && Math.Abs(cp.point.Y - cp.segment1.left.point.Y) < epsilon)
                    || (Math.Abs(cp.point.X - cp.segment1.right.point.X) < epsilon
                        && Math.Abs(cp.point.Y - cp.segment1.right.point.Y) < epsilon)
                    || (Math.Abs(cp.point.X - cp.segment2.left.point.X) < epsilon
                        && Math.Abs(cp.point.Y - cp.segment2.left.point.Y) < epsilon)
                    || (Math.Abs(cp.point.X - cp.segment2.right.point.X) < epsilon
                        && Math.Abs(cp.point.Y - cp.segment2.right.point.Y) < epsilon))
                {
                    if (list == null)
                    {
                        list = new List<CrossingPoint>();
                        for (int j = 0; j < i; j++)
                        {
                            list.Add(crossings[j]);
                        }
                    }
                }
                else
                {
                    if (list != null)
                    {
                        list.Add(crossings[i]);
                    }
                }
            }
            return (list == null) ? crossings : list.ToArray();
        }

        /// <summary>
        /// The crossing points of this link with other links.
        /// </summary>
        private CrossingPoint[] CrossingPoints
        {
            get
            {
                return (this as ICrossable).CrossingPoints;
            }
        }

        Point2D[] ICrossable.CrossingSegments
        {
            // The current points are offered as the segments others test against; each pair of
            // consecutive points forms one segment.
            get { return Points.ToArray(); }
        }

        #endregion Crossings

        #region Text

        /// <summary>
        /// The text items displayed on the link.
        /// </summary>
        [LocalizedDescription("Link_TextItemsDescription")]
        [LocalizedCategory("Text")]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public System.Collections.ObjectModel.Collection<LinkTextItem> TextItems
        {
            get
            {
                // Created on first access, so reading TextItems allocates the collection.
                if (_textItems == null)
                {
                    _textItems = new LinkTextItemCollection(this);
                }
                return _textItems;
            }
        }

        private bool ShouldSerializeTextItems()
        {
            // Written only when at least one item exists.
            return _textItems != null && _textItems.Count > 0;
        }

        private void ResetTextItems()
        {
            _textItems = null;
        }

        /// <summary>
        /// Occurs when the text items of this link have changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("Link_TextItemsChangedDescription")]
        public event EventHandler TextItemsChanged
        {
            add
            {
                Events.AddHandler(EventTextItemsChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventTextItemsChanged, value);
            }
        }

        /// <summary>
        /// This method is called when a text item of this link has changed.
        /// </summary>
        protected internal virtual void OnTextItemsChanged(GraphicChange type)
        {
            // Text positions affect the path only when the link is cut at text. The styled bounds
            // include the text in every case.
            if (CutAtText)
            {
                InvalidateGraphicsPath();
            }
            InvalidateStyledBounds();
            FireEvent(EventTextItemsChanged, EventArgs.Empty);
        }

        internal void OnTextItemsCollectionChanged()
        {
            // Same handling as OnTextItemsChanged, for items added to or removed from the
            // collection.
            if (CutAtText)
            {
                InvalidateGraphicsPath();
            }
            InvalidateStyledBounds();
            FireEvent(EventTextItemsChanged, EventArgs.Empty);
        }

        static readonly object EventTextItemsChanged = new object();

        /// <summary>
        /// The text of the first text item of this link.
        /// </summary>
        [LocalizedDescription("Link_TextDescription")]
        [LocalizedCategory("Text")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                // Mirrors the first item's text. An empty string stands for no items.
                if (_textItems != null && _textItems.Count > 0)
                {
                    return _textItems[0].Text;
                }
                return "";
            }
            set
            {
                // With items, the first item's text is replaced. Without items, only a non-empty
                // value creates a first item, so setting null or "" on a link without text does
                // nothing.
                if (value != Text)
                {
                    if (_textItems != null && _textItems.Count > 0)
                    {
                        _textItems[0].Text = value;
                        return;
                    }
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (_textItems == null)
                        {
                            _textItems = new LinkTextItemCollection(this);
                        }
                        _textItems.Add(new LinkTextItem(value));
                    }
                }
            }
        }

        /// <inheritdoc/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override TextAppearance TextAppearance
        {
            get { return base.TextAppearance; }
            set { base.TextAppearance = value; }
        }

        /// <summary>
        /// Whether the link is cut where it crosses its text items.
        /// </summary>
        [LocalizedCategory("Text")]
        [LocalizedDescription("Link_CutAtTextDescription")]
        [StyleProperty(true)]
        [DefaultValue(true)]
        [Localizable(true)]
        public bool CutAtText
        {
            // Read from its flag bit. Changing it drops the cached path, since cuts are made while
            // the path is built.
            get { return GetFlag(CUT_AT_TEXT); }
            set
            {
                bool oldvalue = CutAtText;
                if (value != oldvalue)
                {
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "CutAtText");
                    OnGraphicChanging(args);
                    SetFlag(CUT_AT_TEXT, value);
                    InvalidatePathAndCache();
                    OnCutAtTextChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// Occurs when the <see cref="CutAtText"/> property of this link has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("Link_CutAtTextChangedDescription")]
        public event EventHandler CutAtTextChanged
        {
            add
            {
                Events.AddHandler(EventCutAtTextChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCutAtTextChanged, value);
            }
        }

        /// <summary>
        /// A placeholder for code to execute when the <see cref="CutAtText"/> property of this link has changed.
        /// </summary>
        protected virtual void OnCutAtTextChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventCutAtTextChanged, EventArgs.Empty);
        }

        static readonly object EventCutAtTextChanged = new object();

        /// <summary>
        /// Returns the bounds used to edit the text of this link.
        /// </summary>
        public override Rectangle2D GetEditTextBounds()
        {
            // Returns a box centred on the first text item, or on the geometry centre without
            // text. It is at least 150 wide and font height plus 6 high, with integer halving. A
            // font height of 15 gives a half-height of 10.
            Rectangle2D geometryBounds = GeometryBounds;
            Rectangle2D bounds = new Rectangle2D(geometryBounds.Center, Size2D.Empty);
            float halfWidth = 75f;
            float halfHeight = (TextAppearance.Font.Height + 6) / 2;
            if (_textItems != null && _textItems.Count > 0)
            {
                Rectangle2D textBounds = _textItems[0].TextBounds;
                bounds.Location = textBounds.Center;
                // A larger text box widens the bounds. For example, text bounds of 200 by 30 give
                // half-sizes of 100 and 15.
                halfWidth = Math.Max(halfWidth, _textItems[0].TextBounds.Width / 2f);
                halfHeight = Math.Max(halfHeight, _textItems[0].TextBounds.Height / 2f);
            }
            bounds.Inflate(halfWidth, halfHeight);
            return bounds;
        }

        /// <summary>
        /// Clones the link and scales the clone's geometry into a 32 by 32 box before making the
        /// bitmap, so the original link is left untouched.
        /// </summary>
        private Bitmap GetToolboxItemBitmap()
        {
            GraphicObject clone = Clone();
            Transform t = new Transform(clone.GeometryBounds, new Rectangle2D(0f, 0f, 32f, 32f), true);
            clone.GeometryBounds = t.TransformRectangle(clone.GeometryBounds);
            return DiagramUtil.CreateToolboxBitmapFromGraphicObject(clone);
        }

        #endregion

        #region Radius

        /// <summary>
        /// The radius used to round the corners of the link.
        /// </summary>
        /// See <see cref="ShapeType"/>
        [LocalizedDescription("Link_RadiusDescription")]
        [StyleProperty(true)]
        [LocalizedCategory("Appearance")]
        [DefaultValue(0.0f)]
        [Localizable(true)]
        public float Radius
        {
            get { return _radius; }
            set
            {
                // Zero is accepted and disables rounding; only negative values throw.
                if (value < 0f)
                {
                    throw new ArgumentException("Radius must be positive.");
                }
                float old = _radius;
                if (value != old)
                {
                    // The radius moves the drawn corners, so a geometry change is reported.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "Radius");
                    OnGraphicChanging(args);
                    _radius = value;
                    OnRadiusChanged(value, old);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// A placeholder for code to execute when the radius of this link has changed. 
        /// This method is called when <see cref="Radius"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks>
        protected virtual void OnRadiusChanged(float newvalue, float oldvalue)
        {
			// The points are invalidated; the path is rebuilt with the new corner arcs.
			InvalidateLinkPoints();
            FireEvent(EventRadiusChanged, EventArgs.Empty);
        }

        static readonly object EventRadiusChanged = new object();

        /// <summary>
        /// Occurs when the radius of this link has changed.
        /// </summary>
        [LocalizedDescription("Link_RadiusChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler RadiusChanged {
            add
            {
                Events.AddHandler(EventRadiusChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRadiusChanged, value);
            }
        }

        #endregion

        #region Curved

        /// <summary>
        /// Whether the link is drawn as a curve through its points.
        /// <para>
        /// The curve is computed using the <see cref="CurveTension"/> and
        /// <see cref="CardinalSpline"/> properties.
        /// </para>
        /// </summary>
        /// See <see cref="ShapeType"/>
        [LocalizedDescription("Link_CurvedDescription")]
        [StyleProperty(true)]
        [LocalizedCategory("Appearance")]
        [DefaultValue(false)]
        [Localizable(true)]
        public bool Curved
        {
            // Read from its flag bit.
            get { return ((_flags & CURVED) != 0); }
            set
            {
                bool oldvalue = Curved;
                if (value != oldvalue)
                {
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "Curved");
                    OnGraphicChanging(args);
                    SetFlag(CURVED, value);
                    // Remove properties : unuseful when not drawing curves.
                    if (!value)
                    {
                        // The flattened-curve cache is useless for a straight link, so both its
                        // entries are dropped.
                        Properties.Remove(_flattedCurvePoints);
                        Properties.Remove(_originalPoints);
                    }
                    InvalidatePathAndCache();
                    OnCurvedChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// A placeholder for code to execute when the 'is curved' property of this link has changed. 
        /// This method is called when <see cref="Curved"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks>
        protected virtual void OnCurvedChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventCurvedChanged, EventArgs.Empty);
        }

        static readonly object EventCurvedChanged = new object();

        /// <summary>
        /// Occurs when the 'Is curved' property of this link has changed.
        /// </summary>
        [LocalizedDescription("Link_CurvedChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler CurvedChanged
        {
            add
            {
                Events.AddHandler(EventCurvedChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCurvedChanged, value);
            }
        }

        #endregion

        #region CardinalSpline

        /// <summary>
        /// Using a cardinal spline for the curve or a Bezier curve.
        /// A cardinal spline always passes through all of its control points.
        /// See also <see cref="CurveTension"/>
        /// </summary>
        /// See <see cref="ShapeType"/>
        [LocalizedDescription("Link_CardinalSplineDescription")]
        [DefaultValue(true)]
        [LocalizedCategory("Appearance")]
        [Localizable(true)]
        [StyleProperty(true)]
        public bool CardinalSpline
        {
            // Read from its flag bit. Changing it discards the flattened-curve cache, since the
            // curve shape differs.
            get { return ((_flags & CARDINAL_SPLINE) != 0); }
            set
            {
                bool oldvalue = CardinalSpline;
                if (value != oldvalue)
                {
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "CardinalSpline");
                    OnGraphicChanging(args);
                    SetFlag(CARDINAL_SPLINE, value);
                    // The cached flattening depends on the curve kind, so it is discarded.
                    Properties.Remove(_flattedCurvePoints);
                    Properties.Remove(_originalPoints);
                    InvalidatePathAndCache();
                    OnCardinalSplineChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// A placeholder for code to execute when the cardinal spline property of this link has changed. 
        /// This method is called when <see cref="CardinalSpline"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks>
        protected virtual void OnCardinalSplineChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventCardinalSplineChanged, EventArgs.Empty);
        }

        static readonly object EventCardinalSplineChanged = new object();

        #endregion

        #region CurveTension

        /// <summary>
        /// Adjusting the curving tension of the link.
        /// </summary>
        /// See <see cref="ShapeType"/>
        [LocalizedDescription("Link_CurveTensionDescription")]
        [DefaultValue(_defaultCurveTension)]
        [LocalizedCategory("Appearance")]
        [Localizable(true)]
        [StyleProperty(true)]
        public float CurveTension
        {
            get
            {
                // An unset tension reads as the default 0.5.
                float? ct = Properties[_curveTensionProperty] as float?;
                if (ct == null)
                    return _defaultCurveTension;
                return (float)ct;
            }
            set
            {
                float old = CurveTension;
                if (value != old)
                {
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, ILOG.Diagrammer.GraphicChange.GeometryBounds, "CurveTension");
                    OnGraphicChanging(args);
                    // The default is stored as no entry, which keeps the Properties store empty
                    // for default links.
                    if (value == _defaultCurveTension)
                        Properties.Remove(_curveTensionProperty);
                    else
                        Properties[_curveTensionProperty] = value;
                    // Remove properties : unuseful for computing if not Curved.
                    Properties.Remove(_flattedCurvePoints);
                    // The cached flattening depends on the tension, so both cache entries are
                    // discarded.
                    Properties.Remove(_originalPoints);
                    InvalidatePathAndCache();
                    OnCurveTensionChanged(value, old);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// A placeholder for code to execute when the curve tension of this link has changed. 
        /// This method is called when <see cref="CurveTension"/> is set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="System.EventHandler"/> to add delegates to this method.
        /// </remarks>
        protected virtual void OnCurveTensionChanged(float newvalue, float oldvalue)
        {
            FireEvent(EventCurveTensionChanged, EventArgs.Empty);
        }

        static readonly object EventCurveTensionChanged = new object();

        #endregion

        #region RotatedPositions

        /// <summary>
        /// Directions in clockwise order. Rotate(ref AnchorPosition, int) indexes into this array
        /// with (index + count) modulo 4.
        /// </summary>
        static AnchorPosition[] _rotatePositions =
            new AnchorPosition[] { AnchorPosition.Top, AnchorPosition.Right, AnchorPosition.Bottom, AnchorPosition.Left };

        #endregion

        #region Stroke

        /// <inheritdoc/>
        public override Stroke Stroke
        {
            get { return base.Stroke; }
            set { base.Stroke = value; }
        }

        private bool ShouldSerializeStroke()
        {
            // Serialized when there is no stroke, when the stroke is shared, or when it differs
            // from the default 2-wide black stroke.
            return (Stroke == null || Stroke.IsShared || !_defaultStroke.Equals(Stroke));
        }

        private void ResetStroke()
        {
            // Restores the shared frozen default.
            Stroke = _defaultStroke;
        }

        /// <summary>
        /// Invalidates the path and the border path when the stroke changes.
        /// </summary>
        protected override void OnStrokeChanged(StyleChangeType type)
        {
            // A stroke edit can change widths, caps and dashes, so both the path and the widened
            // border are rebuilt.
            InvalidatePathAndCache();

            InvalidateBorderPath();

            base.OnStrokeChanged(type);
        }

        /// <summary>
        /// Invalidates the path and the border path when the stroke changes.
        /// </summary>
        protected override void OnStrokeChanged(Stroke newvalue, Stroke oldvalue)
        {
            // Replacing the stroke has the same effects as editing it in place.
            InvalidatePathAndCache();

            InvalidateBorderPath();

            base.OnStrokeChanged(newvalue, oldvalue);
        }

        #endregion

        #region Fill

        /// <summary>
        /// Links are not filled.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [StyleProperty(false)]
        public new Fill Fill
        {
            // Hidden from designers and serialization; GetOutlinePath still consults Fill.
            get { return base.Fill; }
            set { base.Fill = value; }
        }

        private void BorderIsChanging(Object sender, StyleChangeEventArgs args)
        {
            // Border edits that change bounds are reported as bounds changes; others only affect
            // appearance.
            if (args.ChangeType == StyleChangeType.Bounds)
            {
                OnGraphicChanging(GraphicChange.Bounds);
            }
            else
            {
                OnGraphicChanging(GraphicChange.AppearanceMask);
            }
        }

        private void BorderHasChanged(object sender, StyleChangeEventArgs args)
        {
            // Notified before the graphic change, so listeners see the link already invalidated.
            OnBorderStrokeChanged (args.ChangeType);
            if (args.ChangeType == StyleChangeType.Bounds)
            {
                OnGraphicChanged(GraphicChange.Bounds);
            }
            else
            {
                OnGraphicChanged(GraphicChange.AppearanceMask);
            }
        }

        private float GetBevelWidth(Transform t)
        {
            // Bevel width under a transform: half the transformed stroke width, never negative.
            // For a stroke 2 wide with the identity transform, this is 1.
            Stroke stroke = Stroke;
            if (stroke == null)
                return 0;
            return Math.Max(0f, stroke.GetWidth(t) / 2);
        }

        private float BevelWidth
        {
            // The untransformed bevel width is half the stroke width but at least 4, so a stroke 2
            // wide gives 4 and a stroke 12 wide gives 6.
            get
            {
                Stroke stroke = Stroke;
                if (stroke == null)
                    return 0;
                return Math.Max(4, (stroke.Width / 2));
            }
        }

        internal float GetBorderWidth(Transform t)
        {
            // The border stroke's width wins; the bevel applies only without one, and a link with
            // neither has width 0.
            if (_borderStroke != null)
                return _borderStroke.GetWidth(t);
            if (GetFlag(BEVEL_BORDER))
                return GetBevelWidth(t);
            return 0;
        }

        internal float BorderWidth
        {
            // Untransformed counterpart of GetBorderWidth, using BevelWidth for the bevel.
            get
            {
                if (_borderStroke != null)
                    return _borderStroke.Width;
                if (GetFlag(BEVEL_BORDER))
                    return BevelWidth;
                return 0;
            }
        }

        #endregion

        #region DrawPipeOrNeon

        /// <summary>
        /// Draws the path several times with decreasing widths, shading each pass, and restores the
        /// pen afterward. It returns false without drawing for a zero-width pen or a brush that is
        /// not solid, and the caller then draws normally.
        /// </summary>
        private bool DrawPipeOrNeon(DrawingContext context, System.Drawing.Pen pen, GraphicsPath path)
        {
            float originalWidth = pen.Width;
            if (originalWidth == 0)
                return false;
            // Each pass is 2 device units thinner than the last, converted into path units with
            // the zoom factor. At zoom 2, the step is 1.
            float minWidth = 2;
            if (!context.Transform.IsIdentity)
            {
                float scale = GeometryUtil.GetZoomFactor(context.Transform);
                minWidth = (float)(minWidth / scale);
            }
            // The pass count is capped at 10 and raised to at least 2 when the step is 1 or more.
            // For example, width 8 gives 4 passes of 8, 6, 4 and 2, and width 1 at identity gives
            // 2 passes of 0.5 width each.
            int i = (int)Math.Ceiling(originalWidth / minWidth);
            if (i > 10)
            {
                i = 10;
                minWidth = originalWidth / 10;
            }
            if (i < 2 && minWidth >= 1)
            {
                i = 2;
                minWidth = originalWidth / 2;
            }
            SolidBrush brush = pen.Brush as SolidBrush;
            if (brush == null)
                return false;
            Color originalColor = brush.Color;
            Color color = Color.Empty;
            // Pipe starts from a colour at 20% of each channel of the original. A red value of 200
            // starts at 40.
            if (_fillEffect == LinkFillEffect.Pipe)
            {
                color = Color.FromArgb(
                    originalColor.A,
                    (int)(originalColor.R * 0.2f),
                    (int)(originalColor.G * 0.2f),
                    (int)(originalColor.B * 0.2f));
            }
            float[] dashPattern;
            // The pattern is made explicit for every dashed style, so it can be rescaled as the
            // width shrinks; a solid pen has none.
            switch (pen.DashStyle)
            {
                case DashStyle.Custom:
                    dashPattern = pen.DashPattern;
                    break;
                case DashStyle.Dash:
                    dashPattern = _dash;
                    break;
                case DashStyle.DashDot:
                    dashPattern = _dash_dot;
                    break;
                case DashStyle.DashDotDot:
                    dashPattern = _dash_dot_dot;
                    break;
                case DashStyle.Dot:
                    dashPattern = _dot;
                    break;
                default:
                    dashPattern = null;
                    break;
            }
            // A copy is scaled, so neither the shared arrays nor the pen's own pattern are
            // changed.
            if (dashPattern != null)
                dashPattern = (float[])dashPattern.Clone();
            float width = originalWidth;
            Brush savedBrush = pen.Brush;
            DashStyle savedDashStyle = DashStyle.Solid;
            float[] savedDashPattern = null;
            if (dashPattern != null)
            {
                savedDashStyle = pen.DashStyle;
                savedDashPattern = pen.DashPattern;
            }
            for (int c = 1; c <= i && width > 0; c++)
            {
                pen.Width = width;
                if (_fillEffect == LinkFillEffect.Pipe)
                {
                    // Pipe moves each channel from the dark colour toward the original as passes
                    // get thinner. With four passes, red 200 goes 80, 120, 160, 200, giving a lit
                    // centre.
                    brush.Color = Color.FromArgb(
                        color.R + (originalColor.R - color.R) * c / i,
                        color.G + (originalColor.G - color.G) * c / i,
                        color.B + (originalColor.B - color.B) * c / i);
                }
                else if (_fillEffect == LinkFillEffect.Neon)
                {
                    // Neon keeps the colour and raises the alpha: 63, 85, 127 and 255 over four
                    // passes, so only the innermost pass is opaque.
                    brush.Color = Color.FromArgb(255 / (i - c + 1), originalColor);
                }
                pen.Brush = brush;
                context.Graphics.DrawPath(pen, path);
                // GDI+ dash lengths scale with pen width, so the pattern is multiplied by old
                // width / new width each pass. Over 8, 6, 4, 2 the factors multiply to 4, keeping
                // the dashes at the same absolute length on every pass.
                if (dashPattern != null && width > minWidth)
                {
                    double modFactor = width / (width - minWidth);
                    for (int pIndex = 0; pIndex < dashPattern.Length; pIndex++)
                    {
                        dashPattern[pIndex] = (float)(dashPattern[pIndex] * modFactor);
                    }
                    pen.DashStyle = DashStyle.Custom;
                    pen.DashPattern = dashPattern;
                }
                width -= minWidth;
            }
            // The pen's width, brush and dash settings are restored, because the caller still uses
            // the pen.
            pen.Width = originalWidth;
            pen.Brush = savedBrush;
            if (dashPattern != null)
            {
                pen.DashStyle = savedDashStyle;
                pen.DashPattern = savedDashPattern;
            }
            return true;
        }

        #endregion

        #region ShortenSegment

        /// <summary>
        /// Moves from p1 toward p2 by e. If e is at least the segment length, the point goes to the
        /// midpoint, e is halved, and the method returns false. For (0,0) to (10,0), e = 4 gives
        /// (4,0), while e = 12 gives (5,0).
        /// </summary>
        private static bool ShortenSegment(Point2D p1, Point2D p2, ref float e, out Point2D result)
        {
            float dx = p2.X - p1.X;
            float dy = p2.Y - p1.Y;
            float L = (float)Math.Sqrt(dx * dx + dy * dy);
            if (L == 0 || e == 0)
            {
                result = p1;
                return true;
            }
            bool shortened;
            if (e >= L)
            {
                shortened = false;
                e = L * 0.5f;
            }
            else
                shortened = true;
            result = new Point2D(p1.X + dx * e / L, p1.Y + dy * e / L);
            return shortened;
        }

        #endregion

        #region DoSegment

        /// <summary>
        /// Draws one segment, inserting crossing decorations for the link's crossing points on that
        /// segment. Crossings close together are grouped into packets drawn as one decoration. The
        /// segment's remaining tail is added last.
        /// </summary>
        private void DoSegment(GraphicsPath path, float crossingSize, int i, ref Point2D segmentStart, ref Point2D segmentEnd, bool vertical)
        {
            Point2D start = segmentStart;
            Point2D end = segmentEnd;

            CrossingPoint[] crossingPoints = CrossingPoints;
            if (crossingPoints != null)
            {
                int index1, index2, step;
                // Crossings are visited in the direction of travel, walking the array backward for
                // segments running toward decreasing coordinates.
                if (GreaterThan(start, end, vertical))
                {
                    index1 = crossingPoints.Length - 1;
                    index2 = -1;
                    step = -1;
                }
                else
                {
                    index1 = 0;
                    index2 = crossingPoints.Length;
                    step = 1;
                }
                // The angle is normalised once and used for every packet on the segment.
                float angle = GeometryUtil.GetAngleFromVector(start, end);
                angle = GeometryUtil.AdjustAngle(angle);
                List<CrossingPoint> packet = new List<CrossingPoint>();
                Point2D packetStart = start;
                Point2D packetEnd = start;
                float localCrossingSize = crossingSize;
                LinkCrossingsStyle style = CrossingStyle;
                float size = CrossingSize;
                for (int j = index1; j != index2; j+=step)
                {
                    CrossingPoint cp = crossingPoints[j];
                    // Only crossings of this segment lying more than 1 unit inside both ends are
                    // handled.
                    if (cp.Segment1.PolylineIndex != i)
                        continue;
                    if (!((step > 0 && GreaterThan(cp.point, segmentStart, vertical) && GreaterThan(segmentEnd, cp.point, vertical))
                        || (step < 0 && GreaterThan(segmentStart, cp.point, vertical) && GreaterThan(cp.point, segmentEnd, vertical))))
                        continue;
                    // For Bridge and Cut, a shallow crossing needs a longer gap: the size is
                    // divided by |sin| of the angle between the two segments. A 30-degree crossing
                    // with size 10 gets a gap of 20.
                    if (style == LinkCrossingsStyle.Bridge || style == LinkCrossingsStyle.Cut)
                    {
                        float a = GeometryUtil.GetAngleBetweenVectors(cp.segment1.left.point, cp.segment1.right.point
                                                                  , cp.segment2.left.point, cp.segment2.right.point);
                        float r = (float)Math.Abs(Math.Sin(a * Math.PI / 180));
                        if (r != 0)
                        {
                            localCrossingSize = Math.Max(localCrossingSize, crossingSize / r);
                        }
                    }
                    PointF l = cp.Point;
                    PointF l1, l2;
                    // l1 and l2 are the points where the gap around this crossing begins and ends,
                    // half the crossing size on either side along the segment.
                    Rotate(angle, l, localCrossingSize / 2, out l1, out l2);
                    // A crossing whose gap starts more than half the crossing size past the
                    // current position ends the previous packet and starts a new one. Otherwise it
                    // joins the current packet. For crossings at x = 30 and x = 36 with size 10,
                    // gaps 25–35 and 31–41 merge into one decoration from 25 to 41.
                    if (!TooClose(start, l1, step, size / 2, vertical))
                    {
                        AddCrossingPacket(path, packet, localCrossingSize, angle, step, ref packetStart, ref start, ref packetEnd,
                            ref segmentStart, ref segmentEnd, vertical);
                        packetStart = l1;
                        packetEnd = start;
                        localCrossingSize = crossingSize;
                    }
                    else if (packet.Count == 0)
                    {
                        packetStart = l1;
                    }
                    packet.Add(cp);
                    start = l2;
                }
                // The last packet is flushed. The tail from the final gap end to the segment end
                // is then added below.
                AddCrossingPacket(path, packet, localCrossingSize, angle, step, ref packetStart, ref start, ref packetEnd,
                    ref segmentStart, ref segmentEnd, vertical);
            }
            if (start != end)
                path.AddLine(start, end);
        }

        /// <summary>
        /// Draws the straight piece leading to a packet and then its decoration. A packet starting
        /// within 1 unit of the segment start, or ending within 1 unit of its end, is clamped to 1
        /// unit from that end and flagged as truncated.
        /// </summary>
        private void AddCrossingPacket(GraphicsPath path, List<CrossingPoint> packet, float crossingSize, float angle, int direction,
            ref Point2D packetStart, ref Point2D packetEnd, ref Point2D previousEnd,
            ref Point2D segmentStart, ref Point2D segmentEnd, bool vertical)
        {
            if (packet.Count > 0)
            {
                float d = 1;
                bool startTruncated = false;
                if (TooClose(segmentStart, packetStart, direction, d, vertical))
                {
                    startTruncated = true;
                    ShortenSegment(segmentStart, segmentEnd, ref d, out packetStart);
                }
                bool endTruncated = false;
                if (TooClose(packetEnd, segmentEnd, direction, d, vertical))
                {
                    endTruncated = true;
                    ShortenSegment(segmentEnd, segmentStart, ref d, out packetEnd);
                }
                // The straight part from the previous position up to the packet comes before the
                // decoration, so the figure stays connected.
                path.AddLine(previousEnd, packetStart);
                AddCrossings(path, packet.ToArray(), crossingSize, angle, packetStart, packetEnd, startTruncated, endTruncated);
                // Emptied so the caller can start a new packet.
                packet.Clear();
            }
        }

        /// <summary>
        /// Returns the points at distance d on either side of p along the direction angle. The
        /// exact multiples of 90 degrees skip the transform and give precise coordinates for
        /// axis-aligned segments.
        /// </summary>
        private static void Rotate(float angle, PointF p, float d, out PointF p1, out PointF p2)
        {
            if (angle == 0f)
            {
                p1 = new PointF(p.X - d, p.Y);
                p2 = new PointF(p.X + d, p.Y);
                return;
            }
            if (angle == 90f)
            {
                p1 = new PointF(p.X, p.Y - d);
                p2 = new PointF(p.X, p.Y + d);
                return;
            }
            if (angle == 180f)
            {
                p1 = new PointF(p.X + d, p.Y);
                p2 = new PointF(p.X - d, p.Y);
                return;
            }
            if (angle == 270f)
            {
                p1 = new PointF(p.X, p.Y + d);
                p2 = new PointF(p.X, p.Y - d);
                return;
            }
            p1 = new PointF(p.X - d, p.Y);
            p2 = new PointF(p.X + d, p.Y);
            Transform t = new Transform(angle, (Point2D)p);
            p1 = t.TransformPoint(p1);
            p2 = t.TransformPoint(p2);
        }

        /// <summary>
        /// True when p2 is not more than 1 unit beyond p1 in the direction of travel, or is within
        /// d of it. For rightward travel, p1 (10,0) and p2 (10.5,0) are too close, while p2 (20,0)
        /// with d = 5 is not.
        /// </summary>
        private static bool TooClose(Point2D p1, Point2D p2, int direction, float d, bool vertical)
        {
            bool greaterThan = GreaterThan(p2, p1, vertical);
            if (direction == 1 && !greaterThan)
                return true;
            if (direction == -1)
                if (greaterThan)
                    return true;
            return ((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y)) < d * d;
        }

        private static bool GreaterThan(Point2D p1, Point2D p2, bool onVerticalSegment)
        {
            // A 1-unit tolerance: on a horizontal segment, x = 10.5 does not count as greater than
            // x = 10.
            return (onVerticalSegment) ? p1.Y > p2.Y + 1 : p1.X > p2.X + 1;
        }

        private static bool GreaterThanExact(Point2D p1, Point2D p2, bool onVerticalSegment)
        {
            // Strict comparison without tolerance, used for text cut classification.
            return (onVerticalSegment) ? p1.Y > p2.Y : p1.X > p2.X;
        }
        #endregion

        #region Text intersections and placement

        /// <summary>
        /// Tests the segment against the four edges of the text's corner quadrilateral, each edge
        /// joining two consecutive corners.
        /// </summary>
        private void Intersect(int itemIndex, Point2D p1, Point2D p2, Point2D[] corners, int index, List<CrossingPoint> l)
        {
            Intersect(itemIndex, p1, p2, corners[0], corners[3], index, l);
            Intersect(itemIndex, p1, p2, corners[0], corners[1], index, l);
            Intersect(itemIndex, p1, p2, corners[1], corners[2], index, l);
            Intersect(itemIndex, p1, p2, corners[2], corners[3], index, l);
        }

        private void Intersect(int itemIndex, Point2D p1, Point2D p2, Point2D p3, Point2D p4, int polylineIndex, List<CrossingPoint> l)
        {
            Point2D inter = IntersectWithEpsilon(p1, p2, p3, p4);
            if (inter != Point2D.Empty)
            {
                // The crossing records the segment index and the text item index, so
                // UpdateGraphicsPath can match it to its segment and pair its entry and exit.
                CrossingPoint cp = new CrossingPoint(0, inter, new CrossingSegment(null, 0, this, polylineIndex));
                cp.index = itemIndex;
                l.Add(cp);

            }
        }

        /// <summary>
        /// Intersects the two infinite lines, then accepts the point only if it lies within both
        /// segments on each axis. Segments aligned with an axis accept it within epsilon of their
        /// coordinate; otherwise the point must be strictly between the ends. Point2D.Empty is
        /// returned when nothing qualifies.
        /// </summary>
        private static Point2D IntersectWithEpsilon(Point2D p1, Point2D p2, Point2D p3, Point2D p4)
        {
            Point2D inter = GeometryUtil.GetLineIntersection(p1, p2, p3, p4);
            if (!inter.IsInvalid)
            {
                if ((p1.X == p2.X && inter.X == p1.X)
                    || (Math.Abs(p1.X - p2.X) <= epsilon && Math.Abs(inter.X - p1.X) <= epsilon)
                    || ((inter.X > p1.X && inter.X < p2.X) || (inter.X > p2.X && inter.X < p1.X)))
                {
                    if ((p1.Y == p2.Y && inter.Y == p1.Y)
                        || (Math.Abs(p1.Y - p2.Y) <= epsilon && Math.Abs(inter.Y - p1.Y) <= epsilon)
                        || ((inter.Y > p1.Y && inter.Y < p2.Y) || (inter.Y > p2.Y && inter.Y < p1.Y)))
                    {
                        if ((p3.X == p4.X && inter.X == p3.X)
                            || (Math.Abs(p3.X - p4.X) <= epsilon && Math.Abs(inter.X - p3.X) <= epsilon)
                            || ((inter.X > p3.X && inter.X < p4.X) || (inter.X > p4.X && inter.X < p3.X)))
                        {
                            if ((p3.Y == p4.Y && inter.Y == p3.Y)
                                || (Math.Abs(p3.Y - p4.Y) <= epsilon && Math.Abs(inter.Y - p3.Y) <= epsilon)
                                || ((inter.Y > p3.Y && inter.Y < p4.Y) || (inter.Y > p4.Y && inter.Y < p3.Y)))
                            {
                                return inter;
                            }
                        }
                    }
                }
            }
            return Point2D.Empty;
        }

        /// <summary>
        /// Positions one text item along the link: it finds the point at the requested distance,
        /// then offsets it for the perpendicular and parallel alignment in the segment's frame.
        /// </summary>
        private void PlaceTextItem(LinkTextItem item)
        {
            item.ComputeBounds();

            ILOG.Diagrammer.Util.Collection<Point2D> path = Points;
            // With no points the text is centred at the empty point; with one point, on that
            // point.
            if (path.Count == 0)
            { 
                item.TextGraphic.Move(Point2D.Empty, ContentAlignment.MiddleCenter);
                item.ComputeBounds();
                return;
            }
            if (path.Count == 1)
            {
                item.TextGraphic.Move(path[0], ContentAlignment.MiddleCenter);
                item.ComputeBounds();
                return; 
            }

            if (IsCurve())
            {
                // Curved links place text along the flattened curve rather than along the control
                // points.
                path = new Point2DCollection(GetFlattenedCurvePoints(path.ToArray()));
            }

            // Segment lengths and the total length are computed once for the position lookup.
            float[] l = new float[path.Count - 1];
            float length = 0f;
            for (int i = 0; i < (path.Count - 1); i++)
            {
                float d = (float)Math.Sqrt((path[i+1].X - path[i].X) * (path[i + 1].X - path[i].X)
                            + (path[i + 1].Y - path[i].Y) * (path[i + 1].Y - path[i].Y));
                l[i] = d;
                length += d;
            }
            float position = item.Position;
            LinkTextPositionType positionType = item.PositionType;
            float distance = 0f;
            // Distance along the link from the start. Relative 0.5 on a 200-long link gives 100,
            // and AbsoluteFromEnd 30 gives 170.
            switch (positionType)
            {
                case LinkTextPositionType.AbsoluteFromStart:
                    distance = position;
                    break;
                case LinkTextPositionType.AbsoluteFromEnd:
                    distance = length - position;
                    break;
                case LinkTextPositionType.AbsoluteFromMiddle:
                    distance = length / 2 + position;
                    break;
                case LinkTextPositionType.Relative:
                    distance = length * position;
                    break;
            }
            length = 0;
            int i1;
            // Finds the first segment whose cumulative end passes the distance. A distance at or
            // past the total falls on the last segment.
            for (i1 = 0; i1 < path.Count - 1; i1++)
            {
                length += l[i1];
                if (distance < length)
                    break;
            }
            if (i1 == path.Count - 1)
                i1--;
            float vx = path[i1 + 1].X - path[i1].X;
            float vy = path[i1 + 1].Y - path[i1].Y;
            float d2 = l[i1];
            Point2D p;
            if (d2 == 0)
            {
                p = path[i1];
            }
            else
            {
                // Interpolates back from the segment end. For segments of 100 and 100 and a
                // distance of 150, it steps back 50 along the second segment, to its midpoint.
                float d = length - distance;
                p = new Point2D(path[i1 + 1].X - vx * d / d2, path[i1 + 1].Y - vy * d / d2);
            }
            Rectangle2D r = item.TextBounds;
            // Horizontal segment without auto-rotation: offsets are plain axis shifts, flipped for
            // leftward travel so Left and Right follow the link's direction. Moving right with
            // Left alignment, Distance 4 and text height 20, the text moves up by 14.
            if (vy == 0 && !item.AutoRotate)
            {
                int i = vx >= 0 ? 1 : -1;
                switch (item.OrthogonalAlignment)
                {
                    case LinkTextOrthogonalAlignment.Left:
                        p.Y -= i*(item.Distance + r.Height/2);
                        break;
                    case LinkTextOrthogonalAlignment.Right:
                        p.Y += i*(item.Distance + r.Height/2);
                        break;
                }
                switch (item.ParallelAlignment)
                {
                    case LinkTextParallelAlignment.Start:
                        p.X += i*(r.Width/2);
                        break;
                    case LinkTextParallelAlignment.End:
                        p.X -= i*(r.Width/2);
                        break;
                }
            }
            else if (vx == 0 && !item.AutoRotate)
            {
                // Vertical segment without auto-rotation: the same rule with the axes swapped,
                // signs following the direction of travel.
                int i = vy >= 0 ? 1 : -1;
                switch (item.OrthogonalAlignment)
                {
                    case LinkTextOrthogonalAlignment.Left:
                        p.X += i*(item.Distance + r.Width/2);
                        break;
                    case LinkTextOrthogonalAlignment.Right:
                        p.X -= i*(item.Distance + r.Width/2);
                        break;
                }
                switch (item.ParallelAlignment)
                {
                    case LinkTextParallelAlignment.Start:
                        p.Y += i*(r.Height/2);
                        break;
                    case LinkTextParallelAlignment.End:
                        p.Y -= i*(r.Height/2);
                        break;
                }
            }
            else
            {
                // Oblique segments: the offsets are applied in a frame rotated to the segment and
                // then mapped back with the inverse transform. Without auto-rotation, the size
                // used is the bounding box of the rotated text rectangle.
                double angle = Math.Atan2(vy, vx);
                angle = angle*180/Math.PI;
                if (item.AutoRotate)
                {
                    angle += item.Rotation;
                }
                Transform t = new Transform((float)-angle, p);
                RectangleF r1;
                if (item.AutoRotate)
                {
                    r1 = new RectangleF(r.X, r.Y, r.Width, r.Height);
                }
                else
                {
                    GraphicsPath apath = new GraphicsPath();
                    apath.AddRectangle(r);
                    t.TransformGraphicsPath(apath);
                    r1 = apath.GetBounds();
                }
                switch (item.OrthogonalAlignment)
                {
                    case LinkTextOrthogonalAlignment.Left:
                        p.Y -= (item.Distance + r1.Height/2);
                        break;
                    case LinkTextOrthogonalAlignment.Right:
                        p.Y += (item.Distance + r1.Height/2);
                        break;
                }
                switch (item.ParallelAlignment)
                {
                    case LinkTextParallelAlignment.Start:
                        p.X += r1.Width/2;
                        break;
                    case LinkTextParallelAlignment.End:
                        p.X -= r1.Width/2;
                        break;
                }
                t = t.Inverse();
                p = t.TransformPoint(p);
                // Auto-rotated text beyond ±90 degrees is turned by 180 degrees so it does not
                // read upside down, and its graphic takes that rotation.
                if (item.AutoRotate)
                {
                    if (angle > 90 || angle < -90)
                    {
                        if (angle < 0)
                        {
                            angle += 180;
                        }
                        else
                        {
                            angle -= 180;
                        }
                        t = new Transform((float)angle, new Point2D(t.DX, t.DY));
                    }
                    item.TextGraphic.Transform = t;
                }
            }
            item.TextGraphic.Move(p, ContentAlignment.MiddleCenter);
            item.ComputeBounds();
        }

        private void ComputeText()
        {
            // Places every text item and, when CutAtText is set, records where the link's segments
            // cross each item's box. The sorted crossings feed the cuts in UpdateGraphicsPath.
            if (!HasTextItems)
                return;
            List<CrossingPoint> l = new List<CrossingPoint>();
            IList<Point2D> pts = null;
            for (int i = 0; i < _textItems.Count; i++)
            {
                LinkTextItem textItem = _textItems[i];
                // Items without text are cleared and contribute no crossings.
                if (textItem.Text == null || textItem.Text.Length == 0)
                {
                    textItem.Clear();
                    continue;
                }
                GraphicObject o = textItem.TextGraphic;
                if (o == null)
                {
                    // Each item is shown by an autosized Rect with no fill or stroke, created once
                    // and reused.
                    o = new Rect { Fill = null, Stroke = null, AutoSize = true };
                    textItem.TextGraphic = o;
                }
                o.Text = textItem.Text;
                o.TextAppearance = textItem.TextAppearance;
                // A fixed rotation applies only without auto-rotation; PlaceTextItem sets the
                // transform of auto-rotated text.
                if (textItem.Rotation != 0.0f && !textItem.AutoRotate)
                    o.Transform = new Transform(textItem.Rotation, Point2D.Empty);
                else
                    o.Transform = ILOG.Diagrammer.Transform.Identity;
                PlaceTextItem(textItem);
                if (GetFlag(CUT_AT_TEXT))
                {
                    ILOG.Diagrammer.Util.Collection<Point2D> path = Points;
                    if (IsCurve())
                    {
                        // A curved link flattens its points once and reuses the result for every
                        // item.
                        if (pts == null)
                            pts = GetFlattenedCurvePoints(path);
                        for (int j = 0; j < (pts.Count - 1); j++)
                        {
                            Intersect(i, pts[j], pts[j + 1], textItem.TextCorners, j, l);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < (path.Count - 1); j++)
                        {
                            Intersect(i, path[j], path[j + 1], textItem.TextCorners, j, l);
                        }
                    }
                }
            }
            // Crossings are sorted once; an empty result clears the property so the path is not
            // cut.
            if (l.Count > 0)
            {
                CrossingPoint[] a = l.ToArray();
                Array.Sort(a, new PointsComparer());
                TextCrossings = a;
            }
            else
            {
                TextCrossings = null;
            }
        }

        /// <summary>
        /// Paints the text items of this link.
        /// </summary>
        protected override void PaintText(DrawingContext context)
        {
            // Only items whose text graphic exists are painted; ComputeText creates them.
            if (_textItems != null)
            {
                foreach (LinkTextItem item in _textItems)
                {
                    GraphicObject g = item.TextGraphic;
                    if (g != null)
                    {
                        g.Paint(context);
                    }
                }
            }
        }
        
        private CrossingPoint[] TextCrossings
        {
            // Stored in Properties only while there are text cuts, so links without text keep the
            // store empty.
            get { return (CrossingPoint[]) Properties[_textCrossingsProperty];}
            set
            {
                if (value != null)
                {
                    Properties[_textCrossingsProperty] = value;
                }
                else
                {
                    Properties.Remove(_textCrossingsProperty);
                }
            }
        }

        private static readonly object _textCrossingsProperty = new object();

		/// <summary>
		/// Overrides to return true if and only if this link has text.
		/// </summary>
		/// <returns>true if and only if this link has text.</returns>
        public override bool IsDrawingText {
            get { return HasTextItems; }
        }

        /// <summary>
        /// True only when the collection exists and holds at least one item.
        /// </summary>
        private bool HasTextItems
        {
            get
            {
                return (_textItems != null && _textItems.Count > 0);
            }
        }
        #endregion

        #region FlattenCurves
        /// <summary>
        /// Flattens the curve through the given points and caches the result together with a copy
        /// of its input. An identical input with the same count and the same points returns the
        /// cached list; any difference reflattens.
        /// </summary>
        private IList<Point2D> GetFlattenedCurvePoints(IList<Point2D> points)
        {
            Point2D[] prev = (Point2D[])Properties[_originalPoints];
            if (prev != null && prev.Length == points.Count)
            {
                bool ok = true;
                for (int i = 0; i < points.Count; i++)
                {
                    if (prev[i] != points[i])
                    {
                        ok = false;
                        break;
                    }
                }
                if (ok)
                    return (IList<Point2D>) Properties[_flattedCurvePoints];
            }
            prev = new Point2D[points.Count];
            points.CopyTo(prev,0);

            Properties[_originalPoints] = prev;

            // The curve is drawn into a temporary path, and GraphicsPath.Flatten turns it into
            // line segments.
            using (GraphicsPath path = new GraphicsPath())
            {
                AddCurve(path, points);
                path.Flatten();
                points = GeometryUtil.ConvertToPoint2D(path.PathPoints, null);
            }

            Properties[_flattedCurvePoints] = points;

            return points;
        }

        private static readonly object _flattedCurvePoints = new object();
        private static readonly object _originalPoints = new object();

        #endregion

        #region ComputeBorder

        /// <summary>
        /// Builds the widened outline of the stroke, reusing the cached one while the transform is
        /// equal to the one it was built for. Without a stroke there is no border.
        /// </summary>
        private void ComputeBorder(Transform t)
        {
            if (_borderPath != null && t == _borderPathTransform)
                return;

            _borderPathTransform = t;

            if (_borderPath != null)
                _borderPath.Dispose();
            Stroke stroke = Stroke;
            if (stroke == null)
            {
                _borderPath = null;
                return;
            }
            GraphicsPath path = Path;
            using (Pen pen = stroke.GetPenForBounds(t))
            {
                SetCapArrows(pen);

                DrawingContext.FixArrowCapsSize(pen, t);
                // The border follows a continuous outline even when the stroke is dashed.
                pen.DashStyle = DashStyle.Solid;
                // With gaps and custom caps, each sub-path is widened separately and the end cap
                // kept only for the last one, matching how RenderStroke draws the caps.
                if (GetFlag(HAS_SUB_FIGURES) && (pen.StartCap == LineCap.Custom || pen.EndCap == LineCap.Custom))
                {
                    _borderPath = new GraphicsPath();
                    using (GraphicsPathIterator iter = new GraphicsPathIterator(path))
                    {
                        int count = iter.SubpathCount;
                        bool closed;
                        using (GraphicsPath subPath = new GraphicsPath())
                        {
                            LineCap endCap = LineCap.Flat;
                            CustomLineCap customEndCap = null;
                            if (pen.EndCap == LineCap.Custom)
                            {
                                endCap = pen.EndCap;
                                customEndCap = pen.CustomEndCap;
                                pen.EndCap = LineCap.Flat;
                            }
                            for (int i = 0; i < count; i++)
                            {
                                subPath.Reset();
                                iter.NextSubpath(subPath, out closed);
                                if (i == count - 1)
                                {
                                    pen.EndCap = endCap;
                                    if (customEndCap != null)
                                        pen.CustomEndCap = customEndCap;
                                }
                                subPath.Widen(pen);
                                _borderPath.AddPath(subPath, false);

                                if (pen.StartCap == LineCap.Custom)
                                    pen.StartCap = LineCap.Flat;
                            }
                        }
                    }
                }
                else
                {
                    // Without gaps, one widened copy of the whole path is used.
                    _borderPath = (GraphicsPath)path.Clone();
                    _borderPath.Widen(pen);
                }
            }
            // Merge consecutive line points at their intersection.
            if (_borderPath.PointCount > 0)
            {
                // The widened outline is copied point by point. When a later edge meets the
                // current one, the two points between are replaced by the intersection, removing
                // the small loop the widening leaves at a join. Only runs of non-start points are
                // considered.
                PointF[] pointsOriginal = _borderPath.PathPoints;
                byte[] typesOriginal = _borderPath.PathTypes;
                int count = _borderPath.PointCount;
                PointF[] points = new PointF[2 * count];
                byte[] types = new byte[2 * count];
                int c = 0;
                for (int i = 0; i < count; i++)
                {
                    if (i > 0
                        && (i < count - 2)
                        && ((typesOriginal[i] & 1) != 0)
                        && ((typesOriginal[i + 1] & 1) != 0)
                        && ((typesOriginal[i + 2] & 1) != 0))
                    {
                        Point2D p = IntersectWithEpsilon(points[c - 1], pointsOriginal[i], pointsOriginal[i + 1], pointsOriginal[i + 2]);
                        if (p != Point2D.Empty)
                        {
                            points[c] = p;
                            types[c++] = typesOriginal[i];
                            i++;
                            continue;
                        }
                    }
                    points[c] = pointsOriginal[i];
                    types[c++] = typesOriginal[i];
                }
                PointF[] newPoints = new PointF[c];
                System.Array.Copy(points, newPoints, c);
                byte[] newTypes = new byte[c];
                System.Array.Copy(types, newTypes, c);
                _borderPath.Dispose();
                _borderPath = new GraphicsPath(newPoints, newTypes);
            }
            // A border stroke measures the outline with its own pen. A bevel uses a pen of the
            // bevel width on the flattened outline, which is also what DrawBorder walks.
            if (_borderStroke != null)
            {
                using (Pen pen = _borderStroke.GetPenForBounds(t))
                {
                    using (Matrix m = t.ToMatrix())
                    {
                        _borderBounds = GeometryUtil.GetBounds(_borderPath, pen, m);
                    }
                }
            }
            else if (GetFlag(BEVEL_BORDER))
            {
                _borderPath.Flatten();
                using (Matrix m = t.ToMatrix())
                {
                    using (Pen pen = new Pen(Color.Black, GetBevelWidth(t)))
                    {
                        _borderBounds = GeometryUtil.GetBounds(_borderPath, pen, m);
                    }
                }
            }
        }

        #endregion

        #region Border

        /// <summary>
        /// Draws the border: with a border stroke it simply strokes the outline. A bevel shades one
        /// quadrilateral per outline edge, lighter or darker by the edge's direction, to give a
        /// raised look.
        /// </summary>
        private void DrawBorder(DrawingContext context)
        {
            ComputeBorder(context.Transform);
            if (_borderStroke != null)
            {
                Rectangle2D bounds = GetBoundsForStroke(_borderStroke, context.Transform);
                using (Pen pen = context.GetPen(_borderStroke, bounds, _borderPath))
                {
                    context.Graphics.DrawPath(pen, _borderPath);
                }
            }
            else if (GetFlag(BEVEL_BORDER))
            {
                // The bevel colour comes from a solid stroke fill, and gray for any other fill.
                Color color = (Stroke.Fill is SolidFill)
                    ? ((SolidFill)Stroke.Fill).Color
                    : Color.Gray;
                using (SolidBrush brush = new SolidBrush(Color.Black))
                {
                    int count = _borderPath.PointCount;
                    PointF[] p = _borderPath.PathPoints;
                    byte[] t = _borderPath.PathTypes;
                    PointF[] points = new PointF[4];
                    PointF[] v = new PointF[4];
                    // Each edge is drawn as a band half the bevel width wide, centred on the edge.
                    float valf = GetBevelWidth(context.Transform) / 2;

                    // For each outline point o, p1 is the previous point and p2, p3 the next two
                    // in the same figure, wrapping around the figure's ends.
                    for (int index = 0; index < count; index++)
                    {
                        int i = GetPreviousPointOfFigure(index, t);
                        PointF p1 = p[i];
                        PointF o = p[index];
                        i = GetNextPointOfFigure(index, t);
                        PointF p2 = p[i];
                        i = GetNextPointOfFigure(i, t);
                        PointF p3 = p[i];
                        float alpha2 = GeometryUtil.AdjustAngle(GeometryUtil.GetAngleFromVector(o, p2));
                        Color color2;
                        // Edges facing angles up to 45 degrees or above 225 degrees are brightened
                        // by dividing by a factor from 0.5 to 0.7; the others are darkened by the
                        // same range. At 315 degrees the colour doubles, capped at 255; at 135
                        // degrees it halves.
                        if (alpha2 <= 45 || alpha2 > 225)
                        {
                            float df = 0.5f + Math.Abs((alpha2 > 225 ? 315 : -45) - alpha2)
                                              / 90 * 0.2f;
                            color2 = Color.FromArgb(
                                Math.Min((int)(color.R / df), 255),
                                Math.Min((int)(color.G / df), 255),
                                Math.Min((int)(color.B / df), 255));
                        }
                        else
                        {
                            float df = 0.5f + Math.Abs(135 - alpha2) / 90 * 0.2f;
                            color2 = Color.FromArgb(
                                Math.Max((int)(color.R * df), 0),
                                Math.Max((int)(color.G * df), 0),
                                Math.Max((int)(color.B * df), 0));
                        }
                        float alpha = GeometryUtil.GetAngleFromVector(p1, o);
                        float alpha_ = GeometryUtil.GetAngleFromVector(p2, p3);
                        alpha2 = GeometryUtil.AdjustAngle(alpha2 - 90);
                        alpha = GeometryUtil.AdjustAngle(alpha - 90);
                        alpha_ = GeometryUtil.AdjustAngle(alpha_ - 90);
                        // The band runs across the edge from o to p2. Its corners are then moved
                        // to where it meets the neighbouring bands, which mitres the joins.
                        Rotate(alpha2, o, valf, out points[0], out points[1]);
                        Rotate(alpha2, p2, valf, out points[3], out points[2]);
                        Rotate(alpha, p1, valf, out v[0], out v[1]);
                        Rotate(alpha, o, valf, out v[3], out v[2]);
                        // A corner moves only when the intersection lies within 5 half-widths, so
                        // nearly parallel neighbours cannot throw it far away.
                        float v2 = 5 * valf;
                        Point2D inter = GeometryUtil.GetLineIntersection(v[0], v[3], points[0], points[3]);
                        if (!inter.IsInvalid
                            && Math.Abs(points[0].X - inter.X) < v2
                            && Math.Abs(points[0].Y - inter.Y) < v2)
                        {
                            points[0] = inter;
                        }
                        inter = GeometryUtil.GetLineIntersection(v[1], v[2], points[1], points[2]);
                        if (!inter.IsInvalid
                            && Math.Abs(points[1].X - inter.X) < v2
                            && Math.Abs(points[1].Y - inter.Y) < v2)
                        {
                            points[1] = inter;
                        }
                        Rotate(alpha_, p2, valf, out v[0], out v[1]);
                        Rotate(alpha_, p3, valf, out v[3], out v[2]);
                        inter = GeometryUtil.GetLineIntersection(v[0], v[3], points[0], points[3]);
                        if (!inter.IsInvalid
                            && Math.Abs(points[3].X - inter.X) < v2
                            && Math.Abs(points[3].Y - inter.Y) < v2)
                        {
                            points[3] = inter;
                        }
                        inter = GeometryUtil.GetLineIntersection(v[1], v[2], points[1], points[2]);
                        if (!inter.IsInvalid
                            && Math.Abs(points[2].X - inter.X) < v2
                            && Math.Abs(points[2].Y - inter.Y) < v2)
                        {
                            points[2] = inter;
                        }
                        brush.Color = color2;
                        context.Graphics.FillPolygon(brush, points);
                    }
                }
            }
        }

        /// <summary>
        /// Index of the next point in the same figure. From a point flagged as closing the figure,
        /// or from the last point, it walks back to the figure's start (type 0). For types [0, 1,
        /// 1, 129], the next point after 3 is 0.
        /// </summary>
        private static int GetNextPointOfFigure(int i, byte[] types)
        {
            if ((types[i] & 128) != 0 || i == (types.Length - 1))
            {
                while (types[i] != 0 && i > 0)
                {
                    i--;
                }
            }
            else
            {
                i++;
            }
            return i;
        }

        /// <summary>
        /// Index of the previous point in the same figure. From a figure start it walks forward to
        /// the point flagged as closing the figure, so for types [0, 1, 1, 129] the previous point
        /// of 0 is 3.
        /// </summary>
        private static int GetPreviousPointOfFigure(int i, byte[] types) {
            if (types[i] == 0 || i == 0) {
                while ((types[i] & 128) == 0 && i < (types.Length - 1)) {
                    i++;
                }
            } else {
                i--;
            }
            return i;
        }

        #endregion

        #region IQueryOutlinePath

        GraphicsPath IQueryOutlinePath.GetOutlinePath(Transform t)
        {
            // The outline covers the stroked path and adds the border only when a border path has
            // already been built; it is not computed here.
            GraphicsPath outline = GeometryUtil.GetOutlinePath(Path, Stroke, Fill != null, t);
            if (BorderPainted && _borderPath != null && _borderPath.PointCount != 0)
            {
                if (_borderStroke != null)
                {
                    using (GraphicsPath borderOutline = GeometryUtil.GetOutlinePath(_borderPath, _borderStroke, true, t))
                    {
                        if (borderOutline.PointCount != 0)
                        {
                            outline.AddPath(borderOutline, false);
                        }
                    }
                }
                else
                {
                    // A bevel border has no stroke, so a pen of the bevel width strokes a copy of
                    // the border path into the outline.
                    using (Pen pen = new Pen(Color.Black))
                    {
                        pen.Width = GetBevelWidth(t);
                        using (Matrix matrix = t.ToMatrix())
                        {
                            using (GraphicsPath borderPath = (GraphicsPath)_borderPath.Clone())
                            {
                                GeometryUtil.AddStrokedPathToPath(outline, borderPath, pen, true, true, matrix);
                            }
                        }
                    }
                }
            }
            return outline;
        }

        #endregion

        #region ISupportInitialize

        private bool IsInitializing
        {
            // While initializing, points are not computed and recorded bends are not written back,
            // because properties may still be arriving in any order.
            get { return GetFlag(INITIALIZING); }
        }

        void ISupportInitialize.BeginInit()
        {
            // Begins initialization; lazy point computation is suspended until EndInit.
            SetFlag(INITIALIZING, true);
        }

        void ISupportInitialize.EndInit()
        {
            // Clears the flag and invalidates, so the first query after loading computes points
            // with every property in place.
            SetFlag(INITIALIZING, false);
            InvalidateLinkPoints();
        }

        #endregion

    }
}
