/*
 * Holds the grid settings of a diagram view: spacing, origin, step counts, dot and line
 * appearance, and the visible and active flags. Paint draws lines and then dots in view space,
 * first mapping the visible clip back into diagram space to find which grid positions fall inside
 * it. Snap rounds a diagram point to the nearest grid node when the grid is active. Every
 * appearance setter brackets its change with OnChanging and OnChanged, and Equals and GetHashCode
 * cover the same sixteen fields.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer
{
    /// <summary>
    /// Represents grid settings. 
    /// </summary>
    [TypeConverter(typeof(ILOG.Diagrammer.Design.GridConverter))]
    public class Grid : StyleBase
    {
        /// <summary>
        /// Shared instance built with the public constructor's defaults; it is not visible and not
        /// active.
        /// </summary>
        static internal Grid _DefaultGrid = new Grid();
        /// <summary>
        /// Runs after the field initializer and before any code can read the shared instance, so
        /// Freeze is always called on it before first use.
        /// </summary>
        static Grid()
        {
            _DefaultGrid.Freeze();
        }

        // representation
        bool      _active; 
        bool      _visible;
        /// <summary>
        /// Base distance between grid nodes in diagram units; both sides stay greater than zero
        /// because the constructor and both spacing setters reject zero or negative values.
        /// </summary>
        Size2D    _spacing;
        Point2D   _origin;
        /// <summary>
        /// Multipliers on spacing used only when painting; with spacing 10 and XSteps 3, vertical
        /// lines and dot columns fall every 30 units, while Snap still rounds to every 10.
        /// </summary>
        int       _xSteps;
        int       _ySteps;

        Color     _dotColor;
        float     _dotSize; 

        float     _horizontalLineWidth;
        float     _verticalLineWidth;

        bool      _showOnTop;
        /// <summary>
        /// Treated as flags: Paint tests the Lines and Dots bits separately, so one value can ask
        /// for both.
        /// </summary>
        GridStyle _gridStyle;

        GridLineStyle _horizontalGridLineStyle;
        GridLineStyle _verticalGridLineStyle;
        Color _horizontalGridLineColor;
        Color _verticalGridLineColor;

        /// <summary>
        /// Uses the same colour, origin and 10 by 10 spacing as the public constructor, but lets
        /// the caller pick the two flags.
        /// </summary>
        internal Grid(bool visible, bool active) :
            this(SystemColors.WindowText, new Point2D(0, 0), new Size2D(10, 10), visible, active)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="Grid"/>. By default, the grid is not visible
        /// and not active.
        /// </summary>
        public Grid() :
            this(SystemColors.WindowText, new Point2D(0, 0), new Size2D(10, 10), false, false)
        { }

        internal Grid(Color color,
               Point2D origin, Size2D spacing, bool visible, bool active)
        {
            // A zero or negative side is refused here because Snap divides by spacing and the
            // paint loops step by it.
            if (spacing.Width <= 0 || spacing.Height <= 0)
                throw new ArgumentOutOfRangeException("spacing", "spacing should be greater than 0");

            // Dots default to one pixel in the given colour and lines to one-pixel solid strokes
            // in SystemColors.ControlLight.
            _dotColor = color;
            _dotSize = 1;
            _horizontalLineWidth = 1;
            _verticalLineWidth = 1;
            _xSteps = _ySteps = 1;
            _spacing = spacing;
            _origin = origin;
            _gridStyle = GridStyle.Dots;
            _visible = visible;
            _active = active;

            _horizontalGridLineStyle = GridLineStyle.Solid;
            _verticalGridLineStyle = GridLineStyle.Solid;
            _horizontalGridLineColor = SystemColors.ControlLight;
            _verticalGridLineColor = SystemColors.ControlLight;
        }

        /// <summary>
        /// Gets or sets the <see cref="DashStyle"/> for horizontal grid lines.
        /// Default value is <see cref="GridLineStyle.Solid">GridLineStyle.Solid</see>.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(GridLineStyle.Solid),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_HorizontalLineStyleDescription"),
         LocalizedCategory("Appearance")]
        public GridLineStyle HorizontalLineStyle
        {
            get { return _horizontalGridLineStyle; }
            set
            {
                // Setting the value it already holds raises no change notification; this
                // equality-then-bracket pattern repeats in every appearance setter below.
                if (_horizontalGridLineStyle != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _horizontalGridLineStyle = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="DashStyle"/> for vertical grid lines.
        /// Default value is <see cref="GridLineStyle.Solid">GridLineStyle.Solid</see>.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(GridLineStyle.Solid),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_VerticalLineStyleDescription"),
         LocalizedCategory("Appearance")]
        public GridLineStyle VerticalLineStyle
        {
            get { return _verticalGridLineStyle; }
            set
            {
                if (_verticalGridLineStyle != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _verticalGridLineStyle = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the color for horizontal grid lines.
        /// Default value is <see cref="SystemColors.ControlLight">SystemColors.ControlLight</see>.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(typeof(Color), "ControlLight"),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_HorizontalLineColorDescription"),
         LocalizedCategory("Appearance")]
        public Color HorizontalLineColor
        {
            get { return _horizontalGridLineColor; }
            set
            {
                if (_horizontalGridLineColor != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _horizontalGridLineColor = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the color for vertical grid lines.
        /// Default value is <see cref="SystemColors.ControlLight">SystemColors.ControlLight</see>.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(typeof(Color), "ControlLight"),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_VerticalLineColorDescription"),
         LocalizedCategory("Appearance")]
        public Color VerticalLineColor
        {
            get { return _verticalGridLineColor; }
            set
            {
                if (_verticalGridLineColor != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _verticalGridLineColor = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="GridStyle"/> for this grid.
        /// Default value is <see cref="GridStyle">GridStyle.Dots</see>.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(GridStyle.Dots),
         NotifyParentProperty(true),
         Localizable(true),
         Editor("ILOG.Diagrammer.Design.FlagEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340",
                typeof(System.Drawing.Design.UITypeEditor)),
         LocalizedDescription("Grid_GridStyleDescription"),
         LocalizedCategory("Geometry")]
        public GridStyle GridStyle
        {
            get { return _gridStyle; }
            set
            {
                if (_gridStyle != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _gridStyle = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid is shown below or above the diagram objects.
        /// The default value is <b>false</b>.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(false),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_ShowOnTopDescription"),
         LocalizedCategory("Appearance")]
        public bool ShowOnTop
        {
            get { return _showOnTop; }
            set
            {
                if (_showOnTop != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _showOnTop = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the
        /// control respect <b>SnapToGrid</b>.
        /// </summary>
        /// <remarks>
        /// The default value is <b>false</b>.
        /// This is an ambient property.
        /// </remarks>
        [DefaultValue(false),
         NotifyParentProperty(true),
         LocalizedDescription("Grid_ActiveDescription"),
         LocalizedCategory("Behavior")]
        public bool Active
        {
            get { return _active; }
            set
            {
                // Unlike the other setters, no OnChanging or OnChanged is raised, since the flag
                // only affects Snap and not what is drawn.
                if (_active != value)
                {
                    _active = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is shown.
        /// </summary>
        /// <remarks>
        /// The default value is <b>false</b>.
        /// This is an ambient property.
        /// </remarks>
        [DefaultValue(false),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_VisibleDescription"),
         LocalizedCategory("Appearance")]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _visible = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the color for grid dots.
        /// Default value are read from
        /// <see cref="SystemColors.WindowText" />. 
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Color), "WindowText"),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_DotColorDescription"),
         LocalizedCategory("Appearance")]
        public System.Drawing.Color DotColor
        {
            get { return _dotColor; }
            set
            {
                if (_dotColor != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _dotColor = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of dots. The default value is 1.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(1f),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_DotSizeDescription"),
         LocalizedCategory("Appearance")]
        public float DotSize 
        {
            get { return _dotSize; }
            set
            {
                // Zero is accepted and makes PaintDots return at once without drawing.
                if (value < 0)
                    throw new ArgumentException("DotSize cannot be negative !");

                if (_dotSize != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _dotSize = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of horizontal grid lines. The default value is 1.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(1f),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_HorizontalLineWidthDescription"),
         LocalizedCategory("Appearance")]
        public float HorizontalLineWidth
        {
            get { return _horizontalLineWidth; }
            set
            {
                // Zero is accepted; a negative width throws before any notification is raised.
                if (value < 0)
                    throw new ArgumentException("HorizontalLineWidth cannot be negative !");

                if (_horizontalLineWidth != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _horizontalLineWidth = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of vertical grid lines. The default value is 1.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(1f),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_VerticalLineWidthDescription"),
         LocalizedCategory("Appearance")]
        public float VerticalLineWidth
        {
            get { return _verticalLineWidth; }
            set
            {
                if (value < 0)
                    throw new ArgumentException("VerticalLineWidth cannot be negative !");

                if (_verticalLineWidth != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _verticalLineWidth = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }


        /// <summary>
        /// Gets or sets the value indicating the horizontal spacing of the grid.
        /// The default value is 10.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(10f),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_HorizontalSpacingDescription"),
         LocalizedCategory("Geometry")]
        public float HorizontalSpacing
        {
            get { return _spacing.Width; }
            set
            {
                // Zero is rejected as well as negatives, keeping the spacing invariant that Snap
                // and painting depend on.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", "spacing cannot be smaller than zero");

                if (_spacing.Width != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _spacing.Width = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating the vertical spacing of the grid.
        /// The default value is 10.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(10f),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_VerticalSpacingDescription"),
         LocalizedCategory("Geometry")]
        public float VerticalSpacing
        {
            get { return _spacing.Height; }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", "spacing cannot be smaller than zero");

                if (_spacing.Height != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _spacing.Height = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Point2D"/> indicating the origin of the grid in the diagram 
        /// coordinate space. The default is 0,0.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(typeof(Point2D), "0, 0"),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedDescription("Grid_OriginDescription"),
         LocalizedCategory("Geometry")]
        public Point2D Origin
        {
            get { return _origin; }
            set
            {
                // Origin may be any point, including negative coordinates; painting and snapping
                // measure every grid position relative to it.
                if (_origin != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _origin = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }

        }

        /// <summary>
        /// Gets or sets the number of times a new horizontal line occur,
        /// e.g. how many vertical cells the layout should have. The default value is 1.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(1),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedCategory("Geometry")]
        public int YSteps
        {
            get { return _ySteps; }
            set
            {
                // No range check is made; a zero or negative step count makes the vertical spacing
                // non-positive, and the paint methods then skip that direction.
                if (_ySteps != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _ySteps = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }

        }

        /// <summary>
        /// Gets or sets the number of times a new vertical line occur,
        /// e.g. how many horizontal cells the layout should have. The default value is 1.
        /// This is an ambient property.
        /// </summary>
        [DefaultValue(1),
         NotifyParentProperty(true),
         Localizable(true),
         LocalizedCategory("Geometry")]
        public int XSteps
        {
            get { return _xSteps; }
            set
            {
                // Same rule as YSteps: non-positive values are stored, and painting in that
                // direction is then skipped.
                if (_xSteps != value)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _xSteps = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        // Paint dots for this grid.
        void PaintDots(DrawingContext context, IDiagramView view)
        {
            // A non-positive dot size would draw nothing, so the work below is skipped.
            if (_dotSize <= 0)
                return;

            Transform viewTransform = view.Transform;

            // The transformed diagram origin is the reference for measuring how far apart adjacent
            // dots land on screen.
            Point2D o = new Point2D();
            o = viewTransform.TransformPoint(o);

            Point2D p = new Point2D(_spacing.Width * _xSteps, 0);
            p = viewTransform.TransformPoint(p);

            // Dots are drawn only when neighbours are at least 2 × (dotSize + 2) pixels apart;
            // with dotSize 1 the threshold is 36, so a 10-unit step at 0.5 zoom gives 5 pixels, 25
            // < 36, and nothing is drawn.
            double squareThreshold = (_dotSize + 2) * (_dotSize + 2) * 4;

            float dx = p.X - o.X;
            float dy = p.Y - o.Y;
            double squareDistance = dx * dx + dy * dy;
            if (squareDistance < squareThreshold)
                return;

            // The same spacing test is repeated for the vertical direction, which can differ under
            // a non-uniform scale or a rotation.
            p = new Point2D(0, _spacing.Height * _ySteps);
            p = viewTransform.TransformPoint(p);

            dx = p.X - o.X;
            dy = p.Y - o.Y;
            squareDistance = dx * dx + dy * dy;
            if (squareDistance < squareThreshold)
                return;

            // X and Y distance in diagram space.
            double spacingX = _spacing.Width * _xSteps;
            double spacingY = _spacing.Height * _ySteps;
            // Also ends the call when XSteps or YSteps is zero or negative.
            if (spacingX <= 0 || spacingY <= 0)
                return;

            // compute view bounds in diagram space, inflated by grid dot size      
            Rectangle2D viewRect = (Rectangle2D)context.Graphics.VisibleClipBounds;
            // Clipping to the view size keeps the loops from covering grid positions outside the
            // visible area.
            viewRect.Intersect(new Rectangle2D(Point2D.Empty, view.ViewSize));

            // Inflating by the dot size in view space lets dots centred just outside the edge
            // still show their visible part.
            viewRect.Inflate(_dotSize, _dotSize);
            // After this inverse mapping the rectangle is in diagram space, where grid positions
            // are regular multiples of the spacing.
            viewRect = viewTransform.Inverse().TransformRectangle(viewRect);

            // compute in diagram space the leftmost and topmost dots to draw
            double x1 = Math.Floor((viewRect.X - _origin.X) / spacingX) * spacingX + _origin.X;
            // Each bound is floored to the grid position at or before the edge; with origin 3,
            // spacing 10 and left edge 27, x1 = floor(24 / 10) × 10 + 3 = 23.
            double x2 = Math.Floor((viewRect.Right - _origin.X) / spacingX) * spacingX + _origin.X;
            double y1 = Math.Floor((viewRect.Y - _origin.Y) / spacingY) * spacingY + _origin.Y;
            double y2 = Math.Floor((viewRect.Bottom - _origin.Y) / spacingY) * spacingY + _origin.Y;

            System.Drawing.Graphics g = context.Graphics;
            // The brush is disposed once both nested loops are done.
            using (System.Drawing.Brush brush = new SolidBrush(_dotColor))
                for (double x = x1; x <= x2; x += spacingX)
                    for (double y = y1; y <= y2; y += spacingY)
                    {
                        // get dot in view space
                        o.X = (float)x;
                        // Dot positions are mapped to view space one by one, so a rotated or
                        // skewed transform still puts each dot at its true node.
                        o.Y = (float)y;
                        o = viewTransform.TransformPoint(o);

                        // Fill a rectangle to draw a dot.
                        Rectangle2D dot = new Rectangle2D(o, Size2D.Empty);
                        // Inflating an empty rectangle by half the size gives a dotSize-wide
                        // square centred on the node, so a dot's pixel size does not change with
                        // zoom.
                        dot.Inflate(_dotSize / 2, _dotSize / 2);
                        g.FillRectangle(brush, (RectangleF)dot);
                    }
        }

        /// <summary>
        /// Solid, None and any style without a case keep the pen's default solid dash style; the
        /// caller owns and disposes the returned pen.
        /// </summary>
        internal static Pen CreateGridPen(Color color, GridLineStyle style)
        {
            Pen pen = new Pen(color);
            switch (style)
            {
                case GridLineStyle.Dash:
                    pen.DashStyle = DashStyle.Dash;
                    break;
                case GridLineStyle.Dot:
                    pen.DashStyle = DashStyle.Dot;
                    break;
                case GridLineStyle.DashDot:
                    pen.DashStyle = DashStyle.DashDot;
                    break;
                case GridLineStyle.DashDotDot:
                    pen.DashStyle = DashStyle.DashDotDot;
                    break;
            }
            return pen;
        }

        /// <summary>
        /// Returns the length of one full dash cycle in units of pen width, or 0 for a solid pen,
        /// so callers multiply by the line width to get pixels.
        /// </summary>
        static float GetDashLength(Pen pen)
        {
            if (pen.DashStyle == DashStyle.Solid)
                return 0;

            float[] pattern = pen.DashPattern;
            if (pattern == null)
                return 0;

            // Sums every on and off segment of the pattern, giving the distance after which the
            // dash pattern repeats.
            float length = 0;
            foreach (float value in pattern)
            {
                float val = (float)value;
                length += val;
            }
            return length;
        }

        // Paint lines for this grid.
        void PaintLines(DrawingContext context, IDiagramView view)
        {
            Transform viewTransform = view.Transform;

            // The grid origin in view space; the spacing checks and the dash alignment below
            // measure from it.
            Point2D origin = viewTransform.TransformPoint(_origin);

            // X and Y distance in diagram space.
            double spacingX = _spacing.Width * _xSteps;
            double spacingY = _spacing.Height * _ySteps;

            // compute view bounds in diagram space, inflated by grid line width      
            Rectangle2D viewRect = (Rectangle2D)context.Graphics.VisibleClipBounds;
            viewRect.Intersect(new Rectangle2D(Point2D.Empty, view.ViewSize));
            // The extra 2 plus the line width keeps lines whose stroke reaches into the clip from
            // being dropped at the edges.
            viewRect.Inflate(2 + _verticalLineWidth, 2 + _horizontalLineWidth);
            viewRect = viewTransform.Inverse().TransformRectangle(viewRect);

            // A non-positive vertical spacing, which comes from a non-positive YSteps, skips
            // horizontal lines.
            if (_horizontalGridLineStyle != GridLineStyle.None && spacingY > 0)
            {
                Point2D horizontal = new Point2D(_origin.X, _origin.Y + _spacing.Height * _ySteps);
                horizontal = viewTransform.TransformPoint(horizontal);

                float hdx = horizontal.X - origin.X;
                float hdy = horizontal.Y - origin.Y;
                double horizontalSquareDistance = hdx * hdx + hdy * hdy;
                // Horizontal lines are drawn only when adjacent lines are at least 2 × (width + 1)
                // pixels apart; a width of 1 needs 4 pixels.
                double horizontalSquareThreshold = (_horizontalLineWidth + 1) * (_horizontalLineWidth + 1) * 4;
                if (horizontalSquareDistance >= horizontalSquareThreshold)
                {
                    using (Pen gridPen = CreateGridPen(_horizontalGridLineColor, _horizontalGridLineStyle))
                    {
                        // The width is set after creation because CreateGridPen only sets colour
                        // and dash style.
                        gridPen.Width = _horizontalLineWidth;

                        // Each horizontal line spans the whole visible width in diagram space.
                        float x1 = viewRect.X;
                        float x2 = viewRect.Right;

                        // Ceiling and floor keep only lines inside the rectangle; with origin 0,
                        // spacing 10 and a range of 5 to 37, lines fall at 10, 20 and 30.
                        double y1 = Math.Ceiling((viewRect.Y - _origin.Y) / spacingY);
                        double y2 = Math.Floor((viewRect.Bottom - _origin.Y) / spacingY);

                        y1 = _origin.Y + y1 * spacingY;
                        y2 = _origin.Y + y2 * spacingY;

                        bool dashedLine = _horizontalGridLineStyle != GridLineStyle.Solid;
                        // Invalid until the first line works out the dash offset; because the
                        // lines are parallel and start at the same diagram x, that one offset is
                        // reused for every line.
                        Point2D adjust = Point2D.Invalid;

                        for (double y = y1; y <= y2; y += spacingY)
                        {
                            Point2D p1 = new Point2D(x1, (float)y);
                            p1 = viewTransform.TransformPoint(p1);
                            Point2D p2 = new Point2D(x2, (float)y);
                            p2 = viewTransform.TransformPoint(p2);

                            if (dashedLine)
                            {
                                if (adjust.IsInvalid)
                                {
                                    // A point 100 units down the origin's vertical axis gives that
                                    // axis's direction in view space, whatever the transform does.
                                    Point2D v = viewTransform.TransformPoint(new Point2D(_origin.X, _origin.Y + 100));
                                    // Where this line crosses the grid's vertical axis through the
                                    // origin; dash phase is anchored at that crossing.
                                    Point2D v2 = GeometryUtil.GetLineIntersection(p1, p2, origin, v);
                                    // With no crossing, this line is not drawn and the offset is
                                    // tried again on the next line.
                                    if (v2.IsInvalid)
                                    {
                                        continue;
                                    }
                                    float len = GeometryUtil.GetDistance(p1, v2);
                                    float angle = GeometryUtil.GetAngleBetweenVectors(p1, p2, p1, v2);
                                    float dash = GetDashLength(gridPen) * _horizontalLineWidth;
                                    // dl is how far the start must move back so its distance to
                                    // the crossing becomes a whole number of dash cycles; with
                                    // dash 8 and len 21, dl is 3 (distance 24) when the crossing
                                    // lies toward p2 (angle 0), otherwise 5 (distance 16).
                                    float dl = angle == 0 ? dash - len % dash : len % dash;
                                    // Scales a vector of length len down to length dl; when len is
                                    // 0 the start already sits on the crossing and no shift is
                                    // made.
                                    float ddl = len != 0 ? dl / len : 0f;
                                    if (angle == 0) ddl = -ddl;
                                    // For angle 0 the negated factor turns the vector toward p2,
                                    // so subtracting it moves p1 away from the crossing; otherwise
                                    // p1 moves toward it.
                                    adjust = new Point2D((p1.X - v2.X) * ddl, (p1.Y - v2.Y) * ddl);
                                }
                                // Moving the start keeps dashes lined up across all lines and with
                                // the origin, so scrolling does not make them shift.
                                p1.X -= adjust.X;
                                p1.Y -= adjust.Y;
                            }
                            context.Graphics.DrawLine(gridPen, (PointF)p1, (PointF)p2);
                        }
                    }
                }
            }

            // Mirrors the horizontal pass with x and y swapped; a non-positive horizontal spacing
            // skips vertical lines.
            if (_verticalGridLineStyle != GridLineStyle.None && spacingX > 0)
            {
                Point2D vertical = new Point2D(_origin.X + _spacing.Width * _xSteps, _origin.Y);
                vertical = viewTransform.TransformPoint(vertical);

                float vdx = vertical.X - origin.X;
                float vdy = vertical.Y - origin.Y;
                double verticalSquareDistance = vdx * vdx + vdy * vdy;
                double verticalSquareThreshold = (_verticalLineWidth + 1) * (_verticalLineWidth + 1) * 4;
                if (verticalSquareDistance >= verticalSquareThreshold)
                {
                    using (Pen gridPen = CreateGridPen(_verticalGridLineColor, _verticalGridLineStyle))
                    {
                        gridPen.Width = _verticalLineWidth;
                        // Same ceiling and floor as the horizontal pass, keeping only vertical
                        // lines inside the visible rectangle.
                        double x1 = Math.Ceiling((viewRect.X - _origin.X) / spacingX);
                        double x2 = Math.Floor((viewRect.Right - _origin.X) / spacingX);

                        float y1 = viewRect.Y;
                        float y2 = viewRect.Bottom;

                        x1 = _origin.X + x1 * spacingX;
                        x2 = _origin.X + x2 * spacingX;

                        bool dashedLine = _verticalGridLineStyle != GridLineStyle.Solid;
                        Point2D adjust = Point2D.Invalid;

                        for (double x = x1; x <= x2; x += spacingX)
                        {
                            Point2D p1 = new Point2D((float)x, y1);
                            p1 = viewTransform.TransformPoint(p1);
                            Point2D p2 = new Point2D((float)x, y2);
                            p2 = viewTransform.TransformPoint(p2);

                            if (dashedLine)
                            {
                                if (adjust.IsInvalid)
                                {
                                    // A point 100 units along the origin's horizontal axis gives
                                    // its view-space direction, so dashes are anchored where each
                                    // vertical line crosses that axis.
                                    Point2D v = viewTransform.TransformPoint(new Point2D(_origin.X + 100, _origin.Y));
                                    Point2D v2 = GeometryUtil.GetLineIntersection(p1, p2, origin, v);
                                    if (v2.IsInvalid)
                                    {
                                        continue;
                                    }
                                    float len = GeometryUtil.GetDistance(p1, v2);
                                    float angle = GeometryUtil.GetAngleBetweenVectors(p1, p2, p1, v2);
                                    float dash = GetDashLength(gridPen) * _verticalLineWidth;
                                    // Same rule as the horizontal pass: the start moves back until
                                    // its distance to the crossing is a whole number of dash
                                    // cycles.
                                    float dl = angle == 0 ? dash - len % dash : len % dash;
                                    float ddl = len != 0 ? dl / len : 0f;
                                    if (angle == 0) ddl = -ddl;
                                    adjust = new Point2D((p1.X - v2.X) * ddl, (p1.Y - v2.Y) * ddl);
                                }
                                p1.X -= adjust.X;
                                p1.Y -= adjust.Y;
                            }
                            context.Graphics.DrawLine(gridPen, (PointF)p1, (PointF)p2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints the grid.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="view">Info.</param>
        public virtual void Paint(DrawingContext context, IDiagramView view)
        {
            if (Visible == false)
                return;

            // An empty clip means no pixel can change, so the transform and clip maths are
            // skipped.
            if (context.Graphics.IsVisibleClipEmpty)
                return;

            SmoothingMode oldMode = context.Graphics.SmoothingMode;
            // The equality test is true only for the plain Dots style, so a Lines-and-Dots grid
            // under a rotation that is not a multiple of 90 degrees keeps the current smoothing.
            if (_gridStyle == GridStyle.Dots || GeometryUtil.IsRotationMultipleOf90(view.Transform))
            {
                // faster dot painting or no rotation
                context.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            }

            // The finally block restores the caller's smoothing mode even if painting throws.
            try
            {
                // Paint Lines
                if ((_gridStyle & GridStyle.Lines) != 0)
                {
                    // Lines are painted first so that dots of a combined style are drawn on top of
                    // them.
                    PaintLines(context, view);
                }

                // Paint Dots
                if ((_gridStyle & GridStyle.Dots) != 0)
                {
                    PaintDots(context, view);
                }
            }
            finally
            {
                context.Graphics.SmoothingMode = oldMode;
            }
        }

        /// <summary>
        /// Snaps the given point to the grid.
        /// </summary>
        /// <param name="p">Object point.</param>
        /// <returns>Object point snapped.</returns>
        public virtual Point2D Snap(Point2D p)
        {
            // An inactive grid returns the point unchanged.
            if (Active)
            {
                // Rounds to the nearest node from the origin using spacing alone, not XSteps or
                // YSteps; Math.Round rounds halves to even, so with origin 0 and spacing 10, x 14
                // gives 10, 15 gives 20 and 25 gives 20.
                p = new Point2D(
                    _origin.X + ((float)Math.Round((p.X - _origin.X) / _spacing.Width) * _spacing.Width),
                    _origin.Y + ((float)Math.Round((p.Y - _origin.Y) / _spacing.Height) * _spacing.Height));
            }
            return p;
        }

        /// <summary>
        /// See <see cref="Object.GetHashCode"/>.
        /// </summary>
        /// <returns>See <see cref="Grid.GetHashCode"/>.</returns>
        public override int GetHashCode()
        {
            // XOR of every field that Equals compares, so grids that compare equal always hash
            // alike.
            return (_active.GetHashCode()
                ^ _dotColor.GetHashCode()
                ^ _dotSize.GetHashCode()
                ^ _gridStyle.GetHashCode()
                ^ _horizontalGridLineColor.GetHashCode()
                ^ _horizontalGridLineStyle.GetHashCode()
                ^ _horizontalLineWidth.GetHashCode()
                ^ _origin.GetHashCode()
                ^ _showOnTop.GetHashCode()
                ^ _spacing.GetHashCode()
                ^ _verticalGridLineColor.GetHashCode()
                ^ _verticalGridLineStyle.GetHashCode()
                ^ _verticalLineWidth.GetHashCode()
                ^ _visible.GetHashCode()
                ^ _xSteps.GetHashCode()
                ^ _ySteps.GetHashCode());
        }

        /// <summary>
        /// See <see cref="Object.Equals(object)"/>.
        /// </summary>
        /// <param name="obj">See <see cref="Grid.Equals(object)"/>.</param>
        /// <returns>See <see cref="Grid.Equals(object)"/>.</returns>
        public override bool Equals(object obj)
        {
            Grid grid = obj as Grid;
            if (grid == null)
                return false;
            if (grid == this)
                return true;
            // Compares all sixteen setting fields; two grids with the same settings are equal even
            // when they are different instances.
            return (grid._active == _active
                && grid._dotColor == _dotColor
                && grid._dotSize == _dotSize
                && grid._gridStyle == _gridStyle
                && grid._horizontalGridLineColor == _horizontalGridLineColor
                && grid._horizontalGridLineStyle == _horizontalGridLineStyle
                && grid._horizontalLineWidth == _horizontalLineWidth
                && grid._origin == _origin
                && grid._showOnTop == _showOnTop
                && grid._spacing == _spacing
                && grid._verticalGridLineColor == _verticalGridLineColor
                && grid._verticalGridLineStyle == _verticalGridLineStyle
                && grid._verticalLineWidth == _verticalLineWidth
                && grid._visible == _visible
                && grid._xSteps == _xSteps
                && grid._ySteps == _ySteps);
        }

        /// <summary>
        /// Returns a string representation for this object.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // Returns a fixed label that shows none of the settings.
            return "(Grid)";
        }

    }
}
