using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// The Rect object draws a rectangle.
	/// <para>
	/// The Rect object can draw a rectangle with rounded corners.</para>
	/// </summary>
	/// <preliminary/>
	[LocalizedDescription("RectangleDescription")]
	public class Rect : BoundedShape  {

		private static readonly object EventRadiusChanged = new object();

		/// <summary>
		/// Empty means square corners, and it enables the fast paths in GetBounds and HitTestCore.
		/// </summary>
		private Size2D _radius = Size2D.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="Rect"/> class that draws the default rectangle.
		/// </summary>
		public Rect() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Rect"/> class with the specified bounding rectangle.
		/// </summary>
		/// <param name="rect">The desired bounding rectangle.</param>
		public Rect(Rectangle2D rect) : base(rect) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Rect"/> class with the specified bounding rectangle.
		/// </summary>
		/// <param name="x">The upper left x-coordinate of the desired bounding rectangle.</param>
		/// <param name="y">The upper left y-coordinate of the desired bounding rectangle.</param>
		/// <param name="width">The width attribute of the desired bounding rectangle.</param>
		/// <param name="height">The height attribute of the desired bounding rectangle.</param>
		public Rect(float x, float y, float width, float height) : base(x, y, width, height) {
		}

		/// <summary>
		/// The corner's radius.
		/// </summary>
		/// <remarks>
		/// An empty value means no radius is used.
		/// The width corresponds to the x radius,
		/// The height corresponds to the y radius.
		/// </remarks>
		[LocalizedDescription("Rect_RadiusDescription")]
		[LocalizedCategory("Appearance")]
		[Localizable(true)]
		[DefaultValue(typeof(Size2D), "0,0")]
		public Size2D Radius
		{
			get { return _radius; }
			set
			{
				// Negative values are rejected before the equality check, so an invalid value
				// never raises events. Zero is allowed.
				if (value.Width < 0 || value.Height < 0)
				{
					throw new ArgumentException("Radius cannot be negative");
				}
				if (_radius != value)
				{
					Size2D oldValue = _radius;
					// Reported as a geometry change because the corner radius changes the path.
					GraphicChangeEventArgs e1 = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "Radius");
					this.OnGraphicChanging(e1);
					_radius = value;
					OnRadiusChanged(value, oldValue);
					this.OnGraphicChanged(e1);
				}
			}
		}

		/// <summary>
		/// RadiusChanged event handler.
		/// </summary>
		protected virtual void OnRadiusChanged(Size2D newvalue, Size2D oldvalue)
		{
			InvalidatePathAndCache();
			FireEvent(EventRadiusChanged, EventArgs.Empty);
		}

		/// <summary>
		/// Event that signals to listeners that the Radius has changed.
		/// </summary>
		[LocalizedDescription("Rect_RadiusChangedDescription")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler RadiusChanged
		{
			add { Events.AddHandler(EventRadiusChanged, value); }
			remove { Events.RemoveHandler(EventRadiusChanged, value); }
		}

		/// <summary>
		/// The corner's x radius.
		/// </summary>
		/// <remarks>
		/// The yRadius is left unchanged.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float RadiusX
		{
			get { return _radius.Width; }
			// Goes through Radius so it gets the same validation and events; the y radius is kept.
			set { Radius = new Size2D(value, _radius.Height); }
		}

		/// <summary>
		/// The corner's y radius.
		/// The xRadius is left unchanged.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public float RadiusY
		{
			get { return _radius.Height; }
			set { Radius = new Size2D(_radius.Width, value); }
		}

		/// <summary>
		/// Rect's path getter.
		/// Adds a rectangle to the GraphicsPath object.
		/// </summary>
		/// <param name="path">The path on which the shape is drawn.</param>
		protected override void UpdateGraphicsPath(GraphicsPath path) {
			AddRectShape(path, Rectangle, _radius.Width, _radius.Height);
		}

		/// <summary>
		/// Returns the bounds of this Rect for the specified transformation.
		/// </summary>
		/// <param name="t">The transformation.</param>
		/// <returns>The bounds of this Rect for the specified transformation.</returns>
		public override Rectangle2D GetBounds(Transform t)
		{
			// Under rotation or shear, the rounded corners lie inside the rectangle's corners, so
			// transforming the plain rectangle would give bounds that are too large. The bounds
			// are computed from the path instead.
			if (!_radius.IsEmpty && !t.IsScale) 
			{
				return base.GetBounds(t);
			} 
			else 
			{
				// Fast method for case where radius is zero or the Transform is
				// scale or identity
				return t.TransformRectangle(Rectangle);
			}
		}

		/// <summary>
		/// HitTestCore optimized for simple rect.
		/// </summary>
		/// <param name="point">The point to test.</param>
		/// <param name="context">The drawing context.</param>
		/// <returns>The top-level <see cref="GraphicObject"/> intersecting the point.</returns>
		protected override GraphicObject HitTestCore(Point2D point,
		    DrawingContext context)
		{
			// A filled rectangle without rounded corners is hit-tested
			// with a fast rectangle geometry check.
			if (_radius.IsEmpty && Fill != null) 
			{
				// A point outside the rectangle may still hit the stroke, so it falls through to
				// the base test.
				if (Rectangle.Contains(point)) 
				{
					return this;
				}
			}
			return base.HitTestCore(point, context);
		}
	}
}
