/*
 * Draws a ruler beside a DiagramView and tracks that view's zoom, scroll and pointer. An inner
 * DiagramView (_rulerView) shows a Canvas holding a selection rectangle, a LinearScale of ticks
 * and labels, and a triangular marker. Assigning DiagramView hooks the target's transform and
 * mouse events. Transform changes, resizes, layout and property setters all lead to UpdateRuler,
 * which places the selection and marker and then rebuilds the scale in OnUpdateScale. Distances
 * move between pixels and Unit through ConvertToPixels and ConvertFromPixels, which fall back to
 * the ConvertRulerUnit event. The abstract Orientation picks X or Y everywhere and decides which
 * side of the control has a fixed thickness.
 */
namespace ILOG.Diagrammer.Windows.Forms
{
    using System.Windows.Forms;
    using System.Drawing;
    using ILOG.Diagrammer;
    using ILOG.Diagrammer.Graphic;
    using ILOG.Diagrammer.Windows.Forms;
    using ILOG.Diagrammer.Design;
    using System.ComponentModel;
    using System;
    using Orientation = ILOG.Diagrammer.Orientation;

    /// <summary>
    /// Designers open DiagramView as the default property and RulerChanged as the default event.
    /// </summary>
    [DefaultProperty("DiagramView")]
    [DefaultEvent("RulerChanged")]
    public abstract class DiagramRuler : Control
    {
        /// <summary>
        /// These objects are keys into the Control's Events list, one per property-changed event,
        /// so a handler list exists only once a handler is attached.
        /// </summary>
        static readonly Object EventShowMarkerChanged = new Object();
        static readonly Object EventShowSelectionChanged = new Object();
        static readonly Object EventSelectionChanged = new Object();
        static readonly Object EventDiagramViewChanged = new Object();
        static readonly Object EventTicksAtRightOrBottomChanged = new Object();
        static readonly Object EventUnitChanged = new Object();
        static readonly Object EventTickColorChanged = new Object();
        static readonly Object EventMarkerColorChanged = new Object();
        static readonly Object EventSelectionColorChanged = new Object();

        /// <summary>
        /// The constructor reads this through the Marker and LinearScale getters. A base
        /// constructor runs before the derived constructor body, so an override must not depend on
        /// fields that the derived constructor sets.
        /// </summary>
        protected abstract Orientation Orientation { get; }

        /// <summary>
        /// Sets the decimal places for fractional labels and for rounding the scale's Minimum.
        /// GetMultiple also uses it as its starting step: 10^-2 / 2 = 0.005.
        /// </summary>
        private const int RulerPrecision = 2;
        /// <summary>
        /// Used only as a sample label value. Its formatted width, "-100000" at zero decimals, is
        /// measured so that ticks sit far enough apart for the widest label.
        /// </summary>
        private const int RulerMaxValue = 100000;
        /// <summary>
        /// The diagram view being measured. While it is null, UpdateRuler, UpdateSelection and the
        /// mouse-move handler return at once.
        /// </summary>
        private DiagramView _view;

        private bool _ticksRightOrBottom = true;
        private bool _showMarker = true;
        private bool _showSelection = true;

        protected DiagramRuler()
        {
            // Creates _rulerView, which the lines below use, so it must come first.
            InitializeComponent();
            _panel = new Canvas();
            _panel.Layout += new EventHandler(_panel_Layout);
            // Each getter builds its object lazily, so this is where the three graphic objects are
            // first created, shaped by Orientation.
            _panel.Objects.Add(Selection);
            _panel.Objects.Add(LinearScale);
            _panel.Objects.Add(Marker);

            // The background is copied once here. Later changes reach the inner view through
            // CheckBackground.
            _rulerView.Content = _panel;
            _rulerView.BackColor = BackColor;
            // Pointer entry and exit on the ruler itself show and hide the marker, just as they do
            // for the target view.
            _rulerView.MouseEnter += new EventHandler(_view_MouseEnter);
            _rulerView.MouseLeave += new EventHandler(_view_MouseLeave);
        }

        [DefaultValue(true), ILOG.Diagrammer.Design.LocalizedCategory("Appearance"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_ShowMarkerDescription")]
        public bool ShowMarker
        {
            get { return _showMarker; }
            set
            {
                // Every setter below follows the same order: act only on a real change, refresh
                // the visuals through UpdateRuler, then raise the event, so listeners see the
                // updated ruler.
                if (_showMarker != value)
                {
                    _showMarker = value;
                    UpdateRuler();
                    OnShowMarkerChanged(EventArgs.Empty);
                }
            }
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("PropertyChanged"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_ShowMarkerChangedDescription")]
        public event EventHandler ShowMarkerChanged
        {
            add { Events.AddHandler(EventShowMarkerChanged, value); }
            remove { Events.RemoveHandler(EventShowMarkerChanged, value); }
        }

        /// <summary>
        /// <p>Raises the <see cref="ShowMarkerChanged"/> event.</p>
        ///
        /// <p>This method is called every time the value of <see
        /// cref="ShowMarker"/> changes.  It is intended to be overridden in
        /// derived classes; the overriding implementation should call the
        /// inherited method, so that event delegates are invoked.</p>
        /// 
        /// </summary>
        /// <param name="args">the event's arguments</param>
        protected virtual void OnShowMarkerChanged(EventArgs args)
        {
            FireEvent(EventShowMarkerChanged, args);
        }

        [DefaultValue(true), ILOG.Diagrammer.Design.LocalizedCategory("Appearance"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_ShowSelectionDescription")]
        public bool ShowSelection
        {
            get { return _showSelection; }
            set
            {
                if (_showSelection != value)
                {
                    _showSelection = value;
                    UpdateRuler();
                    OnShowSelectionChanged(EventArgs.Empty);
                }
            }
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("PropertyChanged"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_ShowSelectionChangedDescription")]
        public event EventHandler ShowSelectionChanged
        {
            add { Events.AddHandler(EventShowSelectionChanged, value); }
            remove { Events.RemoveHandler(EventShowSelectionChanged, value); }
        }


        /// <summary>
        /// <p>Raises the <see cref="ShowSelectionChanged"/> event.</p>
        ///
        /// <p>This method is called every time the value of <see
        /// cref="ShowSelection"/> changes.  It is intended to be overridden in
        /// derived classes; the overriding implementation should call the
        /// inherited method, so that event delegates are invoked.</p>
        /// 
        /// </summary>
        /// <param name="args">the event's arguments</param>
        protected virtual void OnShowSelectionChanged(EventArgs args)
        {
            FireEvent(EventShowSelectionChanged, args);
        }
        /// <summary>
        /// Start and end are world coordinates along the ruler's axis and may come in either order,
        /// because UpdateSelection sorts them. Equal values hide the band. Only the selection is
        /// redrawn, not the whole ruler.
        /// </summary>
        public void SetSelection(float start, float end)
        {
            if (_selectionStart != start || _selectionEnd != end)
            {
                _selectionStart = start;
                _selectionEnd = end;
                UpdateSelection();
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("PropertyChanged"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_SelectionChangedDescription")]
        public event EventHandler SelectionChanged
        {
            add { Events.AddHandler(EventSelectionChanged, value); }
            remove { Events.RemoveHandler(EventSelectionChanged, value); }
        }

        /// <summary>
        /// <p>Raises the <see cref="SelectionChanged"/> event.</p>
        ///
        /// <p>This method is called every time the value of <see
        /// cref="Selection"/> changes.  It is intended to be overridden in
        /// derived classes; the overriding implementation should call the
        /// inherited method, so that event delegates are invoked.</p>
        /// 
        /// </summary>
        /// <param name="args">the event's arguments</param>
        protected virtual void OnSelectionChanged(EventArgs args)
        {
            FireEvent(EventSelectionChanged, args);
        }

        [DefaultValue(0.0f), ILOG.Diagrammer.Design.LocalizedCategory("Appearance"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_SelectionStartDescription")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float SelectionStart
        {
            get { return _selectionStart; }
            // Routed through SetSelection so a change raises SelectionChanged exactly once and
            // unchanged values raise nothing.
            set { SetSelection(value, SelectionEnd); }
        }

        [DefaultValue(0.0f), ILOG.Diagrammer.Design.LocalizedCategory("Appearance"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_SelectionEndDescription")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float SelectionEnd
        {
            get { return _selectionEnd; }
            set { SetSelection(SelectionStart, value); }
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("Data"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_DiagramViewDescription")]
        [DefaultValue((string)null), RefreshProperties(RefreshProperties.All)]
        public DiagramView DiagramView
        {
            get { return _view; }
            set
            {
                // Old subscriptions are dropped before the field is replaced. Removing with a new
                // delegate works because delegates compare equal by target and method.
                if (_view != value)
                {
                    if (_view != null)
                    {
                        _view.TransformChanged -= new TransformChangeEventHandler(_view_TransformChanged);
                        _view.MouseMove -= new MouseEventHandler(diagramView1_MouseMove);
                        _view.MouseEnter -= new EventHandler(_view_MouseEnter);
                        _view.MouseLeave -= new EventHandler(_view_MouseLeave);
                    }
                    _view = value;
                    if (_view != null)
                    {
                        _view.TransformChanged += new TransformChangeEventHandler(_view_TransformChanged);
                        _view.MouseMove += new MouseEventHandler(diagramView1_MouseMove);
                        _view.MouseEnter += new EventHandler(_view_MouseEnter);
                        _view.MouseLeave += new EventHandler(_view_MouseLeave);
                    }
                    // When the new value is null, UpdateRuler returns at once, so the shapes keep
                    // their last geometry.
                    UpdateRuler();
                    OnDiagramViewChanged(EventArgs.Empty);
                }
            }
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("PropertyChanged"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_DiagramViewChangedDescription")]
        public event EventHandler DiagramViewChanged
        {
            add { Events.AddHandler(EventDiagramViewChanged, value); }
            remove { Events.RemoveHandler(EventDiagramViewChanged, value); }
        }

        /// <summary>
        /// <p>Raises the <see cref="DiagramViewChanged"/> event.</p>
        ///
        /// <p>This method is called every time the value of <see
        /// cref="DiagramView"/> changes.  It is intended to be overridden in
        /// derived classes; the overriding implementation should call the
        /// inherited method, so that event delegates are invoked.</p>
        /// 
        /// </summary>
        /// <param name="args">the event's arguments</param>
        protected virtual void OnDiagramViewChanged(EventArgs args)
        {
            FireEvent(EventDiagramViewChanged, args);
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("Appearance"), Browsable(true), Localizable(true), DefaultValue(true), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_TicksAtRightOrBottomDescription")]
        public bool TicksAtRightOrBottom
        {
            get { return _ticksRightOrBottom; }
            set
            {
                if (_ticksRightOrBottom != value)
                {
                    _ticksRightOrBottom = value;
                    UpdateRuler();
                    OnTicksAtRightOrBottomChanged(EventArgs.Empty);
                }
            }
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("PropertyChanged"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_TicksAtRightOrBottomChangedDescription")]
        public event EventHandler TicksAtRightOrBottomChanged
        {
            add { Events.AddHandler(EventTicksAtRightOrBottomChanged, value); }
            remove { Events.RemoveHandler(EventTicksAtRightOrBottomChanged, value); }
        }

        /// <summary>
        /// <p>Raises the <see cref="TicksAtRightOrBottomChanged"/> event.</p>
        ///
        /// <p>This method is called every time the value of <see
        /// cref="TicksAtRightOrBottom"/> changes.  It is intended to be
        /// overridden in derived classes; the overriding implementation should
        /// call the inherited method, so that event delegates are invoked.</p>
        /// 
        /// </summary>
        /// <param name="args">the event's arguments</param>
        protected virtual void OnTicksAtRightOrBottomChanged(EventArgs args)
        {
            FireEvent(EventTicksAtRightOrBottomChanged, args);
        }

        private RulerUnit _unit = RulerUnit.Pixels;

        [ILOG.Diagrammer.Design.LocalizedCategory("Rulers"), Browsable(true), Localizable(true), DefaultValue(RulerUnit.Pixels), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_UnitDescription")]
        public RulerUnit Unit
        {
            get { return _unit; }
            set
            {
                if (_unit != value)
                {
                    _unit = value;
                    UpdateRuler();
                    OnUnitChanged(EventArgs.Empty);
                }
            }
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("PropertyChanged"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_UnitChangedDescription")]
        public event EventHandler UnitChanged
        {
            add { Events.AddHandler(EventUnitChanged, value); }
            remove { Events.RemoveHandler(EventUnitChanged, value); }
        }

        protected virtual void OnUnitChanged(EventArgs args)
        {
            FireEvent(EventUnitChanged, args);
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("Appearance"), DefaultValue(typeof(Color), "WindowText"), Browsable(true), Localizable(true), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_TickColorDescription")]
        public Color TickColor
        {
            // The getter casts the scale's stroke fill to SolidFill, so a stroke with another kind
            // of fill, assigned through LinearScale, makes the cast throw.
            get { return ((SolidFill)LinearScale.Stroke.Fill).Color; }
            set
            {
                if (TickColor != value)
                {
                    // The stroke is replaced, not changed in place, with the new fill and a width
                    // of 1.0. No UpdateRuler is needed because only the colour changes.
                    LinearScale.Stroke = new Stroke(LinearScale.Stroke, new SolidFill(value), 1.0f);
                    OnTickColorChanged(EventArgs.Empty);
                }
            }
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("PropertyChanged"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_TickColorChangedDescription")]
        public event EventHandler TickColorChanged
        {
            add { Events.AddHandler(EventTickColorChanged, value); }
            remove { Events.RemoveHandler(EventTickColorChanged, value); }
        }

        /// <summary>
        /// <p>Raises the <see cref="TickColorChanged"/> event.</p>
        ///
        /// <p>This method is called every time the value of <see
        /// cref="TickColor"/> changes.  It is intended to be overridden in
        /// derived classes; the overriding implementation should call the
        /// inherited method, so that event delegates are invoked.</p>
        /// 
        /// </summary>
        /// <param name="args">the event's arguments</param>
        protected virtual void OnTickColorChanged(EventArgs args)
        {
            FireEvent(EventTickColorChanged, args);
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("Appearance"), DefaultValue(typeof(Color), "Red"), Browsable(true), Localizable(true), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_MarkerColorDescription")]
        public Color MarkerColor
        {
            get { return ((SolidFill)Marker.Fill).Color; }
            set
            {
                if (MarkerColor != value)
                {
                    // Only the fill is swapped, and the marker keeps its position and visibility.
                    Marker.Fill = new SolidFill(value);
                    OnMarkerColorChanged(EventArgs.Empty);
                }
            }
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("PropertyChanged"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_MarkerColorChangedDescription")]
        public event EventHandler MarkerColorChanged
        {
            add { Events.AddHandler(EventMarkerColorChanged, value); }
            remove { Events.RemoveHandler(EventMarkerColorChanged, value); }
        }

        /// <summary>
        /// <p>Raises the <see cref="MarkerColorChanged"/> event.</p>
        ///
        /// <p>This method is called every time the value of <see
        /// cref="MarkerColor"/> changes.  It is intended to be overridden in
        /// derived classes; the overriding implementation should call the
        /// inherited method, so that event delegates are invoked.</p>
        /// 
        /// </summary>
        /// <param name="args">the event's arguments</param>
        protected virtual void OnMarkerColorChanged(EventArgs args)
        {
            FireEvent(EventMarkerColorChanged, args);
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("Appearance"), DefaultValue(typeof(Color), "ControlDark"), Browsable(true), Localizable(true), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_SelectionColorDescription")]
        public Color SelectionColor
        {
            get { return ((SolidFill)Selection.Fill).Color; }
            set
            {
                if (SelectionColor != value)
                {
                    Selection.Fill = new SolidFill(value);
                    OnSelectionColorChanged(EventArgs.Empty);
                }
            }
        }

        [ILOG.Diagrammer.Design.LocalizedCategory("PropertyChanged"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_SelectionColorChangedDescription")]
        public event EventHandler SelectionColorChanged
        {
            add { Events.AddHandler(EventSelectionColorChanged, value); }
            remove { Events.RemoveHandler(EventSelectionColorChanged, value); }
        }

        /// <summary>
        /// <p>Raises the <see cref="SelectionColorChanged"/> event.</p>
        ///
        /// <p>This method is called every time the value of <see
        /// cref="SelectionColor"/> changes.  It is intended to be overridden
        /// in derived classes; the overriding implementation should call the
        /// inherited method, so that event delegates are invoked.</p>
        /// 
        /// </summary>
        /// <param name="args">the event's arguments</param>
        protected virtual void OnSelectionColorChanged(EventArgs args)
        {
            FireEvent(EventSelectionColorChanged, args);
        }

        private ILOG.Diagrammer.Graphic.Shape _marker;
        /// <summary>
        /// A lazily built six-unit triangle. For a horizontal ruler the apex is at (3,6), below the
        /// base; for a vertical one it is at (6,3), to the right. This matches
        /// UpdateMarkerPosition, which pins it near the bottom or right edge.
        /// </summary>
        protected ILOG.Diagrammer.Graphic.Shape Marker
        {
            get
            {
                if (_marker == null)
                {
                    Point2D[] pts;
                    if (Orientation == Orientation.Horizontal)
                        pts = new Point2D[] { new Point2D(0, 0), new Point2D(6, 0), new Point2D(3, 6) };
                    else
                        pts = new Point2D[] { new Point2D(0, 0), new Point2D(6, 3), new Point2D(0, 6) };

                    _marker = new Polygon(pts);
                    _marker.Fill = new SolidFill(Color.Red);
                    _marker.Stroke = null;
                    // Starts hidden. Pointer entry and UpdateMarkerPosition make it visible.
                    _marker.Visibility = Visibility.Hidden;
                }
                return _marker;
            }
        }

        private ILOG.Diagrammer.Graphic.Shape _selection;
        protected ILOG.Diagrammer.Graphic.Shape Selection
        {
            get
            {
                if (_selection == null)
                {
                    // A filled band with no outline. UpdateSelection sets its bounds to cover the
                    // ruler's full thickness.
                    _selection = new Rect();
                    _selection.Fill = new SolidFill(SystemColors.ControlDark);
                    _selection.Stroke = null;
                    _selection.Visibility = Visibility.Hidden;
                }
                return _selection;
            }
        }

        /// <summary>
        /// Creates and disposes a Graphics each time it is read, and returns the DPI along the
        /// ruler's axis.
        /// </summary>
        private float Dpi
        {
            get
            {
                using (Graphics g = CreateGraphics())
                {
                    return Orientation == Orientation.Horizontal ?
                        g.DpiX : g.DpiY;
                }
            }
        }

        [Browsable(false)]
        public float MinorTicksInterval
        {
            // Converts the scale's minor step from Unit to pixels. Subtracting the conversion of 0
            // turns a position conversion into a distance, cancelling any offset from a custom
            // conversion. Example: centimetres at 96 dpi with a 0.2 cm step gives 0.2*96/2.54 ≈
            // 7.56.
            get { return (float)(ConvertToPixels(LinearScale.MinorTickInterval, Dpi) - ConvertToPixels(0, Dpi)); }
        }
        [Browsable(false)]
        public float MajorTicksInterval 
        {
            get { return (float)(ConvertToPixels(LinearScale.MajorTickInterval, Dpi) - ConvertToPixels(0, Dpi)); }
        }

        private ILOG.Diagrammer.Graphic.LinearScale _scale;

        /// <summary>
        /// Ticks are set by hand: automatic ticks are off because OnUpdateScale computes the
        /// intervals, and overlapping labels are still drawn. Label colour and font come from the
        /// control when the scale is built. CheckForeground and CheckFont push later changes, and
        /// vertical labels use DirectionVertical text.
        /// </summary>
        protected ILOG.Diagrammer.Graphic.LinearScale LinearScale
        {
            get
            {
                if (_scale == null)
                {
                    TextAppearance ta = new TextAppearance();
                    ta.Foreground = new SolidFill(ForeColor);
                    ta.Font = Font;
                    if (Orientation == Orientation.Horizontal)
                    {
                        ta.HorizontalAlignment = HorizontalTextAlignment.Left;
                    }
                    else
                    {
                        ta.VerticalAlignment = VerticalTextAlignment.Top;
                        ta.Format = StringFormatFlags.DirectionVertical;
                    }
                    _scale = new LinearScale();
                    _scale.AutoMajorTicks = false;
                    _scale.AutoMinorTicks = false;
                    _scale.SkipOverlappingLabels = false;
                    _scale.LabelAppearance = ta;
                    _scale.Stroke = new Stroke(SystemColors.WindowText);
                }
                return _scale;
            }
        }

        private float _markerPosition = 0.0f;

        /// <summary>
        /// A world coordinate along the ruler's axis. Setting a different value moves the marker.
        /// </summary>
        protected float MarkerPosition
        {
            get { return _markerPosition; }
            set
            {
                if (_markerPosition != value)
                {
                    _markerPosition = value;
                    // UpdateMarkerPosition reads _view.Transform without a null check. Its
                    // callers, the mouse-move handler and UpdateRuler, both return first when
                    // _view is null.
                    UpdateMarkerPosition();
                }
            }
        }

        private float _selectionStart;
        private float _selectionEnd;
        private DiagramView _rulerView;

        /// <summary>
        /// Looks up the handler list stored under the key and casts it to EventHandler, so only
        /// EventHandler delegates may be added under these keys.
        /// </summary>
        protected void FireEvent(Object key, EventArgs e)
        {
            EventHandler del = (EventHandler)Events[key];
            if (del != null)
                del(this, e);
        }

        private void _view_MouseEnter(Object sender, EventArgs e)
        {
            // Makes the marker visible whatever ShowMarker says. ShowMarker takes effect again
            // only when UpdateMarkerPosition runs.
            Marker.Visibility = Visibility.Visible;
        }

        private void _view_MouseLeave(Object sender, EventArgs e)
        {
            Marker.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Receives moves from both the target view and the ruler's own view, which is subscribed
        /// in InitializeComponent. Either way the point is mapped back through the target view's
        /// inverse transform.
        /// </summary>
        private void diagramView1_MouseMove(Object sender, MouseEventArgs e)
        {
            if (_view == null) return;
            Transform it = _view.Transform.Inverse();
            System.Drawing.Point p = e.Location;
            // Only the target view's coordinates are shifted by its ViewRectangle origin before
            // inversion. Example: origin (10,20) and mouse (110,50) give (100,30). With zoom 2 and
            // no translation that maps to world (50,15), and a horizontal ruler takes 50.
            if (((object)(sender)) == ((object)(_view)))
            {
                p.X -= _view.ViewRectangle.X;
                p.Y -= _view.ViewRectangle.Y;
            }
            Point2D worldPt = it.TransformPoint(p);
            MarkerPosition = Orientation == Orientation.Horizontal ?
                worldPt.X : worldPt.Y;
        }

        /// <summary>
        /// Maps the world range through the view's forward transform to ruler coordinates. Example:
        /// range 10..40 with zoom 2 and translation 5 becomes x=25 and width 60, with the height
        /// set to the control's Height.
        /// </summary>
        private void UpdateSelection()
        {
            if (_view == null) return;
            if (SelectionStart == SelectionEnd)
            {
                Selection.Visibility = Visibility.Hidden;
            }
            else
            {
                // Sorting the ends keeps the rectangle from starting at the larger value when the
                // caller passes them reversed.
                float a = (float)System.Math.Min(SelectionStart, SelectionEnd);
                float b = (float)System.Math.Max(SelectionStart, SelectionEnd);
                if (Orientation == Orientation.Horizontal)
                {
                    Point2D s = new Point2D(a, 0);
                    s = _view.Transform.TransformPoint(s);
                    Point2D e = new Point2D(b, 0);
                    e = _view.Transform.TransformPoint(e);
                    Selection.GeometryBounds = 
                        new Rectangle2D(s.X, 0, e.X - s.X, Height);
                }
                else
                {
                    Point2D s = new Point2D(0, a);
                    s = _view.Transform.TransformPoint(s);
                    Point2D e = new Point2D(0, b);
                    e = _view.Transform.TransformPoint(e);
                    Selection.GeometryBounds =
                        new Rectangle2D(0, s.Y, Width, e.Y - s.Y);
                }
                // ShowSelection is applied only to a non-empty range. An empty range stays hidden
                // either way.
                Selection.Visibility = ShowSelection ? 
                    Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Maps the marker's world position to ruler coordinates and pins the other coordinate 3
        /// pixels in from the bottom or right edge. Example: a client height of 28 puts the
        /// marker's bottom-centre at y=25.
        /// </summary>
        private void UpdateMarkerPosition()
        {
            if (Orientation == Orientation.Horizontal)
            {
                Point2D p = new Point2D(_markerPosition, 0);
                p = _view.Transform.TransformPoint(p);
                p.Y = ClientRectangle.Height - 3;
                Marker.Move(p, ContentAlignment.BottomCenter);
            }
            else
            {
                Point2D p = new Point2D(0, _markerPosition);
                p = _view.Transform.TransformPoint(p);
                p.X = ClientRectangle.Width - 3;
                Marker.Move(p, ContentAlignment.MiddleRight);
            }
            Marker.Visibility = ShowMarker ?
                Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Always 0, so ComputeHeight adds no border.
        /// </summary>
        private int BorderSize
        {
            get { return 0; }
        }

        /// <summary>
        /// Thickness is the line height of "I" in the current Font plus the minor tick size,
        /// rounded up. Example: 15.3 plus a tick size of 5 gives 21. Before the scale exists, as
        /// during InitializeComponent, the current thickness is returned instead of building the
        /// scale early.
        /// </summary>
        private int ComputeHeight()
        {
            if (_scale == null)
            {
                return Orientation == Orientation.Horizontal ?
                    Height : Width;
            }

            float fh;
            using (Graphics g = CreateGraphics())
            {
                SizeF szf = g.MeasureString("I", Font);
                fh = szf.Height;
            }
            int h = (int)System.Math.Ceiling(
                fh +
                LinearScale.MinorTickSize)
                + 2 * BorderSize;
            return h;
        }

        /// <summary>
        /// The ruler's thickness depends on the label font, so after the font changes the size is
        /// recomputed.
        /// </summary>
        private void CheckFont()
        {
            if (_scale != null)
            {
                _scale.LabelAppearance.Font = Font;
                CheckSize();
            }
        }

        /// <summary>
        /// Only the thickness is set. The assignment passes through SetBoundsCore, which applies
        /// ComputeHeight again.
        /// </summary>
        private void CheckSize()
        {
            if (Orientation == Orientation.Horizontal)
                Height = ComputeHeight();
            else
                Width = ComputeHeight();
        }

        private void CheckBackground()
        {
            _rulerView.BackColor = BackColor;
        }

        private void CheckForeground()
        {
            if (_scale != null)
            {
                _scale.LabelAppearance.Foreground = new SolidFill(ForeColor);
            }
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // Holds the thickness at ComputeHeight whatever size a layout or docking assigns.
            CheckSize();
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            // Label colour is kept on the scale's text appearance, so it must be copied there
            // explicitly.
            CheckForeground();
        }

        protected override void OnParentForeColorChanged(EventArgs e)
        {
            base.OnParentForeColorChanged(e);
            CheckForeground();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // The inner view fills the control, so its background must follow the control's.
            CheckBackground();
        }

        protected override void OnParentBackColorChanged(EventArgs e)
        {
            base.OnParentBackColorChanged(e);
            CheckBackground();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            CheckFont();
        }

        protected override void OnParentFontChanged(EventArgs e)
        {
            base.OnParentFontChanged(e);
            CheckFont();
        }

        /// <summary>
        /// The thickness the caller asks for is always replaced by ComputeHeight, so only the
        /// length can be chosen freely. UpdateRuler then refits the scale to the new length.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (Orientation == Orientation.Horizontal)
            {
                height = ComputeHeight();
            }
            else
            {
                width = ComputeHeight();
            }
            base.SetBoundsCore(x, y, width, height, specified);
            UpdateRuler();
        }

        private Canvas _panel;
        private void _panel_Layout(Object sender, EventArgs e)
        {
            // A canvas layout pass also refreshes the ruler.
            UpdateRuler();
        }
        private void _view_SizeChanged(Object sender, EventArgs e)
        {
            UpdateRuler();
        }

        private void _view_TransformChanged(Object sender, TransformChangeEventArgs e)
        {
            // A zoom or scroll of the target view changes the world-to-screen mapping, so every
            // shape and the scale are recomputed.
            UpdateRuler();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _rulerView = new DiagramView(false, false);
            ((System.ComponentModel.ISupportInitialize)(_rulerView)).BeginInit();
            this.SuspendLayout();
            // 
            // diagramView1
            // 
            this._rulerView.AutoSizeContent = true;
            this._rulerView.AutoSizeContentMode = ResizeMode.Resize;
            this._rulerView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._rulerView.ContentMargins = new Margins(0, 0, 0, 0);
            this._rulerView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rulerView.KeepAspectRatio = false;
            this._rulerView.Location = new System.Drawing.Point(0, 0);
            this._rulerView.Margin = new System.Windows.Forms.Padding(0);
            this._rulerView.Name = "diagramView1";
            this._rulerView.Size = new System.Drawing.Size(649, 28);
            this._rulerView.TabIndex = 0;
            this._rulerView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.diagramView1_MouseMove);
            // 
            // Ruler
            // 
            this.Controls.Add(this._rulerView);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ruler";
            this.Size = new System.Drawing.Size(649, 28);
            ((System.ComponentModel.ISupportInitialize)(_rulerView)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Converts distance value given in <see cref="Unit"/> to pixels.
        /// </summary>
        /// <remarks>
        /// This method is used to compute the distance spanned by one
        /// segment of this ruler using the given <c>dpi</c>.
        /// <p>
        /// This method supports the standard measurement units. If you
        /// need other units, you can convert the value in this method,
        /// or register an event handler with the
        /// <see cref="ConvertRulerUnit"/> event.
        /// </remarks>
        /// <param name="value">
        /// A distance value in <see cref="Unit"/>.
        /// </param>
        /// <param name="dpi">
        /// The current device's dots-per-inch value.
        /// </param>
        /// <returns>
        /// This ruler's value, in pixels.
        /// </returns>
        protected virtual double ConvertToPixels(double value, float dpi)
        {
            // Pixels pass through unchanged, inches multiply by dpi, and centimetres multiply by
            // dpi/2.54. Example: 2.54 cm at 96 dpi gives 96. Any other Unit is delegated to
            // ConvertRulerUnit handlers with the direction flag set to true, and the result is
            // read back from the event args.
            switch (_unit)
            {
                case RulerUnit.Pixels:
                    return value;
                case RulerUnit.Inchs:
                    return value * dpi;
                case RulerUnit.Centimers:
                    return value * dpi / 2.54;
                default:
                    ConvertRulerUnitEventArgs e =
                        new ConvertRulerUnitEventArgs(
                            this,
                            true,
                            value,
                            dpi);
                    OnConvertRulerUnit(e);
                    return e.Value;
            }
        }

        /// <summary>
        /// Converts distance value given in pixels to <see cref="Unit"/>.
        /// </summary>
        /// <remarks>
        /// This method is used to compute the distance spanned by one
        /// segment of this ruler using the given <c>dpi</c>.
        /// <p>
        /// This method supports the standard measurement units. If you
        /// need other units, you can convert the value in this method,
        /// or register an event handler with the
        /// <see cref="ConvertRulerUnit"/> event.
        /// </remarks>
        /// <param name="value">
        /// A distance value in pixels.
        /// </param>
        /// <param name="dpi">
        /// The current device's dots-per-inch value.
        /// </param>
        /// <returns>
        /// This ruler's value, in <see cref="Unit"/>.
        /// </returns>
        protected virtual double ConvertFromPixels(double value, float dpi)
        {
            // The inverse of ConvertToPixels. Example: 96 pixels at 96 dpi is 1 inch or 2.54 cm.
            // Other units go to ConvertRulerUnit with the direction flag set to false.
            switch (_unit)
            {
                case RulerUnit.Pixels:
                    return value;
                case RulerUnit.Inchs:
                    return value / dpi;
                case RulerUnit.Centimers:
                    return value * 2.54 / dpi;
                default:
                    ConvertRulerUnitEventArgs e =
                        new ConvertRulerUnitEventArgs(
                            this,
                            false,
                            value,
                            dpi);
                    OnConvertRulerUnit(e);
                    return e.Value;
            }
        }

        /// <summary>
        /// Raised when pixel value should be converted to value provided in
        /// the current ruler <see cref="Unit">unit of measure</see>.
        /// </summary>
        [ILOG.Diagrammer.Design.LocalizedCategory("Behavior"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_ConvertRulerUnitDescription")]
        public event ConvertRulerUnitEventHandler ConvertRulerUnit;

        protected virtual void OnConvertRulerUnit(ConvertRulerUnitEventArgs args)
        {
            // Handlers write the converted number into args.Value, which the conversion methods
            // then return.
            if (ConvertRulerUnit != null)
            {
                ConvertRulerUnit(this, args);
            }
        }

        /// <summary>
        /// Raised every time the ruler is updated due to a change in transform
        /// or in ruler appearance properties, see <see cref="UpdateRuler"/>.
        /// </summary>
        [ILOG.Diagrammer.Design.LocalizedCategory("Behavior"), ILOG.Diagrammer.Design.LocalizedDescription("DiagramRuler_RulerChangedDescription")]
        public event EventHandler RulerChanged;

        /// <summary>
        /// <p>Raises the <see cref="RulerChanged">RulerChanged</see> event.</p>
        ///
        /// <p>This method is called every time the value of <see cref="UpdateRuler">UpdateRuler</see> is called.  It is intended to be overridden in derived classes; the overriding implementation should call the inherited method, so that event delegates are invoked.</p>
        /// </summary>
        protected virtual void OnRulerChanged()
        {
            if (RulerChanged != null)
            {
                RulerChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Updates the ruler by recomputing the transform.
        /// </summary>
        /// <remarks>
        /// Note that it is not normally necessary to call this method,
        /// but it may be useful in situations when you need to
        /// recompute and redraw the ruler without a change in
        /// transform, i.e., a change in the diagram view display
        /// rectangle.
        /// </remarks>
        public void UpdateRuler()
        {
            // ruler must be bound to a diagram view
            if (_view == null) return;

            // Selection and marker are placed before the scale is rebuilt, and RulerChanged fires
            // last so listeners see the finished state.
            UpdateSelection();
            UpdateMarkerPosition();
            OnUpdateScale();
            OnRulerChanged();
        }

        /// <summary>
        /// Returns the first value in 0.01, 0.02, 0.05, 0.1, 0.2, 0.5, 1, 2, 5, ... that is at
        /// least |limit|. Starting from 0.005, it doubles, doubles, then multiplies by 2.5.
        /// Example: a limit of 37 gives 50. The loop always runs at least once, so even a limit of
        /// 0 gives 0.01.
        /// </summary>
        private double GetMultiple(double limit)
        {
            limit = System.Math.Abs(limit);
            const double scale = 10;
            double result = System.Math.Pow(scale, -RulerPrecision) / 2.0;
            int pos = 0;
            do
            {
                if (pos == 0 || pos == 1)
                {
                    result *= 2;
                    ++pos;
                }
                else if (pos == 2)
                {
                    result = result * 5 / 2;
                    pos = 0;
                }
            }
            while (result < limit);

            return result;
        }

        /// <summary>
        /// Measures the widest label (the minus sign, the maximum value and the given number of
        /// decimals) in pixels. It then maps that width through the inverse transform as a vector,
        /// so zoom counts and translation does not, converts it to Unit and rounds up to a tidy
        /// step. Example: 50 pixels at zoom 2 is 25 world pixels, which becomes a step of 50.
        /// </summary>
        private double ComputeRulerInterval(Graphics g, Transform it, float dpi, double maxValue, int decimals)
        {
            String value = "-" + maxValue.ToString("F" + decimals);
            float sw = g.MeasureString(value, Font).Width;
            float screenDist;
            if (Orientation == Orientation.Horizontal)
            {
                screenDist = it.TransformVector(new Point2D(sw, 0)).X;
            }
            else
            {
                Point2D pt = it.TransformVector(new Point2D(0, sw));
                screenDist = pt.Y;
            }
            // Subtracting the conversion of 0 turns a position conversion into a distance.
            double inUnits = ConvertFromPixels(screenDist, dpi) - ConvertFromPixels(0, dpi);
            return GetMultiple(inUnits);
        }

        /// <summary>
        /// Update the scale tick and labels properties.
        /// </summary>
        /// <remarks>
        /// Method called by <see cref="UpdateRuler">UpdateRuler</see>(). 
        /// </remarks>
        protected virtual void OnUpdateScale()
        {
            ILOG.Diagrammer.Graphic.LinearScale s = LinearScale;
            Transform ivt = _view.Transform.Inverse();
            float dpi;
            double interval;
            Graphics g = CreateGraphics();
            try
            {
                dpi = Orientation == Orientation.Horizontal ?
                    g.DpiX : g.DpiY;

                // The first pass measures whole-number labels. If the step falls below 1, labels
                // will need decimals, so the second pass measures with RulerPrecision decimals and
                // gets a wider, safer step.
                interval =
                    ComputeRulerInterval(g, ivt, dpi, RulerMaxValue, 0);
                if (interval < 1)
                {
                    interval =
                        ComputeRulerInterval(g, ivt, dpi, RulerMaxValue, RulerPrecision);
                }
                // Converts the step back to world pixels. ConvertFromPixels(0) is added first so
                // the zero offset subtracted during measuring is restored before converting back.
                // Example: 0.5 cm at 96 dpi ≈ 18.9.
                interval = ConvertToPixels(interval + ConvertFromPixels(0, dpi), dpi);
            }
            finally
            {
                if (g != null)
                    ((System.IDisposable)(g)).Dispose();
            }

            s.TickDirection =
                Orientation == Orientation.Horizontal ?
                !_ticksRightOrBottom ?
                ILOG.Diagrammer.Graphic.LinearScaleTickDirection.ToLeft :
                ILOG.Diagrammer.Graphic.LinearScaleTickDirection.ToRight :
                !_ticksRightOrBottom ?
                ILOG.Diagrammer.Graphic.LinearScaleTickDirection.ToTop :
                ILOG.Diagrammer.Graphic.LinearScaleTickDirection.ToBottom;

            // The scale works in Unit, so the step is converted back and offset-corrected. Minor
            // ticks divide each major step into five: 0.5 cm gives 0.1 cm.
            s.MajorTickInterval =
                  (float)ConvertFromPixels(interval, dpi) - (float)ConvertFromPixels(0, dpi);
            s.MinorTickInterval = s.MajorTickInterval / 5.0f;

            // Major ticks span the ruler's thickness less one pixel.
            s.MajorTickSize =
                Orientation == Orientation.Horizontal ?
                ClientRectangle.Height - 1 : ClientRectangle.Width - 1;

            // labelDelta is +1 for ticks on the bottom of a horizontal ruler or the left of a
            // vertical one, and -1 otherwise.
            float labelDelta =
                Orientation == Orientation.Horizontal &&
                TicksAtRightOrBottom ||
                Orientation == Orientation.Vertical &&
                TicksAtRightOrBottom == false ?
                1 : -1;

            // Font.Height is an int, so half of it truncates. Example: height 15 and delta 1 give
            // -7 - 1 = -8.
            s.LabelDistance = -Font.Height / 2 - labelDelta;

            // The scale's baseline sits on the far edge when ticks point right or down, and on the
            // near edge otherwise.
            float ypos = TicksAtRightOrBottom ? s.MajorTickSize : 0;
            if (Orientation == Orientation.Horizontal)
            {
                s.TickDirection = TicksAtRightOrBottom ?
                    ILOG.Diagrammer.Graphic.LinearScaleTickDirection.ToRight :
                    ILOG.Diagrammer.Graphic.LinearScaleTickDirection.ToLeft;
                // Takes the world coordinate of the ruler's left edge and snaps it to a multiple
                // of the step. Because the int cast truncates toward zero, one extra step is
                // subtracted so the first tick lies at or before the edge. Example: 130 with step
                // 50 gives 100-50 = 50. For -130 it gives -100-50 = -150.
                Point2D startlb = ivt.TransformPoint(new Point2D(0, 0));
                startlb.X =
                    (float)(((int)(startlb.X / interval)) * interval - System.Math.Abs(interval));
                // Rounding to RulerPrecision decimals keeps floating-point noise out of the first
                // label.
                s.Minimum = (float)System.Math.Round(ConvertFromPixels(startlb.X, dpi), RulerPrecision);
                // Mapped back to ruler coordinates, so the scale starts at or before the visible
                // edge and its first labels line up with whole steps.
                startlb = _view.Transform.TransformPoint(startlb);
                s.StartPoint = new Point2D(startlb.X, ypos);

                // The far end is the world coordinate at the ruler's full width. Maximum is left
                // unrounded because it only bounds the drawn range.
                Point2D endlb = new Point2D(ClientRectangle.Width, 0);
                endlb = ivt.TransformPoint(endlb);
                s.Maximum = (float)ConvertFromPixels(endlb.X, dpi);
                s.EndPoint = new Point2D(ClientRectangle.Width, ypos);
            }
            else
            {
                s.TickDirection = TicksAtRightOrBottom ?
                    ILOG.Diagrammer.Graphic.LinearScaleTickDirection.ToBottom :
                    ILOG.Diagrammer.Graphic.LinearScaleTickDirection.ToTop;
                Point2D startlb = ivt.TransformPoint(new Point2D(0, 0));
                // Same snapping as the horizontal case, applied to the top edge's Y.
                startlb.Y =
                    (float)(((int)(startlb.Y / interval)) * interval - System.Math.Abs(interval));
                s.Minimum = (float)System.Math.Round(ConvertFromPixels(startlb.Y, dpi), RulerPrecision);
                startlb = _view.Transform.TransformPoint(startlb);
                s.StartPoint = new Point2D(ypos, startlb.Y);

                // The vertical ruler ends at the world coordinate of its full client height.
                Point2D endlb = new Point2D(0, ClientRectangle.Height);
                endlb = ivt.TransformPoint(endlb);
                s.Maximum = (float)ConvertFromPixels(endlb.Y, dpi);
                s.EndPoint = new Point2D(ypos, ClientRectangle.Height);
            }

            String f;
            // Steps of 1 or more use whole-number labels. Smaller steps get
            // ceil(round(-log10(step), 2)) decimals: 0.2 gives ceil(0.70) = 1 and "F1", while 0.05
            // gives ceil(1.30) = 2 and "F2". Rounding before the ceiling stops float noise near
            // powers of ten, such as 0.1 stored as a float, from adding an extra digit.
            if (s.MajorTickInterval < 1)
            {
                int ndigits =
                    (int)
                    System.Math.Ceiling(System.Math.Round(
                        -System.Math.Log10(s.MajorTickInterval),
                        RulerPrecision));
                f = "F" + ndigits;
            }
            else
                f = "F0";

            s.LabelFormat = f;
        }
    }

}
