using System;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Util;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic {
	/// <summary>
	/// An arc used to display an oval, partial oval, circle, or partial circle.
	/// </summary>
	/// <remarks>
	/// Since an arc defines an oval, drawing the figure defined by the
	/// arc is always done such that the <SPAN class="keyword">endpoints</SPAN>
	/// of the figure are connected by a line. This means that you will
	/// not be able to specify a figure as open or closed. This is not
	/// required since a figure representing a circular sector is closed.
	/// </remarks>
	[SelectionGraphic(typeof(ArcSelectionGraphic))]
	public abstract class ArcBase : BoundedShape, IArcShape, IRectangularShape {

		private float _startAngle;
    private float _sweepAngle;

		/// <summary>
		/// Constructs an ArcBase object.
		/// </summary>
		protected ArcBase(Rectangle2D rect, float startAngle, float sweepAngle) : base(rect) {
			_startAngle = startAngle;
			_sweepAngle = sweepAngle;
		}

		/// <summary>
		/// Gets or sets the start angle of the arc.
		/// </summary>
		[LocalizedDescription("Arc_StartAngleDescription")]
		[LocalizedCategory("Geometry")]
		[Localizable(true)]
		public float StartAngle {
			get {
				return _startAngle;
			}

			set {
				// An unchanged value raises no notifications and does not rebuild the path.
				if (value != _startAngle) {
					float old = _startAngle;
					// The order matters: Changing, then the field write, then the hook, then
					// Changed. Listeners of Changed see the path already invalidated.
					GraphicChangeEventArgs change = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "StartAngle");
					OnGraphicChanging(change);
					_startAngle = value;
					OnStartAngleChanged(value, old);
					OnGraphicChanged(change);
				}
			}
		}

		/// <summary>
		/// Called after the value of the <see cref="ArcBase.StartAngle"/>
		/// property is changed.
		/// </summary>
		/// <param name="oldvalue">The old value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnStartAngleChanged(float newvalue, float oldvalue) {
			// The cached path is dropped before StartAngleChanged fires, so handlers that read the
			// geometry get it rebuilt.
			InvalidatePathAndCache();
			FireEvent(EventStartAngleChanged, EventArgs.Empty);
		}

    /// <summary>
    /// Occurs when the start angle has been changed.
    /// </summary>
    [LocalizedDescription("Arc_StartAngleChangedDescription")]
    [LocalizedCategory("PropertyChanged")]
		public event EventHandler StartAngleChanged {
			add {
        Events.AddHandler(EventStartAngleChanged, value);
      }
			remove { 
        Events.RemoveHandler(EventStartAngleChanged, value);
      }
		}

		/// <summary>
		/// Gets or sets the sweep angle of the arc.
		/// </summary>
		[LocalizedDescription("Arc_SweepAngleDescription")]
		[LocalizedCategory("Geometry")]
		[Localizable(true)]
		public float SweepAngle {
			get {
				return _sweepAngle;
			}

			set {
				// Same ordering and no-op rule as StartAngle.
				if (value != _sweepAngle) {
					float old = _sweepAngle;
					GraphicChangeEventArgs change = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "SweepAngle");
					OnGraphicChanging(change);
					_sweepAngle = value;
					OnSweepAngleChanged(value, old);
					OnGraphicChanged(change);
				}
			}
		}

		/// <summary>
		/// Called after the value of the <see cref="ArcBase.SweepAngle"/>
		/// property is changed.
		/// </summary>
		/// <param name="oldvalue">The old value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnSweepAngleChanged(float newvalue, float oldvalue) {
			InvalidatePathAndCache();
			FireEvent(EventSweepAngleChanged, EventArgs.Empty);
		}

    /// <summary>
    /// Occurs when the sweep angle has been changed.
    /// </summary>
    [LocalizedDescription("Arc_SweepAngleChangedDescription")]
    [LocalizedCategory("PropertyChanged")]
		public event EventHandler SweepAngleChanged {
			add {
        Events.AddHandler(EventSweepAngleChanged, value);
      }
			remove { 
        Events.RemoveHandler(EventSweepAngleChanged, value);
      }
		}

		/// <summary>
		/// The bounds are those of the whole defining rectangle, whatever the angles. A 10 degree
		/// sweep reports the same bounds as a full oval.
		/// </summary>
		public override Rectangle2D GetBounds(Transform t) {
			return t.TransformRectangle(Rectangle);
		}

		/// <summary>
		/// These are keys into the shared Events list. There is one static instance per event for
		/// all arcs.
		/// </summary>
		private static readonly object EventStartAngleChanged = new object();
		private static readonly object EventSweepAngleChanged = new object();
	}
}
