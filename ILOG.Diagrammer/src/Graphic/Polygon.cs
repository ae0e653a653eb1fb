/*
 * Defines a closed polygon shape and an anchor type that finds connection points along a closed
 * outline. Polygon builds its path from the inherited Points and a stored FillMode, and changing
 * FillMode rebuilds the path and raises FillModeChanged. GetDefaultAnchors creates a ShapeAnchor
 * plus PolygonAnchor instances at vertices and edge midpoints. PolygonAnchor.GetPoint walks
 * EdgeCount edges from StartVertex, forward or backward by SweepOrder, and places the point at the
 * Position fraction of the walked length.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace ILOG.Diagrammer.Graphic {
  using ILOG.Diagrammer.Design;
  using ILOG.Diagrammer.Properties;
  using ILOG.Diagrammer.Util;

  /// <summary>
  /// Represents a closed shape made up of many points, including the origin.
  /// </summary>
  [LocalizedDescription("PolygonDescription")]
  [Anchor(typeof(PolygonAnchor))]
  public class Polygon : PolyPoints {
    #region Private Data Members

    /// <summary>
    /// Starts as FillMode.Alternate, the enum's zero value, which matches the DefaultValue
    /// attribute on FillMode.
    /// </summary>
    FillMode _fillMode;

    #endregion

    /// <summary>
    /// Initializes a new instance of
    /// the <see cref="ILOG.Diagrammer.Graphic.Polygon">Polygon</see> class.
    /// </summary>
    public Polygon()
      : this(new Point2D[] {}) {
    }

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="ILOG.Diagrammer.Graphic.Polygon">Polygon</see> class with the
    /// specified parameters.
    /// </summary>
    /// <param name="points">Series of points that defines the shape.</param>
    public Polygon(IEnumerable<Point2D> points)
      : base(points) {
    }

    /// <summary>
    /// Gets a value indicating whether the shape is closed. A <b>Polygon</b> is
    /// always closed; its property is always <b>true</b>. This property is
    /// read-only.
    /// </summary>
    [Browsable(false)]
    public override bool IsClosed {
      get {return true;}
    }

    /// <summary>
    /// Gets or sets the <see cref="System.Drawing.Drawing2D.FillMode">FillMode
    /// </see> of the graphic path to indicate how to fill its interior.
    /// </summary>
    [LocalizedDescription("Polygon_FillModeDescription")]
    [DefaultValue(FillMode.Alternate)]
    [LocalizedCategory("Appearance")]
    [Localizable(true), StyleProperty(true)]
    public FillMode FillMode {
      // Implementation Notes:
      // This class keeps the fillMode property so that we can look at whether the
      // Polygon actually had a FillMode set (so we can check for property
      // equality). We could have removed this property, and moved the code to
      // the UpdateGraphicsPath, and wouldn't have to duplicate the base behavior.
      get {return this._fillMode;}
      set {
        // Setting the current value again does nothing and raises no events.
        if (value != this._fillMode) {
          FillMode old = this._fillMode;
          GraphicChangeEventArgs e = new GraphicChangeEventArgs(
            this, GraphicChange.Geometry, "FillMode");
          // The changing notification goes out before the field changes and the changed one after
          // OnFillModeChanged, so listeners see the old value first and then a rebuilt path.
          OnGraphicChanging(e);
          this._fillMode = value;
          OnFillModeChanged(value, old);
          OnGraphicChanged(e);
        }
      }
    }

    /// <summary>
    /// An override that skips the base call leaves the cached path with the old fill mode and
    /// raises no FillModeChanged.
    /// </summary>
    protected virtual void OnFillModeChanged(FillMode newvalue,
      FillMode oldvalue) {
      InvalidatePathAndCache();
      FireEvent(EventFillModeChanged, System.EventArgs.Empty);
    }

    /// <summary>
    /// Key for this event's handler in the Events list, used by both the event accessors and
    /// FireEvent.
    /// </summary>
    private static readonly object EventFillModeChanged = new object();

    /// <summary>
    /// Occurs when the <see cref="ILOG.Diagrammer.Graphic.Polygon.FillMode">
    /// FillMode</see> property changes.
    /// </summary>
    /// <seealso cref="ILOG.Diagrammer.Graphic.Polygon.FillMode">FillMode
    /// property</seealso>
    /// <seealso cref="ILOG.Diagrammer.Graphic.Polygon.OnFillModeChanged">
    /// OnFillModeChanged method</seealso>
    [LocalizedCategory("PropertyChanged")]
    [LocalizedDescription("Polygon_FillModeChangedDescription")]
    public event System.EventHandler FillModeChanged {
      add {this.Events.AddHandler(EventFillModeChanged, value);}
      remove {this.Events.RemoveHandler(EventFillModeChanged, value);}
    }

    /// <summary>
    /// Updates the <see cref="System.Drawing.Drawing2D.GraphicsPath">GraphicsPath
    /// </see> associated with this <b>Polygon</b>.
    /// </summary>
    /// <param name="path">GraphicsPath representing the shape.</param>
    protected override void UpdateGraphicsPath(GraphicsPath path) {
      Shape.AddPolygonShape(path, this.Points);
      // The fill mode is set on the whole path after the outline is added, and UpdateGraphicsPath
      // is the only place it reaches the geometry.
      path.FillMode = this._fillMode;
    }

    /// <summary>
    /// Builds one ShapeAnchor, then vertex anchors, then midpoint anchors. Example: 4 points give 1
    /// + 4 vertex + 4 midpoint = 9 anchors. With 450 points the step is 450 / 200 = 2, so only
    /// every second vertex gets an anchor: 1 + 225 = 226 anchors.
    /// </summary>
    public override ICollection<Anchor> GetDefaultAnchors() {
      ICollection<Anchor> result = new List<Anchor>();
      result.Add(new ShapeAnchor());
      int numPoints = this.Points.Count;
      int numAnchors = 100;
      for (int i = 0; i < numPoints; i++) {
        // For 200 points or fewer the first test short-circuits, so the integer step numPoints /
        // 200, which would be 0 there, is never used as a divisor.
        if (numPoints <= 2 * numAnchors ||
          i % (numPoints / (2 * numAnchors)) == 0) {
          PolygonAnchor pa = new PolygonAnchor();
          pa.StartVertex = i;
          result.Add(pa);

          // Midpoint anchors exist only for 100 points or fewer; EdgeCount 1 and Position 0.5 give
          // the middle of the edge from vertex i to i + 1.
          if (numPoints <= numAnchors) {
            pa = new PolygonAnchor();
            pa.StartVertex = i;
            pa.EdgeCount = 1;
            pa.Position = 0.5f;
            result.Add(pa);
          }
        }
      }
      return result;
    }

    protected override GraphicObject HitTestCore(Point2D point,
      DrawingContext context) {
      // With no path there is nothing to test, so the point misses.
      if (this.Path == null) {
        return null;
      }
      // The fill is tested before the stroke; a shape with neither never reports a hit.
      if (this.Fill != null && this.Fill.HitTestPolygon(point, this.Path,
        context)) {
        return this;
      }
      if (this.Stroke != null && this.Stroke.HitTestPolygon(point, this.Path,
        context)) {
        return this;
      }
      return null;
    }
  }

  /// <summary>
  /// Represents a connection point on a shape.
  /// </summary>
  [System.ComponentModel.DesignTimeVisible(false),
  System.ComponentModel.ToolboxItem(false)]
  public class PolygonAnchor : Anchor {
    float _position;
    int _startVertex;
    /// <summary>
    /// -1 means every edge of the polygon; GetPoint also treats any value above the point count as
    /// every edge.
    /// </summary>
    int _edgeCount;
    /// <summary>
    /// False walks from StartVertex toward higher indices, true toward lower ones, wrapping at both
    /// ends.
    /// </summary>
    bool _sweepOrder;

    public PolygonAnchor()
      : this(0f) {
    }

    public PolygonAnchor(float position) {
      this._position = position;
      // EdgeCount starts at -1, so by default the anchor covers the whole outline.
      this._edgeCount = -1;
    }

    [DefaultValue(0f)]
    [LocalizedDescription("PolygonAnchor_PositionDescription")]
    [LocalizedCategory("Appearance")]
    [Localizable(true)]
    public float Position {
      get {return _position;}
      set {
        // Position is a fraction of the walked outline length, so values outside 0 to 1 are
        // rejected before any change notification.
        if (value < 0f || value > 1f) {
          throw new System.ArgumentException(
            "Polyline position must be between 0 and 1");
        }
        OnAnchorChanging();
        this._position = value;
        OnAnchorChanged();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [System.Obsolete("Use the StartVertex property instead.")]
    public int StartEdge {
      // Alias kept only to forward to StartVertex; it is hidden from the designer and from
      // serialization.
      get {return this.StartVertex;}
      set {this.StartVertex = value;}
    }

    [DefaultValue(0)]
    [LocalizedCategory("Appearance")]
    [LocalizedDescription("PolygonAnchor_StartEdgeDescription")]
    [Localizable(true)]
    public int StartVertex {
      get {return _startVertex;}
      set {
        // Any negative value is stored as -1; GetPoint then uses the last vertex as the start.
        if (value < 0) value = -1;
        if (_startVertex != value) {
          OnAnchorChanging();
          this._startVertex = value;
          OnAnchorChanged();
        }
      }
    }

    [LocalizedCategory("Appearance")]
    [DefaultValue(-1)]
    [LocalizedDescription("PolygonAnchor_EdgeCountDescription")]
    [Localizable(true)]
    public int EdgeCount {
      get {return _edgeCount;}
      set {
        // Any negative value is stored as -1, which GetPoint reads as every edge.
        if (value < 0) value = -1;
        if (_edgeCount != value) {
          OnAnchorChanging();
          this._edgeCount = value;
          OnAnchorChanged();
        }
      }
    }

    [Localizable(true)]
    [LocalizedCategory("Appearance")]
    [LocalizedDescription("PolygonAnchor_SweepOrderDescription")]
    [DefaultValue(false)]
    public bool SweepOrder {
      get {return _sweepOrder;}
      set {
        if (_sweepOrder != value) {
          OnAnchorChanging();
          this._sweepOrder = value;
          OnAnchorChanged();
        }
      }
    }

    /// <summary>
    /// An empty list gives Point2D.Empty and a single point gives that point. Otherwise
    /// out-of-range settings are clamped, the end positions 0 and 1 are answered directly, and
    /// other positions measure the edges and find the one containing the target length. Example: a
    /// 10 by 10 square with StartVertex 0, all 4 edges and Position 0.25 gives tot 40 and target
    /// 10. The first edge only reaches 10, so the walk moves to p1 = 1 and stops on edge 1 with
    /// rest 20 - 10 = 10 and fraction 10 / 10 = 1.
    /// </summary>
    public override void GetPoint(Point2D referencePoint,
      out Point2D connectionPoint, out Point2D originPoint) {
      Collection<Point2D> points = null;
      if (this.Owner is IPolyPointsShape) {
        points = ((IPolyPointsShape)this.Owner).Points;
      }
      if (points.Count == 0) {
        connectionPoint = Point2D.Empty;
      }
      else if (points.Count == 1) {
        connectionPoint = points[0];
      }
      else {
        int startVertex = this._startVertex;
        if (startVertex < 0 || startVertex >= points.Count) {
          startVertex = points.Count - 1;
        }
        int edgeCount = this._edgeCount;
        if (edgeCount < 0 || edgeCount > points.Count) {
          edgeCount = points.Count;
        }
        // EdgeCount 0 or Position 0 both give the start vertex itself.
        if (edgeCount == 0 || this._position == 0.0f) {
          connectionPoint = points[startVertex];
        }
        else if (this._position == 1.0f) {
          int idx;
          if (!this._sweepOrder) {
            // The modulo on the next branch wraps this: 4 points, start 3, 2 edges gives 5 % 4 =
            // 1.
            idx = (startVertex + edgeCount);
          }
          else {
            // Backward end index. For 4 points, start 3 and 1 edge this gives 4 - (1 - 3) = 6 and
            // 6 % 4 = 2, one step back from 3.
            idx = (points.Count - (edgeCount - startVertex));
          }
          connectionPoint = points[idx % points.Count];
        }
        else {
          // The first pass records the length of each edge walked, in walk order, so the second
          // pass can find the target edge without measuring again.
          float[] lengths = new float[edgeCount];
          float tot = 0f;

          int p1 = startVertex;
          for (int i = 0; i < lengths.Length; i++) {
            int p2;
            if (this._sweepOrder) {
              p2 = p1 == 0 ? points.Count - 1 : p1 - 1;
            }
            else {
              p2 = (p1 + 1) % points.Count;
            }
            float length = GeometryUtil.GetDistance(points[p1], points[p2]);
            lengths[i] = length;
            tot += length;
            p1 = p2;
          }

          float target = tot * this._position;

          tot = 0f;
          p1 = startVertex;

          int e;
          for (e = 0; e < lengths.Length; e++) {
            tot += lengths[e];
            // A zero-length edge can never satisfy this test, because tot does not grow, so the
            // edge selected below always has a positive length and rest / length never divides by
            // zero.
            if (target < tot) {
              break;
            }
            if (this._sweepOrder) {
              p1 = p1 == 0 ? points.Count - 1 : p1 - 1;
            }
            else {
              p1 = (p1 + 1) % points.Count;
            }
          }

          // Reached when no edge was selected, as when all points coincide and both tot and target
          // are 0; the walk has moved p1 across every edge and its end vertex is used.
          if (e == lengths.Length) {
            connectionPoint = points[p1];
          }
          else {
            float length = lengths[e];
            // rest is the distance from the target back to edge e's far end p2, so rest / length
            // is the fraction of the edge still left after the target.
            float rest = tot - target;
            int p2;
            if (this._sweepOrder) {
              p2 = p1 == 0 ? points.Count - 1 : p1 - 1;
            }
            else {
              p2 = (p1 + 1) % points.Count;
            }
            connectionPoint = GeometryUtil.GetPointOnSegment(
              points[p2], points[p1], rest / length);
          }
        }
      }
      // The origin point is the connection point itself.
      originPoint = connectionPoint;
    }

    public override bool NeedsReferencePoint() {
      // GetPoint never reads referencePoint, so no reference point is requested.
      return false;
    }

    public override bool ValidFor(GraphicObject obj) {
      // Accepts only closed poly-point shapes, because the edge walk wraps from the last vertex to
      // the first.
      IPolyPointsShape points = obj as IPolyPointsShape;
      return (points != null && points.IsClosed);
    }

    public override string ToString() {
      return string.Format(Resources.Anchor_PolyPointsAnchorFormat,
        this._position);
    }

    public override bool IsSame(Anchor obj) {
      if (!base.IsSame(obj)) {
        return false;
      }
      PolygonAnchor anchor = obj as PolygonAnchor;
      // Two anchors match only if all four placement settings agree in addition to the base
      // comparison.
      return anchor != null && anchor._position == this._position &&
        anchor._startVertex == this._startVertex &&
        anchor._edgeCount == this._edgeCount &&
        anchor._sweepOrder == this._sweepOrder;
    }
  }
}
