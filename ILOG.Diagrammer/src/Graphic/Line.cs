using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Properties;

namespace ILOG.Diagrammer.Graphic {
    /// <summary>
    /// A line connecting 2 points.
    /// </summary>
    [CreateObjectInteractor("ILOG.Diagrammer.Windows.Forms.CreateLineInteractor, ILOG.Diagrammer, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340")]
    [SelectionGraphic(typeof(LineSelectionGraphic))]
    [Designer("ILOG.Diagrammer.Design.LineDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(IDesigner))]
    [LocalizedDescription("LineDescription")]
    public class Line : Polyline, ILineShape {

        /// <summary>
        /// Construct a new line object.
        /// </summary>
        public Line() : this(Point2D.Empty, Point2D.Empty) {
        }

        /// <summary>
        /// Construct a new line object using the 4 specified coordinates.
        /// </summary>
        /// <param name="x1">The x-position of the first point.</param>
        /// <param name="y1">The y-position of the first point.</param>
        /// <param name="x2">The x-position of the second point.</param>
        /// <param name="y2">The y-position of the second point.</param>
        public Line(float x1, float y1, float x2, float y2) : this(new Point2D(x1, y1), new Point2D(x2, y2)) {
        }

        /// <summary>
        /// Construct a new line having the specified coordinates.
        /// </summary>
        public Line(Point2D p1, Point2D p2) : base(new Point2D[] { p1, p2 }) {
        }

        /// <summary>
        /// Get or set the starting point of the line.
        /// </summary>
        /// <value>The starting point of the line.</value>
        [LocalizedDescription("Line_P1Description")]
        [LocalizedCategory("Geometry")]
        [Localizable(true)]
        public Point2D StartPoint {
            // Index 0 is always the start point and index 1 the end point. The constructors always
            // build the collection with exactly these two entries.
            get {
                return Points[0];
            }

            set {
                Points[0] = value;
            }
        }

        /// <summary>
        /// Get or set the ending point of the line.
        /// </summary>
        /// <value>The ending point of the line.</value>
        [LocalizedDescription("Line_P2Description")]
        [LocalizedCategory("Geometry")]
        [Localizable(true)]
        public Point2D EndPoint {
            get {
                return Points[1];
            }

            set {
                Points[1] = value;
            }
        }

        /// <summary>
        /// Specifies the fill of the shape.
        /// </summary>
        /// <remarks>
        /// This property is hidden since a line
        /// cannot be filled.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Fill Fill {
            // The fill still reaches the base. The attributes above only hide it from the property
            // grid and from designer serialization.
            get { return base.Fill; }
            set { base.Fill = value; }
        }

        /// <summary>
        /// Get the collection of points describing the line.
        /// </summary>
        /// <value>The collection of points.</value>
        /// <remarks>
        /// The number of points cannot be changed because a line always has two points.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public new ILOG.Diagrammer.Util.Collection<Point2D> Points {
            // This returns the same collection as the base. The member is redeclared only to hide
            // it from the editor, the grid and serialization.
            get { return base.Points; }
        }

        /// <summary>
        /// Specifies if the polyline has a fixed number of points.
        /// </summary>
        /// <value><b>true</b></value>
        /// <remarks>
        /// This property always returns <b>true</b> since a line always has two points.
        /// </remarks>
        public override bool HasFixedNumberOfPoints {
            // Returning true tells editing code not to add or remove points, so indices 0 and 1
            // stay valid.
            get {
                return true;
            }
        }

        /// <summary>
        /// Get the bounds of the line.
        /// </summary>
        /// <param name="t">The transform to apply to the points before computing the bounds.</param>
        /// <returns>The bounds of the line.</returns>
        /// <remarks>
        /// The resulting bounds is the minium bounding rectangle containing
        /// all points transformed by the specified transform.
        /// </remarks>
        public override Rectangle2D GetBounds(Transform t) {
            // This is a local copy because TransformPoints rewrites the array in place, and the
            // line's own points must not move.
            Point2D[] points = new Point2D[2] {
                StartPoint, 
                EndPoint
            };

            t.TransformPoints(points);
            // For example, start (10,5) and end (2,8) under an identity transform give a rectangle
            // at (2,5) of size 8 by 3.
            return GeometryUtil.GetRectangleFromPoints(points);
        }

        // A Line does not depend on the size of its reference point,
        // so it has no preferred width or height.

        public override bool HasPreferredWidth {
            get {
                return false;
            }
        }

        public override bool HasPreferredHeight {
            get {
                return false;
            }
        }
    }
}
