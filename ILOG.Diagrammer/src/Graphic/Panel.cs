using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;
using GeometryUtil = ILOG.Diagrammer.Util.GeometryUtil;
namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// Panel is the base class of all controls that can contain other graphic objects through their <see cref="GraphicCollection" /> object.
	/// </summary>
	/// <remarks>
	/// <p>
	/// This class is abstract because it does not implement the specific behavior
	/// that determines how the child objects are arranged vertically and
	/// horizontally. Instead, this behavior is implemented by classes such as <see cref="FlowPanel" />.
	/// </p>
	/// <p>
	/// Panel has also provides the basic functionality for drawing a border and background,
	/// and for controlling the bounds of contained graphic objects.
	/// </p>
	/// <p>
	/// See <see cref="GraphicObject" /> for more information about working efficiently with 
	/// graphic objects and graphic controls.
	/// </p>
	/// <p>
	/// Note that a panel can only arrange <see cref="GraphicObject" /> instances (including
	/// other panels), and will ignore windows forms controls.
	/// If you need to position a windows forms control relative to graphic objects, 
	/// use <see cref="FormControl" /> to embed the control in the graphic world. Alternatively, 
	/// use normal layout rules ("dockring").
	/// </p>
	/// <seealso cref="FlowPanel" />
	/// </remarks>
	/// <category>Controls</category>
	[SelectionGraphicAttribute(typeof(PanelSelectionGraphic))]
        [ProvideProperty("VerticalAlignment", typeof(GraphicObject))]
        [ProvideProperty("Margins", typeof(GraphicObject))]
        [ProvideProperty("HorizontalAlignment", typeof(GraphicObject))]
        [Designer("ILOG.Diagrammer.Design.PanelDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(System.ComponentModel.Design.IDesigner))]
	public abstract partial class Panel : ObjectsControl, IExtenderProvider, IQueryOutlinePath, IFillProvider, IStrokeProvider
	{
		
		// Public properties
		
		/// <summary>
		/// Gets or sets the margins added around each child graphic object.
		/// </summary>
		/// <value>The child margins. The default value is 0.</value>
		/// <remarks>
		/// This property represents the minimum margins added around each child. The actual space 
		/// between children graphic objects may exceed these margins, depending on the
		/// the alignment values set.
		/// Use this property rather than the <see cref="Margins" /> property to provide a default value for all child graphic
		/// objects. See <see cref="GetMargins" /> to query the margins of a specific child graphic object.
		/// </remarks>
		[Localizable(true), LocalizedCategory("Appearance"), 
		LocalizedDescription("Panel_ItemsMarginsDescription"), DefaultValue(typeof(Margins), "0")]
		public Margins ItemsMargins
		{
			get
			{
				return _itemsMargins;
			}
			set
			{
				if (_itemsMargins != value)
				{
					Margins oldvalue = _itemsMargins;
                    // The changing notification is raised before the field is written and the
                    // changed notification after it. Listeners can therefore capture the old
                    // geometry and then the new one.
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "ItemsMargins");
                    OnGraphicChanging(args);
					_itemsMargins = value;
					// Changing the item margins invalidates the layout and not just the path,
					// because every child's slot depends on them.
					OnItemsMarginsChanged(value, oldvalue);
					OnGraphicChanged(args);
				}
			}
		}
		
		/// <summary>
		/// Called after the child margins have changed.
		/// </summary>
		/// <param name="newvalue">The new child margins.</param>
		/// <param name="oldvalue">The previous child margins.</param>
		protected virtual void OnItemsMarginsChanged(Margins newvalue, Margins oldvalue)
		{
			FireEvent(EventItemsMarginsChanged, EventArgs.Empty);
			InvalidateLayout();
		}
		
		/// <summary>
		/// Occurs after the child margins have changed.
		/// </summary>
		/// <seealso cref="ItemsMargins" />
		[LocalizedDescription("Panel_ItemsMarginsChangedDescription"), 
		LocalizedCategory("PropertyChanged")]
		public event EventHandler ItemsMarginsChanged
		{
			add
			{
				Events.AddHandler(EventItemsMarginsChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventItemsMarginsChanged, value);
			}
		}
		
		/// <summary>
		/// Gets or sets the corner radius of this panel.
		/// </summary>
		/// <value>The corner radius. The default is 0.</value>
		/// <remarks>
		/// Note that the corner radius is the same for all corners.
		/// The geometry of the corners depends on the <see cref="CornerRoundness" /> attribute of each corner.
		/// </remarks>
		[Localizable(true), LocalizedCategory("Appearance"), 
		LocalizedDescription("Panel_CornerRadiusDescription"), DefaultValue(typeof(CornerRadius), "0")]
		public CornerRadius CornerRadius
		{
			get
			{
				return _cornerRadius;
			}
			set
			{
				if (_cornerRadius != value)
				{
					CornerRadius oldvalue = _cornerRadius;
					GraphicChangeEventArgs args
						= new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "CornerRadius");
					OnGraphicChanging(args);
					_cornerRadius = value;
					OnCornerRadiusChanged(value, oldvalue);
					OnGraphicChanged(args);
				}
			}
		}
		
		/// <summary>
		/// Called after the corner radius has changed.
		/// </summary>
		/// <param name="newvalue">The new corner radius.</param>
		/// <param name="oldvalue">The previous corner radius.</param>
		protected virtual void OnCornerRadiusChanged(CornerRadius newvalue, CornerRadius oldvalue)
		{
			FireEvent(EventCornerRadiusChanged, EventArgs.Empty);
			// The corner radius only alters the outline shape, so rebuilding the path is enough
			// and no layout pass is needed.
			InvalidatePath();
		}
		
		/// <summary>
		/// Occurs after the corner radius has changed.
		/// </summary>
		/// <seealso cref="CornerRadius" />
		[LocalizedDescription("Panel_CornerRadiusChangedDescription"), 
		LocalizedCategory("PropertyChanged")]
		public event EventHandler CornerRadiusChanged
		{
			add
			{
				Events.AddHandler(EventCornerRadiusChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventCornerRadiusChanged, value);
			}
		}
		
		/// <summary>
		/// Gets or sets border of this graphic.
		/// </summary>
		/// <value>The border <see cref="Stroke" />, or null if no border is drawn.</value>
		/// <remarks>
		/// <p>
		/// Note that because the border is drawn around the panel, a border can overlap the area covered
		/// by neighboring graphic objects. To increase the area covered by this panel to include
		/// its border, increase the <see cref="BorderMargins" /> attribute.
		/// </p>
		/// <p>
		/// The default value is a frozen <see cref="Stroke" /> object drawn in the system window frame color.
		/// This default border is not serialized.
		/// </p>
		/// <p>
		/// When the assigned stroke is mutable, this panel listens to its changes, so that
		/// changing properties on the stroke directly updates this panel.
		/// </p>
		/// </remarks>
		[Localizable(true), LocalizedCategory("Appearance"), 
		LocalizedDescription("Panel_BorderDescription")]
		public Stroke Border
		{
			get
			{
				return _border;
			}
			set
			{
				// The comparison is by reference, so assigning an equal but distinct stroke still
				// counts as a change.
				if ((object)_border != value)
				{
					Stroke oldvalue = _border;
				    GraphicChangeEventArgs args
				        = new GraphicChangeEventArgs(this, GraphicChange.StyledBounds, "Border");
				    OnGraphicChanging(args);
					// Only a mutable stroke raises change events, so only a mutable stroke is
					// unhooked from the old value and hooked to the new one. Frozen strokes such
					// as the default border are never subscribed.
					if (_border != null && _border.Mutable)
					{
						_border.Changing -= new StyleChangeEventHandler(this.BorderIsChanging);
						_border.Changed -= new StyleChangeEventHandler(this.BorderHasChanged);
					}
					_border = value;
					if (_border != null && _border.Mutable)
					{
						_border.Changing += new StyleChangeEventHandler(this.BorderIsChanging);
						_border.Changed += new StyleChangeEventHandler(this.BorderHasChanged);
					}
					OnBorderChanged(value, oldvalue);
					OnGraphicChanged(args);
				}
			}
		}
		
		/// <summary>
		/// Called after the border has been replaced.
		/// </summary>
		/// <param name="newvalue">The new border.</param>
		/// <param name="oldvalue">The previous border.</param>
		protected virtual void OnBorderChanged(Stroke newvalue, Stroke oldvalue)
		{
			FireEvent(EventBorderChanged, EventArgs.Empty);
		}
		
		/// <summary>
		/// Called after a property of the border has changed.
		/// </summary>
		/// <param name="type">The kind of change made to the border.</param>
		protected virtual void OnBorderChanged(StyleChangeType type)
		{
			FireEvent(EventBorderChanged, EventArgs.Empty);
		}
		
		/// <summary>
		/// Only a border that differs from the default is serialized. ResetBorder restores the
		/// shared default.
		/// </summary>
		private bool ShouldSerializeBorder()
		{
			return !object.Equals(Border, _DefaultBorder);
		}

		private void ResetBorder()
		{
			Border = _DefaultBorder;
		}
		
		/// <summary>
		/// Occurs after the border changes.
		/// </summary>
		/// <seealso cref="Border"/>
		[LocalizedDescription("Panel_BorderChangedDescription"), 
		LocalizedCategory("PropertyChanged")]
		public event EventHandler BorderChanged
		{
			add
			{
				Events.AddHandler(EventBorderChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventBorderChanged, value);
			}
		}

		private void BorderIsChanging(object source, StyleChangeEventArgs args)
		{
		    // A stroke whose own bounds change is reported as a geometry change before the change
		    // and as a styled-bounds change after it. Any other stroke change only needs a
		    // repaint.
		    GraphicChange change
		        = (args.ChangeType==StyleChangeType.Bounds)
		          ? GraphicChange.GeometryBounds : GraphicChange.Render;
			OnGraphicChanging(change);
		}

		private void BorderHasChanged(object source, StyleChangeEventArgs args)
		{
			// Border listeners are notified before the panel's graphic change, so they see the
			// stroke already modified.
			OnBorderChanged(args.ChangeType);
		    GraphicChange change
		        = (args.ChangeType==StyleChangeType.Bounds)
		          ? GraphicChange.StyledBounds : GraphicChange.Render;
		    OnGraphicChanged(change);
		}
		
		/// <summary>
		/// Gets or sets the margins added around the rectangle of this panel
		/// to obtain its geometric bounds.
		/// </summary>
		/// <value>The border margins. The default is 0.</value>
		[Localizable(true), LocalizedCategory("Appearance"), 
		LocalizedDescription("Panel_BorderMarginsDescription"), DefaultValue(typeof(Margins), "0")]
		public Margins BorderMargins
		{
			get
			{
				return _borderMargins;
			}
			set
			{
				if (_borderMargins != value)
				{
					Margins oldvalue = _borderMargins;
					GraphicChangeEventArgs args
						= new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "BorderMargins");
					OnGraphicChanging(args);
					_borderMargins = value;
					OnBorderMarginsChanged(value, oldvalue);
					OnGraphicChanged(args);
				}
			}
		}
		
		/// <summary>
		/// Called after the border margins have changed.
		/// </summary>
		/// <param name="newvalue">The new border margins.</param>
		/// <param name="oldvalue">The previous border margins.</param>
		protected virtual void OnBorderMarginsChanged(Margins newvalue, Margins oldvalue)
		{
			FireEvent(EventBorderMarginsChanged, EventArgs.Empty);
			// Border margins move the outline relative to Rectangle, so the cached path is
			// rebuilt.
			InvalidatePath();
		}
		
		/// <summary>
		/// Occurs after the border margins have changed.
		/// </summary>
		/// <seealso cref="BorderMargins" />
		[LocalizedDescription("Panel_BorderMarginsChangedDescription"), 
		LocalizedCategory("PropertyChanged")]
		public event EventHandler BorderMarginsChanged
		{
			add
			{
				Events.AddHandler(EventBorderMarginsChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventBorderMarginsChanged, value);
			}
		}
		
		/// <summary>
		/// Gets or sets the background applied to this control.
		/// </summary>
		/// <value>
		/// The background applied to this control, or null if there is no background.
		/// </value>
		/// <remarks>
		/// Note that because the background is drawn around the panel, a background can overlap the area covered 
		/// by neighboring graphic objects. To increase the area covered by this panel
		/// to include its background drawing, increase the <see cref="BorderMargins" /> attribute.
		/// </remarks>
		public new Fill Background
		{
			get
			{
				return base.Background;
			}
			set
			{
				base.Background = value;
			}
		}

		private bool ShouldSerializeBackground()
		{
			return !object.Equals(Background, _DefaultBackground);
		}

		private void ResetBackground()
		{
			Background = _DefaultBackground;
		}
		
		// Public methods
		
		/// <summary>
		/// Returns the margins for the specfied graphic object.
		/// </summary>
		/// <returns>
		/// The margins for the specified graphic object. Initially, margins for a new child graphic
		/// object are <see cref="Margins.Empty" />, but a specific panel may return other values.
		/// When a graphic object is added to a panel, use <see cref="SetMargins" /> to set the margins 
		/// to new values.
		/// </returns>
		[DisplayName("Margins")]
		[LocalizedCategory("Layout"), LocalizedDescription("Panel_GetMarginsDescription"), StyleProperty(true)]
		[DefaultValue(typeof(Margins), "0")]
		public Margins GetMargins(GraphicObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			// A child with no stored value falls back to Margins.Empty. The value is kept in the
			// child's property bag and not in the panel, so it stays with the child.
			Margins value
				= obj.Properties.Contains(_panelMarginsProperty)
				  ? (Margins) obj.Properties[_panelMarginsProperty]
				  : Margins.Empty;
			return value;
		}
		
		/// <summary>
		/// Sets the margins for the specified graphic object.
		/// </summary>
		/// <param name="obj">The graphic object to which to apply the margins.</param>
		/// <param name="margins">The new margins for the specified graphic object.</param>
		public void SetMargins(GraphicObject obj, Margins margins)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			Margins oldvalue = GetMargins(obj);
			// The value is written to the child even when it has no Panel parent. Only a Panel
			// parent is notified, and that parent may be a different panel than this one.
			obj.Properties[_panelMarginsProperty] = margins;
			if ((object)obj.Parent is Panel)
			{
				((Panel) obj.Parent).OnMarginsChanged(obj, margins, oldvalue);
			}
		}
		
		/// <summary>
		/// Returns the horizontal alignment for the specified graphic object.
		/// </summary>
		/// <param name="obj">The graphic object for which to obtain the horizontal alignment.</param>
		/// <returns>
		/// The horizontal alignment. Initially, this value is <see cref="HorizontalAlignment.Stretch" />, but
		/// a particular panel may return a different value.
		/// When a graphic object is added to a panel, use <see cref="SetHorizontalAlignment" /> to change the horizontal alignment.
		/// </returns>
		[DisplayName("HorizontalAlignment")]
		[LocalizedCategory("Layout"), LocalizedDescription("Panel_GetHorizontalAlignmentDescription"), 
		StyleProperty(true)]
		[DefaultValue(HorizontalAlignment.Stretch)]
		public HorizontalAlignment GetHorizontalAlignment(GraphicObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			HorizontalAlignment value
				= obj.Properties.Contains(_panelHAlignProperty)
				  ? (HorizontalAlignment) obj.Properties[_panelHAlignProperty]
				  : HorizontalAlignment.Stretch;
			return value;
		}
		
		/// <summary>
		/// Sets the horizontal alignment for the specified graphic object.
		/// </summary>
		/// <param name="obj">The graphic object to which to apply the alignment value.</param>
		/// <param name="alignment">The new horizontal alignment.</param>
		public void SetHorizontalAlignment(GraphicObject obj, HorizontalAlignment alignment)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			HorizontalAlignment oldvalue = GetHorizontalAlignment(obj);
			obj.Properties[_panelHAlignProperty] = alignment;
			if ((object)obj.Parent is Panel)
			{
				((Panel) obj.Parent).OnHorizontalAlignmentChanged(obj, alignment, oldvalue);
			}
		}
		
		/// <summary>
		/// Returns the vertical alignment for the specified graphic object.
		/// </summary>
		/// <param name="obj">The graphic object for which to obtain the vertical alignment.</param>
		/// <returns>
		/// The vertical alignment. Initially, this value is <see cref="VerticalAlignment.Stretch" />, but
		/// a particular panel may return a different value.
		/// When a graphic object is added to a panel, use <see cref="SetVerticalAlignment" /> to change the vertical alignment.
		/// </returns>
		[DisplayName("VerticalAlignment")]
		[DefaultValue(VerticalAlignment.Stretch)]
		[LocalizedCategory("Layout"), LocalizedDescription("Panel_GetVerticalAlignmentDescription"), 
		StyleProperty(true)]
		public VerticalAlignment GetVerticalAlignment(GraphicObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			// Vertical alignment is stored under its own key, separate from the horizontal key.
			// The default when unset is Stretch.
			VerticalAlignment value
				= obj.Properties.Contains(_flowPanelVAlignProperty)
				  ? (VerticalAlignment) obj.Properties[_flowPanelVAlignProperty]
				  : VerticalAlignment.Stretch;
			return value;
		}
		
		/// <summary>
		/// Sets the vertical alignment for the specified graphic object.
		/// </summary>
		/// <param name="obj">The graphic object to which to apply the alignment value.</param>
		/// <param name="alignment">The new vertical alignment.</param>
		public void SetVerticalAlignment(GraphicObject obj, VerticalAlignment alignment)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			VerticalAlignment oldvalue = GetVerticalAlignment(obj);
			obj.Properties[_flowPanelVAlignProperty] = alignment;
			if ((object)obj.Parent is Panel)
			{
				((Panel) obj.Parent).OnVerticalAlignmentChanged(obj, alignment, oldvalue);
			}
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Handlers are removed from a mutable border so a shared stroke does not keep this
			// disposed panel alive or call into it.
			if (disposing)
			{
				if (_border != null && _border.Mutable)
				{
					_border.Changing -= new StyleChangeEventHandler(this.BorderIsChanging);
					_border.Changed -= new StyleChangeEventHandler(this.BorderHasChanged);
				}
				if (_path != null)
				{
					_path.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Invalidates the drawing path.
		/// </summary>
		private void InvalidatePath()
		{
			// The GraphicsPath holds an unmanaged resource, so it is disposed and not just
			// dropped.
			if (_path != null)
			{
				_path.Dispose();
			}
			_path = null;
		}
		
		/// <summary>
		/// Checks the drawing path.
		/// </summary>
		private void CheckPath()
		{
			// The path is cached until InvalidatePath clears it. It is rebuilt from
			// GeometryBounds, which include the border margins, with the shared corner radius
			// applied to every corner.
			if (_path != null)
			{
				return;
			}
			Rectangle2D rect = GeometryBounds;
			if (_path != null)
			{
				_path.Reset();
			}
			else
			{
				_path = new GraphicsPath();
			}
			Shape.AddRectShape(_path, rect, _cornerRadius);
		}

		internal GraphicsPath Path
		{
			get
			{
				CheckPath();
				return _path;
			}
		}
		
		/// <summary>
		/// Gets the geometeric bounds of this panel.
		/// </summary>
		/// <value>The rectangle enclosing the geometric outline of this panel.</value>
		/// <remarks>
		/// Note that because this panel can be resized based on the geometric bounds 
		/// of its contained objects, the panel may be inflated if a child graphic object
		/// is moved past the boundaries of this panel.
		/// </remarks>
		protected override Rectangle2D GetGeometryBounds()
		{
			// The geometry bounds are Rectangle grown by BorderMargins, and SetGeometryBounds
			// shrinks by the same margins. The two convert back and forth exactly. For example, a
			// Rectangle of 100×50 with margins of 5 on each side gives 110×60.
			Rectangle2D rect = Rectangle;
			return BorderMargins.Inflate(rect);
		}
		
		/// <summary>
		/// Sets the geometeric bounds of this panel.
		/// </summary>
		/// <value>The rectangle enclosing the geometric outline of this panel.</value>
		protected override void SetGeometryBounds(Rectangle2D rect)
		{
			rect = BorderMargins.Deflate(rect);
			Rectangle = rect;
		}
		
		// GraphicObject overrides
		/// <summary>
		/// Gets the bounds of the drawn enclosing the shape of this panel,
		/// including the effect of the attributes applied to it.
		/// </summary>
		/// <param name="t">The current graphics transformation.</param>
		/// <returns>The rectangle enclosing the drawn outline of this panel.</returns>
		public override Rectangle2D GetStyledBounds(Transform t)
		{
			// The pen is created only to measure the stroke and is disposed in every path out of
			// this method. A null border measures the bare path.
			Pen border = (_border == null) ? null : _border.GetPenForBounds(t);
			try
			{
				// The Matrix made from the transform is disposable and is released once the bounds
				// are computed.
				using (Matrix m = t.ToMatrix())
				{
					return GeometryUtil.GetBounds(Path, border, m);
				}
			}
			finally
			{
				if (border != null)
				{
					border.Dispose();
				}
			}
		}
		
		GraphicsPath IQueryOutlinePath.GetOutlinePath(Transform t)
		{
			if (Border != null || Background != null)
			{
				return GeometryUtil.GetOutlinePath(Path, Border, Background != null, t);
			}
			else
			{
                t = ChildTransform * t;
                return GeometryUtil.GetOutlinePath(Objects, t);
            }
		}
		
		/// <summary>
		/// Determines if the specified point is contained within this panel or any graphic
		/// object within it.
		/// </summary>
		/// <param name="point">The location of interest in the world coordinates
		/// of this panel.</param>
		/// <param name="context">A graphics context used to perform the hit test.</param>
		/// <returns>The panel or graphic object clicked, or null if the point is outside this outline.</returns>
		protected override GraphicObject HitTestCore(Point2D point, DrawingContext context)
		{
			// Hit testing relies on the cached outline built by Path during painting or bounds
			// queries. Until that has happened, nothing is hit.
			if (_path == null)
			{
				return null;
			}
			// First we check the border, if it is drawn.
			if (_border != null)
			{
				if (_border.HitTest(point, _path, context))
				{
					return this;
				}
			}
			else if (Background == null && DesignMode)
			{
				if (_DesignBorder.HitTest(point, _path, context))
				{
					return this;
				}
			}
			// Children are stronger than fills
			context.PushClip(Path);
			context.PushTransform(ChildTransform);
			GraphicObject result;
			try
			{
				Transform ct = ChildTransform;
				Point2D cpoint = ct.Inverse().TransformPoint(point);
				result = HitTestContent(cpoint, context);
			}
			finally
			{
				context.PopTransform();
				context.PopClip();
			}
			if (result != null)
			{
				return result;
			}
			// With no background the panel interior is transparent to hits. Only the border or a
			// child can be hit.
			if (Background == null)
			{
				return null;
			}
			// Test content, including the border
			if (!Background.HitTest(point, _path, context))
			{
				return null;
			}
			return this;
		}
		
		/// <summary>
		/// Determines if any part of this panel, or any graphic object within it, is contained 
		/// within the specified region.
		/// </summary>
		/// <param name="region">A region in the world coordinates of the panel.</param>
		/// <param name="context">A graphics context used to perform the test.</param>
		/// <returns>True if the specified region intersects this panel; false otherwise.</returns>
		protected override bool IntersectsCore(System.Drawing.Region region, DrawingContext context)
		{
			// The region is cloned before it is transformed into device space, so the caller's
			// region is never altered. The clone is disposed here.
			if ((Border != null) || (Background != null))
			{
				using (GraphicsPath path=GeometryUtil.GetOutlinePath(Path, Border,
				    Background!=null, context.Transform))
				{
				    using (region=region.Clone())
				    {
				        context.Transform.TransformRegion(region);
				        region.Intersect(path);
				        return !GeometryUtil.IsRegionEmpty(region, context.Graphics);
				    }
				}
			}
			else
			{
				return base.IntersectsCore(region, context);
			}
		}
		
		/// <summary>
		/// Gets the collective margins around an item, including both the explicit margins 
		/// set on the item and the item margins defined by this panel.
		/// </summary>
		/// <param name="obj">The graphic object for which to obtain the bounds.</param>
		/// <returns>The margins around the specified graphic object.</returns>
		internal Margins GetWholeMargins(GraphicObject obj)
		{
			Margins m = GetMargins(obj);
			// The child's own margins and the panel-wide item margins are added per side. For
			// example, Left 3 plus ItemsMargins.Left 2 gives 5.
			return new Margins(m.Left + ItemsMargins.Left,
			                   m.Right + ItemsMargins.Right,
			                   m.Top + ItemsMargins.Top,
			                   m.Bottom + ItemsMargins.Bottom);
		}
		
		/// <summary>
		/// Gets the geometric area in which the specified graphic object must be rendered.
		/// </summary>
		/// <param name="obj">The graphic object for which to obtain the bounds.</param>
		/// <returns>The bounds of the specified graphic object.</returns>
		// The bounds set on an object are modified to account for the explicit margins set on that
		// object and minimum child margins defined for this panel.
		protected Rectangle2D GetChildBounds(GraphicObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			Rectangle2D rect = obj.Bounds;
			return GetWholeMargins(obj).Inflate(rect);
		}
		
		/// <summary>
		/// Sets the geometric area in which the specified graphic object must be rendered.
		/// </summary>
		/// <param name="obj">The graphic object for which to set the bounds.</param>
		/// <param name="rect">The bounds.</param>
		// The bounds set on an object are modified to account for the explicit margins set on that
		// object and minimum child margins defined for this panel.
		protected void SetChildBounds(GraphicObject obj, Rectangle2D rect)
		{
			// The object being placed is recorded in Properties while its bounds are written, so
			// the change it raises can be recognised as coming from this layout. The record is
			// removed even if the assignment throws.
			Properties.Add(_settingObjectBoundsProperty, obj);
			try
			{
				// This is the inverse of GetChildBounds: the slot is deflated by the whole
				// margins, so reading the bounds back gives the same slot.
				Margins m = GetWholeMargins(obj);
				obj.Bounds = m.Deflate(rect);
			}
			finally
			{
				Properties.Remove(_settingObjectBoundsProperty);
			}
		}
		
		/// <summary>
		/// Calculates the preferred size for this panel.
		/// </summary>
		/// <param name="proposedSize">A <see cref="Size2D" /> containing
		/// the maximum width and height desired for this panel.</param>
		/// <remarks>This function takes into consideration the <see cref="GraphicObject.MinimumSize"/>
		/// and the <see cref="GraphicObject.MaximumSize"/> properties of this graphic object. It
		/// returns the size with the suggested width and height, possibly modified
		/// to meet those constraints.</remarks>
		/// <returns> A <see cref="Size2D" />
		/// representing the maximum size of this graphic element without clipping.
		/// </returns>
		protected override Size2D GetPreferredSizeCore(Size2D proposedSize)
		{
			proposedSize = CheckProposedSize(proposedSize);
			Size2D size = base.GetPreferredSizeCore(proposedSize);
			return CheckPreferredSize(size);
		}
		
		/// <summary>
		/// Used internally to apply the minimum and maximum sizes to the specified 
		/// proposed size.
		/// </summary>
		/// <param name="proposedSize">The proposed size to check.</param>
		/// <returns>The size with the suggested width and height, constrained by the minimum
		/// and maximum sizes on this panel.</returns>
		internal Size2D CheckProposedSize(Size2D proposedSize)
		{
			// A width above zero is a real constraint: the border margins are removed first, and
			// 0.1 stops it from reaching zero or below. For example, width 100 with horizontal
			// border margins of 10 gives 90. With MinimumSize.Width 20 it stays max(90, 30) = 90.
			// With MaximumSize.Width 50 it becomes min(90, 60) = 60.
			if (proposedSize.Width > 0)
			{
				proposedSize.Width = Math.Max(0.1f, proposedSize.Width - BorderMargins.Horizontal);
				proposedSize.Width =
				    Math.Max(proposedSize.Width, MinimumSize.Width + BorderMargins.Horizontal);
				// A MaximumSize of 0 means no upper limit on that axis.
				if (MaximumSize.Width != 0)
				{
					proposedSize.Width
					    = Math.Min(proposedSize.Width, MaximumSize.Width + BorderMargins.Horizontal);
				}
			}
			else
			{
			    if (MaximumSize.Width!=0)
			    {
			        proposedSize.Width = MaximumSize.Width;
			    }
			}
			// The height follows the same rules as the width, using the vertical border margins.
			if (proposedSize.Height > 0)
			{
				proposedSize.Height = Math.Max(0.1f, proposedSize.Height - BorderMargins.Vertical);
				proposedSize.Height
					= Math.Max(proposedSize.Height, MinimumSize.Height + BorderMargins.Vertical);
				if (MaximumSize.Height != 0)
				{
					proposedSize.Height
					    = Math.Min(proposedSize.Height, MaximumSize.Height + BorderMargins.Vertical);
				}
			}
			else
			{
			    if (MaximumSize.Height!=0)
			    {
			        proposedSize.Height = MaximumSize.Height;
			    }
			}
			return proposedSize;
		}
		
		/// <summary>
		/// Used internally to apply the minimum and maximum sizes to the specified 
		/// preferred size.
		/// </summary>
		/// <param name="size">The preferred size to check.</param>
		/// <returns>The size with the suggested width and height, constrained by the minimum
		/// and maximum sizes on this panel.</returns>
		internal Size2D CheckPreferredSize(Size2D size)
		{
			// The minimum is applied before the maximum, so when MinimumSize exceeds MaximumSize
			// the maximum wins.
			size.Width = Math.Max(size.Width, MinimumSize.Width + BorderMargins.Horizontal);
			size.Height = Math.Max(size.Height, MinimumSize.Height + BorderMargins.Vertical);
			if (MaximumSize.Width != 0)
			{
				size.Width = Math.Min(size.Width, MaximumSize.Width + BorderMargins.Horizontal);
			}
			if (MaximumSize.Height != 0)
			{
				size.Height = Math.Min(size.Height, MaximumSize.Height + BorderMargins.Vertical);
			}
			return size;
		}
		
		/// <summary>
		/// Used internally to apply the minimum and maximum sizes to the specified 
		/// proposed size.
		/// </summary>
		/// <param name="width">The proposed width to check.</param>
		/// <param name="height">The proposed height to check.</param>
		/// <returns>The size with the suggested width and height, constrained by the minimum
		/// and maximum sizes on this panel.</returns>
		internal Size2D CheckPreferredSize(float width, float height)
		{
			return CheckPreferredSize(new Size2D(width, height));
		}

		internal protected override bool SupportsMultipleChildSelection
		{
            get { return true; }
        }

        /// <summary>
		/// Applies any changes necessary when the graphic object is changed.
		/// </summary>
		/// <param name="args">An argument which describes the change made to this object.</param>
		/// <remarks>This method sets the flags that cause the shape to be recalculated the
		/// next time it needs to be drawn.</remarks>
		protected override void OnGraphicChanged(GraphicChangeEventArgs args)
		{
			// Any bounds change drops the cached outline so it is rebuilt at the next use. This is
			// skipped while IsUpdating is set, so a batch of changes does not rebuild the path for
			// each step.
			if (!IsUpdating && (args.GraphicChange&GraphicChange.BoundsMask)!=0)
			{
			    InvalidatePath();
			}
			base.OnGraphicChanged(args);
		}
		
		// Margins
		public virtual bool CanExtend(Object extendee)
		{
			// Margins and alignment are offered as extender properties only for objects whose
			// logical parent is this panel.
			GraphicObject o= extendee as GraphicObject;
			return (o!=null && (object) o.LogicalParent==this);
		}
		
		/// <include file='CSharpDoc.xml' path='//Member[@name="M:Panel.OnMarginsChanged(ILOG.Diagrammer.Graphic.GraphicObject,ILOG.Diagrammer.Graphic.Margins,ILOG.Diagrammer.Graphic.Margins)"]/*' />
		protected virtual void OnMarginsChanged(GraphicObject obj, Margins newvalue, Margins oldvalue)
		{
			obj.OnGraphicChanged("Panel.Margins");
		}
		
		// Called after the HorizontalAlignment property for an object is set.
		/// <include file='CSharpDoc.xml' path='//Member[@name="M:Panel.OnHorizontalAlignmentChanged(ILOG.Diagrammer.Graphic.GraphicObject,ILOG.Diagrammer.Graphic.HorizontalAlignment,ILOG.Diagrammer.Graphic.HorizontalAlignment)"]/*' />
		protected virtual void OnHorizontalAlignmentChanged(GraphicObject obj, HorizontalAlignment newvalue, HorizontalAlignment oldvalue)
		{
			obj.OnGraphicChanged("Panel.HorizontalAlignment");
		}
		
		// Called after the VerticalAlignment property for an object is set.
		/// <include file='CSharpDoc.xml' path='//Member[@name="M:Panel.OnVerticalAlignmentChanged(ILOG.Diagrammer.Graphic.GraphicObject,ILOG.Diagrammer.Graphic.VerticalAlignment,ILOG.Diagrammer.Graphic.VerticalAlignment)"]/*' />
		protected virtual void OnVerticalAlignmentChanged(GraphicObject obj, VerticalAlignment newvalue, VerticalAlignment oldvalue)
		{
			obj.OnGraphicChanged("Panel.VerticalAlignment");
		}
		
		/// <include file='CSharpDoc.xml' path='//Member[@name="M:Panel.PaintBorder(ILOG.Diagrammer.Graphic.DrawingContext)"]/*' />
		protected virtual void PaintBorder(DrawingContext context)
		{
			// In design mode a panel with neither border nor background is given a dashed outline
			// so it can still be seen and selected.
			if (DesignMode && _border==null && Background==null)
			{
				Rectangle2D rect = GetBoundsForStroke(_DesignBorder, context.Transform);
				SmoothingMode oldvalue = context.Graphics.SmoothingMode;
				// We don't want to antialias the outside of the shape.
				try
				{
					// Antialiasing is turned off only for the design outline, and the previous
					// smoothing mode is restored even if drawing fails.
					context.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
					using (Pen pen = context.GetPen(_DesignBorder, rect, Path))
					{
						context.Graphics.DrawPath(pen, Path);
					}
				}
				finally
				{
				    context.Graphics.SmoothingMode = oldvalue;
				}
			}
			else if (_border!=null)
			{
				Rectangle2D strokeRect = GetBoundsForStroke(_border, context.Transform);
				using (Pen pen = context.GetPen(_border, strokeRect, Path))
				{
					context.Graphics.DrawPath(pen, Path);
				}
			}
		}

		/// <summary>
		/// Draws the content of this control in a graphics context.
		/// </summary>
		/// <param name="context">A graphics context in which to paint.</param>
		/// <remarks>
		/// This method clips the drawing of the contents to the outline of this panel,
		/// then calls <see cref="PaintBorder" /> to draw the border.
		/// </remarks>
		protected override void PaintCore(DrawingContext context)
		{
			// Painting is skipped when no outline path exists.
			if (Path==null)
			{
				// empty panel, nothing to paint.
				return;
			}
			// Children are clipped to the outline so they cannot paint past rounded corners. The
			// border is drawn after the clip is popped, so it sits on top of the children and is
			// not cut off.
			context.PushClip(Path);
			try
			{
				base.PaintCore(context);
			}
			finally
			{
				context.PopClip();
			}
			PaintBorder(context);
		}

        Fill IFillProvider.Fill
        {
            get { return Background; }
            // Setting the fill goes through the property descriptor rather than the property, so
            // designer change notifications and undo observe it.
            set { TypeDescriptor.GetProperties(this)["Background"].SetValue(this, value); }
        }

        Stroke IStrokeProvider.Stroke
        {
            get { return Border; }
            set { TypeDescriptor.GetProperties(this)["Border"].SetValue(this, value); }
        }
	}
}
