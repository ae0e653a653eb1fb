using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic 
{
	/// <summary>
	/// BoundedShape is the base class for geometric shapes that are defined
	/// by a bounding rectangle.
	/// Derived classes include <strong>Arc</strong>,
	/// <strong>Ellipse</strong>, <strong>Rect</strong>, <strong>Diamond</strong>.
	/// BoundedShape itself is an abstract class and cannot be instantiated.
	/// </summary>
	/// <preliminary/>
    [DesignerAttribute("ILOG.Diagrammer.Design.BoundedShapeDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(IDesigner))]
	public abstract class BoundedShape : Shape, IRectangularShape {
        /// <summary>
        /// Bounds given to shapes built with the parameterless constructor.
        /// </summary>
        internal static readonly Rectangle2D _defaultBoundedShapeBounds =
            new Rectangle2D(0, 0, 100, 100);

		private Rectangle2D _rect;
		private static readonly object EventRectangleChanged = new object(); 

		/// <summary>
		/// Creates a BoundedShape with a default bounds of 0,0,100,100.
		/// This creates a BoundedShape object whose bounding rectangle has
		/// a default value of ( 0, 0, 100, 100 ).
		/// <para>
		/// The other properties are set to their default values.</para>
		/// </summary>
		protected BoundedShape() {
			_rect = _defaultBoundedShapeBounds;
		}

		/// <summary>
		/// Creates a BoundedShape with the specified bounds.
		/// </summary>
		/// <param name="rect">A <see cref="Rectangle2D"/> that specifies the
        /// bounding rectangle of this shape.</param>
		protected BoundedShape(Rectangle2D rect) {
			_rect = rect;
		}

		/// <summary>
		/// Creates a BoundedShape with the specified bounds.
		/// </summary>
		/// <param name="x">The bounding box X.</param>
		/// <param name="y">The bounding box Y.</param>
		/// <param name="width">The width of the bounding box.</param>
		/// <param name="height">The height of the bounding box.</param>
		protected BoundedShape(float x, float y, float width, float height)
		    : this(new Rectangle2D(x, y, width, height)) {
		}

		/// <summary>
		/// Gets or sets the bounds of this shape.
		/// RectangleChanged event will be sent to listeners.
		/// </summary>
		[LocalizedCategory("Geometry")]
		[LocalizedDescription("BoundedShape_RectangleDescription")]
		[Localizable(true)]
		public Rectangle2D Rectangle {
			get { return _rect; }
			set {
				// Assigning an equal value raises no events.
				if (value == _rect) {
					return;
				}
				// The order matters. Changing listeners still see the old bounds; the path cache
				// is cleared and RectangleChanged is raised before Changed is raised.
				Rectangle2D oldValue = _rect;
				GraphicChangeEventArgs e1 = new GraphicChangeEventArgs(this,
				    GraphicChange.GeometryBounds, "Rectangle");
				OnGraphicChanging(e1);
				_rect = value;
				OnRectangleChanged(value, oldValue);
				OnGraphicChanged(e1);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="Rectangle"/> property is about to change, either from a direct call
		/// to this setter, or to the <see cref="SetGeometryBounds"/> method.
		/// </summary>
		/// <param name="newvalue">the new value.</param>
		/// <param name="oldvalue">the old value.</param>
		protected virtual void OnRectangleChanged(Rectangle2D newvalue,
		    Rectangle2D oldvalue) {
			// Clears the cached path first, so handlers of RectangleChanged rebuild it from the
			// new bounds.
			InvalidatePathAndCache();
			FireEvent(EventRectangleChanged, EventArgs.Empty);
		}

		/// <summary>
		/// Event that signals to listeners that the Rectangle has changed.
		/// </summary>
		[LocalizedCategory("PropertyChanged")]
		[LocalizedDescription("BoundedShape_RectangleChangedDescription")]
		public event EventHandler RectangleChanged {
			add { Events.AddHandler(EventRectangleChanged, value); }
			remove { Events.RemoveHandler(EventRectangleChanged, value); }
		}

		/// <summary>
		/// Returns this GraphicObject bounds.
		/// The bounds represent the untransformed bounds of the object.
		/// </summary>
		/// <returns>The bounds of this object.</returns>
		protected override Rectangle2D GetGeometryBounds() {
			return _rect;
		}

		/// <summary>
		/// Move the object to the specified bounds.
		/// </summary>
		/// <param name="rect">The new bounds of the object.</param>
		protected override void SetGeometryBounds(Rectangle2D rect) {
			// Goes through the property so geometry moves raise the same notifications as direct
			// assignments.
			Rectangle = rect;
		}

		/// <summary>
		/// Default anchors for a BoundedShape are the ShapeAnchors,
		/// in addition to the Anchors returned by the base class.
		/// </summary>
		/// <returns>An ICollection that contains the default anchors for
        /// this BoundedShape.</returns>
		[SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework")]
		public override ICollection<Anchor> GetDefaultAnchors() {
			// Adds to the collection returned by the base, which must therefore be mutable.
			ICollection<Anchor> defaults = base.GetDefaultAnchors();
			defaults.Add(new ShapeAnchor());
			return defaults;
		}
	}

}
