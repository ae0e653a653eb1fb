using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Graphic {
	/// <summary>
	/// An arc used to display an oval, partial oval, circle, or partial circle.
	/// </summary>
	/// <remarks>
	/// An Arc is defined by its bounding rectangle and by a start angle and
	/// a sweep angle. This means that only a portion of an oval can be displayed.
	/// To display oval sector or parts of circles, use the <see cref="Pie"/> shape.
	/// </remarks>
	[LocalizedDescription("ArcDescription")]
	public class Arc : ArcBase {
		/// <summary>
		/// Constructs an Arc object.
		/// </summary>
		public Arc() : this(_defaultBoundedShapeBounds, 0, 180) {
		}

		/// <summary>
		/// Constructs an Arc object.
		/// </summary>
		/// <param name="x">The origin (left) of the object</param>
		/// <param name="y">The origin (top) of the object</param>
		/// <param name="width">The width of the object</param>
		/// <param name="height">The height of the object</param>
		/// <param name="startAngle">The start angle of the arc</param>
		/// <param name="sweepAngle">The sweep angle of the arc</param>
		public Arc(float x, float y, float width, float height, float startAngle, float sweepAngle) : this(new Rectangle2D(x, y, width, height), startAngle, sweepAngle) {
		}

		/// <summary>
		/// Constructs an Arc object.
		/// </summary>
		public Arc(Rectangle2D rect, float startAngle, float sweepAngle) : base(rect, startAngle, sweepAngle) {
		}

		/// <summary>
		/// Updates the graphics path of the arc.
		/// </summary>
		/// <remarks>Implements <see cref="BoundedShape.UpdateGraphicsPath(GraphicsPath)"/></remarks>
		protected override void UpdateGraphicsPath(GraphicsPath path) {
			// The path is rebuilt from the current rectangle and both angles. The default
			// constructor gives start 0 and sweep 180, the lower half of the oval.
			Shape.AddArcShape(path, Rectangle, StartAngle, SweepAngle);
		}
	}
}
