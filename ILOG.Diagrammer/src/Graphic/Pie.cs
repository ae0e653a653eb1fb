using System;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Graphic {
	/// <summary>
	/// An pie shape used to display oval sector or circle sector.
	/// </summary>
	/// <remarks>
	/// A <b>Pie</b> is defined by its bounding rectangle, a start angle and a sweep angle:
	/// the area inscribed within the bounding rectangle is clipped by two radii to define
	/// an oval sector (if the bounding rectangle is square, it defines the area of
	/// a circle sector).
	/// <p>The radii are defined by the startAngle and the sweepAngle,
	/// the radii pass through the center of the bounding rectangle.</p>
	/// </remarks>
	[LocalizedDescription("PieDescription")]
	public class Pie : ArcBase {

		private float _hole;

		/// <summary>
		/// Constructs an Pie object.
		/// </summary>
		public Pie() : this(_defaultBoundedShapeBounds, 0, 180) {
		}

		/// <summary>
		/// Constructs an Pie object.
		/// </summary>
		/// <param name="x">The origin (left) of the object</param>
		/// <param name="y">The origin (top) of the object</param>
		/// <param name="width">The width of the object</param>
		/// <param name="height">The height of the object</param>
		/// <param name="startAngle">The start angle of the pie</param>
		/// <param name="sweepAngle">The sweep angle of the pie</param>
		public Pie(float x, float y, float width, float height, float startAngle, float sweepAngle) : this(new Rectangle2D(x, y, width, height), startAngle, sweepAngle) {
		}

		/// <summary>
		/// Constructs an Pie object.
		/// </summary>
		public Pie(Rectangle2D rect, float startAngle, float sweepAngle) : base(rect, startAngle, sweepAngle) {
		}

		/// <summary>
		/// Gets or sets the hole radius percentage of the arc.
		/// </summary>
		/// <value>A <SPAN class='keyword'>float</SPAN> between 0 and 1.</value>
		/// <remarks>
		/// <SPAN class="small">If you set the value of this property outside 
		/// the range 0 and 1, an ArgumentException is thrown.</SPAN>
		/// The default value is 0.
		/// </remarks>
		[LocalizedDescription("Pie_HoleRadiusDescription")]
		[LocalizedCategory("Appearance")]
		[DefaultValue(0.0f), Localizable(true)]
		[TypeConverter(typeof(FloatPercentConverter))]
		public float HoleRadius {
			get {
				return _hole;
			}

			set {
				// Values outside [0, 1] throw before any notification, and the stored radius is
				// left unchanged.
				if (value < 0 || value > 1) {
					throw new ArgumentException("Value must be in [0..1] range");
				}
				if (_hole != value) {
					float old = _hole;
					// Unlike the angle setters, this reports GraphicChange.Geometry, not
					// GeometryBounds.
					GraphicChangeEventArgs change = new GraphicChangeEventArgs(this, GraphicChange.Geometry, "HoleRadius");
					OnGraphicChanging(change);
					_hole = value;
					OnHoleRadiusChanged(value, old);
					OnGraphicChanged(change);
				}
			}
		}

    /// <summary>
    /// Called after the hole radius property is modified.
    /// </summary>
    /// <param name="newvalue">The new value.</param>
    /// <param name="oldvalue">The old value.</param>
		protected virtual void OnHoleRadiusChanged(float newvalue, float oldvalue) {
			// The path cache is dropped before HoleRadiusChanged fires, so handlers see the new
			// hole.
			InvalidatePathAndCache();
			FireEvent(EventHoleRadiusChanged, EventArgs.Empty);
		}

    /// <summary>
    /// Occurs when the property was modified.
    /// </summary>
    [LocalizedDescription("Pie_HoleRadiusChangedDescription")]
    [LocalizedCategory("PropertyChanged")]
		public event EventHandler HoleRadiusChanged {
			add {
        Events.AddHandler(EventHoleRadiusChanged, value);
      }
			remove { 
        Events.RemoveHandler(EventHoleRadiusChanged, value);
      }
		}

		/// <summary>
		/// Updates the graphics path of the arc.
		/// </summary>
		/// <remarks>Implements <see cref="BoundedShape.UpdateGraphicsPath"/></remarks>
		protected override void UpdateGraphicsPath(GraphicsPath path) {
			// The hole radius is passed as the stored fraction in [0, 1], together with the same
			// rectangle and angles as an arc.
			Shape.AddPieShape(path, Rectangle, StartAngle, SweepAngle, HoleRadius);
		}

		/// <summary>
		/// One static key shared by all pies for the Events list.
		/// </summary>
		private static readonly object EventHoleRadiusChanged = new object();
	}
}
