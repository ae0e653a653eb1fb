using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ILOG.Diagrammer;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;
using System.ComponentModel;
using System.Threading;
using ILOG.Diagrammer.Animations;
using System.Security.Permissions;
using ILOG.Diagrammer.Internal;
using System.Drawing.Design;
using Animator = ILOG.Diagrammer.Animations.Animator;

namespace ILOG.Diagrammer.Windows.Forms
{
    [DefaultProperty("Content")]
    [LocalizedDescription("DiagramView_Description")]
    [LicenseProvider(typeof(ILOGDiagrammerLicenseProvider))]
    [SecurityPermission(SecurityAction.Assert, Unrestricted = true)]
    [UIPermission(SecurityAction.Assert, Unrestricted = true)]
    public class DiagramView : Control, IDiagramView, ISupportInitialize
    {
        private static readonly object EventGridChanged = new object();
        private static readonly object EventInfiniteScrollChanged = new object();
        private static readonly object EventInstantScrollChanged = new object();
        private static readonly object EventContentBoundsChanged = new object();
        private static readonly object EventRecenterZoomChanged = new object();
        private static readonly object EventKeepAspectRatioChanged = new object();
        private static readonly object EventAntialiasingChanged = new object();
        private static readonly object EventBorderStyleChanged = new object();
        private static readonly object EventScrollbarVisibilityChanged = new object();
        private static readonly object EventRulerVisibilityChanged = new object();
        private static readonly object EventRulerTickColorChanged = new object();
        private static readonly object EventRulerTextColorChanged = new object();
        private static readonly object EventRulerBackColorChanged = new object();
        private static readonly object EventRulerUnitChanged = new object();
        private static readonly object EventRulerSelectionColorChanged = new object();
        private static readonly object EventRulerMarkerColorChanged = new object();
        private static readonly object EventRulerSelectionVisibleChanged = new object();
        private static readonly object EventAutoGridChanged = new object();
        private static readonly object EventInteractorChanged = new object();
        private static readonly object EventDefaultZoomFactorChanged = new object();
        private static readonly object EventDefaultMouseWheelZoomFactorChanged = new object();
        private static readonly object EventWheelZoomChanged = new object();
        private static readonly object EventWheelScrollChanged = new object();
        private static readonly object EventMinimumZoomChanged = new object();
        private static readonly object EventMaximumZoomChanged = new object();
        private static readonly object EventViewSizeChanged = new object();
        private static readonly object EventAutoSizeContentChanged = new object();
        private static readonly object EventAutoSizeContentModeChanged = new object();
        private static readonly object EventShowObjectToolTipsChanged = new object();
        private static readonly object EventOptimizedScrollingChanged = new object();
        private static readonly object EventDispatchEventsToObjectsChanged = new object();

        private const ushort FlagScrollAdjustingTransform = 0x0001;
        private const ushort FlagAntialiasing = 0x0002;
        private const ushort FlagKeepAspectRatio = 0x0004;
        private const ushort FlagUpdatingScroll = 0x0008;
        private const ushort FlagWheelZoom = 0x0010;
        private const ushort FlagRecenterZoom = 0x0020;
        private const ushort FlagInitializing = 0x0040;
        private const ushort FlagVScrollBarVisible = 0x0100;
        private const ushort FlagHScrollBarVisible = 0x0200;
        private const ushort FlagAutoSizeContent = 0x0400;
        private const ushort FlagDispatchEvents = 0x0800;
        private const ushort FlagWheelScroll = 0x1000;
        private const ushort FlagAutoGrid = 0x2000;
        private const ushort FlagEvalMsg = 0x4000;

        private const int WM_CONTEXTMENU = 0x007B;

        private GraphicLayerCollection _layers;
        private GraphicLayer/*!*/ _contentLayer;
        private SelectionLayer/*!*/ _selectionLayer;
        private GraphicLayer/*!*/ _interactionLayer;
        private GraphicLayer/*!*/ _toolLayer;

        private Grid/*!*/ _grid;
        private DiagramHScrollBar _hScrollBar;
        private DiagramVScrollBar _vScrollBar;
        private Control _rectangleBetweenScrollBars;
        private ScrollBarVisibility _vScrollBarVisibility = ScrollBarVisibility.AsNeeded;
        private ScrollBarVisibility _hScrollBarVisibility = ScrollBarVisibility.AsNeeded;

        private DiagramHRuler/*!*/ _hRuler;
        private DiagramVRuler/*!*/ _vRuler;
        private Control/*!*/ _rectangleBetweenRulers;

        private RulerVisibility _hRulerVisible = RulerVisibility.Hidden;
        private RulerVisibility _vRulerVisible = RulerVisibility.Hidden;
        private Color _rulerTickColor = SystemColors.WindowText;
        private Color _rulerTextColor = SystemColors.WindowText;
        private Color _rulerBackColor = SystemColors.Window;
        private Color _rulerSelectionColor = SystemColors.ControlDark;
        private Color _rulerMarkerColor = Color.Red;
        private bool _rulerSelectionVisible = true;
        private RulerUnit _rulerUnit;

        private Control _editControl;
        private GraphicObject _editedObject;

        private Transform/*!*/ _transform = Transform.Identity;
        private bool _adjustingTransform;
        private Transform _beforeAdjustingTransform;
        private Transform _transformerAtLimit;
        private bool _atXLimit;
        private bool _atYLimit;

        private int _updating;

        private Rectangle2D _contentBoundsBeforeResize = Rectangle2D.Invalid;

        private System.Drawing.Region _currentTooltipArea;
        private GraphicObject _currentTooltipObj;
        private ViewInteractor _interactor;

        private bool _autoSizingContent;
        private bool _invalidateAutoSizeContent;

        private GraphicObject _currentHovered;
        private GraphicLayer _layerCapture;
        private GraphicLayer _layerHovered;
        private GraphicObject _mouseCaptureTarget;
        private GraphicObject _lastMouseDownObject;
        private int _lastMouseDownClicks;
        private GraphicLayer _lastMouseDownLayer;
        private GraphicObject _keyCaptureTarget;
        internal License _license;
        private ushort _flags;
        private bool _optimizedScrolling = true;
        private AutoScrollTimer _scroller;

        private BorderStyle _borderStyle = BorderStyle.Fixed3D;
        private float _defaultZoomFactor = 1.5f;
        private float _defaultWheelZoomFactor = 1.2f;
        private float _minZoom = 0.01f;
        private float _maxZoom = 1000;
        private Cursor _cursor = Cursors.Default;
        private ToolTip _tooltip = new ToolTip();
        private Rectangle2D _contentBounds = Rectangle2D.Empty;
        private ResizeMode _autoSizeContentMode = ResizeMode.Zoom;
        private bool _showTooltip = true;

        /// <summary>
        /// Instantiates a new instance of DiagramView.
        /// </summary>
        public DiagramView()
            : this(true, true)
        {
        }

        internal DiagramView(bool checkLicense, bool displayEvalMsg)
        {
            // The eval-message flag is set before licence validation. It controls the watermark
            // only and has no effect on validation.
            SetFlag(FlagEvalMsg, displayEvalMsg);
            if (checkLicense)
            {
                _license = LicenseManager.Validate(typeof(DiagramView), this);
            }
            // Double buffering together with all painting in WM_PAINT avoids flicker during
            // zooming and pixel-copy scrolling.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, true);

            SetFlag(FlagAntialiasing, true);
            SetFlag(FlagKeepAspectRatio, true);
            SetFlag(FlagWheelZoom, true);
            SetFlag(FlagWheelScroll, true);
            SetFlag(FlagRecenterZoom, true);
            SetFlag(FlagDispatchEvents, true);
            SetFlag(FlagAutoGrid, true);

            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;

            _contentLayer = new GraphicLayer();
            _contentLayer.ContentChanged += _contentsLayer_ContentsChanged;

            _selectionLayer = new SelectionLayer();
            _selectionLayer.CreateSelectionGraphic += _selectionLayer_CreateSelectionGraphic;
            _selectionLayer.SelectionChanged += _selectionLayer_SelectionChanged;
            _interactionLayer = new InteractionLayer(this);
            _toolLayer = new ToolLayer();
            // Layer order is paint order: content, interaction ghost, selection, tools. The last
            // layer is drawn on top.
            _layers = new GraphicLayerCollection(this);
            _layers.Add(_contentLayer);
            _layers.Add(_interactionLayer);
            _layers.Add(_selectionLayer);
            _layers.Add(_toolLayer);

            CreateScrollBars();
            Grid = Grid._DefaultGrid;
            Selection = new SelectionService();
            // The animator is given the UI synchronization context, so animation callbacks run on
            // the UI thread. When no context can be obtained it is left unset.
            try
            {
                Animator.SetSynchronizationContext(
                    SynchronizationContext.Current);
            }
            catch (System.Exception)
            { }
        }
        /// <summary>
        /// Clean up resources .
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing stops auto-scroll without validation, which rolls its scrolling back
                // before the handles go away.
                StopAutoScroll(false);
                if (_vScrollBar != null)
                {
                    _vScrollBar.Dispose();
                }
                if (_hScrollBar != null)
                {
                    _hScrollBar.Dispose();
                }
                if (_currentTooltipArea != null)
                {
                    _currentTooltipArea.Dispose();
                    _currentTooltipArea = null;
                }
                if (_tooltip != null)
                {
                    _tooltip.Dispose();
                    _tooltip = null;
                }
                
                // The layers are disposed first and the collection is then emptied, so nothing
                // holds disposed layers.
                _layers.Dispose();
                _layers.Clear();
                if (_license != null)
                {
                    _license.Dispose();
                    _license = null;
                }
            }
            base.Dispose(disposing);
        }

        private void SetFlag(ushort flag, bool value)
        {
            if (value)
            {
                _flags |= flag;
            }
            else
            {
                // The mask is cast back to ushort, because ~ on a ushort yields an int.
                _flags &= (ushort)~flag;
            }
        }

        private bool GetFlag(ushort flag)
        {
            return (_flags & flag) != 0;
        }

        private void CreateRulers()
        {
            _hRuler = new DiagramHRuler
            {
                Visible = _hRulerVisible == RulerVisibility.Visible,
                BackColor = RulerBackColor, 
                TickColor = RulerTickColor,
                ForeColor = RulerTextColor, 
                SelectionColor = RulerSelectionColor,
                MarkerColor = RulerMarkerColor,
                ShowSelection = RulerSelectionVisible,
                Unit = RulerUnit,
                DiagramView = this
            };
            _hRuler.RulerChanged += _ruler_RulerChanged;
            _hRuler.ConvertRulerUnit += _hRuler_ConvertRulerUnit;
            _vRuler = new DiagramVRuler
            {
                Visible = _vRulerVisible == RulerVisibility.Visible,
                BackColor = RulerBackColor,
                TickColor = RulerTickColor,
                ForeColor = RulerTextColor,
                SelectionColor = RulerSelectionColor,
                MarkerColor = RulerMarkerColor,
                ShowSelection = RulerSelectionVisible,
                Unit = RulerUnit,
                DiagramView = this
            };
            _vRuler.RulerChanged += _ruler_RulerChanged;
            _vRuler.ConvertRulerUnit += _hRuler_ConvertRulerUnit;
            _rectangleBetweenRulers = new RectangleBetweenRulers()
            {
                View = this,
                BackColor = this.RulerBackColor,
                Visible = this._hRuler.Visible && this._vRuler.Visible
            };
            Controls.AddRange(new Control[] { _hRuler, _vRuler, _rectangleBetweenRulers });
            if (AutoGrid)
            {
                SyncGridWithRulers();
            }
        }

        private void _ruler_RulerChanged(object sender, EventArgs e)
        {
            if (AutoGrid && Grid.Visible)
            {
                // Resyncing happens only when the grid is visible and at least one ruler is shown.
                if (HRuler == RulerVisibility.Visible || VRuler == RulerVisibility.Visible)
                {
                    SyncGridWithRulers();
                }
            }
        }
        private void _hRuler_ConvertRulerUnit(object sender, ConvertRulerUnitEventArgs e)
        {
            OnConvertRulerUnit(e);
        }

        /// <summary>
        /// Grid spacing follows the minor tick interval of each visible ruler. Abs guards against
        /// negative intervals.
        /// </summary>
        private void SyncGridWithRulers()
        {
            if (_hRuler == null || _vRuler == null)
                return;
            if (HRuler == RulerVisibility.Visible)
            {
                Grid.HorizontalSpacing = Math.Abs(_hRuler.MinorTicksInterval);
            }
            if (VRuler == RulerVisibility.Visible)
            {
                Grid.VerticalSpacing = Math.Abs(_vRuler.MinorTicksInterval);
            }
        }

        ///<summary>
        /// The visibility of the horizontal ruler in this view.
        ///</summary>
        ///<remarks>
        /// The default value is <seealso cref="RulerVisibility.Hidden"/>.
        ///</remarks>
        [Localizable(true)]
        [DefaultValue(RulerVisibility.Hidden)]
        [Browsable(true)]
        [LocalizedDescription("DiagramView_HRulerDescription")]
        [LocalizedCategory("Rulers")]
        public RulerVisibility HRuler
        {
            get
            {
                return _hRulerVisible;
            }
            set
            {
                if (_hRulerVisible != value)
                {
                    _hRulerVisible = value;
                    UpdateScroll(true);
                }
            }
        }
        ///<summary>
        /// The visibility of the vertical ruler in this view.
        ///</summary>
        ///<remarks>
        /// The default value is <seealso cref="RulerVisibility.Hidden"/>.
        ///</remarks>
        [Localizable(true)]
        [DefaultValue(RulerVisibility.Hidden)]
        [Browsable(true)]
        [LocalizedDescription("DiagramView_VRulerDescription")]
        [LocalizedCategory("Rulers")]
        public RulerVisibility VRuler
        {
            get
            {
                return _vRulerVisible;
            }
            set
            {
                if (_vRulerVisible != value)
                {
                    _vRulerVisible = value;
                    UpdateScroll(true);
                }
            }
        }
        /// <summary>
        /// Updates the rulers of this DiagramView.
        /// </summary>
        public void UpdateRulers()
        {
            if (_hRuler != null)
            {
                _hRuler.UpdateRuler();
            }
            if (_vRuler != null)
            {
                _vRuler.UpdateRuler();
            }
        }

        #region Rulers Properties
        /// <summary>
        /// Color of the ticks of the rulers.
        /// </summary>
        /// <remarks>The default value is <seealso cref="SystemColors.WindowText"/>.</remarks>
        [Localizable(true)]
        [DefaultValue(typeof(Color), "WindowText")]
        [Browsable(true)]
        [LocalizedDescription("DiagramView_RulerTickColorDescription")]
        [LocalizedCategory("Rulers")]
        public Color RulerTickColor
        {
            get
            {
                return _rulerTickColor;
            }
            set
            {
                if (_rulerTickColor != value)
                {
                    _rulerTickColor = value;
                    // The ruler pair is created together, so a non-null horizontal ruler implies a
                    // vertical ruler too.
                    if (_hRuler != null) _hRuler.TickColor = _vRuler.TickColor = value;
                    OnRulerTickColorChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Raised after the color of the ticks of the rulers has been changed.
        /// </summary>
        [LocalizedDescription("DiagramView_RulerTickColorChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler RulerTickColorChanged
        {
            add
            {
                Events.AddHandler(EventRulerTickColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRulerTickColorChanged, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="RulerTickColorChanged"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnRulerTickColorChanged(EventArgs args)
        {
            FireEvent(EventRulerTickColorChanged, args);
        }
        /// <summary>
        /// The default foreground color of <seealso cref="HRuler"/> and <seealso cref="VRuler"/>.
        /// </summary>
        /// <remarks>
        /// The default value is <seealso cref="SystemColors.WindowText"/>.
        /// </remarks>
        [Browsable(true)]
        [LocalizedDescription("DiagramView_RulerTextColorDescription")]
        [LocalizedCategory("Rulers")]
        [Localizable(true)]
        [DefaultValue(typeof(Color), "WindowText")]
        public Color RulerTextColor
        {
            get
            {
                return _rulerTextColor;
            }
            set
            {
                if (_rulerTextColor != value)
                {
                    _rulerTextColor = value;
                    if (_hRuler != null) _hRuler.ForeColor = _vRuler.ForeColor = value;
                    OnRulerTextColorChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Raised after the <see cref="RulerTextColor"/> has been changed.
        /// </summary>
        [LocalizedDescription("DiagramView_RulerTextColorChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler RulerTextColorChanged
        {
            add
            {
                Events.AddHandler(EventRulerTextColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRulerTextColorChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="RulerTextColorChanged"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnRulerTextColorChanged(EventArgs args)
        {
            FireEvent(EventRulerTextColorChanged, args);
        }

        /// <summary>
        /// Color of background of the <seealso cref="HRuler"/> and <seealso cref="VRuler"/>.
        /// </summary>
        /// <remarks>The default value is <seealso cref="SystemColors.Window"/>.</remarks>
        [Browsable(true)]
        [Localizable(true)]
        [DefaultValue(typeof(Color), "Window")]
        [LocalizedDescription("DiagramView_RulerBackColorDescription")]
        [LocalizedCategory("Rulers")]
        public Color RulerBackColor
        {
            get
            {
                return _rulerBackColor;
            }
            set
            {
                if (_rulerBackColor != value)
                {
                    _rulerBackColor = value;
                    if (_hRuler != null)
                        _hRuler.BackColor = _vRuler.BackColor = this._rectangleBetweenRulers.BackColor = value;
                    OnRulerBackColorChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Raised after the <seealso cref="RulerBackColor"/> has been changed.
        /// </summary>
        [LocalizedDescription("DiagramView_RulerBackColorChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler RulerBackColorChanged
        {
            add
            {
                Events.AddHandler(EventRulerBackColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRulerBackColorChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="RulerBackColorChanged"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnRulerBackColorChanged(EventArgs args)
        {
            FireEvent(EventRulerBackColorChanged, args);
        }
        /// <summary>
        /// The view ruler unit.
        /// </summary>
        /// <remarks>The default value is <seealso cref="RulerUnit.Pixels"/>. </remarks>
        [Localizable(true)]
        [DefaultValue(RulerUnit.Pixels)]
        [Browsable(true)]
        [LocalizedDescription("DiagramView_RulerUnitDescription")]
        [LocalizedCategory("Rulers")]
        public RulerUnit RulerUnit
        {
            get
            {
                return _rulerUnit;
            }
            set
            {
                if (_rulerUnit != value)
                {
                    _rulerUnit = value;
                    if (_hRuler != null)
                        _hRuler.Unit = _vRuler.Unit = value;
                    OnRulerUnitChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Occurs when the <seealso cref="RulerUnit"/> has been changed.
        /// </summary>
        [LocalizedDescription("DiagramView_RulerUnitChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler RulerUnitChanged
        {
            add
            {
                Events.AddHandler(EventRulerUnitChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRulerUnitChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="RulerUnitChanged"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnRulerUnitChanged(EventArgs args)
        {
            FireEvent(EventRulerUnitChanged, args);
        }

        /// <summary>
        /// Defines if the grid spacing is synchronized with the rulers ticks.
        /// </summary>
        /// <remarks>The default value is true.</remarks>
        [DefaultValue(true)]
        [Localizable(true)]
        [Browsable(true)]
        [LocalizedDescription("DiagramView_AutoGridDescription")]
        [LocalizedCategory("Rulers")]
        public bool AutoGrid
        {
            get
            {
                return GetFlag(FlagAutoGrid);
            }
            set
            {
                if (AutoGrid != value)
                {
                    SetFlag(FlagAutoGrid, value);
                    if (value)
                        SyncGridWithRulers();
                    OnAutoGridChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Raised after the <see cref="AutoGrid"/> property has been changed.
        /// </summary>
        [LocalizedDescription("DiagramView_AutoGridChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler AutoGridChanged
        {
            add
            {
                Events.AddHandler(EventAutoGridChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventAutoGridChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="AutoGridChanged"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnAutoGridChanged(EventArgs args)
        {
            FireEvent(EventAutoGridChanged, args);
        }

        /// <summary>
        /// Occurs after the visibility of the rulers has been changed.
        /// </summary>
        [LocalizedDescription("DiagramView_RulerVisibilityChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler RulerVisibilityChanged
        {
            add
            {
                Events.AddHandler(EventRulerVisibilityChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRulerVisibilityChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="RulerVisibilityChanged"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnRulerVisibilityChanged(EventArgs args)
        {
            FireEvent(EventRulerVisibilityChanged, args);
        }
        /// <summary>
        /// The color of the selection displayed on the <seealso cref="HRuler"/> and <seealso cref="VRuler"/>.
        /// </summary>
        /// <remarks>The default value is <seealso cref="SystemColors.ControlDark"/>.</remarks>
        [DefaultValue(typeof(Color), "ControlDark")]
        [LocalizedDescription("DiagramView_RulerSelectionColorDescription")]
        [LocalizedCategory("Rulers")]
        [Browsable(true)]
        [Localizable(true)]
        public Color RulerSelectionColor
        {
            get
            {
                return _rulerSelectionColor;
            }
            set
            {
                if (_rulerSelectionColor != value)
                {
                    _rulerSelectionColor = value;
                    if (_hRuler != null) _hRuler.SelectionColor = _vRuler.SelectionColor = value;
                    OnRulerSelectionColorChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="RulerSelectionColor"/> property has been changed.
        /// </summary>
        [LocalizedDescription("DiagramView_RulerSelectionColorChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler RulerSelectionColorChanged
        {
            add
            {
                Events.AddHandler(EventRulerSelectionColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRulerSelectionColorChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="RulerSelectionColorChanged"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnRulerSelectionColorChanged(EventArgs args)
        {
            FireEvent(EventRulerSelectionColorChanged, args);
        }
        /// <summary>
        /// The color of the markers displayed on the <seealso cref="VRuler"/> and <seealso cref="HRuler"/>.
        /// </summary>
        /// <remarks>The default value is <seealso cref="Color.Red"/></remarks>
        [LocalizedCategory("Rulers")]
        [DefaultValue(typeof(Color), "Red")]
        [Browsable(true)]
        [LocalizedDescription("DiagramView_RulerMarkerColorDescription")]
        [Localizable(true)]
        public Color RulerMarkerColor
        {
            get
            {
                return _rulerMarkerColor;
            }
            set
            {
                if (_rulerMarkerColor != value)
                {
                    _rulerMarkerColor = value;
                    if (_hRuler != null) _hRuler.MarkerColor = _vRuler.MarkerColor = value;
                    OnRulerMarkerColorChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="RulerMarkerColor"/> property has been changed.
        /// </summary>
        [LocalizedDescription("DiagramView_RulerMarkerColorChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler RulerMarkerColorChanged
        {
            add
            {
                Events.AddHandler(EventRulerMarkerColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRulerMarkerColorChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="RulerMarkerColorChanged"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnRulerMarkerColorChanged(EventArgs args)
        {
            FireEvent(EventRulerMarkerColorChanged, args);
        }

        /// <summary>
        /// Whether or not the current selection should be displayed on the rulers.
        /// </summary>
        /// <remarks>The default value is true.</remarks>
        [Browsable(true)]
        [LocalizedCategory("Rulers")]
        [DefaultValue(true)]
        [LocalizedDescription("DiagramView_RulerSelectionVisibleDescription")]
        [Localizable(true)]
        public bool RulerSelectionVisible
        {
            get
            {
                return _rulerSelectionVisible;
            }
            set
            {
                if (_rulerSelectionVisible != value)
                {
                    _rulerSelectionVisible = value;
                    if (_hRuler != null) _hRuler.ShowSelection = _vRuler.ShowSelection = value;
                    OnRulerSelectionVisibleChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="RulerSelectionVisible"/> property has been changed.
        /// </summary>
        [LocalizedDescription("DiagramView_RulerSelectionVisibleChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler RulerSelectionVisibleChanged
        {
            add
            {
                Events.AddHandler(EventRulerSelectionVisibleChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRulerSelectionVisibleChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="RulerSelectionVisibleChanged"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnRulerSelectionVisibleChanged(EventArgs args)
        {
            FireEvent(EventRulerSelectionVisibleChanged, args);
        }

        /// <summary>
        /// Occurs when a ruler is converting 2 different ruler units.
        /// </summary>
        [LocalizedDescription("DiagramView_ConvertRulerUnitDescription")]
        [LocalizedCategory("Behavior")]
        public event ConvertRulerUnitEventHandler ConvertRulerUnit;
        /// <summary>
        /// Raises the <see cref="ConvertRulerUnit"/> event.
        /// </summary>
        /// <param name="args">A <see cref="ConvertRulerUnitEventArgs"/> containing event data.</param>
        protected virtual void OnConvertRulerUnit(ConvertRulerUnitEventArgs args)
        {
            if (ConvertRulerUnit != null)
            {
                ConvertRulerUnit(this, args);
            }
        }
        #endregion
        #region Scrollbars

        private void CreateScrollBars()
        {
            SetFlag(FlagHScrollBarVisible, false);
            SetFlag(FlagVScrollBarVisible, false);
            _hScrollBarVisibility = ScrollBarVisibility.AsNeeded;
            _hScrollBar = new DiagramHScrollBar(this);
            _hScrollBar.Margins = new Margins(10);
            _hScrollBar.Cursor = Cursors.Default;

            _vScrollBarVisibility = ScrollBarVisibility.AsNeeded;
            _vScrollBar = new DiagramVScrollBar(this);
            _vScrollBar.Margins = new Margins(10);
            _vScrollBar.Cursor = Cursors.Default;

            _rectangleBetweenScrollBars = new Control();
            _rectangleBetweenScrollBars.BackColor = SystemColors.Control;

            Controls.AddRange(new Control[] { _vScrollBar, _hScrollBar, _rectangleBetweenScrollBars });
        }
        ///<inheritdoc/>
        protected override void
        SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified);
            UpdateAutoSizeContent();
            UpdateScroll(true);
        }
        ///<inheritdoc/>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            OnViewSizeChanged(e);
        }
        private void UpdateAutoSizeContent()
        {
            InvalidateAutoSizeContent(false);
            ValidateAutoSizeContent();
        }

        private void InvalidateAutoSizeContent()
        {
            InvalidateAutoSizeContent(true);
        }

        private void InvalidateAutoSizeContent(bool redraw)
        {
            // Re-entry guard. Setting the transform or the content bounds during auto-sizing
            // raises change events that would otherwise mark the content dirty again.
            if (_autoSizingContent)
            {
                return;
            }
            // In the designer, auto-size state is always rechecked, so that switching
            // AutoSizeContent off can bring back the bounds the content had before it was resized.
            if (DesignMode)
            {
                _invalidateAutoSizeContent = true;
            }
            else
            {
                _invalidateAutoSizeContent = AutoSizeContent;
            }

            if (_invalidateAutoSizeContent)
            {
                if (redraw)
                {
                    InternalInvalidate();
                }
            }
        }

        private void ValidateAutoSizeContent()
        {
            // Work is deferred until a handle exists, because the view rectangle has no meaningful
            // size before that. The pending flag is kept until then.
            if (!_invalidateAutoSizeContent || !IsHandleCreated)
            {
                return;
            }
            // The flag is cleared before the work starts, so that an invalidation raised by this
            // pass is not lost.
            _invalidateAutoSizeContent = false;
            try
            {
                _autoSizingContent = true;
                if (!AutoSizeContent || Content == null)
                {
                    // In the designer, turning auto-size off resets the zoom and puts back the
                    // content geometry saved before the first resize.
                    if (DesignMode)
                    {
                        Transform = Transform.Identity;
                        if (Content != null && !_contentBoundsBeforeResize.IsInvalid)
                        {
                            Content.GeometryBounds = _contentBoundsBeforeResize;
                        }
                    }
                }
                else
                {
                    BeginUpdate();
                    try
                    {
                        if (AutoSizeContentMode == ResizeMode.Zoom)
                        {
                            // Zoom mode fits the view to the content through the transform. In the
                            // designer the original geometry is restored first, so a zoom fit
                            // never stacks on top of an earlier geometry resize.
                            if (DesignMode && !_contentBoundsBeforeResize.IsInvalid)
                            {
                                Content.GeometryBounds = _contentBoundsBeforeResize;
                            }
                            ShowAll();
                        }
                        else
                        {
                            if (DesignMode)
                            {
                                Transform = Transform.Identity;
                            }
                            // The other resize mode leaves the transform alone and changes the
                            // content's own geometry so that its bounds fill the view minus the
                            // margins. The aspect ratio is kept, centred, when KeepAspectRatio is
                            // set.
                            Rectangle2D destinationBounds = ContentMargins.Deflate((Rectangle2D)ViewRectangle);
                            AspectRatioAlignment aspectRatioAlignment =
                                KeepAspectRatio ? AspectRatioAlignment.Center : AspectRatioAlignment.None;
                            Transform newTransform =
                                GeometryUtil.ComputeNonNullTransform(ContentBounds,
                                                                     destinationBounds,
                                                                     aspectRatioAlignment, false);
                            // The geometry is saved only before the first resize. Later resizes
                            // then keep starting from the same original, and this value is what
                            // gets restored.
                            if (_contentBoundsBeforeResize.IsInvalid)
                            {
                                _contentBoundsBeforeResize = Content.GeometryBounds;
                            }
                            Content.GeometryBounds = newTransform.TransformRectangle(ContentBounds);
                        }
                    }
                    finally
                    {
                        EndUpdate();
                    }
                }
            }
            finally
            {
                _autoSizingContent = false;
            }
        }

        /// <summary>
        /// Gets the rectangle displaying the content of this DiagramView.
        /// </summary>
        /// <value>
        /// the client rectangle of this DiagramView without the one of the scrollbars and rulers.
        /// </value>
        [Browsable(false)]
        public Rectangle ViewRectangle
        {
            get
            {
                // The client area is reduced by each bar or ruler that is present. In
                // right-to-left layout the vertical scroll bar is on the left and the vertical
                // ruler on the right, so which one moves X is reversed. For example, a 400x400
                // client area with a 17 px vertical bar and a 20 px horizontal ruler gives
                // (0,20,383,380) in left-to-right layout.
                Rectangle rect = ClientRectangle;

                int width = VScrollBarWidth;
                if (width != 0)
                {
                    if (IsRightToLeft())
                        rect.X += width;
                    rect.Width = Math.Max(0, rect.Width - width);
                }
                width = VRulerWidth;
                if (width != 0)
                {
                    if (!IsRightToLeft())
                        rect.X += width;
                    rect.Width = Math.Max(0, rect.Width - width);
                }
                width = HScrollBarHeight;
                if (width != 0)
                {
                    rect.Height = Math.Max(0, rect.Height - width);
                }
                width = HRulerHeight;
                if (width != 0)
                {
                    rect.Y += width;
                    rect.Height = Math.Max(0, rect.Height - width);
                }
                return rect;
            }
        }
        void IDiagramView.Invalidate(Rectangle2D rect)
        {
            // The rectangle arrives in view coordinates, which start at the top-left of the view
            // rectangle. It is shifted into client coordinates before being invalidated.
            Rectangle r = DrawUtil.CropRectangle(rect);
            Rectangle vr = ViewRectangle;
            r.Offset(vr.Location);
            if (Antialiasing)
            {
                // Antialiased edges can bleed a few pixels past the geometric bounds, so the dirty
                // area is grown by 3 px on each side.
                r.Inflate(3, 3);
            }
            // The area is clipped to the view so that rulers and scroll bars are not repainted.
            r.Intersect(vr);
            if (!r.IsEmpty)
            {
                InternalInvalidate(r);
            }
        }

        Size2D IDiagramView.ViewSize
        {
            get
            {
                return ViewRectangle.Size;
            }
        }

        event EventHandler IDiagramView.ViewSizeChanged
        {
            add
            {
                Events.AddHandler(EventViewSizeChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventViewSizeChanged, value);
            }
        }
        ///<summary>
        /// The visibility of the vertical scrollbar.
        ///</summary>
        ///<remarks>
        /// The default value is <seealso cref="ScrollBarVisibility.AsNeeded"/>.
        ///</remarks>
        [LocalizedDescription("DiagramView_VScrollBarDescription")]
        [DefaultValue(ScrollBarVisibility.AsNeeded)]
        [Localizable(true)]
        [Browsable(true)]
        [LocalizedCategory("Layout")]
        public ScrollBarVisibility VScrollBar
        {
            get
            {
                return _vScrollBarVisibility;
            }
            set
            {
                _vScrollBarVisibility = value;
                UpdateScroll();
            }
        }
        ///<summary>
        /// The visibility of the horizontal scrollbar.
        ///</summary>
        ///<remarks>
        /// The default value is <seealso cref="ScrollBarVisibility.AsNeeded"/>.
        ///</remarks>
        [DefaultValue(ScrollBarVisibility.AsNeeded)]
        [LocalizedDescription("DiagramView_HScrollBarDescription")]
        [Localizable(true)]
        [Browsable(true)]
        [LocalizedCategory("Layout")]
        public ScrollBarVisibility HScrollBar
        {
            get
            {
                return _hScrollBarVisibility;
            }
            set
            {
                _hScrollBarVisibility = value;
                UpdateScroll();
            }
        }
        /// <summary>
        /// Whether or not the horizontal scrollbar is visible.
        /// </summary>
        /// <value>true if the scrollbar is visible; false otherwise.</value>
        [Browsable(false)]
        public bool IsHScrollBarVisible
        {
            get
            {
                return GetFlag(FlagHScrollBarVisible);
            }
        }
        /// <summary>
        /// Whether or not the vertical scrollbar is visible. 
        /// </summary>
        /// <value>true if the scrollbar is visible; false otherwise.</value>
        [Browsable(false)]
        public bool IsVScrollBarVisible
        {
            get
            {
                return GetFlag(FlagVScrollBarVisible);
            }
        }

        private void UpdateScrollBarForcedVisibility(ScrollBarVisibility visibility, ushort flag)
        {
            switch (visibility)
            {
                case ScrollBarVisibility.Visible:
                    SetFlag(flag, true);
                    break;
                case ScrollBarVisibility.Hidden:
                    SetFlag(flag, false);
                    break;
            }
        }

        private bool IsVerticalScrollBarNeeded()
        {
            // With no content, or with content that auto-sizes to the view, scroll bars are never
            // needed.
            if (Content == null || AutoSizeContent)
            {
                return false;
            }
            if (InfiniteScroll)
            {
                return true;
            }
            Rectangle2D cb = Transform.TransformRectangle(ContentBounds);
            if (cb.IsInvalid)
            {
                return false;
            }
            // The view rectangle is placed at the origin and joined with the transformed content.
            // Content that lies partly off-screen to the left or top therefore still counts as
            // needing a scroll bar.
            Rectangle2D vr = new Rectangle2D(Point2D.Empty, ViewRectangle.Size);
            cb = Rectangle2D.Union(cb, vr);
            return vr.Height < cb.Height;
        }

        private bool IsHorizontalScrollBarNeeded()
        {
            if (Content == null || AutoSizeContent)
            {
                return false;
            }
            if (InfiniteScroll)
            {
                return true;
            }
            Rectangle2D cb = Transform.TransformRectangle(ContentBounds);
            if (cb.IsInvalid)
            {
                return false;
            }
            Rectangle2D vr = new Rectangle2D(Point2D.Empty, ViewRectangle.Size);
            cb = Rectangle2D.Union(cb, vr);
            return vr.Width < cb.Width;
        }

        private void UpdateScrollBarVisibility(bool force)
        {
            SuspendLayout();
            try
            {
                bool oldVScrollBarVisible = GetFlag(FlagVScrollBarVisible);
                bool oldHScrollBarVisible = GetFlag(FlagHScrollBarVisible);
                // Rulers are created lazily the first time either one is made visible. Until then
                // _hRuler and _vRuler are both null, and every ruler setter tests for that.
                if ((_vRulerVisible == RulerVisibility.Visible) || (_hRulerVisible == RulerVisibility.Visible))
                {
                    if (_vRuler == null || _hRuler == null)
                    {
                        CreateRulers();
                    }
                }
                bool oldHRulerVisible = (_hRuler != null) && _hRuler.Visible;
                bool oldVRulerVisible = (_vRuler != null) && _vRuler.Visible;
                if (_hRuler != null)
                {
                    _hRuler.Visible = (_hRulerVisible == RulerVisibility.Visible);
                }
                if (_vRuler != null)
                {
                    _vRuler.Visible = (_vRulerVisible == RulerVisibility.Visible);
                }
                if (_hRuler != null && _vRuler != null)
                    this._rectangleBetweenRulers.Visible = _hRuler.Visible && _vRuler.Visible;
                // When both bars are AsNeeded, each one's need is tested with both bars hidden
                // first. If only one is needed, the other is tested again, because the first bar
                // now takes up space. For example, content 5 px taller than the view needs only
                // the vertical bar, which takes width and can then make the horizontal bar
                // necessary as well.
                if ((_hScrollBarVisibility == ScrollBarVisibility.AsNeeded) &&
                    (_vScrollBarVisibility == ScrollBarVisibility.AsNeeded))
                {
                    SetFlag(FlagVScrollBarVisible, false);
                    SetFlag(FlagHScrollBarVisible, false);
                    bool hScrollBarNeeded = IsHorizontalScrollBarNeeded();
                    bool vScrollBarNeeded = IsVerticalScrollBarNeeded();
                    if (hScrollBarNeeded || vScrollBarNeeded)
                    {
                        if (hScrollBarNeeded && vScrollBarNeeded)
                        {
                            // Both needed
                            SetFlag(FlagVScrollBarVisible, true);
                            SetFlag(FlagHScrollBarVisible, true);
                        }
                        else if (hScrollBarNeeded) // only HScrollBar needed
                        {
                            SetFlag(FlagHScrollBarVisible, true);
                            // By this point the horizontal flag is set, so ViewRectangle has
                            // already lost the bar height when the vertical need is tested again.
                            SetFlag(FlagVScrollBarVisible, IsVerticalScrollBarNeeded());
                        }
                        else if (vScrollBarNeeded) // only VScrollBar needed
                        {
                            SetFlag(FlagVScrollBarVisible, true);
                            SetFlag(FlagHScrollBarVisible, IsHorizontalScrollBarNeeded());
                        }
                    }
                }
                else if (_hScrollBarVisibility == ScrollBarVisibility.AsNeeded)
                {
                    UpdateScrollBarForcedVisibility(_vScrollBarVisibility, FlagVScrollBarVisible);
                    SetFlag(FlagHScrollBarVisible, IsHorizontalScrollBarNeeded());
                }
                else if (_vScrollBarVisibility == ScrollBarVisibility.AsNeeded)
                {
                    UpdateScrollBarForcedVisibility(_hScrollBarVisibility, FlagHScrollBarVisible);
                    SetFlag(FlagVScrollBarVisible, IsVerticalScrollBarNeeded());
                }
                else
                {
                    UpdateScrollBarForcedVisibility(_vScrollBarVisibility, FlagVScrollBarVisible);
                    UpdateScrollBarForcedVisibility(_hScrollBarVisibility, FlagHScrollBarVisible);
                }
                // A hidden bar is given zero size rather than Visible=false. The width and height
                // of the bars are what the layout code and ViewRectangle read.
                _vScrollBar.Width = (GetFlag(FlagVScrollBarVisible)) ?
                    SystemInformation.VerticalScrollBarWidth : 0;
                _hScrollBar.Height = (GetFlag(FlagHScrollBarVisible)) ?
                    SystemInformation.HorizontalScrollBarHeight : 0;
                _rectangleBetweenScrollBars.Visible = (GetFlag(FlagVScrollBarVisible)) &&
                  (GetFlag(FlagHScrollBarVisible));
                // signal the control if the scrollbar visibility has changed or the force mode is on
                bool scrollBarVisibilityChanged = (oldVScrollBarVisible != GetFlag(FlagVScrollBarVisible)) ||
                   !(oldHScrollBarVisible == GetFlag(FlagHScrollBarVisible));
                bool rulersVisibilityChanged = (_hRuler != null && oldHRulerVisible != _hRuler.Visible) ||
                  (_vRuler != null && !(oldVRulerVisible == _vRuler.Visible));
                // Relayout is skipped unless something visible changed or the caller forces it, so
                // repeated calls stay cheap.
                if (scrollBarVisibilityChanged || rulersVisibilityChanged || force)
                {
                    LayoutScrollBars();
                }
                // In right-to-left layout the vertical bar sits on the left edge, so the origin of
                // the view moves when that bar changes. In left-to-right layout the origin moves
                // when the horizontal ruler changes. Either case needs a full repaint.
                if (IsRightToLeft())
                {
                    if (oldVScrollBarVisible != GetFlag(FlagVScrollBarVisible))
                    {
                        InternalInvalidate();
                    }
                }
                else if (_hRuler != null && oldHRulerVisible != _hRuler.Visible)
                {
                    InternalInvalidate();
                }
                if (scrollBarVisibilityChanged)
                {
                    OnScrollBarVisibilityChanged(EventArgs.Empty);
                }
                if (rulersVisibilityChanged)
                {
                    OnRulerVisibilityChanged(EventArgs.Empty);
                }
                // ViewSizeChanged fires after the visibility events, so listeners see the bars and
                // rulers in their final state.
                if (scrollBarVisibilityChanged || rulersVisibilityChanged || force)
                {
                    OnViewSizeChanged(EventArgs.Empty);
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("DiagramView_ScrollBarVisibilityChangedDescription")]
        public event EventHandler ScrollBarVisibilityChanged
        {
            add
            {
                Events.AddHandler(EventScrollbarVisibilityChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventScrollbarVisibilityChanged, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="ScrollBarVisibilityChanged"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnScrollBarVisibilityChanged(EventArgs args)
        {
            FireEvent(EventScrollbarVisibilityChanged, args);
        }

        protected virtual void OnViewSizeChanged(EventArgs e)
        {
            FireEvent(EventViewSizeChanged, e);
        }
        internal void UpdateScroll()
        {
            UpdateScroll(false);
        }
        internal void UpdateScroll(bool force)
        {
            // Scroll state is left alone until both scroll bars exist and the window handle
            // exists, since visibility and layout need real control sizes.
            if ((_updating != 0 && _vScrollBar == null) ||
               _hScrollBar == null || !IsHandleCreated)
            {
                return;
            }
            // Re-entry guard. Changing scroll bar visibility resizes the view, which can call
            // UpdateScroll again. A scroll bar that is adjusting the transform must not cause its
            // own range to be recomputed while it does so.
            if (GetFlag(FlagUpdatingScroll) ||
               GetFlag(FlagScrollAdjustingTransform))
            {
                return;
            }
            SetFlag(FlagUpdatingScroll, true);
            try
            {
                UpdateScrollBarVisibility(force);
            }
            finally
            {
                SetFlag(FlagUpdatingScroll, false);
            }
        }

        private void LayoutScrollBars()
        {
            if ((_vScrollBar == null) || (_hScrollBar == null) ||
               !IsHandleCreated)
            {
                return;
            }
            Size clientSize = ClientSize;
            _vScrollBar.SuspendLayout();
            _hScrollBar.SuspendLayout();
            if (_hRuler != null)
            {
                _hRuler.SuspendLayout();
                _vRuler.SuspendLayout();
            }
            if (!IsRightToLeft())
            {
                // In left-to-right layout the horizontal bar starts after the vertical ruler and
                // the vertical bar is flush right. In right-to-left layout both are mirrored.
                _hScrollBar.Location = new Point(VRulerWidth,
                   clientSize.Height - HScrollBarHeight);
                _vScrollBar.Location = new Point(clientSize.Width - VScrollBarWidth,
                   HRulerHeight);
                if (_hRuler != null)
                {
                    _hRuler.Location = new Point(VRulerWidth, 0);
                    _vRuler.Location = new Point(0, HRulerHeight);
                }
            }
            else
            {
                _hScrollBar.Location = new Point(VScrollBarWidth,
                   clientSize.Height - HScrollBarHeight);
                _vScrollBar.Location = new Point(0, HRulerHeight);
                if (_hRuler != null)
                {
                    _hRuler.Location = new Point(VScrollBarWidth, 0);
                    _vRuler.Location = new Point(clientSize.Width - VRulerWidth, HRulerHeight);
                }
            }
            _rectangleBetweenScrollBars.Location = new Point(_vScrollBar.Left, _hScrollBar.Top);
            _rectangleBetweenScrollBars.Size = new Size(VScrollBarWidth, HScrollBarHeight);
            _hScrollBar.Width = Math.Max(0, clientSize.Width - VScrollBarWidth - VRulerWidth);
            _vScrollBar.Height = Math.Max(0, clientSize.Height - HScrollBarHeight - HRulerHeight);
            if (_hRuler != null)
            {
                _rectangleBetweenRulers.Location = new Point(_vRuler.Left, _hRuler.Top);
                _rectangleBetweenRulers.Size = new Size(VRulerWidth, HRulerHeight);
                // Vertical ruler ticks face the content. They are on the right in left-to-right
                // layout and on the left in right-to-left layout.
                _vRuler.TicksAtRightOrBottom = !IsRightToLeft();
                if (IsRightToLeft())
                {
                    _hRuler.Width = Math.Max(0, clientSize.Width - VRulerWidth - VScrollBarWidth);
                }
                else
                {
                    _hRuler.Width = Math.Max(0, clientSize.Width - VRulerWidth);
                }
                _vRuler.Height = Math.Max(0, clientSize.Height - HRulerHeight);
            }
            _vScrollBar.ResumeLayout();
            _hScrollBar.ResumeLayout();
            if (_hRuler != null)
            {
                _hRuler.ResumeLayout();
                _vRuler.ResumeLayout();
            }
        }

        private int VScrollBarWidth
        {
            get
            {
                if (VScrollBar == ScrollBarVisibility.Hidden)
                {
                    return 0;
                }
                if (VScrollBar == ScrollBarVisibility.Visible)
                {
                    return SystemInformation.VerticalScrollBarWidth;
                }
                if (GetFlag(FlagVScrollBarVisible))
                {
                    return SystemInformation.VerticalScrollBarWidth;
                }
                return 0;
            }
        }

        private int HScrollBarHeight
        {
            get
            {
                if (HScrollBar == ScrollBarVisibility.Hidden)
                {
                    return 0;
                }
                if (HScrollBar == ScrollBarVisibility.Visible)
                {
                    return SystemInformation.HorizontalScrollBarHeight;
                }
                if (GetFlag(FlagHScrollBarVisible))
                {
                    return SystemInformation.HorizontalScrollBarHeight;
                }
                return 0;
            }
        }

        private int VRulerWidth
        {
            get
            {
                if (VRuler == RulerVisibility.Hidden || _vRuler == null)
                {
                    return 0;
                }
                else
                {
                    return _vRuler.Width;
                }
            }
        }
        private int HRulerHeight
        {
            get
            {
                if (HRuler == RulerVisibility.Hidden || _hRuler == null)
                {
                    return 0;
                }
                else
                {
                    return _hRuler.Height;
                }
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (HRuler == RulerVisibility.Visible || VRuler == RulerVisibility.Visible)
            {
                UpdateScroll(true);
            }
        }

        protected override void OnParentFontChanged(EventArgs e)
        {
            base.OnParentFontChanged(e);
            if (HRuler == RulerVisibility.Visible || VRuler == RulerVisibility.Visible)
            {
                UpdateScroll(true);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateAutoSizeContent();
        }

        /// <summary>
        /// Returns the default size of this DiagramView.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                // Default design-time size, in pixels.
                return new Size(400, 400);
            }
        }

        #endregion
        private Rectangle2D GetContentBounds()
        {
            return Content.GetStyledBounds(Transform.Identity);
        }

        protected void FireEvent(object key, EventArgs e)
        {
            EventHandler handler = (EventHandler)Events[key];
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Raises the <see cref="Control.CreateControl()"/> event.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            InvalidateAutoSizeContent();
            UpdateScroll(true);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control's elements are aligned to support locales using right-to-left fonts.
        /// </summary>
        /// <value>One of the RightToLeft values. The default is RightToLeft.Inherit.</value>
        /// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">The assigned value is not one of the RightToLeft values.</exception>
        public override RightToLeft RightToLeft
        {
            set
            {
                base.RightToLeft = value;
                LayoutScrollBars();
            }
        }

        private bool IsRightToLeft()
        {
            return RightToLeft == RightToLeft.Yes;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                if (System.Windows.Forms.Application.RenderWithVisualStyles &&
                    _borderStyle == BorderStyle.Fixed3D)
                {
                    // With visual styles, Fixed3D is given a plain border, which WM_NCPAINT then
                    // redraws in the theme colour. Without visual styles the classic client edge
                    // is used.
                    createParams.Style |= unchecked((int)WindowStyles.WS_BORDER);
                }
                else
                {
                    switch (_borderStyle)
                    {
                        case BorderStyle.Fixed3D:
                            createParams.ExStyle |= (int)WindowStyles.WS_EX_CLIENTEDGE;
                            break;

                        case BorderStyle.FixedSingle:
                            createParams.Style |= unchecked((int)WindowStyles.WS_BORDER);
                            break;
                    }
                }
                return createParams;
            }
        }

        [LocalizedDescription("DiagramView_DispatchEventsToObjectsDescription")]
        [DefaultValue(true)]
        [LocalizedCategory("Behavior")]
        public bool DispatchEventsToObjects
        {
            get
            {
                return GetFlag(FlagDispatchEvents);
            }
            set
            {
                SetFlag(FlagDispatchEvents, value);
            }
        }
        /// <summary>
        /// Raised after the  <see cref="DispatchEventsToObjects"/> property has been changed.
        /// </summary>
        [LocalizedDescription("DiagramView_DispatchEventsToObjectsChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler DispatchEventsToObjectsChanged
        {
            add
            {
                Events.AddHandler(EventDispatchEventsToObjectsChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventDispatchEventsToObjectsChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="DispatchEventsToObjectsChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnDispatchEventsToObjectsChanged(EventArgs e)
        {
            FireEvent(EventDispatchEventsToObjectsChanged, e);
        }

        /// <summary>
        /// Whether or not the view will display a tooltip when the mouse is hovering an element in this DiagramView.
        /// </summary>
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("DiagramView_ShowObjectToolTipsDescription")]
        [DefaultValue(true)]
        public bool ShowObjectToolTips
        {
            get
            {
                return _showTooltip;
            }
            set
            {
                _showTooltip = value;
            }
        }
        /// <summary>
        /// Raised after the <see cref="ShowObjectToolTips"/> property has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("DiagramView_ShowObjectToolTipsChangedDescription")]
        public event EventHandler ShowObjectToolTipsChanged
        {
            add
            {
                Events.AddHandler(EventShowObjectToolTipsChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventShowObjectToolTipsChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="ShowObjectToolTipsChanged"/> event. 
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnShowObjectToolTipsChanged(EventArgs e)
        {
            FireEvent(EventShowObjectToolTipsChanged, e);
        }
        /// <summary>
        /// How the view will resize the content when the size of the view has changed.
        /// </summary>
        /// <remarks>
        /// The default value is <seealso cref="ResizeMode.Zoom"/>.
        /// </remarks>
        [LocalizedDescription("DiagramView_AutoSizeContentModeDescription")]
        [LocalizedCategory("Behavior")]
        [DefaultValue(ResizeMode.Zoom)]
        public ResizeMode AutoSizeContentMode
        {
            get
            {
                return _autoSizeContentMode;
            }
            set
            {
                if (_autoSizeContentMode != value)
                {
                    _autoSizeContentMode = value;
                    InvalidateAutoSizeContent();
                    OnAutoSizeContentModeChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Raised after the <see cref="AutoSizeContentMode"/> property has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("DiagramView_AutoSizeContentModeChangedDescription")]
        public event EventHandler AutoSizeContentModeChanged
        {
            add
            {
                Events.AddHandler(EventAutoSizeContentModeChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventAutoSizeContentModeChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="AutoSizeContentModeChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnAutoSizeContentModeChanged(EventArgs e)
        {
            FireEvent(EventAutoSizeContentModeChanged, e);
        }
        ///<summary>
        /// Whether or not to resize the content when the size of this DiagramView has changed.
        ///</summary>
        ///<remarks>The default value is false.</remarks>
        [LocalizedDescription("DiagramView_AutoSizeContentDescription")]
        [LocalizedCategory("Behavior")]
        [DefaultValue(false)]
        public bool AutoSizeContent
        {
            get
            {
                return GetFlag(FlagAutoSizeContent);
            }
            set
            {
                if (value != AutoSizeContent)
                {
                    SetFlag(FlagAutoSizeContent, value);
                    InvalidateAutoSizeContent();
                    OnAutoSizeContentChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Raised after the <see cref="AutoSizeContent"/> property has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("DiagramView_AutoSizeContentChangedDescription")]
        public event EventHandler AutoSizeContentChanged
        {
            add
            {
                Events.AddHandler(EventAutoSizeContentChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventAutoSizeContentChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="AutoSizeContentChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnAutoSizeContentChanged(EventArgs e)
        {
            FireEvent(EventAutoSizeContentChanged, e);
        }

        /// <summary>
        /// The transformation between the content Cartesian space and the screen space.
        /// </summary>
        ///<remarks>The default value is the identity transformation.</remarks>
        /// <exception cref="ArgumentException">if the new transform is not invertible.</exception>
        [Browsable(false)]
        [LocalizedCategory("Appearance")]
        public Transform Transform
        {
            get
            {
                return _transform;
            }
            set
            {
                // A transform that cannot be inverted is rejected, because hit testing and
                // snapping both map points through the inverse.
                if (!value.IsInvertible)
                {
                    throw new ArgumentException("Transformer non invertible");
                }
                if (!_transform.Equals(value))
                {
                    InternalSetTransform(value);
                }
            }
        }

        private bool ShouldSerializeTransform()
        {
            // The transform is not serialized while AutoSizeContent is on, since it is recomputed
            // from the view size.
            return (Transform != Transform.Identity) && !AutoSizeContent;
        }
        private void ResetTransform()
        {
            Transform = Transform.Identity;
        }

        /// <summary>
        /// Occurs before the <see cref="Transform"/> property is going to change.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("DiagramView_TransformChangingDescription")]
        public event TransformChangeEventHandler TransformChanging;
        /// <summary>
        /// Raises the <see cref="TransformChanging"/> event.
        /// </summary>
        /// <param name="e">An <see cref="TransformChangeEventArgs"/> containing event data.</param>
        protected virtual void OnTransformChanging(TransformChangeEventArgs e)
        {
            if (TransformChanging != null)
            {
                TransformChanging(this, e);
            }
        }
        /// <summary>
        /// Occurs after the <see cref="Transform"/> property has changed.
        /// </summary>
        [LocalizedDescription("DiagramView_TransformChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event TransformChangeEventHandler TransformChanged;
        /// <summary>
        /// Raises the <see cref="TransformChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="TransformChangeEventArgs"/> containing event data.</param>
        protected virtual void OnTransformChanged(TransformChangeEventArgs e)
        {
            // Any change of view transform ends an in-place edit and commits it, because the
            // editor's bounds were computed for the old transform.
            if (_editControl != null)
            {
                StopEditText(true);
            }
            if (TransformChanged != null)
            {
                TransformChanged(this, e);
            }
        }
        ///<summary>
        /// Whether or not the aspect ratio of the transform must be kept when scaling.
        ///</summary>
        ///<remarks>The default value is true.</remarks>
        [LocalizedCategory("Appearance")]
        [DefaultValue(true)]
        [LocalizedDescription("DiagramView_KeepAspectRatioDescription")]
        public bool KeepAspectRatio
        {
            get
            {
                return GetFlag(FlagKeepAspectRatio);
            }
            set
            {
                if (value != KeepAspectRatio)
                {
                    SetFlag(FlagKeepAspectRatio, value);
                    InvalidateAutoSizeContent();
                    OnKeepAspectRatioChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="KeepAspectRatio"/> property has changed.
        /// </summary>
        [LocalizedDescription("DiagramView_KeepAspectRatioChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler KeepAspectRatioChanged
        {
            add
            {
                Events.AddHandler(EventKeepAspectRatioChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventKeepAspectRatioChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="KeepAspectRatioChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnKeepAspectRatioChanged(EventArgs e)
        {
            FireEvent(EventKeepAspectRatioChanged, e);
        }
        ///<summary>
        /// The minimum zoom factor on the scaling in Cartesian coordinates.
        ///</summary>
        ///<remarks>The default value is 0.01f</remarks>
        /// <exception cref="ArgumentException">if the value is negative or greater than
        /// the maximum zoom.</exception>
        [LocalizedDescription("DiagramView_MinimumZoomDescription")]
        [TypeConverter(typeof(ZoomConverter))]
        [DefaultValue(0.01f)]
        [LocalizedCategory("Behavior")]
        public float MinimumZoom
        {
            get
            {
                return _minZoom;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException("value must be greater or equal to zero");
                }
                // During initialization the minimum may briefly exceed the maximum, so that
                // designer-generated code can set the two in either order.
                if (value > MaximumZoom && !IsInitializing())
                {
                    throw new ArgumentException("value must be lower than maximum zoom");
                }
                if (_minZoom != value)
                {
                    float old = _minZoom;
                    _minZoom = value;
                    // Only a tighter limit forces the current transform to be clamped again. The
                    // cached at-limit state is cleared first so that it is recomputed.
                    if (value > old)
                    {
                        _atXLimit = _atYLimit = false;
                        InternalSetTransform(_transform);
                    }
                    OnMinimumZoomChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="MinimumZoom"/> property has changed.
        /// </summary>
        [LocalizedDescription("DiagramView_MinimumZoomChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler MinimumZoomChanged
        {
            add
            {
                Events.AddHandler(EventMinimumZoomChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventMinimumZoomChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="MinimumZoomChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnMinimumZoomChanged(EventArgs e)
        {
            FireEvent(EventMinimumZoomChanged, e);
        }
        ///<summary>
        /// The maximum zoom factor on the scaling in Cartesian coordinates.
        ///</summary>
        ///<remarks>The default value is 1000f.</remarks>
        [DefaultValue(1000.0f)]
        [LocalizedCategory("Behavior")]
        [TypeConverter(typeof(ZoomConverter))]
        [LocalizedDescription("DiagramView_MaximumZoomDescription")]
        public float MaximumZoom
        {
            get
            {
                return _maxZoom;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException("value must be greater than zero");
                }
                if (value < MinimumZoom && !IsInitializing())
                {
                    throw new ArgumentException("value must be greater than minimum zoom");
                }
                if (_maxZoom != value)
                {
                    float old = _maxZoom;
                    _maxZoom = value;
                    if (value < old)
                    {
                        _atXLimit = _atYLimit = false;
                        InternalSetTransform(_transform);
                    }
                    OnMaximumZoomChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="MaximumZoom"/> property has changed.
        /// </summary>
        [LocalizedDescription("DiagramView_MaximumZoomChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler MaximumZoomChanged
        {
            add
            {
                Events.AddHandler(EventMaximumZoomChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventMaximumZoomChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="MaximumZoomChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnMaximumZoomChanged(EventArgs e)
        {
            FireEvent(EventMaximumZoomChanged, e);
        }
        ///<summary>
        /// Whether or not the view should center the point of the view when zooming.
        ///</summary>
        ///<remarks>The default value is true.</remarks>
        [DefaultValue(true)]
        [LocalizedDescription("DiagramView_RecenterZoomDescription")]
        [LocalizedCategory("Behavior")]
        public bool RecenterZoom
        {
            get
            {
                return GetFlag(FlagRecenterZoom);
            }
            set
            {
                if (value != RecenterZoom)
                {
                    SetFlag(FlagRecenterZoom, value);
                    OnRecenterZoomChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="RecenterZoom"/> property has changed.
        /// </summary>
        [LocalizedDescription("DiagramView_RecenterZoomChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler RecenterZoomChanged
        {
            add
            {
                Events.AddHandler(EventRecenterZoomChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRecenterZoomChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="RecenterZoomChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnRecenterZoomChanged(EventArgs e)
        {
            FireEvent(EventRecenterZoomChanged, e);
        }
        /// <summary>
        /// The default zoom factor used when zooming in or out with the keys.
        /// </summary>
        /// <remarks>The default value is 1.5f</remarks>
        /// <exception cref="ArgumentException">if value is lower or equal to 1.</exception>
        [LocalizedDescription("DiagramView_DefaultZoomFactorDescription")]
        [DefaultValue(1.5f)]
        [LocalizedCategory("Behavior")]
        public float DefaultZoomFactor
        {
            get
            {
                return _defaultZoomFactor;
            }
            set
            {
                // Factors of 1 or less are rejected. Zooming out uses the reciprocal, so a factor
                // below 1 would swap zoom in and zoom out.
                if (value <= 1)
                {
                    throw new ArgumentException("value must be greater than 1");
                }
                if (value != _defaultZoomFactor)
                {
                    _defaultZoomFactor = value;
                    OnDefaultZoomFactorChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="DefaultZoomFactor"/> property has changed.
        /// </summary>
        [LocalizedDescription("DiagramView_DefaultZoomFactorChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler DefaultZoomFactorChanged
        {
            add
            {
                Events.AddHandler(EventDefaultZoomFactorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventDefaultZoomFactorChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="DefaultZoomFactorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnDefaultZoomFactorChanged(EventArgs e)
        {
            FireEvent(EventDefaultZoomFactorChanged, e);
        }
        ///<summary>
        /// Whether or not the mouse wheel should perform zooming.
        ///</summary>
        ///<remarks>The default value is true.</remarks>
        [LocalizedDescription("DiagramView_WheelZoomDescription")]
        [DefaultValue(true)]
        [LocalizedCategory("Behavior")]
        public bool WheelZoom
        {
            get
            {
                return GetFlag(FlagWheelZoom);
            }
            set
            {
                if (value != WheelZoom)
                {
                    SetFlag(FlagWheelZoom, value);
                    OnWheelZoomChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="WheelZoom"/> property has changed.
        /// </summary>
        [LocalizedDescription("DiagramView_WheelZoomChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler WheelZoomChanged
        {
            add
            {
                Events.AddHandler(EventWheelZoomChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventWheelZoomChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="WheelZoomChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnWheelZoomChanged(EventArgs e)
        {
            FireEvent(EventWheelZoomChanged, e);
        }

        ///<summary>
        /// Whether or not the mouse wheel should perform scrolling.
        ///</summary>
        ///<remarks>The default value is true.</remarks>
        [LocalizedCategory("Behavior")]
        [DefaultValue(true)]
        [LocalizedDescription("DiagramView_WheelScrollDescription")]
        public bool WheelScroll
        {
            get
            {
                return GetFlag(FlagWheelScroll);
            }
            set
            {
                if (value != WheelScroll)
                {
                    SetFlag(FlagWheelScroll, value);
                    OnWheelScrollChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="WheelScroll"/> property has changed.
        /// </summary>
        [LocalizedDescription("DiagramView_WheelScrollChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler WheelScrollChanged
        {
            add
            {
                Events.AddHandler(EventWheelScrollChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventWheelScrollChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="WheelScrollChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnWheelScrollChanged(EventArgs e)
        {
            FireEvent(EventWheelScrollChanged, e);
        }

        /// <summary>
        /// The default zoom factor used when zooming in and out with the wheel.
        /// </summary>
        /// <exception cref="ArgumentException">if value is lower or equal to 1.</exception>
        [LocalizedCategory("Behavior")]
        [DefaultValue(1.2f)]
        [LocalizedDescription("DiagramView_DefaultMouseWheelZoomFactorDescription")]
        public float DefaultMouseWheelZoomFactor
        {
            get
            {
                return _defaultWheelZoomFactor;
            }
            set
            {
                if (value <= 1)
                {
                    throw new ArgumentException("value must be greater than 1");
                }
                if (value != _defaultWheelZoomFactor)
                {
                    _defaultWheelZoomFactor = value;
                    OnDefaultMouseWheelZoomFactorChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="DefaultMouseWheelZoomFactor"/> property has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("DiagramView_DefaultMouseWheelZoomFactorChangedDescription")]
        public event EventHandler DefaultMouseWheelZoomFactorChanged
        {
            add
            {
                Events.AddHandler(EventDefaultMouseWheelZoomFactorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventDefaultMouseWheelZoomFactorChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="DefaultMouseWheelZoomFactorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnDefaultMouseWheelZoomFactorChanged(EventArgs e)
        {
            FireEvent(EventDefaultMouseWheelZoomFactorChanged, e);
        }

        /// <summary>
        /// The current interactor in this view.
        /// </summary>
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("DiagramView_InteractorDescription")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ViewInteractor Interactor
        {
            get
            {
                return _interactor;
            }
            set
            {
                if (_interactor != value)
                {
                    // The old interactor is detached before the new one is attached, and any
                    // auto-scroll it started is validated and stopped.
                    if (_interactor != null)
                    {
                        _interactor.View = null;
                    }
                    _interactor = value;
                    if (_interactor != null)
                    {
                        _interactor.View = this;
                    }
                    StopAutoScroll();
                    OnInteractorChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="Interactor"/> property has changed.
        /// </summary>
        [LocalizedDescription("DiagramView_InteractorChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler InteractorChanged
        {
            add
            {
                Events.AddHandler(EventInteractorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventInteractorChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="InteractorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnInteractorChanged(EventArgs e)
        {
            FireEvent(EventInteractorChanged, e);
        }
        ///<summary>
        /// The property affects the value of the ranges for both scrollbars.
        ///</summary>
        ///<remarks>
        /// If you want to position objects in a Diagram without the restrictions of the scrollbars,
        /// set the property to true.
        ///</remarks>
        [LocalizedCategory("Behavior")]
        [DefaultValue(false)]
        [LocalizedDescription("DiagramView_InfiniteScrollDescription")]
        public bool InfiniteScroll
        {
            get
            {
                // The vertical bar holds the infinite-scroll and instant-scroll state, and the
                // setters keep both bars equal.
                return _vScrollBar.InfiniteScroll;
            }
            set
            {
                if (InfiniteScroll != value)
                {
                    _vScrollBar.InfiniteScroll = value;
                    _hScrollBar.InfiniteScroll = value;
                    UpdateScroll();
                    OnInfiniteScrollChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="InfiniteScroll"/> property has changed.
        /// </summary>
        [LocalizedDescription("DiagramView_InfiniteScrollChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler InfiniteScrollChanged
        {
            add
            {
                Events.AddHandler(EventInfiniteScrollChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventInfiniteScrollChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="InfiniteScrollChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnInfiniteScrollChanged(EventArgs e)
        {
            FireEvent(EventInfiniteScrollChanged, e);
        }
        ///<summary>
        /// Whether or not the view is scrolled while the scrollbar thumbs are dragged.
        ///</summary>
        ///<remarks>The default value is true.</remarks>
        [LocalizedCategory("Behavior")]
        [DefaultValue(true)]
        [LocalizedDescription("DiagramView_InstantScrollDescription")]
        public bool InstantScroll
        {
            get
            {
                return _vScrollBar.InstantScroll;
            }
            set
            {
                if (InstantScroll != value)
                {
                    _vScrollBar.InstantScroll = value;
                    _hScrollBar.InstantScroll = value;
                    OnInstantScrollChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="InstantScroll"/> property has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("DiagramView_InstantScrollChangedDescription")]
        public event EventHandler InstantScrollChanged
        {
            add
            {
                Events.AddHandler(EventInstantScrollChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventInstantScrollChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="InstantScrollChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnInstantScrollChanged(EventArgs e)
        {
            FireEvent(EventInstantScrollChanged, e);
        }

        [LocalizedDescription("DiagramView_BackColorDescription")]
        [LocalizedCategory("Appearance")]
        [Localizable(true)]
        [DefaultValue(typeof(Color), "Window")]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }
        ///<inheritdoc/>
        public override void ResetBackColor()
        {
            BackColor = SystemColors.Window;
        }

        [DefaultValue(typeof(Color), "WindowText")]
        [Browsable(false)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }
        ///<inheritdoc/>
        public override void ResetForeColor()
        {
            ForeColor = SystemColors.WindowText;
        }

        ///<inheritdoc/>
        [Browsable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// The border style of this control.
        /// </summary>
        /// <remarks>
        /// The default value is BorderStyle.Fixed3D.
        /// </remarks>
        [Localizable(true)]
        [DefaultValue(BorderStyle.Fixed3D)]
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("DiagramView_BorderStyleDescription")]
        public BorderStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    UpdateStyles();
                    UpdateScroll();
                    LayoutScrollBars();
                    InternalInvalidate();
                    OnBorderStyleChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="BorderStyle"/> property has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("DiagramView_BorderStyleChangedDescription")]
        public event EventHandler BorderStyleChanged
        {
            add
            {
                Events.AddHandler(EventBorderStyleChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventBorderStyleChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="BorderStyleChanged"/> event. 
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnBorderStyleChanged(EventArgs e)
        {
            FireEvent(EventBorderStyleChanged, e);
        }
        ///<summary>
        /// Whether or not to display this DiagramView in antialiasing mode.
        ///</summary>
        ///<remarks>The default value is true.</remarks>
        [DefaultValue(true)]
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("DiagramView_AntialiasingDescription")]
        public bool Antialiasing
        {
            get
            {
                return GetFlag(FlagAntialiasing);
            }
            set
            {
                if (value != Antialiasing)
                {
                    SetFlag(FlagAntialiasing, value);
                    InternalInvalidate();
                    OnAntialiasingChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Occurs after the <see cref="Antialiasing"/> property has changed.
        /// </summary>
        [LocalizedDescription("DiagramView_AntialiasingChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler AntialiasingChanged
        {
            add
            {
                Events.AddHandler(EventAntialiasingChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventAntialiasingChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="AntialiasingChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnAntialiasingChanged(EventArgs e)
        {
            FireEvent(EventAntialiasingChanged, e);
        }
        /// <summary>
        /// The layer management of this DiagramView.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("Appearance")]
        internal GraphicLayerCollection Layers
        {
            get
            {
                return _layers;
            }
        }

        private void _contentsLayer_ContentsChanged(object sender, ContentChangeEventArgs e)
        {
            OnContentChanged(e);
        }
        /// <summary>
        /// The tool layer.
        /// </summary>
        [LocalizedDescription("DiagramView_ToolLayerDescription")]
        [DefaultValue(null)]
        [LocalizedCategory("Behavior")]
        public GraphicContainer ToolLayer
        {
            get
            {
                return _toolLayer.Content;
            }
            set
            {
                _toolLayer.Content = value;
            }
        }
        ///<summary>
        /// The content of this DiagramView.
        ///</summary>
        ///<remarks>
        /// By default, the content is null.
        ///</remarks>
        [LocalizedDescription("DiagramView_ContentDescription")]
        [DefaultValue(null)]
        [LocalizedCategory("Data")]
        public GraphicContainer Content
        {
            get
            {
                return _contentLayer.Content;
            }
            set
            {
                _contentLayer.Content = value;
            }
        }
        internal GraphicLayer ContentLayer
        {
            get
            {
                return _contentLayer;
            }
        }
        /// <summary>
        /// Occurs after the content has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("DiagramView_ContentChangedDescription")]
        public event ContentChangeEventHandler ContentChanged;

        /// <summary>
        /// Raises the <see cref="ContentChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ContentChangeEventArgs"/> containing event data.</param>
        protected virtual void OnContentChanged(ContentChangeEventArgs e)
        {
            if (e.OldContent != null)
            {
                e.OldContent.Changed -= ContentsHasChanged;
                // Old content that was attached for graph layout has its reference view cleared.
                // New content is given this view only if no other view already claims it, so the
                // first view keeps the reference.
                if (e.OldContent.SupportsGraphLayout())
                {
                    GraphicContainerAdapter.SetReferenceView(e.OldContent, null);
                }
            }
            if (e.NewContent != null)
            {
                e.NewContent.Changed += ContentsHasChanged;
                if (e.NewContent.SupportsGraphLayout() &&
                   GraphicContainerAdapter.GetReferenceView(e.NewContent) == null)
                {
                    GraphicContainerAdapter.SetReferenceView(e.NewContent, this);
                }
            }
            // Interaction state that points into the old content is dropped: captures, hover,
            // tooltip and cursor. Stale targets could otherwise receive events after the swap.
            _contentBoundsBeforeResize = Rectangle2D.Invalid;
            InvalidateAutoSizeContent();
            ReleaseMouseCapture();
            ReleaseKeyCapture();
            ReleaseCurrentHovered();
            HideToolTip();
            RestoreCursor();
            if (!IsUpdating && _contentBounds.IsEmpty)
            {
                UpdateScroll();
                OnContentBoundChanged(EventArgs.Empty);
            }

            if (ContentChanged != null)
            {
                ContentChanged(this, e);
            }
        }

        private void ContentsHasChanged(object sender,
           GraphicChangeEventArgs args)
        {
            // Only changes to the styled bounds of the root content matter here. Changes to
            // children reach the root as bounds changes when they affect its extent.
            if (args.IsStyledBoundsChangeEvent &&
               _contentLayer != null && _contentLayer.Content == args.Source)
            {
                // A bounds change caused by the view's own auto-sizing keeps the saved original
                // geometry. Any other change makes it stale.
                if (!_autoSizingContent)
                {
                    _contentBoundsBeforeResize = Rectangle2D.Invalid;
                }
                InvalidateAutoSizeContent();
                // Scroll ranges follow content changes only when ContentBounds is derived from the
                // content, that is, when no explicit bounds are set.
                if (!IsUpdating && _contentBounds.IsEmpty)
                {
                    UpdateScroll();
                    OnContentBoundChanged(EventArgs.Empty);
                }
            }
        }
        ///<summary>
        /// The margins around the content of this DiagramView.
        ///</summary>
        ///<remarks>
        /// The default value is a uniform margin of 10.
        ///</remarks>
        [LocalizedDescription("DiagramView_ContentMarginsDescription")]
        [LocalizedCategory("Behavior")]
        [DefaultValue(typeof(Margins), "10")]
        public Margins ContentMargins
        {
            get
            {
                // The horizontal bar holds the margins, and the setter keeps both bars equal.
                return _hScrollBar.Margins;
            }
            set
            {
                if (ContentMargins != value)
                {
                    _hScrollBar.Margins = value;
                    _vScrollBar.Margins = value;
                    InvalidateAutoSizeContent();
                }
            }
        }

        ///<summary>
        /// A rectangle in the Cartesian space that bounds the content 
        /// in this DiagramView disregarding any infinite scroll settings. 
        ///</summary>
        ///<remarks>
        /// If <seealso cref="Rectangle2D.Empty"/> is assigned to it, the view
        /// will use the <seealso cref="ILOG.Diagrammer.GraphicObject.GetStyledBounds(Transform)"/> of the content.
        ///</remarks>
        [LocalizedCategory("Behavior")]
        [Browsable(false)]
        [LocalizedDescription("DiagramView_ContentBoundsDescription")]
        public Rectangle2D ContentBounds
        {
            get
            {
                // An explicit ContentBounds takes precedence. With no content, the stored value is
                // returned, which is Empty unless one was set.
                if (!_contentBounds.IsEmpty ||
                   Content == null)
                {
                    return _contentBounds;
                }
                return GetContentBounds();
            }
            set
            {
                if (_contentBounds != value)
                {
                    _contentBounds = value;
                    UpdateScroll();
                    OnContentBoundChanged(EventArgs.Empty);
                }
            }
        }

        internal bool ShouldSerializeContentBounds()
        {
            return !_contentBounds.IsEmpty;
        }
        private void ResetContentBounds()
        {
            ContentBounds = Rectangle2D.Empty;
        }
        /// <summary>
        /// Occurs after the <see cref="ContentBounds"/> property has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("DiagramView_ContentBoundsChangedDescription")]
        public event EventHandler ContentBoundsChanged
        {
            add
            {
                Events.AddHandler(EventContentBoundsChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventContentBoundsChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="ContentBoundsChanged"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnContentBoundChanged(EventArgs args)
        {
            FireEvent(EventContentBoundsChanged, args);
        }
        ///<overloads>Render this DiagramView to a bitmap.</overloads>
        ///<summary>
        /// Renders the entire content of this DiagramView to a bitmap.
        ///</summary>
        ///<remarks>
        /// This method uses <seealso cref="System.Drawing.Imaging.PixelFormat.Format32bppArgb"/>
        /// for <seealso cref="System.Drawing.Bitmap"/> creation and background color is filled
        /// with <seealso cref="BackColor"/> parameter.
        /// </remarks>
        public Bitmap ToBitmap(int width, int height)
        {
            return ToBitmap(width, height, true, BackColor, false);
        }

        /// <summary>
        /// Converts the current content to a bitmap.
        /// </summary>
        /// <param name="width">The width of the resulting bitmap.</param>
        /// <param name="height">The height of the resulting bitmap.</param>
        /// <param name="keepAspectRatio">whether or not to keep the aspect ratio of the content.</param>
        /// <param name="background">The background color of the bitmap; or <c>Color.Empty</c> for a transparent background.</param>
        /// <param name="visibleArea">whether to take only the visible part of the content.</param>
        /// <returns>The resulting bitmap.</returns>
        public Bitmap ToBitmap(int width, int height, bool keepAspectRatio,
            Color background, bool visibleArea)
        {
            Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // Color.Empty leaves the bitmap fully transparent.
            if (background != Color.Empty)
            {
                using (Graphics graph = System.Drawing.Graphics.FromImage(bitmap))
                {
                    using (Brush backBrush = new SolidBrush(background))
                    {
                        graph.FillRectangle(backBrush, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                    }
                }
            }

            ToBitmap(bitmap, keepAspectRatio, visibleArea);

            return bitmap;
        }

        /// <summary>
        /// Converts the current content to a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap for rendering. It can be written or unwritten.</param>
        /// <param name="keepAspectRatio">whether or not to keep the aspect ratio of the content.</param>
        /// <param name="visibleArea">whether to take only the visible part of the content.</param>
        public void ToBitmap(Bitmap bitmap, bool keepAspectRatio,
            bool visibleArea)
        {
            // visibleArea maps the current view rectangle back into content space. Otherwise the
            // content bounds are used, grown by the margins.
            Rectangle2D r = (visibleArea) ?
               Transform.Inverse().TransformRectangle((Rectangle2D)ViewRectangle) :
               ContentMargins.Inflate(ContentBounds);
            ToBitmap(bitmap, r, keepAspectRatio);
        }

        /// <summary>
        /// Renders a specific rectangle of the content to a bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap for rendering. It can be written or unwritten.</param>
        /// <param name="contentArea">The area to map.</param>
        /// <param name="keepAspectRatio">whether or not to keep the aspect ratio of the content.</param>
        /// <exception cref="System.ArgumentNullException">if <paramref name="bitmap"/> is null.</exception>
        public void ToBitmap(Bitmap bitmap, Rectangle2D contentArea, bool keepAspectRatio)
        {
            // With no content, the bitmap is returned unchanged, and the null bitmap check is
            // never reached.
            if (Content == null)
            {
                return;
            }
            if (bitmap == null)
            {
                throw new ArgumentNullException("bitmap");
            }

            using (System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(bitmap))
            {
                if (Antialiasing)
                {
                    graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                }
                Transform tr = new Transform(
                    contentArea,
                    new Rectangle2D(0, 0, bitmap.Width, bitmap.Height),
                    keepAspectRatio);
                using (DrawingContext context = CreateDrawingContext(graph))
                {
                    // ClearType is turned off because it needs an opaque known background, which
                    // an ARGB bitmap does not provide.
                    context.CanUseClearType = false;
                    graph.SetClip(new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                    context.PushTransform(tr);
                    Content.PaintContent(context);
                }
            }
        }
        /// <summary>
        /// Raises the <see cref="Control.Paint"/> event.
        /// </summary>
        /// <param name="evt">A <see cref="PaintEventArgs"/> containing event data.</param>
        protected override void OnPaint(PaintEventArgs evt)
        {
            UpdateRulerSelection();
            ValidateAutoSizeContent();
            System.Drawing.Graphics graphics = evt.Graphics;
            System.Drawing.Drawing2D.SmoothingMode oldMode = graphics.SmoothingMode;
            System.Drawing.Region oldClip = null;
            // With antialiasing, the clip is grown by 1 px so that edge pixels are redrawn, then
            // limited to the view so that rulers and bars are left alone.
            if (Antialiasing)
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                oldClip = graphics.Clip;
                RectangleF newClip = graphics.ClipBounds;
                newClip.Inflate(1, 1);
                newClip.Intersect(ViewRectangle);
                graphics.Clip = new System.Drawing.Region(newClip);
            }
            try
            {
                using (DrawingContext ctx = this.CreateDrawingContext(graphics))
                {
                    // All layers paint relative to the top-left corner of the view rectangle.
                    ctx.PushTransform(new Transform(ViewRectangle.Location));
                    if (!_grid.ShowOnTop)
                    {
                        _grid.Paint(ctx, this);
                    }
                    _layers.Paint(ctx);
                    if (_grid.ShowOnTop)
                    {
                        _grid.Paint(ctx, this);
                    }

                    // An interactor that draws its ghost on top has the view offset popped and
                    // draws in client coordinates, after the grid and all layers.
                    if (_interactor != null && _interactor.DrawsGhostOnTop)
                    {
                        ctx.PopTransform();
                        _interactor.DrawGhost(ctx);
                    }
                }
            }
            finally
            {
                if (Antialiasing)
                {
                    graphics.SmoothingMode = oldMode;
                    graphics.Clip = oldClip;
                }
            }
            // The licence decoration is painted after the base Paint event, so it covers anything
            // drawn by Paint handlers.
            base.OnPaint(evt);
            PaintLicenseDecoration(graphics);
        }
        private void PaintInteractorGhost(DrawingContext context)
        {
            if (_interactor != null && !_interactor.DrawsGhostOnTop)
            {
                // When the ghost is drawn in layer order, the view offset is popped around the
                // drawing and then pushed back, so the layers painted after it keep their offset.
                Transform oldTransform = context.Transform;
                context.PopTransform();
                _interactor.DrawGhost(context);
                context.PushTransform(oldTransform);
            }
        }
        private class InteractionLayer : GraphicLayer
        {
            DiagramView _view;
            public InteractionLayer(DiagramView view)
            {
                _view = view;
            }
            public override void Paint(DrawingContext context)
            {
                _view.PaintInteractorGhost(context);
            }
        }
        private class RectangleBetweenRulers : Control
        {
            internal DiagramView View { get; set; }
            protected override void OnPaint(PaintEventArgs e)
            {
                if (View.HRuler == RulerVisibility.Visible &&
                   View.VRuler == RulerVisibility.Visible)
                {
                    using (Pen pen = new Pen(SystemColors.ControlDark))
                    {
                        e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
                        if (View.IsRightToLeft())
                        {
                            e.Graphics.DrawLine(pen, 0, 0, 0, Height);
                        }
                        else
                        {
                            e.Graphics.DrawLine(pen, Width - 1, 0, Width - 1, Height);
                        }
                    }
                }
            }
        }

        private static readonly string LicenseTitle = "IBM ILOG Diagram for .NET";
        private static System.Drawing.Bitmap LicenseBmp;

        private static void InitLicenseMessage(System.Drawing.Graphics g,
            string licenseMsg)
        {
            System.Drawing.Font fTitle = new System.Drawing.Font(
                  "Arial",
                  20.0f,
                  System.Drawing.FontStyle.Bold);
            System.Drawing.Font f = new System.Drawing.Font(
               "Arial",
               14.0f,
               System.Drawing.FontStyle.Bold);
            System.Drawing.SizeF s =
               g.MeasureString(
                  LicenseTitle,
                  fTitle,
                  int.MaxValue,
                  System.Drawing.StringFormat.GenericTypographic);
            System.Drawing.SizeF s2 =
               g.MeasureString(
                  licenseMsg,
                  f,
                  int.MaxValue,
                  System.Drawing.StringFormat.GenericTypographic);
            System.Drawing.SizeF size = new System.Drawing.SizeF(
                  System.Math.Max(s.Width, s2.Width),
                  s.Height + s2.Height);
            // The tile is twice the width and four times the height of the text block, which
            // leaves empty space between repeats.
            int width = (int)(size.Width * 2);
            int height = (int)(size.Height * 4);
            LicenseBmp = new System.Drawing.Bitmap(width, height,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (GraphicsPath path = new GraphicsPath())
            {
                // GraphicsPath takes the em size in pixels, so points are converted at 96 DPI. For
                // example, 20 pt gives 26.67 px.
                path.AddString((string)LicenseTitle,
                   fTitle.FontFamily,
                   (int)fTitle.Style,
                   fTitle.SizeInPoints * 96 / 72,
                   new PointF(0, 0),
                   System.Drawing.StringFormat.GenericTypographic);
                path.AddString((string)licenseMsg,
                   f.FontFamily,
                   (int)f.Style,
                   f.SizeInPoints * 96 / 72,
                   new PointF(0, fTitle.SizeInPoints * 96 / 72),
                   System.Drawing.StringFormat.GenericTypographic);
                using (System.Drawing.Graphics brushGraphics = System.Drawing.Graphics.FromImage(LicenseBmp))
                {
                    using (
                       System.Drawing.Pen brushPen =
                       new System.Drawing.Pen(
                          System.Drawing.Color.FromArgb(200, System.Drawing.Color.IndianRed)))
                    {
                        brushGraphics.SmoothingMode =
                           System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        brushGraphics.DrawPath(brushPen, path);
                    }
                }
            }
        }

        private void InitEvalMessage(System.Drawing.Graphics g)
        {
            // The watermark bitmap is static and built once, then shared by every view.
            if (LicenseBmp != null)
            {
                return;
            }
            const string evalMsg = "Evaluation Version Expires on ";
            string expDate = ((ILOGLicense)_license).ExpirationDate.ToShortDateString();
            InitLicenseMessage(g, evalMsg + expDate);
        }

        private void PaintLicenseDecoration(System.Drawing.Graphics g)
        {
            ILOGLicense l = _license as ILOGLicense;
            // The watermark appears only under an evaluation licence, and only for views created
            // with displayEvalMsg set.
            if (l != null && l.IsEval && GetFlag(FlagEvalMsg))
            {
                InitEvalMessage(g);
                TextureBrush texture =
                   new TextureBrush(LicenseBmp, WrapMode.Tile);
                System.Drawing.Drawing2D.Matrix matrix;
                try
                {
                    matrix = texture.Transform;
                    // The tiled texture is shifted by the view translation, so the watermark
                    // scrolls with the content.
                    matrix.Translate(Transform.DX, Transform.DY);
                    texture.Transform = matrix;
                    g.FillRectangle(texture, ViewRectangle);
                }
                finally
                {
                    if (texture != null)
                    {
                        texture.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// The snap grid of this DiagramView.
        /// </summary>
        /// <remarks>
        /// The default value is 20x20 unit-size grid (snap disabled).
        /// </remarks>
        [Localizable(true)]
        [LocalizedDescription("DiagramView_GridDescription")]
        [MergableProperty(false)]
        [AmbientValue(null)]
        [LocalizedCategory("Behavior")]
        public Grid Grid
        {
            get
            {
                return _grid;
            }
            set
            {
                if (_grid != value)
                {
                    if (_grid != null && _grid.Mutable)
                    {
                        _grid.Changed -= _grid_Changed;
                    }
                    // Null means the shared default grid. Change events are subscribed only on
                    // mutable grids.
                    _grid = (value == null) ? Grid._DefaultGrid : value;
                    if (_grid != null && _grid.Mutable)
                    {
                        _grid.Changed += _grid_Changed;
                    }
                    InternalInvalidate();
                    OnGridChanged(EventArgs.Empty);
                }
            }
        }
        private void _grid_Changed(object sender, StyleChangeEventArgs e)
        {
            InternalInvalidate();
        }
        private bool ShouldSerializeGrid()
        {
            // The grid is serialized when it is shared or differs from the default, so an explicit
            // shared grid is never lost.
            return ((Grid == null) || (Grid.IsShared) ||
               !Grid.Equals(Grid._DefaultGrid));
        }
        /// <summary>
        /// Raises the GridChanged event.
        /// </summary>
        protected virtual void OnGridChanged(EventArgs e)
        {
            FireEvent(EventGridChanged, e);
        }

        /// <summary>
        /// Snaps the point upon the grid.
        /// </summary>
        /// <param name="point">The point to snap.</param>
        /// <returns>a point still in Cartesian space.</returns>
        public virtual Point2D SnapToPoint(Point2D point)
        {
            if (_grid != null)
            {
                Transform t = Transform;
                Transform inv = t.Inverse();
                point = inv.TransformPoint(point);
                point = _grid.Snap(point);
                point = Transform.TransformPoint(point);
            }
            return point;
        }

        internal void StopAutoScroll(bool validate)
        {
            if (_scroller != null)
            {
                _scroller.Stop();
                // validate=false also undoes the scrolling. Disposal, cancelled interactions and
                // exceptions use this form.
                if (!validate)
                {
                    _scroller.CancelAutoScroll();
                }
                _scroller = null;
            }
        }

        internal void StartAutoScroll(System.Drawing.Point p, object owner)
        {
            // A new owner replaces the running timer. The old one is stopped without being
            // cancelled, so its scrolling is kept.
            if ((_scroller != null) && (_scroller.Owner != owner))
            {
                _scroller.Stop();
                _scroller = null;
            }
            if (_scroller == null)
            {
                _scroller = new AutoScrollTimer(this, owner);
            }
            _scroller.SetMouseLocation(p);
        }
        /// <summary>
        /// Starts the auto scrolling toward a specified point.
        /// </summary>
        /// <param name="p">The mouse location.</param>
        public void StartAutoScroll(System.Drawing.Point p)
        {
            StartAutoScroll(p, this);
        }

        ///<summary>
        /// Stops the auto scrolling.
        ///</summary>
        public void StopAutoScroll()
        {
            StopAutoScroll(true);
        }

        bool IDiagramView.AdjustingTransform
        {
            get
            {
                return _adjustingTransform;
            }
            set
            {
                // Entering adjusting mode saves the transform. Leaving it raises one
                // TransformChanged, only when the transform actually differs from the saved one.
                if (_adjustingTransform != value)
                {
                    _adjustingTransform = value;
                    if (value)
                    {
                        _beforeAdjustingTransform = _transform;
                    }
                    else
                    {
                        if (_beforeAdjustingTransform != _transform)
                        {
                            OnTransformChanged(new TransformChangeEventArgs(_transform));
                        }
                    }
                }
            }
        }
        class AutoScrollTimer : TimerAnimation
        {
            private System.Drawing.Point _currentPos;
            private object _owner;
            private bool _oldAdjustTransform;
            private int _tickCount = -1;
            private DiagramView/*!*/ _view;
            private Transform _oldTransform;

            public AutoScrollTimer(DiagramView view, object owner)
                : base(TimeSpan.FromMilliseconds(50))
            {
                _view = view;
                _owner = owner;
                _oldTransform = view.Transform;
            }

            public object Owner
            {
                get
                {
                    return _owner;
                }
            }

            public void SetMouseLocation(System.Drawing.Point p)
            {
                _currentPos = p;
                // The target is a 20x20 box around the pointer, clipped to the view grown by 100
                // px. A pointer far outside that zone gives an empty box and stops scrolling.
                System.Drawing.Rectangle r = GetEnsureVisibleRect(p);
                if (!r.IsEmpty)
                {
                    if (!_view.ViewRectangle.Contains(r))
                    {
                        // A timer started but not yet ticked is stopped and started again, which
                        // restarts its interval.
                        if (_tickCount == 0)
                        {
                            Stop();
                        }
                        Start();
                    }
                    else
                    {
                        Stop();
                    }
                }
                else
                {
                    Stop();
                }
            }

            protected override void OnTick()
            {
                if (_view == null)
                {
                    Stop();
                    return;
                }
                _tickCount++;
                _view.BeginUpdate();
                try
                {
                    System.Drawing.Rectangle r = GetEnsureVisibleRect(_currentPos);
                    _view.EnsureVisible((Rectangle2D)r);
                    MouseEventArgs args = new MouseEventArgs(
                                             MouseButtons.Left,
                                             0,
                                             _currentPos.X,
                                             _currentPos.Y,
                                             0);
                    // A synthetic left-button move is sent after each scroll step, so a drag in
                    // progress follows the content under the now stationary pointer.
                    _view.InternalMouseMove(args);
                }
                finally
                {
                    _view.EndUpdate();
                }
            }

            private System.Drawing.Rectangle GetEnsureVisibleRect(System.Drawing.Point p)
            {
                System.Drawing.Rectangle r = new System.Drawing.Rectangle(p, System.Drawing.Size.Empty);
                r.Inflate(10, 10);
                System.Drawing.Rectangle vr = _view.ViewRectangle;
                vr.Inflate(100, 100);
                r.Intersect(vr);
                return r;
            }
            protected override void OnStarted()
            {
                base.OnStarted();
                _tickCount = 0;
                // While auto-scrolling, the view is put in adjusting mode, so TransformChanged is
                // held back until scrolling stops and then fires once.
                _oldAdjustTransform = ((IDiagramView)_view).AdjustingTransform;
                ((IDiagramView)_view).AdjustingTransform = true;
            }
            protected override void OnStopped()
            {
                base.OnStopped();
                _tickCount = -1;
                ((IDiagramView)_view).AdjustingTransform = _oldAdjustTransform;
            }
            public void CancelAutoScroll()
            {
                // Cancelling restores the transform saved when the timer was created, which undoes
                // every scroll step of the interaction.
                _view.Transform = _oldTransform;
            }
        }

        ///<summary>
        /// Whether or not optimized-scrolling must be enabled.
        ///</summary>
        ///<remarks>The default value is true.</remarks>
        [DefaultValue(true)]
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("DiagramView_OptimizedScrollingDescription")]
        public bool OptimizedScrolling
        {
            get
            {
                return _optimizedScrolling;
            }
            set
            {
                if (_optimizedScrolling != value)
                {
                    _optimizedScrolling = value;
                    OnOptimizedScrollingChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Occurs after the <see cref="OptimizedScrolling"/> property has changed.
        /// </summary>
        [LocalizedDescription("DiagramView_OptimizedScrollingChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler OptimizedScrollingChanged
        {
            add
            {
                Events.AddHandler(EventOptimizedScrollingChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventOptimizedScrollingChanged, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="OptimizedScrollingChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnOptimizedScrollingChanged(EventArgs e)
        {
            FireEvent(EventOptimizedScrollingChanged, e);
        }

        private void InternalSetTransform(Transform t)
        {
            // While AutoSizeContent is on, the transform may be changed only by the auto-size pass
            // itself. Any other assignment is dropped without notice.
            if (AutoSizeContent && !_autoSizingContent)
            {
                return;
            }
            // With aspect ratio kept, the smaller absolute scale is applied to both axes and each
            // axis keeps its sign. For example, M11=2 and M22=-3 become M11=2 and M22=-2.
            if (KeepAspectRatio && Math.Abs(t.M11) != Math.Abs(t.M22))
            {
                float scale = Math.Min(Math.Abs(t.M11), Math.Abs(t.M22));
                float sx = (t.M11 < 0) ? -scale : scale;
                float sy = (t.M22 < 0) ? -scale : scale;
                t = new Transform(sx, t.M12, t.M21, sy, t.DX, t.DY);
            }
            // The zoom limits are applied before the scroll limits, because clamping the scale
            // changes which translations keep the content in view.
            t = CheckMinMaxZoom(t);
            t = CheckInfiniteScroll(t);
            // A transform that ends up equal to the current one after clamping raises no Changing
            // or Changed events.
            if (t.Equals(_transform))
            {
                return;
            }
            HideToolTip();
            TransformChangeEventArgs arg = new TransformChangeEventArgs(t);
            OnTransformChanging(arg);
            // A TransformChanging handler may cancel the change or replace the transform. A
            // replaced transform is used without going through the zoom and scroll clamps again.
            if (arg.Cancel)
            {
                return;
            }
            if (arg.Transform.Equals(_transform))
            {
                return;
            }
            t = arg.Transform;
            Transform oldTransform = _transform;
            System.Drawing.Rectangle vr = ViewRectangle;
            // The deltas are truncated toward zero. The integer checks below stop the optimized
            // path from using a truncated delta.
            int dx = (int)(t.DX - oldTransform.DX);
            int dy = (int)(t.DY - oldTransform.DY);
            // Scrolling by copying pixels is used only when the change is a pure translation by
            // whole pixels, both old and new offsets are integers, the shift is no larger than the
            // view, no update batch is open, no background image is set, and every layer allows
            // it. Otherwise the copied bits would be misaligned or stale, and the whole view must
            // be repainted.
            bool optimizedScroll = OptimizedScrolling &&
               (BackgroundImage == null) && !IsUpdating
               && Transform.IsATranslation(t, oldTransform)
               && ((int)t.DX) == t.DX && ((int)t.DY) == t.DY
               && ((int)oldTransform.DX) == oldTransform.DX
               && ((int)oldTransform.DY) == oldTransform.DY
               && (Math.Abs(dx) <= vr.Width &&
                   Math.Abs(dy) <= vr.Height)
               && _layers.AllowOptimizedScrolling;
            if (optimizedScroll)
            {
                COMRECT vrr = new COMRECT(vr);
                RECT invalidateRect = new RECT(vr);
                System.IntPtr emptyRegion = UnsafeNativeMethods.CreateRectRgn(0, 0, 0, 0);
                // Pending paints are flushed before the window bits are copied, so the copy moves
                // fully drawn pixels rather than half-painted ones.
                Update();
                // The window contents inside the view rectangle are shifted by (dx, dy). The strip
                // that is uncovered is written into emptyRegion, so only that strip has to be
                // repainted.
                UnsafeNativeMethods.ScrollWindowEx(Handle, dx, dy, vrr, ref invalidateRect, emptyRegion, ref invalidateRect, 0);
                // The new transform is stored only after the copy. Any paint raised from inside
                // ScrollWindowEx therefore still draws with the old transform, which matches the
                // bits that were moved.
                _transform = t;
                UpdateScroll();
                OnTransformChanged(arg);
                System.Drawing.Region r = System.Drawing.Region.FromHrgn(emptyRegion);
                try
                {
                    System.Drawing.RectangleF[] rects;
                    using (var matrix = new Matrix())
                        rects = r.GetRegionScans(matrix);
                    // Above 32 scan rectangles, one invalidation of the region bounds is cheaper
                    // than many small ones. For example, a diagonal scroll normally yields two
                    // strips and goes down the per-rectangle path.
                    if (rects.Length > 32)    // invalidate the bounds if the number of scans is greater than 32
                    {
                        InternalInvalidate(DrawUtil.CropRectangle(GeometryUtil.GetRegionBounds(r)));
                    }
                    else
                    {
                        bool first = true;
                        foreach (System.Drawing.RectangleF z in rects)
                        {
                            // Every strip after the first is preceded by a synchronous Update.
                            // Each exposed strip is then painted before the next is queued,
                            // instead of all of them merging into one large paint.
                            if (!first)
                            {
                                Update();
                            }
                            else
                            {
                                first = false;
                            }
                            InternalInvalidate(DrawUtil.CropRectangle(z));
                        }
                    }
                }
                finally
                {
                    if (r != null)
                    {
                        r.Dispose();
                    }
                }
                // The native region handle was created outside GDI+, so it is deleted here by
                // hand. Disposing the managed Region built from it does not free it.
                UnsafeNativeMethods.DeleteObject(emptyRegion);
            }
            else
            {
                _transform = t;
                InternalInvalidate();
                UpdateScroll();
                OnTransformChanged(arg);
            }
            // During an adjusting interaction such as auto-scroll or a drag with instant scroll,
            // the view is repainted at once so that it follows the pointer without waiting for the
            // message loop.
            if (!IsUpdating && ((IDiagramView)this).AdjustingTransform && InstantScroll)
            {
                Update();
            }
        }

        private Transform CheckMinMaxZoom(Transform transform)
        {
            if (IsInitializing())
            {
                return transform;
            }
            // The limits are applied unless both are zero. During initialization they are skipped
            // completely, since the limits may not be set yet.
            if (_minZoom != 0 || _maxZoom != 0)
            {
                transform = ViewUtil.CheckMinMaxZoom(
                   transform,
                   MinimumZoom,
                   MaximumZoom,
                   ViewRectangle,
                   ref _atXLimit,
                   ref _atYLimit,
                   ref _transformerAtLimit);
            }
            return transform;
        }

        private Transform CheckInfiniteScroll(Transform transform)
        {
            if (IsInitializing() || InfiniteScroll)
            {
                return transform;
            }
            // The scroll limits use the view size at the origin minus the content margins, so the
            // content can scroll only until its margin reaches the view edge.
            Rectangle2D vr = (Rectangle2D)ViewRectangle;
            vr.Location = Point2D.Empty;
            vr = ContentMargins.Deflate(vr);
            return ViewUtil.CheckInfiniteScroll(
               vr, ContentBounds, transform);
        }

        /// <summary>
        /// Zooms in or out at a specified point.
        /// </summary>
        /// <param name="point">The point to zoom in.</param>
        /// <param name="sx">the scaling in X.</param>
        /// <param name="sy">the scaling in Y.</param>
        /// <exception cref="ArgumentException">if the zoom applied on the transform is not invertible.</exception>
        public void Zoom(
           System.Drawing.Point point,
           float sx,
           float sy)
        {
            System.Drawing.Rectangle vr = ViewRectangle;
            point.X -= vr.X;
            point.Y -= vr.Y;
            ViewUtil.Zoom(
               point,
               sx,
               sy,
               RecenterZoom,
               this,
               ContentBounds);
        }

        /// <summary>
        /// Zooms out at a specified point according to the <see cref="DefaultZoomFactor"/> property.
        /// </summary>
        /// <param name="p">The point to zoom out.</param>
        public void ZoomOut(System.Drawing.Point p)
        {
            Zoom(p, 1.0f / DefaultZoomFactor, 1.0f / DefaultZoomFactor);
        }

        /// <summary>
        /// Zooms in at a specified point according to the <see cref="DefaultZoomFactor"/> property.
        /// </summary>
        /// <param name="p">The point to zoom in.</param>
        public void ZoomIn(System.Drawing.Point p)
        {
            Zoom(p, DefaultZoomFactor, DefaultZoomFactor);
        }

        /// <summary>
        /// Zooms out at the view center.
        /// </summary>
        public void ZoomOut()
        {
            System.Drawing.Rectangle r = ViewRectangle;
            ZoomOut(new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2));
        }

        /// <summary>
        /// Zooms in at the view center.
        /// </summary>
        public void ZoomIn()
        {
            System.Drawing.Rectangle r = ViewRectangle;
            ZoomIn(new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2));
        }

        /// <summary>
        /// Scales the transformation to make the content <seealso cref="ContentBounds"/> fit the view rectangle.
        /// </summary>
        /// <exception cref="ArgumentException">if the full-rect zoom applied on the transform is not invertible.</exception>
        public void ShowAll()
        {
            System.Drawing.Rectangle r = ViewRectangle;
            // AsNeeded bars are added back to the fit area, because after the fit they may no
            // longer be needed. With infinite scroll the bars always stay, so their space is not
            // counted.
            if (!InfiniteScroll)
            {
                if (HScrollBar == ScrollBarVisibility.AsNeeded)
                {
                    r.Height += HScrollBarHeight;
                }
                if (VScrollBar == ScrollBarVisibility.AsNeeded)
                {
                    r.Width += VScrollBarWidth;
                }
            }
            ShowAllInRectangle(r, KeepAspectRatio);
        }

        /// <summary>
        /// Scales the transformation to make the content <seealso cref="ContentBounds"/>
        ///  fit a specified rectangle.
        /// </summary>
        /// <param name="r">The rectangle that the new transformation must match.</param>
        /// <param name="keepAspectRatio">Whether or not to keep the aspect ratio of the content.</param>
        /// <exception cref="ArgumentException">if the full-rect zoom applied on the transform is not invertible.</exception>
        public void ShowAllInRectangle(System.Drawing.Rectangle r, bool keepAspectRatio)
        {
            System.Drawing.Rectangle vr = ViewRectangle;
            r.Offset(-vr.X, -vr.Y);
            Transform t = ViewUtil.ShowAllInRectangle(
               r,
               keepAspectRatio,
               ContentMargins,
               ContentBounds);
            // An identity result is treated as "nothing to do" and is not applied.
            if (t != Transform.Identity)
            {
                Transform = t;
            }
        }

        /// <summary>
        /// Shifts the current transformation so the object appears 
        /// in the view rectangle.
        /// </summary>
        /// <param name="obj">The graphic object to show.</param>
        /// <returns>
        /// true if shifting has been applied on the transformation.
        /// </returns>
        /// <exception cref="ArgumentException">if the transform gets non-invertible.</exception>
        public bool EnsureVisible(GraphicObject obj)
        {
            Rectangle2D bounds = GetObjectRenderBounds(obj);
            Point2D delta = ViewUtil.ComputeEnsureVisibleDelta(bounds,
               (Rectangle2D)ViewRectangle);
            return Translate(delta.X, delta.Y);
        }

        /// <summary>
        /// Shifts the current transformation so the rectangle appears 
        /// in the view rectangle.
        /// </summary>
        /// <param name="r">The rectangle to show.</param>
        /// <returns>
        /// true if shifting has been applied on the transformation.
        /// </returns>
        /// <exception cref="ArgumentException">if the transform gets non-invertible.</exception>
        public bool EnsureVisible(Rectangle2D r)
        {
            Point2D delta = ViewUtil.ComputeEnsureVisibleDelta(r, (Rectangle2D)ViewRectangle);
            return Translate(delta.X, delta.Y);
        }

        /// <summary>
        /// Shifts the current transformation so the point appears 
        /// in the view rectangle.
        /// </summary>
        /// <param name="point">The point to show.</param>
        /// <returns>
        /// true if shifting has been applied on the transformation.
        /// </returns>
        /// <exception cref="ArgumentException">if the transform gets non-invertible.</exception>
        public bool EnsureVisible(Point2D point)
        {
            Point2D delta =
               ViewUtil.ComputeEnsureVisibleDelta(point, (Rectangle2D)ViewRectangle);
            return Translate(delta.X, delta.Y);
        }

        ///<summary>
        /// Translates the current transform by the specified translation.
        ///</summary>
        /// <exception cref="ArgumentException">if the transform gets non-invertible.</exception>
        public bool Translate(float dx, float dy)
        {
            // A zero translation returns false and leaves the transform untouched.
            if (dx == 0 && dy == 0)
            {
                return false;
            }

            Transform t = Transform;
            t = t.Translate(dx, dy);
            // The offsets are floored to whole pixels, which keeps Translate eligible for the
            // pixel-copy scroll path.
            t.DX = (float)Math.Floor(t.DX);
            t.DY = (float)Math.Floor(t.DY);
            Transform = t;
            return true;
        }
        /// <summary>
        /// Obtains the list of all selected graphic objects.
        /// </summary>
        /// <returns>
        /// an array of the selected graphic objects.
        /// </returns>
        public GraphicObject[] GetSelectedObjects()
        {
            System.Collections.Generic.ICollection<GraphicObject> selection =
               _selectionLayer.SelectedObjects;
            GraphicObject[] result = new GraphicObject[selection.Count];
            selection.CopyTo(result, 0);
            return result;
        }

        ///<summary>
        /// Gets or sets the selection service for this DiagramView.
        ///</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public SelectionService Selection
        {
            get
            {
                return _selectionLayer.Selection;
            }
            set
            {
                _selectionLayer.Selection = value;
            }
        }
        /// <summary>
        /// Raised after the selection has been changed in the current selection service. 
        /// </summary>
        [LocalizedDescription("DiagramView_SelectionChangedDescription")]
        [LocalizedCategory("Behavior")]
        public event SelectionChangedEventHandler SelectionChanged;
        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        /// <param name="args">A <see cref="SelectionChangedEventArgs"/> containing event data.</param>
        protected virtual void OnSelectionChanged(SelectionChangedEventArgs args)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, args);
            }
        }
        /// <summary>
        /// Deletes all selected objects from their containers. 
        /// </summary>
        public void RemoveSelection()
        {
            DiagramUtil.RemoveObjects(GetSelectedObjects(), true);
        }
        [LocalizedCategory("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDescription("DiagramView_SelectionStyleDescription")]
        public SelectionStyle SelectionStyle
        {
            get
            {
                return _selectionLayer.SelectionStyle;
            }
        }
        internal SelectionLayer SelectionLayer
        {
            get
            {
                return _selectionLayer;
            }
        }

        ///<summary>
        /// Starts updating.
        ///</summary>
        ///<remarks>
        /// Updating is terminated when <seealso cref="EndUpdate"/> is called.
        /// </remarks>
        public void BeginUpdate()
        {
            _updating++;
        }

        ///<summary>
        /// Ends update.
        ///</summary>
        ///<remarks>
        ///The opposite operation of <see cref="BeginUpdate"/>.
        ///Nothing occurs if <see cref="BeginUpdate"/> has not been called.
        ///</remarks>
        public void EndUpdate()
        {
            if (_updating > 0)
            {
                if (--_updating == 0)
                {
                    UpdateScroll(true);
                    Invalidate();
                }
            }
        }

        internal void InternalInvalidate(System.Drawing.Rectangle rect)
        {
            // Invalidations made while updating are dropped. The closing EndUpdate repaints the
            // whole view.
            if (!IsUpdating)
            {
                Invalidate(rect);
            }
        }
        internal void InternalInvalidate()
        {
            if (!IsUpdating)
            {
                Invalidate();
            }
        }
        internal bool IsUpdating
        {
            get
            {
                return _updating != 0;
            }
        }
        /// <summary>
        /// The cursor of this DiagramView.
        /// </summary>
        public Cursor Cursor
        {
            get
            {
                return _cursor;
            }
            set
            {
                _cursor = value;
                base.Cursor = value;
            }
        }
        private bool ShouldSerializeCursor()
        {
            return (Cursor != Cursors.Default);
        }

        /// <summary>
        /// Gets or sets the cursor currently displayed by this view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Cursor CurrentCursor
        {
            get
            {
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }
        /// <summary>
        /// Restores the cursor to the default cursor specified by <seealso cref="Cursor"/>
        /// </summary>
        public void RestoreCursor()
        {
            CurrentCursor = _cursor;
        }

        /// <summary>
        /// Gets the instance of the tooltip used by this DiagramView.
        /// </summary>
        /// <remarks>
        /// The default content for the tooltip window is displayed in
        /// <seealso cref="GraphicObject.ToolTip"/>.
        /// </remarks>
        public System.Windows.Forms.ToolTip ToolTip
        {
            get
            {
                return _tooltip;
            }
        }

        private void HideToolTip()
        {
            if (_tooltip == null)
            {
                return;
            }
            // SetToolTip is called with null before Active is set to false, so no stale text shows
            // if the tooltip is reactivated.
            _tooltip.SetToolTip(this, null);
            if (_currentTooltipArea != null)
            {
                _currentTooltipArea.Dispose();
            }
            _currentTooltipArea = null;
            _tooltip.Active = false;
            _currentTooltipObj = null;
        }
        private void ShowToolTip(GraphicObject obj,
           System.Drawing.Region rect,
           string tooltip)
        {
            if (_tooltip == null)
            {
                return;
            }
            _tooltip.Active = false;
            _tooltip.SetToolTip(this, tooltip);
            if ((tooltip != null && tooltip.Length != 0))
            {
                _tooltip.Active = true;
            }
            if (_currentTooltipArea != null)
            {
                _currentTooltipArea.Dispose();
            }
            System.Drawing.Rectangle vr = ViewRectangle;
            // The region arrives in view coordinates and is stored in client coordinates, so that
            // it can be tested against mouse positions.
            rect.Translate(vr.X, vr.Y);
            _currentTooltipArea = rect;
            _currentTooltipObj = obj;
        }
        ///<summary>
        /// Captures the mouse on a graphic object.
        ///</summary>
        ///<remarks>
        /// Capturing the mouse allows the target object receives the mouse move events
        /// even when the pointer goes out of the target graphic area. In the other hand,
        /// if the target object is a container, enter/leave events are sent to child nodes.
        /// Releasing the capture is done by calling <seealso cref="ReleaseMouseCapture"/>.
        ///</remarks>
        ///<param name="target">The target graphic object.</param>
        public void CaptureMouse(GraphicObject target)
        {
            CaptureMouse(target, _contentLayer);
        }

        private bool ShouldReleaseCapture(GraphicObject obj, GraphicLayer layer)
        {
            if (obj == null || layer == null || layer.Content == null)
            {
                return false;
            }
            // A capture or hover target is released when the target or any ancestor up to the
            // layer root is hidden. It is also released when the path cannot be computed, which is
            // treated as the object having left the layer.
            bool release = !obj.IsVisible;
            if (!release)
            {
                try
                {
                    GraphicContainer[] path = obj.GetPathFromAncestor(layer.Content);
                    foreach (GraphicContainer par in path)
                    {
                        if (!par.IsVisible)
                        {
                            release = true;
                            break;
                        }
                    }
                }
                catch (System.Exception)
                {
                    release = true;
                }
            }
            return release;
        }

        internal void CheckMouseCapture()
        {
            if (ShouldReleaseCapture(_mouseCaptureTarget, _layerCapture))
            {
                ReleaseMouseCapture();
            }
        }

        internal void CheckKeyCapture()
        {
            if (ShouldReleaseCapture(_keyCaptureTarget, _layerCapture))
            {
                ReleaseKeyCapture();
            }
        }

        internal void CaptureMouse(GraphicObject target, GraphicLayer layer)
        {
            // The previous target always receives LostMouseCapture before the new target receives
            // GotMouseCapture, including when the same object is captured again.
            if (_mouseCaptureTarget != null)
            {
                _mouseCaptureTarget.Disposed -= MouseCaptureDisposed;
                ObjectEventDispatcher dispatcher = GraphicObject.OnLostMouseCaptureDispatcher;
                ObjectEventArgs args = new ObjectEventArgs(
                   _mouseCaptureTarget, _layerCapture);
                DispatchObjectEvent(this, dispatcher, _mouseCaptureTarget, args);
            }
            _mouseCaptureTarget = target;
            _layerCapture = layer;
            if (_mouseCaptureTarget != null)
            {
                // The view subscribes to Disposed so that the capture clears itself if the target
                // is destroyed while it holds the capture.
                _mouseCaptureTarget.Disposed += MouseCaptureDisposed;
                ObjectEventDispatcher dispatcher = GraphicObject.OnGotMouseCaptureDispatcher;
                ObjectEventArgs args = new ObjectEventArgs(
                   _mouseCaptureTarget, _layerCapture);
                DispatchObjectEvent(this, dispatcher, _mouseCaptureTarget, args);
            }
        }

        private void MouseCaptureDisposed(object sender, EventArgs args)
        {
            _mouseCaptureTarget = null;
            // Mouse and key capture share _layerCapture. It is cleared only when neither capture
            // remains.
            if (_keyCaptureTarget == null)
            {
                _layerCapture = null;
            }
            RestoreCursor();
            HideToolTip();
        }

        ///<summary>
        /// Releases the mouse capture.
        ///</summary>
        ///<remarks>
        /// Nothing happens if no object has been captured.
        /// The opposite operation of <see cref="CaptureMouse"/>.
        ///</remarks>
        public void ReleaseMouseCapture()
        {
            if (_mouseCaptureTarget != null)
            {
                _mouseCaptureTarget.Disposed -= MouseCaptureDisposed;
                ObjectEventDispatcher dispatcher = GraphicObject.OnLostMouseCaptureDispatcher;
                ObjectEventArgs args = new ObjectEventArgs(
                   _mouseCaptureTarget, _layerCapture);
                DispatchObjectEvent(this, dispatcher, _mouseCaptureTarget, args);
                _mouseCaptureTarget = null;
            }
            if (_keyCaptureTarget == null)
            {
                _layerCapture = null;
            }
        }

        ///<summary>
        /// Captures the keyboard on a graphic object.
        ///</summary>
        ///<remarks>
        /// If the target object is a container, key events are sent to child nodes.
        /// Releasing the capture is done by calling <seealso cref="ReleaseKeyCapture"/>.
        ///</remarks>
        ///<param name="target">The target graphic object.</param>
        public void CaptureKey(GraphicObject target)
        {
            CaptureKey(target, _contentLayer);
        }

        internal void CaptureKey(GraphicObject target, GraphicLayer layer)
        {
            if (_keyCaptureTarget != null)
            {
                _keyCaptureTarget.Disposed -= KeyCaptureDisposed;
                ObjectEventDispatcher dispatcher = GraphicObject.OnLostKeyCaptureDispatcher;
                ObjectEventArgs args = new ObjectEventArgs(
                   _keyCaptureTarget, _layerCapture);
                DispatchObjectEvent(this, dispatcher, _keyCaptureTarget, args);
            }
            _keyCaptureTarget = target;
            _layerCapture = layer;
            if (_keyCaptureTarget != null)
            {
                _keyCaptureTarget.Disposed += KeyCaptureDisposed;
                ObjectEventDispatcher dispatcher = GraphicObject.OnGotKeyCaptureDispatcher;
                ObjectEventArgs args = new ObjectEventArgs(
                   _keyCaptureTarget, _layerCapture);
                DispatchObjectEvent(this, dispatcher, _keyCaptureTarget, args);
            }
        }

        private void KeyCaptureDisposed(object sender, EventArgs args)
        {
            _keyCaptureTarget = null;
            if (_mouseCaptureTarget == null)
            {
                _layerCapture = null;
            }
        }

        ///<summary>
        /// Releases the key capture.
        ///</summary>
        ///<remarks>
        /// Nothing happens if no object has been captured.
        /// The opposite operation of <see cref="CaptureKey"/>.
        ///</remarks>
        public void ReleaseKeyCapture()
        {
            if (_keyCaptureTarget != null)
            {
                _keyCaptureTarget.Disposed -= KeyCaptureDisposed;
                ObjectEventDispatcher dispatcher = GraphicObject.OnLostKeyCaptureDispatcher;
                ObjectEventArgs args = new ObjectEventArgs(
                   _keyCaptureTarget, _layerCapture);
                DispatchObjectEvent(this, dispatcher, _keyCaptureTarget, args);
                _keyCaptureTarget = null;
            }
            if (_mouseCaptureTarget == null)
            {
                _layerCapture = null;
            }
        }
        internal void CaptureLayer(GraphicLayer layer)
        {
            _layerCapture = layer;
        }
        internal void ReleaseLayerCapture()
        {
            _layerCapture = null;
        }
        /// <summary>
        /// Raised when an exception is thrown by any operation performed in this View.
        /// </summary>
        /// <remarks>
        /// It allows your code to ignore any exception and thus remain interactive even if an exception occurs.
        /// The default unhandled exception treatment is to stop the current interaction.
        /// </remarks>
        [LocalizedDescription("DiagramView_InteractionExceptionDescription")]
        [LocalizedCategory("Behavior")]
        public event UnhandledExceptionEventHandler InteractionException;

        /// <summary>
        /// Raises the <see cref="InteractionException"/> event.
        /// </summary>
        /// <param name="args">An <see cref="UnhandledExceptionEventArgs"/> containing event data.</param>
        protected virtual void OnInteractionException(UnhandledExceptionEventArgs args)
        {
            // An interaction exception validates auto-scroll and stops it before handlers run. The
            // key and mouse handlers stop the interactor first as well.
            StopAutoScroll();
            if (InteractionException != null)
            {
                InteractionException(this, args);
            }
        }
        /// <summary>
        /// Raises the <see cref="Control.KeyDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> containing event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                CheckKeyCapture();
                if (_keyCaptureTarget != null)
                {
                    DispatchObjectEvent(this, GraphicObject.OnKeyDownDispatcher, _keyCaptureTarget,
                       ToObjectKeyEventArgs(_layerCapture, _keyCaptureTarget, e));
                }
                else if (_interactor != null)
                {
                    _interactor.OnKeyDown(e);
                }
                base.OnKeyDown(e);
            }
            catch (System.Exception ex)
            {
                if (_interactor != null && _interactor.InOperation)
                {
                    _interactor.StopInteractionInternal(false);
                }
                UnhandledExceptionEventArgs uex =
                   new UnhandledExceptionEventArgs(ex, false);
                OnInteractionException(uex);
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.KeyUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> containing event data.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            try
            {
                CheckKeyCapture();
                if (_keyCaptureTarget != null)
                {
                    DispatchObjectEvent(this, GraphicObject.OnKeyUpDispatcher, _keyCaptureTarget,
                       ToObjectKeyEventArgs(_layerCapture, _keyCaptureTarget, e));
                }
                else if (_interactor != null)
                {
                    _interactor.OnKeyUp(e);
                }
                base.OnKeyUp(e);
            }
            catch (System.Exception ex)
            {
                if (_interactor != null && _interactor.InOperation)
                {
                    _interactor.StopInteractionInternal(false);
                }
                UnhandledExceptionEventArgs uex =
                   new UnhandledExceptionEventArgs(ex, false);
                OnInteractionException(uex);
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.KeyPress"/> event.
        /// </summary>
        /// <param name="e">A <see cref="KeyPressEventArgs"/> containing event data.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            try
            {
                CheckKeyCapture();
                if (_keyCaptureTarget != null)
                {
                    DispatchObjectEvent(this, GraphicObject.OnKeyPressDispatcher, _keyCaptureTarget,
                       ToObjectKeyPressEventArgs(_layerCapture, _keyCaptureTarget, e));
                }
                else if (_interactor != null)
                {
                    _interactor.OnKeyPress(e);
                }
                base.OnKeyPress(e);
            }
            catch (System.Exception ex)
            {
                if (_interactor != null && _interactor.InOperation)
                {
                    _interactor.StopInteractionInternal(false);
                }
                UnhandledExceptionEventArgs uex =
                   new UnhandledExceptionEventArgs(ex, false);
                OnInteractionException(uex);
            }
        }

        ///<summary>
        /// Raises the <see cref="Control.MouseWheel"/> event.
        /// </summary>
        /// <remarks>
        /// By default, if <see cref="WheelZoom"/> is true and the Control key is held down in this event,
        /// this view will zoom in or zoom out, else if <see cref="WheelScroll"/> is true this view will scroll horizontally if the 
        /// Shift key is held down, or vertically if not.
        ///</remarks>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            bool zoomPerformed = false;
            if (!AutoSizeContent)
            {
                // Each wheel notch is 120 units. A positive Delta, which is wheel away from the
                // user, gives a negative step, and this step is both the zoom exponent and the
                // scroll direction. Integer division drops partial notches.
                int deltaZoom = -e.Delta / 120;
                if (WheelZoom && (ModifierKeys & Keys.Control) == Keys.Control)
                {
                    // Both branches give the factor raised to the number of notches. For example,
                    // one notch forward with a factor of 1.2 zooms by 1.2, and one notch back
                    // zooms by 1/1.2.
                    float zoomRatio = e.Delta > 0 ? (float)System.Math.Pow(DefaultMouseWheelZoomFactor, -deltaZoom) :
                      (float)System.Math.Pow(1.0 / DefaultMouseWheelZoomFactor, deltaZoom);
                    System.Drawing.Rectangle vr = ViewRectangle;
                    Zoom(new System.Drawing.Point(vr.X + vr.Width / 2, vr.Y + vr.Height / 2),
                       zoomRatio, zoomRatio);
                    zoomPerformed = true;
                }
                else if (WheelScroll)
                {
                    bool shift = (ModifierKeys & Keys.Shift) == Keys.Shift;
                    if (!shift)
                    {
                        // if the vertical scrollbar cannot accept
                        // wheel events try horizontal scrollbar
                        if (_vScrollBar == null || !IsVScrollBarVisible)
                        {
                            shift = true;
                        }
                    }
                    ScrollBar scroller = (!shift) ?
                          ((!IsVScrollBarVisible || _vScrollBar == null) ? null : _vScrollBar) :
                          ((!IsHScrollBarVisible || _hScrollBar == null) ? null : _hScrollBar);
                    if (scroller != null)
                    {
                        deltaZoom *= scroller.SmallChange;
                        int newVal = scroller.Value + deltaZoom;
                        // clamp result
                        if (newVal < scroller.Minimum)
                        {
                            newVal = scroller.Minimum;
                        }
                        else if (newVal > scroller.Maximum - scroller.LargeChange + 1)
                        {
                            newVal = scroller.Maximum - scroller.LargeChange + 1;
                        }
                        scroller.Value = newVal;
                        // When the wheel zoomed or scrolled, the interactor does not also receive
                        // the event.
                        zoomPerformed = true;
                    }
                }
            }
            try
            {
                if (!zoomPerformed && (_interactor != null))
                {
                    _interactor.OnMouseWheel(e);
                }
                base.OnMouseWheel(e);
            }
            catch (System.Exception ex)
            {
                if (_interactor != null && _interactor.InOperation)
                {
                    _interactor.StopInteractionInternal(false);
                }
                UnhandledExceptionEventArgs uex =
                   new UnhandledExceptionEventArgs(ex, false);
                OnInteractionException(uex);
            }
        }
        /// <summary>
        /// Raises the <see cref="Control.MouseClick"/> event.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            try
            {
                if (_interactor != null)
                {
                    _interactor.OnMouseClick(e);
                }
                base.OnMouseClick(e);
            }
            catch (System.Exception ex)
            {
                if (_interactor != null && _interactor.InOperation)
                {
                    _interactor.StopInteractionInternal(false);
                }
                UnhandledExceptionEventArgs uex =
                   new UnhandledExceptionEventArgs(ex, false);
                OnInteractionException(uex);
            }
        }
        /// <summary>
        /// Raises the <see cref="Control.MouseDoubleClick"/> event.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            try
            {
                if (_interactor != null)
                {
                    _interactor.OnMouseDoubleClick(e);
                }
                base.OnMouseDoubleClick(e);
            }
            catch (System.Exception ex)
            {
                if (_interactor != null && _interactor.InOperation)
                {
                    _interactor.StopInteractionInternal(false);
                }
                UnhandledExceptionEventArgs uex =
                   new UnhandledExceptionEventArgs(ex, false);
                OnInteractionException(uex);
            }
        }
        /// <summary>
        /// Raises the <see cref="Control.MouseDown"/> event.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                CheckMouseCapture();
                Focus();
                if (_mouseCaptureTarget != null)
                {
                    DispatchObjectEvent(this, GraphicObject.OnMouseDownDispatcher, _mouseCaptureTarget,
                       ToObjectMouseEventArgs(_layerCapture, _mouseCaptureTarget, e));
                }
                else
                {
                    GraphicLayer.HitTestInfo info = HitTestLayer(e.Location);
                    // The interactor takes the mouse-down while it is in an operation, when the
                    // hit is in no layer, or when it declines to forward events to the content
                    // object that was hit. Otherwise the hit object receives it. A
                    // SelectInteractor still handles presses on content so that selection keeps
                    // working.
                    if (_interactor != null &&
                        (_interactor.InOperation ||
                         info.GraphicLayer == null ||
                         (info.GraphicLayer == _contentLayer && !_interactor.ShouldDispatchMouseEvents(info.GraphicObject))))
                    {
                        _interactor.OnMouseDown(e);
                    }
                    else
                    {
                        if (info.GraphicObject != null)
                        {
                            if (_interactor is SelectInteractor && info.GraphicLayer == _contentLayer)
                            {
                                _interactor.OnMouseDown(e);
                            }
                            else
                            {
                                DispatchObjectEvent(this, GraphicObject.OnMouseDownDispatcher, info.GraphicObject,
                                   ToObjectMouseEventArgs(info.GraphicLayer, info.GraphicObject, e));
                            }
                        }

                        // The press target is remembered so that the matching mouse-up can decide
                        // whether a click happened on the same object or on a shared container.
                        _lastMouseDownObject = info.GraphicObject;
                        _lastMouseDownLayer = info.GraphicLayer;
                    }
                }
                _lastMouseDownClicks = e.Clicks;
                base.OnMouseDown(e);
            }
            catch (System.Exception ex)
            {
                if (_interactor != null && _interactor.InOperation)
                {
                    _interactor.StopInteractionInternal(false);
                }
                UnhandledExceptionEventArgs uex =
                   new UnhandledExceptionEventArgs(ex, false);
                OnInteractionException(uex);
            }
        }
        /// <summary>
        /// Raises the <see cref="Control.MouseUp"/> event.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                CheckMouseCapture();
                if (_mouseCaptureTarget != null)
                {
                    // Under mouse capture, a click is raised only if the pointer is released over
                    // the captured object or one of its descendants. Otherwise the enter and leave
                    // state is brought up to date.
                    if (_currentHovered != null &&
                      (_currentHovered == _mouseCaptureTarget ||
                       (_mouseCaptureTarget is GraphicContainer &&
                        _currentHovered.IsDescendantOf((GraphicContainer)_mouseCaptureTarget))))
                        DispatchObjectEvent(this, GraphicObject.OnMouseClickDispatcher, _mouseCaptureTarget,
                           ToObjectMouseEventArgs(_layerCapture, _mouseCaptureTarget, e, _lastMouseDownClicks));
                    else
                        DispatchEnterLeaveEvent(this, _currentHovered, _mouseCaptureTarget, _layerHovered, _layerCapture);
                    DispatchObjectEvent(this, GraphicObject.OnMouseUpDispatcher, _mouseCaptureTarget,
                       ToObjectMouseEventArgs(_layerCapture, _mouseCaptureTarget, e, _lastMouseDownClicks));
                }
                else
                {
                    GraphicLayer.HitTestInfo info = HitTestLayer(e.Location);
                    if (_interactor != null)
                    {
                        if (_interactor.InOperation ||
                           info.GraphicLayer == null ||
                           (info.GraphicLayer == _contentLayer && !_interactor.ShouldDispatchMouseEvents(info.GraphicObject)))
                        {
                            _interactor.OnMouseUp(e);
                        }
                        else if (info.GraphicObject != null)
                        {
                            {
                                GraphicObject clickedObject = GetClickedObject(info.GraphicObject);
                                if (clickedObject != null)
                                    DispatchObjectEvent(this, GraphicObject.OnMouseClickDispatcher, clickedObject,
                                       ToObjectMouseEventArgs(_lastMouseDownLayer, clickedObject, e, _lastMouseDownClicks));
                            }
                            _lastMouseDownObject = null;
                            _lastMouseDownLayer = null;
                            DispatchObjectEvent(this, GraphicObject.OnMouseUpDispatcher, info.GraphicObject,
                               ToObjectMouseEventArgs(info.GraphicLayer, info.GraphicObject, e, _lastMouseDownClicks));
                        }
                    }
                    else if (info.GraphicObject != null)
                    {
                        GraphicObject clickedObject = GetClickedObject(info.GraphicObject);
                        if (clickedObject != null)
                            DispatchObjectEvent(this, GraphicObject.OnMouseClickDispatcher, clickedObject,
                               ToObjectMouseEventArgs(_lastMouseDownLayer, clickedObject, e, _lastMouseDownClicks));
                        _lastMouseDownObject = null;
                        _lastMouseDownLayer = null;
                        DispatchObjectEvent(this, GraphicObject.OnMouseUpDispatcher, info.GraphicObject,
                           ToObjectMouseEventArgs(info.GraphicLayer, info.GraphicObject, e, _lastMouseDownClicks));
                    }
                }
                base.OnMouseUp(e);
            }
            catch (System.Exception ex)
            {
                if (_interactor != null && _interactor.InOperation)
                {
                    _interactor.StopInteractionInternal(false);
                }
                UnhandledExceptionEventArgs uex =
                   new UnhandledExceptionEventArgs(ex, false);
                OnInteractionException(uex);
            }
        }
        /// <summary>
        /// A click goes to the pressed object when press and release hit the same object. When they
        /// hit different objects, it goes to their lowest common container, but only if that
        /// container is inside the layer that received the press.
        /// </summary>
        internal GraphicObject GetClickedObject(GraphicObject obj)
        {
            if (_lastMouseDownObject == null)
                return null;
            if (_lastMouseDownObject == obj)
                return obj;
            GraphicContainer c = DiagramUtil.GetLowestCommonAncestor(_lastMouseDownObject, obj, false);
            if (c == null || !c.IsDescendantOf(_lastMouseDownLayer.Content))
                return null;
            return c;
        }
        internal void InternalMouseMove(MouseEventArgs e)
        {
            OnMouseMove(e);
        }
        /// <summary>
        /// Raises the <see cref="Control.MouseMove"/> event.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                CheckMouseCapture();
                CheckCurrentHovered();
                GraphicLayer.HitTestInfo info = HitTestLayer(e.Location);
                if (_mouseCaptureTarget != null)
                {
                    ObjectMouseEventArgs oargs = ToObjectMouseEventArgs(_layerCapture, _mouseCaptureTarget, e);
                    DispatchObjectEvent(this, GraphicObject.OnMouseMoveDispatcher,
                       _mouseCaptureTarget, oargs);
                    if (!oargs.CursorChanged)
                    {
                        if (_mouseCaptureTarget.Cursor != null)
                        {
                            CurrentCursor = _mouseCaptureTarget.Cursor;
                        }
                        else
                        {
                            RestoreCursor();
                        }
                    }
                    SetCurrentHovered(info.GraphicObject, info.GraphicLayer, false, false, false,
                       e.Location);
                }
                else if (_interactor != null && _interactor.InOperation)
                {
                    _interactor.OnMouseMove(e);
                }
                else
                {
                    // Enter and leave are sent to content objects only when the interactor allows
                    // it. Objects on other layers always receive them.
                    bool srcSendLeave = (_layerHovered != null && _layerHovered != _contentLayer) || _interactor == null ||
                       _interactor.ShouldDispatchMouseEvents(_currentHovered);
                    bool srcSendEnter = (info.GraphicLayer != null && info.GraphicLayer != _contentLayer) || _interactor == null ||
                       _interactor.ShouldDispatchMouseEvents(info.GraphicObject);
                    bool srcHandleTooltips = _interactor == null || _interactor.AllowsToolTips;
                    SetCurrentHovered(info.GraphicObject, info.GraphicLayer, srcSendLeave, srcSendEnter, srcHandleTooltips, e.Location);
                    // When the interactor keeps mouse events for itself, the hovered object's move
                    // event and cursor handling are skipped.
                    if (_interactor != null && !srcSendEnter)
                    {
                        _interactor.OnMouseMove(e);
                    }
                    else
                    {
                        SetCurrentHovered(info.GraphicObject, info.GraphicLayer, srcSendLeave, srcSendEnter, srcHandleTooltips, e.Location);
                        if (info.GraphicObject != null)
                        {
                            ObjectMouseEventArgs oargs =
                               ToObjectMouseEventArgs(info.GraphicLayer, info.GraphicObject, e);
                            DispatchObjectEvent(this, GraphicObject.OnMouseMoveDispatcher,
                               info.GraphicObject, oargs);
                            if (!oargs.CursorChanged)
                            {
                                if (info.GraphicObject.Cursor != null)
                                {
                                    CurrentCursor = info.GraphicObject.Cursor;
                                }
                                else
                                {
                                    RestoreCursor();
                                }
                            }
                        }
                        else
                        {
                            RestoreCursor();
                        }
                    }
                }
                base.OnMouseMove(e);
            }
            catch (System.Exception ex)
            {
                if (_interactor != null && _interactor.InOperation)
                {
                    _interactor.StopInteractionInternal(false);
                }
                UnhandledExceptionEventArgs uex =
                   new UnhandledExceptionEventArgs(ex, false);
                OnInteractionException(uex);
            }
        }
        /// <summary>
        /// Raises the <see cref="Control.MouseEnter"/> event.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            try
            {
                if (_interactor != null)
                {
                    _interactor.OnMouseEnter(e);
                }
                base.OnMouseEnter(e);
            }
            catch (System.Exception ex)
            {
                if (_interactor != null && _interactor.InOperation)
                {
                    _interactor.StopInteractionInternal(false);
                }
                UnhandledExceptionEventArgs uex =
                   new UnhandledExceptionEventArgs(ex, false);
                OnInteractionException(uex);
            }
        }
        /// <summary>
        /// Raises the <see cref="Control.MouseLeave"/> event.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            try
            {
                CheckCurrentHovered();
                if (_interactor != null)
                {
                    _interactor.OnMouseLeave(e);
                }
                else if (_currentHovered != null)
                {
                    SetCurrentHovered(null, null, true, true, false, Point2D.Empty);
                }
                base.OnMouseLeave(e);
            }
            catch (System.Exception ex)
            {
                if (_interactor != null && _interactor.InOperation)
                {
                    _interactor.StopInteractionInternal(false);
                }
                UnhandledExceptionEventArgs uex =
                   new UnhandledExceptionEventArgs(ex, false);
                OnInteractionException(uex);
            }
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Alt pressed while a mouse button is down is consumed here. Letting it through drops
            // the Control state from the following system key-up.
            if ((keyData & Keys.Alt) != 0 && System.Windows.Forms.Control.MouseButtons != 0)
            {
                // if we return false, WM_SYSKEYUP loses the Control key
                return true;
            }
            CheckKeyCapture();
            // Command and dialog keys are not processed while an object holds key capture, an
            // in-place editor is open or an interaction is running, so those keys reach the target
            // instead of the form.
            bool handled = _keyCaptureTarget != null || _editControl != null;
            if ((_interactor != null && _interactor.InOperation) ||
               handled)
            {
                return false;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        protected override bool ProcessDialogKey(Keys keyData)
        {
            CheckKeyCapture();
            bool handled = _keyCaptureTarget != null || _editControl != null;
            if ((_interactor != null && _interactor.InOperation) ||
               handled)
            {
                return false;
            }
            return base.ProcessDialogKey(keyData);
        }
        protected override bool IsInputKey(Keys key)
        {
            // Arrow keys are treated as input keys so that they reach OnKeyDown instead of moving
            // focus to another control.
            switch (key)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;
            }
            return base.IsInputKey(key);
        }

        protected override bool ProcessKeyPreview(ref Message m)
        {
            bool handled = _keyCaptureTarget != null || _editControl != null;
            if ((_interactor != null && _interactor.InOperation) ||
               handled)
            {
                return false;
            }
            return base.ProcessKeyPreview(ref m);
        }
        private void CurrentHoveredDisposed(object sender, EventArgs args)
        {
            _currentHovered = null;
            _layerHovered = null;
            RestoreCursor();
            HideToolTip();
        }

        internal int LastMouseDownClicks
        {
            get
            {
                return _lastMouseDownClicks;
            }
        }
        internal GraphicObject LastMouseDownObject
        {
            get
            {
                return _lastMouseDownObject;
            }
        }
        internal GraphicLayer LastMouseDownLayer
        {
            get
            {
                return _lastMouseDownLayer;
            }
        }
        internal void SetLastMouseDownObject(GraphicObject obj, GraphicLayer layer)
        {
            _lastMouseDownObject = obj;
            _lastMouseDownLayer = layer;
        }
        internal GraphicObject CurrentHovered
        {
            get
            {
                return _currentHovered;
            }
        }
        internal GraphicLayer LayerHovered
        {
            get
            {
                return _layerHovered;
            }
        }
        internal void CheckCurrentHovered()
        {
            if (ShouldReleaseCapture(_currentHovered, _layerHovered))
            {
                ReleaseCurrentHovered();
            }
        }
        internal void ReleaseCurrentHovered()
        {
            if (_currentHovered != null)
            {
                _currentHovered.Disposed -= CurrentHoveredDisposed;
                _currentHovered = null;
                _layerHovered = null;
            }
        }
        internal void SetCurrentHovered(GraphicObject obj,
           GraphicLayer layer,
           bool sendLeave,
           bool sendEnter,
           bool handleToolTips,
           Point2D point)
        {
            if (handleToolTips && ShowObjectToolTips)
            {
                if (obj != null)
                {
                    // The tooltip is recomputed only when the hovered object changes or the
                    // pointer leaves the region of the current tooltip, which avoids flicker while
                    // the pointer moves inside one tooltip.
                    if (obj != _currentHovered || _currentTooltipArea == null ||
                       !_currentTooltipArea.IsVisible((System.Drawing.PointF)point))
                    {
                        GraphicObject n = obj;
                        GraphicObject tar;
                        GraphicObject.ToolTipData ttd;
                        Transform tr;
                        do
                        {
                            tar = n;
                            // The tooltip search walks up from the hovered object until an
                            // ancestor supplies tooltip data or the layer root is reached. Each
                            // level's transform maps it into client pixels.
                            tr = tar.Transform * layer.GetTransformToView(tar.Parent);
                            tr = tr.Translate(ViewRectangle.Location);
                            ttd = tar.InternalGetToolTipData(point, tr);
                            n = tar.Parent;
                        }
                        while (ttd.IsEmpty && n != layer.Content);

                        if (ttd.IsEmpty)
                            HideToolTip();
                        else if (tar != _currentTooltipObj)
                            ShowToolTip(tar, ttd.Region, ttd.ToolTip);
                    }
                }
                else
                {
                    HideToolTip();
                }
            }
            else
            {
                HideToolTip();
            }

            if (_currentHovered == obj)
            {
                return;
            }
            if (_currentHovered != null)
            {
                _currentHovered.Disposed -= CurrentHoveredDisposed;
            }
            // The hover fields are updated in finally, so an exception in an enter or leave
            // handler cannot leave the view pointing at the previous object.
            try
            {
                GraphicObject src = (sendLeave) ? _currentHovered : null;
                GraphicObject dst = (sendEnter) ? obj : null;
                if (src != null || dst != null)
                {
                    DispatchEnterLeaveEvent(
                       this,
                       dst,
                       src,
                       layer,
                       _layerHovered);
                }
            }
            finally
            {
                _currentHovered = obj;
                _layerHovered = layer;
                if (_currentHovered != null)
                {
                    _currentHovered.Disposed += CurrentHoveredDisposed;
                }
            }
        }

        internal static void DispatchEnterLeaveEvent(
           DiagramView view,
           GraphicObject enterObj,
           GraphicObject leaveObj,
           GraphicLayer enterLayer,
           GraphicLayer leaveLayer)
        {
            if (!view.DispatchEventsToObjects)
            {
                return;
            }
            if (enterObj == leaveObj)
            {
                return;
            }
            GraphicContainer enterLayerContent = (enterLayer != null) ?
               enterLayer.Content : null;
            GraphicContainer leaveLayerContent = (leaveLayer != null) ?
               leaveLayer.Content : null;
            // Within one layer, enter and leave are limited to the nearest container that holds
            // both objects. Moving between two children of one container therefore does not fire
            // leave and enter on that container or its ancestors.
            if ((enterLayer == leaveLayer) &&
               enterObj != null && leaveObj != null)
            {
                GraphicContainer layerContent = enterLayerContent;
                GraphicContainer parent = (leaveObj is GraphicContainer) ?
                   (GraphicContainer)leaveObj : leaveObj.Parent;
                for (;
                    parent != null && parent != layerContent &&
                    enterObj != parent && !enterObj.IsDescendantOf(parent);
                    parent = parent.Parent)
                { }
                if (parent != null)
                {
                    enterLayerContent = leaveLayerContent = parent;
                }
            }
            if (leaveObj != null && leaveLayerContent != leaveObj)
            {
                if (leaveLayerContent == null || leaveLayerContent.IsAncestorOf(leaveObj))
                {
                    ObjectEventDispatcher dispatcher = GraphicObject.OnMouseLeaveDispatcher;
                    ObjectEventArgs args =
                       new ObjectEventArgs(leaveObj, leaveLayer);
                    // Leave runs from the innermost object outward. Enter, below, runs from the
                    // outermost ancestor inward, so containers are entered before their children
                    // and left after them.
                    DispatchDirectEvent(dispatcher, leaveObj, args);
                    GraphicObject[] path = leaveObj.GetPathToAncestor(leaveLayerContent);
                    for (int i = 0; i < path.Length; i++)
                    {
                        DispatchDirectEvent(dispatcher, path[i], args);
                    }
                }
            }
            if (enterObj != null && enterLayerContent != enterObj)
            {
                if (enterLayerContent == null || enterLayerContent.IsAncestorOf(enterObj))
                {
                    ObjectEventDispatcher dispatcher = GraphicObject.OnMouseEnterDispatcher;
                    ObjectEventArgs args =
                       new ObjectEventArgs(enterObj, enterLayer);
                    GraphicObject[] path = enterObj.GetPathFromAncestor(enterLayerContent);
                    for (int i = 0; i < path.Length; i++)
                    {
                        DispatchDirectEvent(dispatcher, path[i], args);
                    }
                    DispatchDirectEvent(dispatcher, enterObj, args);
                }
            }
        }
        internal delegate void ObjectEventDispatcher(GraphicObject obj,
           ObjectEventArgs arg, bool preview);

        internal static void DispatchDirectEvent(ObjectEventDispatcher dispatcher,
           GraphicObject obj,
           ObjectEventArgs oevt)
        {
            // A disabled object receives no direct event. Its ancestors are still notified.
            if (!obj.Enabled)
            {
                return;
            }
            oevt.CurrentTarget = obj;
            dispatcher(oevt.CurrentTarget, oevt, false);
        }

        internal static void DispatchObjectEvent(
           DiagramView view,
           ObjectEventDispatcher dispatcher,
           GraphicObject obj,
           ObjectEventArgs oevt)
        {
            if (!view.DispatchEventsToObjects)
            {
                return;
            }
            GraphicContainer layerContent = (oevt.Layer != null) ?
               oevt.Layer.Content : null;
            // Objects outside the layer's content tree receive no events. Neither does a layer
            // without content.
            if (layerContent == null || !layerContent.IsAncestorOf(obj))
            {
                return;
            }
            // Two-phase dispatch. The preview pass runs from the layer root down to the target.
            // The bubble pass runs from the target back up to the root. Consuming the event in
            // either pass stops it.
            GraphicContainer[] path = obj.GetPathFromAncestor(layerContent);
            System.Collections.Generic.List<GraphicObject> chain =
               new System.Collections.Generic.List<GraphicObject>(path);
            chain.Add(obj);
            for (int i = 0; i < chain.Count; i++)
            {
                GraphicObject cur = chain[i];
                // A disabled object on the path stops the event completely, so the objects below
                // it never see it.
                if (!cur.Enabled)
                {
                    return;
                }
                oevt.CurrentTarget = cur;
                dispatcher(oevt.CurrentTarget, oevt, true);
                if (oevt.Consumed)
                {
                    return;
                }
            }
            for (int i = chain.Count - 1; i >= 0; i--)
            {
                GraphicObject cur = chain[i];
                oevt.CurrentTarget = cur;
                dispatcher(cur, oevt, false);
                if (oevt.Consumed)
                {
                    return;
                }
            }
        }

        internal static ObjectKeyPressEventArgs ToObjectKeyPressEventArgs(
           GraphicLayer layer,
           GraphicObject target,
           KeyPressEventArgs args)
        {
            return new ObjectKeyPressEventArgs(target, layer, args.KeyChar);
        }

        internal static ObjectKeyEventArgs ToObjectKeyEventArgs(
           GraphicLayer layer,
           GraphicObject target,
           KeyEventArgs args)
        {
            return new ObjectKeyEventArgs(
               target, layer, args.KeyCode, args.KeyData, args.Modifiers);
        }

        internal ObjectMouseEventArgs ToObjectMouseEventArgs(
           GraphicLayer layer,
           GraphicObject target,
           MouseEventArgs args,
           int clicks)
        {
            // Object mouse events carry positions relative to the view rectangle, not to the
            // client area.
            Point2D p = new Point2D(args.Location.X, args.Location.Y);
            System.Drawing.Rectangle r = ViewRectangle;
            p.X -= r.X;
            p.Y -= r.Y;
            ObjectMouseEventArgs m = new ObjectMouseEventArgs(
               target, layer, args.Button, p, clicks);
            return m;
        }

        internal ObjectMouseEventArgs ToObjectMouseEventArgs(
           GraphicLayer layer,
           GraphicObject target,
           MouseEventArgs args)
        {
            return ToObjectMouseEventArgs(layer, target, args, args.Clicks);
        }

        internal static ObjectEventArgs ToObjectEventArgs(GraphicLayer layer, GraphicObject target)
        {
            ObjectEventArgs o = new ObjectEventArgs(target, layer);
            return o;
        }
        ///<summary>
        /// Creates a drawing context over this view.
        ///</summary>
        ///<remarks>
        /// Be sure to call <seealso cref="Dispose"/> when you have finished using the context.
        ///</remarks>
        ///<returns>A drawing context over this view.</returns>
        public DrawingContext CreateDrawingContext()
        {
            Graphics gr = CreateGraphics();
            gr.TranslateTransform(
               ViewRectangle.Location.X, ViewRectangle.Location.Y);
            // The clip is the whole client rectangle, with the offset of the view rectangle
            // already applied. The context owns the Graphics and disposes it.
            gr.Clip = new Region(ClientRectangle);
            DrawingContext ctx = CreateDrawingContext(gr);
            ctx.OwnGraphics = true;
            return ctx;
        }

        private DrawingContext CreateDrawingContext(Graphics g)
        {
            DrawingContext ctx = new DrawingContext(g, Content);
            ctx.SetVisibilityDelegate(new IsObjectVisible(CheckIfObjectIsVisible));
            ctx.SetHitTestableDelegate(new IsObjectVisible(CheckIfObjectIsHitTestable));
            return ctx;
        }

        /// <summary>
        /// An object counts as visible only if it is visible both for this particular view and
        /// globally.
        /// </summary>
        private bool CheckIfObjectIsVisible(GraphicObject obj)
        {
            if (!obj.IsVisibleInView(this))
                return false;
            return obj.IsVisible;
        }
        private bool CheckIfObjectIsHitTestable(GraphicObject obj)
        {
            if (!obj.IsHitTestableInView(this))
                return false;
            return obj.CanHitTest;
        }

        internal GraphicLayer.HitTestInfo HitTestLayer(System.Drawing.Point point)
        {
            Point2D p = new Point2D(point.X, point.Y);
            System.Drawing.Rectangle vr = ViewRectangle;
            p.X -= vr.X;
            p.Y -= vr.Y;
            using (DrawingContext context = CreateDrawingContext())
            {
                // While a layer holds capture, hit testing looks only at that layer.
                if (_layerCapture == null)
                {
                    return _layers.HitTest(p, context);
                }
                GraphicObject o = _layerCapture.HitTest(p, context);
                return new GraphicLayer.HitTestInfo(_layerCapture, o);
            }
        }

        /// <summary>
        /// Hit test only selection layer, retrieving a selection graphic from a specific
        /// point.
        /// </summary>
        /// <remarks>This methods doesn't hit test content.
        /// </remarks>
        /// <param name="point">the position to hit test</param>
        /// <returns>a selection graphic or null if no result</returns>
        public SelectionGraphic HitTestSelection(System.Drawing.Point point)
        {
            System.Drawing.Rectangle vr = ViewRectangle;
            // Points outside the view rectangle, over rulers or bars, never hit anything.
            if (!vr.Contains(point))
            {
                return null;
            }
            Point2D p = new Point2D(point.X - vr.X, point.Y - vr.Y);
            using (DrawingContext context = CreateDrawingContext())
            {
                return _selectionLayer.HitTest(p, context) as SelectionGraphic;
            }
        }
        /// <summary>
        /// Hit test only content layer, retrieving a graphic object from a specific point.
        /// </summary>
        /// <remarks>
        /// This method doesn't work on selection graphic. 
        /// </remarks>
        /// <param name="point">the position to hit test</param>
        /// <returns>a graphic object or null if no result</returns>
        public GraphicObject HitTest(System.Drawing.Point point)
        {
            System.Drawing.Rectangle vr = ViewRectangle;
            if (!vr.Contains(point))
            {
                return null;
            }
            Point2D p = new Point2D(point.X - vr.X, point.Y - vr.Y);
            using (DrawingContext context = CreateDrawingContext())
            {
                return _contentLayer.HitTest(p, context);
            }
        }
        ///<summary>
        /// Tests the content to retrieve a graphic object from a specific
        /// point. The method then selects the corresponding selectable graphic object. 
        ///</summary>
        ///<remarks>
        /// This method finds the object like the <seealso cref="HitTest"/> method,
        /// and returns the <seealso cref="DiagramUtil.GetSelectableObject"/>.
        ///</remarks>
        /// <param name="point">The position of the hit test.</param>
        /// <returns>The graphic object in the position.</returns>
        public GraphicObject HitTestSelectable(System.Drawing.Point point)
        {
            GraphicObject obj = HitTest(point);
            if (obj == null)
            {
                return null;
            }
            GraphicObject sel = GetSelectableObject(obj);
            return sel;
        }
        internal GraphicObject GetSelectableObject(GraphicObject obj)
        {
            GraphicObject selob = DiagramUtil.GetSelectableObject(obj, this);
            QuerySelectedObjectEventArgs args = new QuerySelectedObjectEventArgs(obj, selob);
            OnQuerySelectedObjectGraphic(args);
            if (args.Cancel)
            {
                return null;
            }
            // A handler that picks an object outside the content, or picks null, gives no
            // selection.
            if (args.SelectedObject == null || !Content.IsAncestorOf(args.SelectedObject))
            {
                return null;
            }
            return args.SelectedObject;
        }
        /// <summary>
        /// Tests the content to retrieve all the objects intersecting a specified region.
        /// </summary>
        /// <param name="region">The region to test.</param>
        /// <returns>
        /// a read-only list of the intersected objects topped by the object
        /// having the highest depth.
        /// </returns>
        public System.Collections.ObjectModel.ReadOnlyCollection<GraphicObject> GetIntersectObjects(System.Drawing.Region region)
        {
            return GetIntersectObjects(region, null, true);
        }

        /// <summary>
        /// Tests the objects of a container to retrieve all the objects intersecting a specified region.
        /// </summary>
        /// <param name="region">The region to test.</param>
        /// <param name="container">The container whose objects are tested.</param>
        /// <returns>a read-only list of the intersected objects.</returns>
        public System.Collections.ObjectModel.ReadOnlyCollection<GraphicObject> GetIntersectObjects(System.Drawing.Region region, GraphicContainer container)
        {
            return GetIntersectObjects(region, container, true);
        }
        internal System.Collections.ObjectModel.ReadOnlyCollection<GraphicObject> GetIntersectObjects(System.Drawing.Region region, GraphicContainer container, bool useClip)
        {
            if (Content == null)
            {
                return new System.Collections.Generic.List<GraphicObject>().AsReadOnly();
            }
            // The caller's region is cloned so that it can be transformed into content space
            // without changing it.
            using (System.Drawing.Region r = region = (System.Drawing.Region)region.Clone())
            {
                Transform t;
                if (container != null)
                {
                    // For a container, the region is mapped into that container's space, and
                    // drawing uses the transform of its parent, where the container's children are
                    // positioned.
                    t = GetObjectToViewTransform(container);
                    Transform i = t.Inverse();
                    i.TransformRegion(r);
                    t = container.Parent.GetTransformToView(this);
                }
                else
                {
                    container = Content;
                    System.Drawing.Rectangle vr = ViewRectangle;
                    r.Translate(-vr.X, -vr.Y);
                    t = Transform;
                    t.Inverse().TransformRegion(r);
                }
                using (DrawingContext context = CreateDrawingContext())
                {
                    context.UseClip = useClip;
                    context.PushTransform(t);
                    return container.GetIntersectObjects(r, context);
                }
            }
        }
        internal static void DrawFlatVisualStyleBorder(ref Message msg)
        {
            IntPtr flags = msg.WParam;
            // A wParam of 1 means the whole non-client area is to be painted. Otherwise wParam is
            // an update region and the DC is clipped to it.
            if (flags == (IntPtr)1)
            {
                RECT windowRect = new RECT();
                UnsafeNativeMethods.GetWindowRect(msg.HWnd, ref windowRect);
                IntPtr hdc = UnsafeNativeMethods.GetWindowDC(msg.HWnd);
                if (hdc != IntPtr.Zero)
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHdc(hdc))
                    {
                        using (Pen pen = new Pen(System.Windows.Forms.VisualStyles.VisualStyleInformation.TextControlBorder))
                        {
                            g.DrawRectangle(pen, 0, 0,
                               windowRect.right - windowRect.left - 1,
                               windowRect.bottom - windowRect.top - 1);
                        }
                    }
                    msg.Result = (IntPtr)0;
                    UnsafeNativeMethods.ReleaseDC(msg.HWnd, hdc);
                }
            }
            else
            {
                RECT windowRect = new RECT();
                UnsafeNativeMethods.GetWindowRect(msg.HWnd, ref windowRect);
                const int DCX_WINDOW = 0x00000001;
                const int DCX_INTERSECTRGN = 0x00000080;
                const int DCX_USESTYLE = 0x00010000;
                int dcFlags = DCX_INTERSECTRGN | DCX_WINDOW | DCX_USESTYLE;
                IntPtr hdc = UnsafeNativeMethods.GetDCEx(msg.HWnd, flags, dcFlags);
                if (hdc != IntPtr.Zero)
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHdc(hdc))
                    {
                        using (Pen pen = new Pen(System.Windows.Forms.VisualStyles.VisualStyleInformation.TextControlBorder))
                        {
                            g.DrawRectangle(pen, 0, 0,
                               windowRect.right - windowRect.left - 1,
                               windowRect.bottom - windowRect.top - 1);
                        }
                    }
                    msg.Result = (IntPtr)0;
                    UnsafeNativeMethods.ReleaseDC(msg.HWnd, hdc);
                }
            }
        }
        [SecurityPermission(SecurityAction.LinkDemand,
           Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // The themed border replaces default non-client painting only for Fixed3D under visual
            // styles.
            if (m.Msg == (int)Msg.WM_NCPAINT)
            {
                if (System.Windows.Forms.Application.RenderWithVisualStyles &&
                   _borderStyle == BorderStyle.Fixed3D)
                {
                    DrawFlatVisualStyleBorder(ref m);
                    return;
                }
            }
            else if (m.Msg == (int)Msg.WM_CANCELMODE)
            {
                // WM_CANCELMODE, sent for example when another window takes capture, ends the
                // current interaction and releases every capture.
                CancelInteraction();
            }
            else if (m.Msg == WM_CONTEXTMENU)
            {
                // The context menu is suppressed while an interaction is running, so a
                // right-button drag does not open it.
                if (_interactor != null &&
                   _interactor.InOperation)
                {
                    return;
                }
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Requests cancel of the current mouse/key interaction.
        /// </summary>
        public void CancelInteraction()
        {
            if ((_interactor != null && _interactor.InOperation))
            {
                _interactor.StopInteractionInternal(false);
                Invalidate();
            }
            ReleaseMouseCapture();
            ReleaseKeyCapture();
            ReleaseLayerCapture();
        }

        /// <summary>
        /// Gets the graphic object whose text is being edited.
        /// </summary>
        public GraphicObject EditedObject
        {
            get
            {
                return _editedObject;
            }
        }
        ///<summary>
        /// Starts the edition of a specified graphic object.
        ///</summary>
        ///<remarks>
        /// This method dispatches an <seealso cref="GraphicObjectTextEditing"/> event to the listeners.
        /// If this method sets its <see cref="GraphicObjectEditTextEventArgs.Cancel"/> property
        /// to true, this method stops.
        /// If <see cref="Interactor"/> is a <see cref="SelectInteractor"/>,
        /// the edit control is created by the interactor. All selection
        /// graphics of the graphic object are hidden until edition is stopped.
        ///</remarks>
        public void StartEditText(GraphicObject obj)
        {
            // Only one edit runs at a time. Further calls are ignored until it stops.
            if (_editControl != null)
            {
                return;
            }
            EnsureVisible(obj);
            GraphicObjectEditTextEventArgs editArgs = new GraphicObjectEditTextEventArgs()
            {
                View = this,
                GraphicObject = obj,
                Bounds = GetEditBounds(obj)
            };
            OnGraphicObjectTextEditing(editArgs);
            if (editArgs.Cancel)
            {
                return;
            }
            _editedObject = obj;
            // A TextEditing handler may supply its own control and bounds. Otherwise the
            // SelectInteractor or the default TextBox is used, and the computed bounds are
            // applied.
            _editControl = editArgs.EditControl;
            if (_editControl == null)
            {
                if (Interactor is SelectInteractor)
                {
                    _editControl = ((SelectInteractor)Interactor).CreateEditControl(_editedObject);
                }
                else
                {
                    _editControl = CreateEditControl(obj);
                }
                _editControl.Bounds = editArgs.Bounds;
            }
            if (GetSelectionGraphic(obj) != null)
            {
                // The selection handles are hidden while editing, so they do not draw over the
                // editor.
                GetSelectionGraphic(obj).SetVisibleInView(this, false);
            }
            // Any running interaction is cancelled before the editor takes focus, so it cannot
            // receive the keys.
            CancelInteraction();
            Controls.Add(_editControl);
            _editControl.BringToFront();
            _editControl.Focus();
            // Losing focus commits the edit. The guard prevents a second stop when StopEditText
            // itself moves focus.
            _editControl.LostFocus += delegate(object sender, EventArgs e)
            {
                if (_editedObject != null)
                {
                    StopEditText(true);
                }
            };
            _editControl.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyValue == (int)Keys.Escape)
                {
                    StopEditText(false);
                }
                else if (e.KeyValue == (int)Keys.Enter)
                {
                    // With no newline modifier set, a plain Enter is left to the editor and Enter
                    // with any modifier commits. With a modifier set, Enter commits unless that
                    // modifier is held, and the modifier then inserts a newline.
                    if (SelectionStyle.NewLineModifier == Keys.None)
                    {
                        if (e.Modifiers != Keys.None)
                        {
                            StopEditText(true);
                        }
                    }
                    else if ((e.Modifiers & SelectionStyle.NewLineModifier) == Keys.None)
                    {
                        StopEditText(true);
                    }
                }
            };
        }
        ///<summary>
        /// Stops the edition of the edited graphic object.
        ///</summary>
        ///<remarks>
        /// This method dispatches an <seealso cref="GraphicObjectTextEdited"/> event to the listeners.
        /// If this method sets its <see cref="GraphicObjectEditTextEventArgs.Cancel"/> property
        /// to true, this method stops.
        /// If <seealso cref="Interactor"/> is a <see cref="SelectInteractor"/>,
        /// <see cref="SelectInteractor.ValidateTextEditing"/> or
        /// <see cref="SelectInteractor.CancelTextEditing"/> is called.
        /// All selection graphics of the validated graphic object are displayed.
        ///</remarks>
        ///<param name="validate">True if the edition of the property Text must be validated;false otherwise.
        /// </param>
        public void StopEditText(bool validate)
        {
            if (_editControl == null)
            {
                return;
            }
            GraphicObjectEditTextEventArgs editArgs = new GraphicObjectEditTextEventArgs()
            {
                View = this,
                GraphicObject = EditedObject,
                Bounds = _editControl.Bounds,
                EditControl = _editControl,
                ValidateEditing = validate
            };
            OnGraphicObjectTextEdited(editArgs);
            // A TextEdited handler may cancel, which keeps the editor open.
            if (editArgs.Cancel)
            {
                return;
            }
            // Handled means the handler applied the text itself, so the view skips its own
            // validation.
            if (!editArgs.Handled)
            {
                if (Interactor is SelectInteractor)
                {
                    if (editArgs.ValidateEditing)
                    {
                        ((SelectInteractor)Interactor).ValidateTextEditing(_editedObject, _editControl);
                    }
                    else
                    {
                        ((SelectInteractor)Interactor).CancelTextEditing(_editedObject, _editControl);
                    }
                }
                else if (editArgs.ValidateEditing)
                {
                    ValidateTextEditing(_editedObject, _editControl);
                }
            }
            _editedObject = null;
            Controls.Remove(_editControl);
            _editControl.Dispose();
            _editControl = null;
            if (GetSelectionGraphic(editArgs.GraphicObject) != null)
            {
                GetSelectionGraphic(editArgs.GraphicObject).SetVisibleInView(this, true);
            }
        }

        internal void ValidateTextEditing(GraphicObject obj, System.Windows.Forms.Control control)
        {
            // The text is written through TypeDescriptor, so property change notification and any
            // custom descriptor are honoured. Objects without a Text property are left unchanged.
            PropertyDescriptor textProperty = TypeDescriptor.GetProperties(obj)["Text"];
            if (textProperty != null)
                textProperty.SetValue(obj, control.Text);
        }
        private System.Drawing.Rectangle GetEditBounds(GraphicObject obj)
        {
            Rectangle2D bounds = obj.GetEditTextBounds();
            bounds = GetObjectToViewTransform(obj).TransformRectangle(bounds);
            // The editor box is grown by 3 px each side and rounded outward to whole pixels.
            bounds.Inflate(3, 3);
            return System.Drawing.Rectangle.Ceiling(bounds);
        }
        internal System.Windows.Forms.Control CreateEditControl(GraphicObject obj)
        {
            System.Drawing.Font f = obj is ILOG.Diagrammer.Graphic.TextBase ? ((ILOG.Diagrammer.Graphic.TextBase)obj).Font :
                obj.TextAppearance.Font;
            return new TextBox()
            {
                Text = obj.Text,
                Font = new System.Drawing.Font(f.FontFamily, 
                    f.Size * GetObjectToViewTransform(obj).ScaleX),
                Multiline = true,
                Enabled = true,
                ReadOnly = false,
                TextAlign = GeometryUtil.GetHorizontalTextAlignment(obj.TextAppearance.HorizontalAlignment)
            };
        }

        internal Transform ViewTransform
        {
            get
            {
                Transform t = Transform;
                return t.Translate(ViewRectangle.Location);
            }
        }
        ///<summary>
        /// Returns the render bounds of an object in the view coordinate space.
        ///</summary>
        ///<remarks>
        /// The object argument must be a child of <see cref="Content"/> and must not be null.
        ///</remarks>
        /// <param name="obj">the graphic object.</param>
        /// <returns>
        /// the bounds of the object in this view coordinate space, or
        /// <see cref="Rectangle2D.Invalid"/> if the content is null.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">if the argument is null.</exception>
        ///<overloads>Computes the bounds of an object in DiagramView. </overloads>
        public Rectangle2D GetObjectRenderBounds(GraphicObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (Content == null)
            {
                return Rectangle2D.Invalid;
            }
            Transform t = GetContainerToViewTransform(obj.Parent);
            return obj.GetRenderBounds(t);
        }

        ///<summary>
        /// Returns the transform from an object coordinate space into the view coordinate space.
        ///</summary>
        ///<remarks>
        /// The object argument must be a child of <see cref="Content"/> and must not be null.
        /// Thus this method must need the parent-chain of the object to compute the transformation.
        ///</remarks>
        /// <param name="obj">the graphic object.</param>
        /// <returns>
        /// the transformation from the object geometric space to this view coordinate space.
        /// </returns>
        /// <exception cref="System.NullReferenceException">if the content is null.</exception>
        /// <exception cref="System.ArgumentNullException">if the argument is null.</exception>
        public Transform GetObjectToViewTransform(GraphicObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (Content == null)
            {
                throw new NullReferenceException("Content is null !");
            }
            Transform t = obj.GetGeometryToViewTransform(this);
            t = t.Translate(ViewRectangle.Location);
            return t;
        }

        ///<summary>
        /// Returns the transform from a child of this DiagramView into the view coordinate space.
        ///</summary>
        ///<remarks>
        /// The container argument must be a child of <see cref="Content"/> and must not be null.
        /// Thus this method must need the parent-chain of the container to compute the transformation.
        ///</remarks>
        /// <param name="container">the container.</param>
        /// <returns>
        /// the transformation from the container geometric space to this view coordinate space.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">if <paramref name="container"/> is null.</exception>
        /// <exception cref="System.NullReferenceException">if the <see cref="Content"/> is null.</exception>
        public Transform GetContainerToViewTransform(GraphicContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            if (Content == null)
            {
                throw new NullReferenceException("Content is null !");
            }
            Transform t = container.GetTransformToView(this);
            t = t.Translate(ViewRectangle.Location);
            return t;
        }

        /// <summary>
        /// Returns the transform from this DiagramView coordinate space into an object coordinate space.
        /// </summary>
        /// <param name="obj">the graphic object.</param>
        /// <returns>
        /// the transformation from this view coordinate space to the object geometric space.
        /// </returns>
        public Transform GetViewToObjectTransform(GraphicObject obj)
        {
            return GetObjectToViewTransform(obj).Inverse();
        }
        ///<summary>
        /// Returns the transform from this DiagramView coordinate space into a child container.
        ///</summary>
        /// <param name="container">the container.</param>
        /// <returns>
        /// the transformation from this view coordinate space to the container geometric space.
        /// </returns>
        public Transform GetViewToContainerTransform(GraphicContainer container)
        {
            return GetContainerToViewTransform(container).Inverse();
        }

        internal Transform GetLogicalTransformToView(GraphicContainer container)
        {
            Transform t = container.GetLogicalTransformToView(this);
            t = t.Translate(ViewRectangle.Location);
            return t;
        }

        private bool IsInitializing()
        {
            return GetFlag(FlagInitializing);
        }
        public virtual void BeginInit()
        {
            SetFlag(FlagInitializing, true);
        }

        public virtual void EndInit()
        {
            SetFlag(FlagInitializing, false);
        }

        /// <summary>
        /// Occurs when validating the set of anchors of a graphic object in this view.
        /// </summary>
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("DiagramView_FilterAnchorsDescription")]
        public event FilterAnchorsEventHandler FilterAnchors;

        internal void FilterGraphicObjectAnchors(FilterAnchorsEventArgs args)
        {
            OnFilterAnchors(args);
        }
        /// <summary>
        /// Raises the <see cref="FilterAnchors"/> event.
        /// </summary>
        /// <param name="args">An <see cref="FilterAnchorsEventArgs"/> containing event data.</param>
        protected virtual void OnFilterAnchors(FilterAnchorsEventArgs args)
        {
            if (FilterAnchors != null)
            {
                FilterAnchors(this, args);
            }
        }

        /// <summary>
        /// Occurs before the changing of the <see cref="GraphicObject.Text"/> property of a graphic object.
        /// </summary>
        [LocalizedDescription("DiagramView_GraphicObjectTextEditingDescription")]
        [LocalizedCategory("Behavior")]
        public event EventHandler<GraphicObjectEditTextEventArgs> GraphicObjectTextEditing;

        protected internal virtual void OnGraphicObjectTextEditing(GraphicObjectEditTextEventArgs args)
        {
            if (GraphicObjectTextEditing != null)
            {
                GraphicObjectTextEditing(this, args);
            }
        }

        /// <summary>
        /// Occurs after the changing of the <see cref="GraphicObject.Text"/> property of a graphic object.
        /// </summary>
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("DiagramView_GraphicObjectTextEditedDescription")]
        public event EventHandler<GraphicObjectEditTextEventArgs> GraphicObjectTextEdited;
        protected internal virtual void OnGraphicObjectTextEdited(GraphicObjectEditTextEventArgs args)
        {
            if (GraphicObjectTextEdited != null)
            {
                GraphicObjectTextEdited(this, args);
            }
        }

        [LocalizedCategory("Behavior")]
        [LocalizedDescription("DiagramView_CreateGhostGraphicDescription")]
        public event EventHandler<CreateGhostGraphicEventArgs> CreateGhostGraphic;

        protected internal virtual void OnCreateGhostGraphic(CreateGhostGraphicEventArgs args)
        {
            if (CreateGhostGraphic != null)
            {
                CreateGhostGraphic(this, args);
            }
        }

        /// <summary>
        /// Occurs before the selected graphic object is moved.
        /// </summary>
        [LocalizedDescription("DiagramView_SelectedObjectMovingDescription")]
        [LocalizedCategory("Behavior")]
        public event ObjectMoveEventHandler SelectedObjectMoving;
        /// <summary>
        /// Occurs when a selected graphic object is moved.
        /// </summary>
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("DiagramView_SelectedObjectMovedDescription")]
        public event ObjectMoveEventHandler SelectedObjectMoved;
        /// <summary>
        /// Raises the <see cref="SelectedObjectMoving"/> event.
        /// </summary>
        protected virtual void OnSelectedObjectMoving(ObjectMoveEventArgs args)
        {
            if (SelectedObjectMoving != null)
            {
                SelectedObjectMoving(this, args);
            }
        }
        /// <summary>
        /// Raises the <see cref="SelectedObjectMoved"/> event.
        /// </summary>
        protected virtual void OnSelectedObjectMoved(ObjectMoveEventArgs args)
        {
            if (SelectedObjectMoved != null)
            {
                SelectedObjectMoved(this, args);
            }
        }
        internal void OnSelectedGraphicObjectMoving(ObjectMoveEventArgs args)
        {
            OnSelectedObjectMoving(args);
        }

        internal void OnSelectedGraphicObjectMoved(ObjectMoveEventArgs args)
        {
            OnSelectedObjectMoved(args);
        }
        /// <summary>
        /// Occurs before the selected graphic object is resized.
        /// </summary>
        [LocalizedDescription("DiagramView_SelectedObjectResizingDescription")]
        [LocalizedCategory("Behavior")]
        public event ObjectResizeEventHandler SelectedObjectResizing;
        /// <summary>
        /// Occurs when a selected graphic object is resized.
        /// </summary>
        [LocalizedDescription("DiagramView_SelectedObjectResizedDescription")]
        [LocalizedCategory("Behavior")]
        public event ObjectResizeEventHandler SelectedObjectResized;
        /// <summary>
        /// Raises the <see cref="SelectedObjectResizing"/> event.
        /// </summary>
        protected virtual void OnSelectedObjectResizing(ObjectResizeEventArgs args)
        {
            if (SelectedObjectResizing != null)
            {
                SelectedObjectResizing(this, args);
            }
        }
        /// <summary>
        /// Raises the <see cref="SelectedObjectResized"/> event.
        /// </summary>
        protected virtual void OnSelectedObjectResized(ObjectResizeEventArgs args)
        {
            if (SelectedObjectResized != null)
            {
                SelectedObjectResized(this, args);
            }
        }
        internal void OnSelectedGraphicObjectResizing(ObjectResizeEventArgs args)
        {
            OnSelectedObjectResizing(args);
        }

        internal void OnSelectedGraphicObjectResized(ObjectResizeEventArgs args)
        {
            OnSelectedObjectResized(args);
        }

        /// <summary>
        /// Occurs before the selected graphic object is reparented.
        /// </summary>
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("DiagramView_SelectedObjectReparentingDescription")]
        public event ObjectReparentEventHandler SelectedObjectReparenting;
        /// <summary>
        /// Occurs when a selected graphic object is reparented. 
        /// </summary>
        [LocalizedDescription("DiagramView_SelectedObjectReparentedDescription")]
        [LocalizedCategory("Behavior")]
        public event ObjectReparentEventHandler SelectedObjectReparented;
        /// <summary>
        /// Raises the <see cref="SelectedObjectReparenting"/> event.
        /// </summary>
        protected virtual void OnSelectedObjectReparenting(ObjectReparentEventArgs args)
        {
            if (SelectedObjectReparenting != null)
            {
                SelectedObjectReparenting(this, args);
            }
        }
        /// <summary>
        /// Raises the <see cref="SelectedObjectReparented"/> event.
        /// </summary>
        protected virtual void OnSelectedObjectReparented(ObjectReparentEventArgs args)
        {
            if (SelectedObjectReparented != null)
            {
                SelectedObjectReparented(this, args);
            }
        }
        internal void OnSelectedGraphicObjectReparenting(ObjectReparentEventArgs args)
        {
            OnSelectedObjectReparenting(args);
        }

        internal void OnSelectedGraphicObjectReparented(ObjectReparentEventArgs args)
        {
            OnSelectedObjectReparented(args);
        }

        /// <summary>
        /// Occurs before a selected graphic object is copied.
        /// </summary>
        [LocalizedDescription("DiagramView_SelectedObjectCopyingDescription")]
        [LocalizedCategory("Behavior")]
        public event ObjectCopyEventHandler SelectedObjectCopying;
        /// <summary>
        /// Occurs after a selected graphic object has been copied.
        /// </summary>
        [LocalizedDescription("DiagramView_SelectedObjectCopiedDescription")]
        [LocalizedCategory("Behavior")]
        public event ObjectCopyEventHandler SelectedObjectCopied;
        /// <summary>
        /// Raises the <see cref="SelectedObjectCopying"/> event.
        /// </summary>
        protected virtual void OnSelectedObjectCopying(ObjectCopyEventArgs args)
        {
            if (SelectedObjectCopying != null)
            {
                SelectedObjectCopying(this, args);
            }
        }
        /// <summary>
        /// Raises the <see cref="SelectedObjectCopied"/> event.
        /// </summary>
        protected virtual void OnSelectedObjectCopied(ObjectCopyEventArgs args)
        {
            if (SelectedObjectCopied != null)
            {
                SelectedObjectCopied(this, args);
            }
        }
        internal void OnSelectedGraphicObjectCopying(ObjectCopyEventArgs args)
        {
            OnSelectedObjectCopying(args);
        }

        internal void OnSelectedGraphicObjectCopied(ObjectCopyEventArgs args)
        {
            OnSelectedObjectCopied(args);
        }

        /// <summary>
        /// Occurs when the user attempts to create a link.
        /// </summary>
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("DiagramView_QueryLinkTargetDescription")]
        public event QueryLinkTargetEventHandler QueryLinkTarget;

        protected virtual void OnQueryLinkTarget(QueryLinkTargetEventArgs args)
        {
            if (QueryLinkTarget != null)
            {
                QueryLinkTarget(this, args);
            }
        }
        internal void OnQueryLinkTargetGraphic(QueryLinkTargetEventArgs args)
        {
            OnQueryLinkTarget(args);
        }

        /// <summary>
        /// Occurs when creating a link.  
        /// </summary>
        [LocalizedDescription("DiagramView_LinkCreatedDescription")]
        [LocalizedCategory("Behavior")]
        public event LinkCreatedEventHandler LinkCreated;
        protected virtual void OnLinkCreated(LinkCreatedEventArgs args)
        {
            if (LinkCreated != null)
            {
                LinkCreated(this, args);
            }
        }
        internal void OnGraphicLinkCreated(LinkCreatedEventArgs args)
        {
            OnLinkCreated(args);
        }
        /// <summary>
        /// Occurs when a new link has been connected.  
        /// </summary>
        [LocalizedDescription("DiagramView_LinkConnectedDescription")]
        [LocalizedCategory("Behavior")]
        public event LinkConnectedEventHandler LinkConnected;
        protected virtual void OnLinkConnected(LinkConnectedEventArgs args)
        {
            if (LinkConnected != null)
            {
                LinkConnected(this, args);
            }
        }
        internal void OnGraphicLinkConnected(LinkConnectedEventArgs args)
        {
            OnLinkConnected(args);
        }
        ///<summary>
        ///  Occurs when the user is dragging an element over this view.  
        ///</summary>
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("DiagramView_QueryDropTargetDescription")]
        public event QueryDropTargetEventHandler QueryDropTarget;

        protected virtual void OnQueryDropTarget(QueryDropTargetEventArgs args)
        {
            if (QueryDropTarget != null)
            {
                QueryDropTarget(this, args);
            }
        }
        internal void OnQueryDropTargetGraphic(QueryDropTargetEventArgs args)
        {
            OnQueryDropTarget(args);
        }

        /// <summary>
        /// Occurs when a newly selected graphic object is going to be validated
        /// in this view. 
        /// </summary>
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("DiagramView_QuerySelectedObjectDescription")]
        public event QuerySelectedObjectEventHandler QuerySelectedObject;

        protected virtual void OnQuerySelectedObject(QuerySelectedObjectEventArgs args)
        {
            if (QuerySelectedObject != null)
            {
                QuerySelectedObject(this, args);
            }
        }
        internal void OnQuerySelectedObjectGraphic(QuerySelectedObjectEventArgs args)
        {
            OnQuerySelectedObject(args);
        }

        /// <summary>
        /// Occurs when a user is going to begin a mouse/keyboard interaction.
        /// </summary>
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("DiagramView_InteractionStartedDescription")]
        public event EventHandler InteractionStarted;

        protected virtual void OnInteractionStarted(EventArgs args)
        {
            if (InteractionStarted != null)
            {
                InteractionStarted(this, args);
            }
        }
        internal void OnInteractionStarted()
        {
            OnInteractionStarted(EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when a user has successfully validated an interaction
        /// e.g by releasing the mouse or hitting Enter key.
        /// </summary>
        [LocalizedDescription("DiagramView_InteractionValidatedDescription")]
        [LocalizedCategory("Behavior")]
        public event EventHandler InteractionValidated;

        protected virtual void OnInteractionValidated(EventArgs args)
        {
            if (InteractionValidated != null)
            {
                InteractionValidated(this, args);
            }
        }

        internal void OnInteractionValidated()
        {
            StopAutoScroll();
            OnInteractionValidated(EventArgs.Empty);
        }
        /// <summary>
        /// Occurs when a user has canceled an interaction.
        /// </summary>
        [LocalizedDescription("DiagramView_InteractionCanceledDescription")]
        [LocalizedCategory("Behavior")]
        public event EventHandler InteractionCanceled;

        protected virtual void OnInteractionCanceled(EventArgs args)
        {
            if (InteractionCanceled != null)
            {
                InteractionCanceled(this, args);
            }
        }
        internal void OnInteractionCanceled()
        {
            // Cancelling an interaction undoes the scrolling it caused. Validating one, above,
            // keeps that scrolling.
            StopAutoScroll(false);
            OnInteractionCanceled(EventArgs.Empty);
        }

        /// <summary>
        /// Gets the selection graphic of a specific graphic object for this view.
        /// </summary>
        /// <param name="obj">The source object.</param>
        /// <returns>
        /// the selection graphic of an object for this view.
        /// </returns>
        public SelectionGraphic GetSelectionGraphic(GraphicObject obj)
        {
            return _selectionLayer.GetSelectionGraphic(obj);
        }

        /// <summary>
        /// Occurs when a new selection graphic needs to be created.
        /// </summary>
        [LocalizedDescription("DiagramView_CreateSelectionGraphicDescription")]
        [LocalizedCategory("Behavior")]
        public event CreateSelectionGraphicEventHandler CreateSelectionGraphic;

        protected virtual void OnCreateSelectionGraphic(CreateSelectionGraphicEventArgs args)
        {
            if (CreateSelectionGraphic != null)
            {
                CreateSelectionGraphic(this, args);
            }
        }
        private void _selectionLayer_CreateSelectionGraphic(object sender, CreateSelectionGraphicEventArgs e)
        {
            OnCreateSelectionGraphic(e);
        }
        private void _selectionLayer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            OnSelectionChanged(e);
        }
        private void UpdateRulerSelection()
        {
            if (_hRuler == null)
            {
                return;
            }
            // Ruler markers follow the primary selection, measured in content coordinates, only
            // while it belongs to the current content. Otherwise they are cleared to a zero span.
            if (Content != null &&
               Selection.PrimarySelection != null &&
               Selection.PrimarySelection.IsDescendantOf(Content))
            {
                Transform t =
                   Selection.PrimarySelection.GetGeometryToContainerTransform(Content);
                Rectangle2D bounds = Selection.PrimarySelection.GetBounds(t);
                if (_hRuler.Visible)
                {
                    _hRuler.SetSelection(bounds.X, bounds.Right);
                }
                if (_vRuler.Visible)
                {
                    _vRuler.SetSelection(bounds.Y, bounds.Bottom);
                }
            }
            else
            {
                _hRuler.SetSelection(0, 0);
                _vRuler.SetSelection(0, 0);
            }
        }
    }
}
