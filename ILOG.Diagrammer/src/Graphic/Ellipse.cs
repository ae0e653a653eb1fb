using System.Drawing.Drawing2D;

namespace ILOG.Diagrammer.Graphic {
  using ILOG.Diagrammer.Design;
  using ILOG.Diagrammer.Util;

  /// <summary>
  /// Represents a two-dimensional shape bounded by an <see cref=
  /// "ILOG.Diagrammer.Util.Rectangle2D">Rectangle2D</see>. An <b>Ellipse</b> is
  /// always closed; its <see cref="ILOG.Diagrammer.Graphic.Ellipse.IsClosed">
  /// IsClosed</see> property is always <b>true</b>.
  /// </summary>
  [LocalizedDescription("EllipseDescription")]
  public class Ellipse : BoundedShape {
    /// <summary>
    /// Initializes a new instance of the <see cref="ILOG.Diagrammer.Graphic.
    /// Ellipse"/> class. Used for serialization purpose.
    /// </summary>
    public Ellipse() {
    }

    /// <summary>
    /// Initializes a new instance of
    /// the <see cref="ILOG.Diagrammer.Graphic.Ellipse">Ellipse</see> class with
    /// the specified bounds.
    /// </summary>
    /// <param name="x">X-coordinate of the position of <b>Ellipse</b></param>
    /// <param name="y">Y-coordinate of the position of <b>Ellipse</b></param>
    /// <param name="width">Width of the <b>Ellipse</b>.</param>
    /// <param name="height">Height of the <b>Ellipse</b>.</param>
    public Ellipse(float x, float y, float width, float height)
      : base(new Rectangle2D(x, y, width, height)) {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ILOG.Diagrammer.Graphic.
    /// Ellipse">Ellipse</see> class with
    /// the specified <see cref="ILOG.Diagrammer.Util.Rectangle2D">Rectangle2D
    /// </see>.
    /// </summary>
    /// <param name="rect">Rectangle containing the coordinates of the
    /// <b>Ellipse</b> and its bounds.</param>
    public Ellipse(Rectangle2D rect)
      : base(rect) {
    }

    protected override void UpdateGraphicsPath(GraphicsPath path) {
      Shape.AddEllipseShape(path, this.Rectangle);
    }

    /// <summary>
    /// Under a pure scale the transformed rectangle is exact; with rotation or shear the base
    /// computes the bounds.
    /// </summary>
    public override Rectangle2D GetBounds(Transform t) {
      if (!t.IsScale) {
        return base.GetBounds(t);
      }
      return t.TransformRectangle(this.Rectangle);
    }

    protected override GraphicObject HitTestCore(Point2D point,
      DrawingContext context) {
      // A filled ellipse is hit anywhere inside the analytic ellipse; otherwise the base decides,
      // such as by stroke.
      if (this.Fill != null && GeometryUtil.PointInEllipse(
        point, this.Rectangle)) {
        return this;
      }
      return base.HitTestCore(point, context);
    }
  }
}
