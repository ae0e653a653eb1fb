/*
 * Abstract base for diagram graphics. It keeps a Transform from its own geometry space to its
 * parent's space, plus opacity, visibility, a filter and a set of behavior bit flags, and it puts
 * rarely set values in a lazily created property bag. Each setter raises a Changing notification,
 * stores the value, raises its own event, then raises a Changed notification. OnGraphicChanging
 * and OnGraphicChanged invalidate the drawing, forward the change to the parent, auto-fit the
 * size, and are batched by BeginUpdate and EndUpdate. Subclasses supply bounds, intersection, hit
 * testing and painting in their own space, and Bounds, Intersects, HitTest and Paint wrap these
 * with transform mapping, text, filter and opacity handling.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Net;

using ILOG.Diagrammer;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Serialization;
using ILOG.Diagrammer.Util;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ILOG.Diagrammer {
	/// <summary>
	/// GraphicObject serves as the base class for all graphic
	/// types.
	/// </summary>
	/// <remarks>
	/// <para>A GraphicObject is a graphic primitive managed by the framework.
	/// It has a <see cref="Transform"/>, which is the current transformation 
	/// that indicates how to place the graphic relative to its parent 
	/// graphic object, if any.</para>
	///
	/// <para>A graphic object has several read-only values, such as 
	/// its geometry bounds (see <see cref="GeometryBounds"/>), 
	/// computed from the other properties, and Boolean values that give the
	/// state of the object, such as <see cref="IsTransformed"/>, <see cref="IsVisible"/>, etc.
	/// </para>
	///
	/// <para>A graphic object supports the <see cref="IComponent"/> interface from
	/// the .NET Framework, so a designer environment is able to get or set its properties.
	/// </para>
	///
	/// <para>Each property change raises graphic change events indicating
	/// what has changed on the object.
	/// </para>
	/// 
	/// <para><b>Notes:</b>
	/// Every direct subclass of GraphicObject must implement the
	/// GetGeometryBounds, SetGeometryBounds, IntersectsCore, HitTestCore and PaintCore
	/// methods to work properly.
	/// </para>
    /// </remarks>
	[Designer("ILOG.Diagrammer.Design.GraphicObjectDesigner, ILOG.Diagrammer, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(IDesigner))]
	[SelectionGraphic(typeof(ReshapeSelectionGraphic))]
	[LocalizedDescription("GraphicObjectDescription")]
	[ToolboxItemFilter("ILOG.Diagrammer.Graphic", ToolboxItemFilterType.Require)]
	[ToolboxItem("ILOG.Diagrammer.Design.GraphicObjectToolboxItem, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340")]
	[DesignerSerializer(typeof(GraphicObjectCodeDomSerializer), typeof(CodeDomSerializer))]
	[DefaultEvent("MouseClick")]
	[CreateObjectInteractor("ILOG.Diagrammer.Windows.Forms.CreateGraphicObjectInteractor, ILOG.Diagrammer, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340")]
	[Anchor(typeof(BoundsAnchor))]
    [Anchor(typeof(ShapeAnchor))]
    [TypeConverter(typeof(ILOG.Diagrammer.GraphicObjectConverter))]
	public abstract class GraphicObject : IComponent 
	{
		#region Protected Methods (not documented)

        /// <summary>
        /// Subclasses return the object's extent in its own coordinate space, before Transform is
        /// applied. GeometryBounds reads through this method and Bounds maps it with Transform.
        /// SetBounds, ResizeToPreferredSize, PaintText and the text hit tests all derive their
        /// rectangles from it, so it must describe the same area that PaintCore draws into.
        /// </summary>
        protected abstract Rectangle2D GetGeometryBounds();

        /// <summary>
        /// Called when the geometry of the graphic object should be changed.
        /// </summary>
        /// 
        /// <param name="rect">
        /// The new bounds of the object.
        /// </param>
        protected abstract void SetGeometryBounds(Rectangle2D rect);

        /// <summary>
        /// Determines whether the region overlaps this graphic object.
        /// </summary>
        /// <param name="region">Region with graphics coordinate in the parent's
        /// space.
        /// </param>
        /// <param name="context">
        /// A
        /// <see cref="DrawingContext"/> instance containing
        /// parameters used in the drawing process. The <see cref="DrawingContext.Transform"/>
        /// property contains the transformation to apply for computing the mapping of this 
        /// object's geometry in the region's space.
        /// </param>
        /// <returns>True if the Region intersects this graphic object.</returns>
        protected abstract bool IntersectsCore(Region region, DrawingContext context);

        /// <summary>
        /// Receives the point already mapped into this object's own space by HitTest, and only
        /// after the clip test has passed. It returns the object that was hit, or null so that
        /// HitTest falls back to testing the text.
        /// </summary>
        protected abstract GraphicObject HitTestCore(Point2D point, DrawingContext context);

		/// <summary>
		/// Draws the object's own content. InternalPaint calls it before the text and swallows any
		/// exception it throws. On the plain path, Paint brackets the call with PushGraphicObject
		/// and PopGraphicObject on the context.
		/// </summary>
		protected abstract void PaintCore(DrawingContext context);

		#endregion

		#region Events

        /// <summary>
        /// Created on first access, so an object that nobody subscribes to and that raises no
        /// events carries no handler list. Dispose sets it back to null after raising Disposed; any
        /// later add, remove or raise recreates an empty list.
        /// </summary>
        protected EventHandlerList Events
        {
            get
            {
                if (_events == null)
                {
                    _events = new EventHandlerList();
                }
            
                return _events;
            }
        }                    

		/// <summary>
		/// Looks up the delegate stored under key and invokes it with this object as sender. The
		/// cast assumes the key was registered with a plain EventHandler, so it is only called with
		/// keys whose public event has that type.
		/// </summary>
		protected void FireEvent(object key, EventArgs e) 
		{
			EventHandler o = (EventHandler)Events[key];
			if (o != null) o(this, e);
		}

        /// <summary>
        /// Same lookup as FireEvent, for keys whose handlers are ObjectMouseEventHandler. A key
        /// with no handlers yields null and nothing is raised.
        /// </summary>
        private void FireObjectMouseEvent(object key, ObjectMouseEventArgs e) 
        {
			ObjectMouseEventHandler o = (ObjectMouseEventHandler)Events[key];
			if (o != null) o(this, e);
        }

        /// <summary>
        /// Variant for ObjectKeyEventHandler keys (KeyDown, KeyUp and their preview forms).
        /// </summary>
        private void FireObjectKeyEvent(object key, ObjectKeyEventArgs e)
        {
			ObjectKeyEventHandler o = (ObjectKeyEventHandler)Events[key];
			if (o != null) o(this, e);
        }

        /// <summary>
        /// Variant for ObjectKeyPressEventHandler keys (KeyPress and PreviewKeyPress).
        /// </summary>
        private void FireObjectKeyPressEvent(object key, ObjectKeyPressEventArgs e)
        {
			ObjectKeyPressEventHandler o = (ObjectKeyPressEventHandler)Events[key];
			if (o != null) o(this, e);        
        }

        /// <summary>
        /// Variant for ObjectEventHandler keys: capture changes, MouseEnter and MouseLeave.
        /// </summary>
        private void FireObjectEvent(object key, ObjectEventArgs e)
        {
			ObjectEventHandler o = (ObjectEventHandler)Events[key];
			if (o != null) o(this, e);        
        }

		#endregion

		#region Constants

        /// <summary>
        /// Bits packed into _flags. Eleven of them are stored negated (the Not... names), so a new
        /// object with zero flags is enabled, movable, resizable, selectable, rotatable,
        /// text-editable, connectable, hit-testable, reparentable, copiable and uses default
        /// anchors. The remaining six (AutoSize, HasText, HasClip, Disposing, Initializing,
        /// Disposed) start false.
        /// </summary>
        private const uint FlagNotEnabled = 1 << 0;
        private const uint FlagNotMovable = 1 << 1;
        private const uint FlagNotReshapable = 1 << 2; // resizeable
        private const uint FlagNotSelectable = 1 << 3;
        private const uint FlagNotRotable = 1 << 4;
        private const uint FlagAutoSize = 1 << 5;
        /// <summary>
        /// Set exactly when a non-empty text is stored under _textProperty. Text and IsDrawingText
        /// test it first, so the bag is not searched for objects without text.
        /// </summary>
        private const uint FlagHasText = 1 << 6;
        /// <summary>
        /// Set exactly when a clip is stored under _clipProperty. Clip returns null as soon as it
        /// is clear.
        /// </summary>
        private const uint FlagHasClip = 1 << 7;
        /// <summary>
        /// True only while Dispose() runs; it is cleared in that method's finally block.
        /// </summary>
        private const uint FlagDisposing = 1 << 8;
        private const uint FlagNotEditableText = 1 << 9;
        private const uint FlagNotConnectable = 1 << 10;
        private const uint FlagNotHitTestable = 1 << 11;
        private const uint FlagNotUseDefaultAnchors = 1 << 12;
        private const uint FlagInitializing = 1 << 13;
        private const uint FlagNotReparentable = 1 << 14;
        private const uint FlagNotCopiable = 1 << 15;
        /// <summary>
        /// Set in Dispose's finally block and never cleared afterwards.
        /// </summary>
        private const uint FlagDisposed = 1 << 16;

		/// <summary>
		/// Identity keys. The first group indexes values in the sparse Properties bag, and the
		/// Event... group indexes delegates in the Events list. Each is a distinct object, so they
		/// cannot collide with one another or with the IDiagramView instances that key per-view
		/// settings in the same bag.
		/// </summary>
		private static readonly object 
        _logicalParentProperty = new object(),
        _siteProperty = new object(),         
        _updateProperty = new object(),

		_toolTipProperty = new object(),
		_cursorProperty = new object(),
        _textProperty = new object(),
        _textAppearanceProperty = new object(),

        _clipProperty = new object(),

        _nameProperty = new object(),
        _resizeModeProperty = new object(),

        _settingBoundsProperty = new object(),
        _fittingToSizeProperty = new object(),

		EventLinksConnected = new object(),
        EventLinksDisconnected = new object(),

        EventBoundsChanging = new object(),
        EventBoundsChanged = new object(),
		EventChanged = new object(),
		EventChanging = new object(),
        EventParentChanging = new object(),
        EventParentChanged = new object(),
		EventDisposed = new object(),
		EventIsUpdatingChanged = new object(),

		EventAutoSizeChanged = new object(),
		EventResizeModeChanged = new object(),
		EventToolTipChanged = new object(),
		EventCursorChanged = new object(),

		EventCanMoveChanged = new object(),
		EventCanRotateChanged = new object(),
		EventCanResizeChanged = new object(),
		EventCanReparentChanged = new object(),
		EventCanCopyChanged = new object(),
		EventCanEditTextChanged = new object(),
		EventCanHitTestChanged = new object(),
		EventCanSelectChanged = new object(),
		EventCanConnectChanged = new object(),
		EventEnabledChanged = new object(),

		EventTextChanged = new object(),
		EventTextAppearanceChanged = new object(),
        EventFilterChanged = new object(),

        EventClipChanged = new object(),

        EventTransformChanged = new object(),
		EventOpacityChanged = new object(),
        EventVisibilityChanged = new object(),
        EventUseDefaultAnchorsChanged = new object(),

        EventIgnoreForGraphLayoutChanged = new object(),

		EventMouseClick = new object(),
		EventPreviewMouseClick = new object(),

		EventMouseUp = new object(),
		EventPreviewMouseUp = new object(),

		EventMouseDown = new object(),
		EventPreviewMouseDown = new object(),

		EventMouseMove = new object(),
		EventPreviewMouseMove = new object(),

		EventMouseEnter = new object(),
		EventMouseLeave = new object(),

		EventKeyDown = new object(),
		EventPreviewKeyDown = new object(),

		EventKeyUp = new object(),
		EventPreviewKeyUp = new object(),

		EventKeyPress = new object(),
		EventPreviewKeyPress = new object(),

		EventGotMouseCapture = new object(),
		EventLostMouseCapture = new object(),

		EventGotKeyCapture = new object(),
		EventLostKeyCapture = new object();

		#endregion

		#region Constructors and Finalizer

		/// <summary>Creates a new instance of GraphicObject. Protected.</summary>
		protected GraphicObject() 
		{
		}

		#endregion

		#region Disposing

		/// <summary>
		/// Dispose the graphic object and remove it from its parent,
		/// if any.
		/// </summary>
        public void Dispose()
        {
            // A nested call made while disposal is already running returns here. Only the
            // Disposing flag is tested.
            if (GetFlag(FlagDisposing)) return;

            try
            {
                // Set before anything that could call back into this object, so that such a nested
                // call stops at the guard above.
                SetFlag(FlagDisposing, true);

                // The logical parent is read before SetParent clears _parent, because computing it
                // walks the physical parent chain. Only containers that support child management
                // are asked to remove the child.
                GraphicContainer parent = LogicalParent;
                if (parent != null && parent.SupportsChildManagement)
                    parent.RemoveChild(this);

                // Always runs, whether or not RemoveChild was called. It clears the physical
                // parent and drops the cached logical parent and the geometry cache.
                SetParent(null);

                // Subclass cleanup runs only after the object has been detached from the tree.
                Dispose(true);
            }
            finally
            {
                // Runs even when removal or Dispose(bool) throws. The object is still marked
                // disposed, Disposed is raised, and the handler list is disposed and dropped so no
                // subscriber stays referenced.
                SetFlag(FlagDisposing, false);
                SetFlag(FlagDisposed, true);
                
				// IsDisposed already reads true inside these handlers, because the flag was set on
				// the line before.
				FireEvent(EventDisposed, EventArgs.Empty);
    			if (_events != null) 
    			{
					_events.Dispose();
	     			_events = null;
    			}
            }
            // Reached only when the try block finished normally; an exception propagates past this
            // point after the finally block has run.
            GC.SuppressFinalize(this);
		}

        /// <summary>
        /// Passes false, which skips every cleanup step in Dispose(bool) as written here. Any
        /// release done on the finalizer path is left to overrides.
        /// </summary>
        ~GraphicObject()
        {
            Dispose(false);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDisposing
        {
            // True between the start of Dispose() and its finally block.
            get { return GetFlag(FlagDisposing); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDisposed
        {
            // Stays true once Dispose() has run, even if that run ended with an exception.
            get { return GetFlag(FlagDisposed); }
        }

		/// <summary>
		/// Releases the anchors of this graphic object and detaches it from
		/// its site container and its styles.
		/// </summary>
		/// 
		/// <param name="disposing">
		/// True to release managed and unmanaged resources, false to only release unmanaged resources.
		/// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Managed cleanup only, so none of these steps runs from the finalizer.
            if (disposing)
            {
                if (_anchors != null)
                {
                    // Iterates over a copy, so the loop does not enumerate _anchors while each
                    // anchor is being released. The anchors stay in the list but have no owner
                    // afterwards.
                    Anchor[] anchors = new Anchor[_anchors.Count];
                    _anchors.CopyTo(anchors, 0);
                    foreach (Anchor anchor in anchors)
                    {
                        anchor.SetOwner(null);
                        anchor.Dispose();
                    }
                }
                // Removes the object from the designer container or other container that sited it,
                // if there is one.
                if (Site != null && Site.Container != null)
                    Site.Container.Remove(this);

                // Reads the bag directly rather than the TextAppearance property, whose getter
                // would create and hook a new default appearance in the middle of disposal.
                // Handlers are removed only from a mutable appearance, which is the condition the
                // setter uses when it attaches them.
                TextAppearance a = Properties[_textAppearanceProperty] as TextAppearance;
                if (a != null && a.Mutable)
                {
                    a.Changing -= TextAppearanceIsChanging;
                    a.Changed -= TextAppearanceHasChanged;
                }

                // Tests the flag first; Clip would return null anyway when the flag is clear.
                if (GetFlag(FlagHasClip))
                {
                    ClipPath b = Clip;
                    if (b != null && b.Mutable)
                    {
                        b.Changed -= ClipHasChanged;
                    }
                }

                // Mirrors the Filter setter, which hooks content-change handlers only on mutable
                // filters.
                if (_filter != null && _filter.Mutable)
                {
                    _filter.Changing -= OnFilterContentChanging;
                    _filter.Changed -= OnFilterContentChanged;
                }
            }
        }

        /// <summary>This event is fired when the graphic is disposed.</summary>
		[LocalizedDescription("GraphicObject_DisposedDescription")]
        [LocalizedCategory("Behavior")]
        public event EventHandler Disposed
        {
            add { Events.AddHandler(EventDisposed, value); }
            remove { Events.RemoveHandler(EventDisposed, value);}
        }

        /// <summary>
        /// Sets or clears the given bits of _flags. Callers pass one Flag constant at a time.
        /// </summary>
        private void SetFlag(uint flag, bool value)
        {
            if (value)
            {
                _flags |= flag;
            }
            else
            {
                _flags &= ~flag;
            }
        }

        /// <summary>
        /// True when any of the given bits is set.
        /// </summary>
        private bool GetFlag(uint flag)
        {
            return (_flags & flag) != 0;
        }

		#endregion

		#region Properties

        #region Miscellaneous

        /// <summary>
        /// Sparse bag for values that are usually absent or at their default: tooltip, cursor,
        /// text, text appearance, clip, name, site and resize mode. It also holds the cached
        /// logical parent, the geometry cache, update info, per-view settings keyed by
        /// IDiagramView, and marker keys used as re-entrancy guards. It is created on the first
        /// read, so even getters that only look up a key allocate it.
        /// </summary>
        [Browsable(false)]
        public IDictionary Properties
        {
            get
            {
                if (_properties == null)
                    _properties = new HybridDictionary();
                return _properties;
            }
        }

        /// <summary>
        /// Returns the default <see cref="Font"/> to be used for this graphic object.
        /// Returns SystemFonts.DefaultFont by default.
        /// </summary>
        public static Font DefaultFont
        {
            get
            {
                // Takes SystemFonts.DefaultFont on first use and keeps that one instance for every
                // graphic object.
                if (defaultFont == null)
                    defaultFont = SystemFonts.DefaultFont;
                return defaultFont;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
        [Browsable(false)]
        public bool DesignMode
        {
            get
            {
                // False whenever the object has no site; otherwise the site decides.
                ISite site = Site;
                if (site == null)
                    return false;
                return site.DesignMode;
            }
        }

		#endregion

        #region Boolean properties

		#region AutoSize

        /// <summary>
        /// specifies whether the graphic's size is automatically set to the
        /// preferred size.
        /// </summary>
        [Localizable(true), RefreshProperties(RefreshProperties.All)]
        [LocalizedCategory("Behavior"), StyleProperty(true)]
        [LocalizedDescription("GraphicObject_AutoSizeDescription")]
        public bool AutoSize
        {
            // Off by default. When on, HasPreferredWidth and HasPreferredHeight can become true,
            // and OnGraphicChanged may then resize the object to its preferred size.
            get { return GetFlag(FlagAutoSize); }
            set
            {
                // Nothing is raised when the value does not change.
                if (AutoSize != value)
                {
                    // This change is tagged GeometryBounds. The Can... flags below carry only a
                    // property name, with no change type.
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "AutoSize");

                    // Every setter in this class keeps this order: the Changing notification while
                    // the old value is still in place, then the store, then the property-specific
                    // event, then the Changed notification with the same args.
                    OnGraphicChanging(args);

                    SetFlag(FlagAutoSize, value);

                    // Passing !value as the old value is correct because this line is only reached
                    // when the value actually flips.
                    OnAutoSizeChanged(value, !value);

                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// Only true is written, because false is the default.
        /// </summary>
        private bool ShouldSerializeAutoSize()
        {
            return AutoSize;
        }

        /// <summary>
        /// Goes through the setter, so a reset raises the same events as an assignment.
        /// </summary>
        private void ResetAutoSize()
        {
            AutoSize = false;
        }

        /// <summary>
        /// Raises AutoSizeChanged with empty args. The value parameters are only for overrides.
        /// </summary>
        protected virtual void OnAutoSizeChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventAutoSizeChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="AutoSize"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_AutoSizeChangedDescription")]
        public event EventHandler AutoSizeChanged
        {
            add { Events.AddHandler(EventAutoSizeChanged, value); }
            remove { Events.RemoveHandler(EventAutoSizeChanged, value); }
        }

		#endregion

		#region ResizeMode

        /// <summary>
        /// Returns or sets the behavior of the object when resized.
        /// </summary>
        /// <remarks>
        /// <para>ResizeMode values defined:
        /// <list type="bullet">
        /// <item><description><c>ResizeMode.Resize:</c> resize the object by applying a scale
        /// to it geometry bounds.</description></item>
        /// <item><description><c>ResizeMode.ResizeShape:</c> the behavior depends on the object.
        /// It could be to resize its shape or to change some property. </description></item>
        /// </list>
        /// </para>
        /// </remarks>
        [Localizable(true)]
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("GraphicObject_ResizeModeDescription")]
        [StyleProperty(true)]
        public ResizeMode ResizeMode
        {
            get
            {
                // An absent entry means ResizeMode.Resize, so the default mode costs no storage.
                object o = Properties[_resizeModeProperty];
                if (o != null)
                {
                    return (ResizeMode)o;
                }

                return ResizeMode.Resize;
            }

            set
            {
                // The old value comes from the getter, so it is Resize when nothing is stored.
                ResizeMode a = ResizeMode;
                if (value != a)
                {
                    GraphicChangeEventArgs args
                    = new GraphicChangeEventArgs(this, "ResizeMode");

                    OnGraphicChanging(args);

                    // The default is never stored: choosing Resize removes the entry, and any
                    // other mode is kept in the bag.
                    if (value == ResizeMode.Resize)
                        Properties.Remove(_resizeModeProperty);
                    else
                        Properties[_resizeModeProperty] = value;

                    // Overrides receive the new mode and the previous effective mode.
                    OnResizeModeChanged(value, a);

                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeResizeMode()
        {
            // Written only for a non-default mode, which matches when the bag holds an entry.
            return ResizeMode != ResizeMode.Resize;
        }

        private void ResetResizeMode()
        {
            ResizeMode = ResizeMode.Resize;
        }

        /// <summary>
        /// Raises ResizeModeChanged. SetBounds reads ResizeMode on each call, so a new mode applies
        /// to the next move or resize.
        /// </summary>
        protected virtual void OnResizeModeChanged(ResizeMode newvalue, ResizeMode oldvalue)
        {
            FireEvent(EventResizeModeChanged, EventArgs.Empty);
        }

        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_ResizeModeChangedDescription")]
        public event EventHandler ResizeModeChanged
        {
            add { Events.AddHandler(EventResizeModeChanged, value); }
            remove { Events.RemoveHandler(EventResizeModeChanged, value); }
        }

		#endregion

		#region ToolTip

        /// <summary>
		/// Specifies the tip to display when the mouse pauses over the
		/// user interface element.
		/// </summary>
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("GraphicObject_ToolTipDescription")]
        [StyleProperty(true)]
        [DefaultValue("")]
        [Localizable(true)]
		public virtual string ToolTip
		{
			get
			{
				// A tooltip that is absent, or that is not a string, reads as an empty string,
				// never null.
				string o = Properties[_toolTipProperty] as string;
				if (o == null)
				{
					return string.Empty;
				}

				return o;
			}

			set 
			{
                // Null is turned into an empty string first. Setting null and setting an empty
                // string are therefore the same operation, and neither raises anything when no tip
                // is stored.
                if (value == null) value = string.Empty;
                string a = ToolTip;
                if (value != a)
                {
                    GraphicChangeEventArgs args
                    = new GraphicChangeEventArgs(this, "ToolTip");

                    OnGraphicChanging(args);

                    // Only a non-empty tip is stored; clearing it removes the entry.
                    if (value == null || value.Length == 0)
                        Properties.Remove(_toolTipProperty);
                    else
                        Properties[_toolTipProperty] = value;

                    // Passes the re-read ToolTip as the new value, which equals the normalized
                    // input.
                    OnToolTipChanged(ToolTip, a);

                    OnGraphicChanged(args);
                }
			}
		}

        private bool ShouldSerializeToolTip()
        {
            // True exactly when a non-empty tip is stored.
            return !String.IsNullOrEmpty(ToolTip);
        }

        private void ResetToolTip()
        {
            // Null becomes empty in the setter, so this removes the stored tip and raises events
            // if one existed.
            ToolTip = null;
        }

        /// <summary>
        /// GetToolTipData reads ToolTip on each call, so a change applies to the next query.
        /// </summary>
        protected virtual void OnToolTipChanged(string newvalue, string oldvalue)
        {
			FireEvent(EventToolTipChanged, EventArgs.Empty);        
        }

        [LocalizedDescription("GraphicObject_ToolTipChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler ToolTipChanged
        {
            add { Events.AddHandler(EventToolTipChanged, value); }
            remove { Events.RemoveHandler(EventToolTipChanged, value); }
		}

		#endregion

		#region Cursor
        
		/// <summary>
		/// Indicates the cursor to display when the mouse pauses over the
		/// graphic object. If Cursor is not initialized or is null, the parent 
		/// is queried for its own cursor. 
		/// </summary>
		[Localizable(true)]
        [LocalizedCategory("Behavior"), StyleProperty(true)]
        [LocalizedDescription("GraphicObject_CursorDescription")]
        public virtual Cursor Cursor
		{
            get
            {
                // This object's own cursor is used first.
                Cursor o = Properties[_cursorProperty] as Cursor;
                if (o != null) return o;

                // Otherwise the parent's Cursor is used, which falls back to that parent's parent
                // in turn. The nearest ancestor with a stored cursor wins, and the result is null
                // when no object in the chain has one.
                if (Parent != null)
                    return Parent.Cursor;

                return null;
            }
            
            set
			{
				// The old value may be inherited from a parent rather than stored here. This
				// setter has no equality check, so every assignment raises the change
				// notifications and CursorChanged.
				Cursor oldValue = Cursor;
                GraphicChangeEventArgs args
                    = new GraphicChangeEventArgs(this, "Cursor");

	            OnGraphicChanging(args);

                // Assigning null removes the local entry, and the object then shows the inherited
                // cursor again.
                if (value == null)
                    Properties.Remove(_cursorProperty);
                else
                    Properties[_cursorProperty] = value;

	            // Passes the re-read effective cursor, so assigning null reports the inherited
	            // cursor, if any, as the new value.
	            OnCursorChanged(Cursor, oldValue);

                OnGraphicChanged(args);

			}
		}

        private bool ShouldSerializeCursor()
        {
            // Serializes only a cursor stored on this object, never an inherited one.
            return Properties[_cursorProperty] != null;
        }

        private void ResetCursor()
        {
            Cursor = null;
        }

        /// <summary>
        /// Raises CursorChanged with empty args; the cursors are passed only for overrides.
        /// </summary>
        protected virtual void OnCursorChanged(Cursor newvalue, Cursor oldvalue)
        {
			FireEvent(EventCursorChanged, EventArgs.Empty);        
        }

        /// <summary>
        /// Occurs when the <see cref="Cursor"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_CursorChangedDescription")]
        public event EventHandler CursorChanged
		{
			add { Events.AddHandler(EventCursorChanged, value); }
			remove { Events.RemoveHandler(EventCursorChanged, value); }
		}

		#endregion

		#region CanMove

        /// <summary>
        /// Specifies whether this object can be moved using the mouse.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property is meaningful only when the graphic belongs to a GraphicView.
        /// </para>
        /// <para>
        /// You can set this property to <b>false</b> to prevent the graphic object 
        /// from being moved.
        /// </para>
        /// </remarks>
        [LocalizedCategory("Behavior")]
        [Localizable(true)]
        [LocalizedDescription("GraphicObject_CanMoveDescription")]
        [StyleProperty(true)]
        public virtual bool CanMove
        {
            // Stored as the negated FlagNotMovable bit, so the default true needs no storage. The
            // other Can... properties, Enabled and UseDefaultAnchors follow the same pattern.
            get { return !GetFlag(FlagNotMovable); }
            set
            {
                // The old value is captured before the flag is written, so the value event can
                // report both values.
                bool oldValue = CanMove;
                if (value != oldValue)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, "CanMove");

                    OnGraphicChanging(args);

                    // The flag holds the inverse of the public value.
                    SetFlag(FlagNotMovable, !value);
                    OnCanMoveChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeCanMove()
        {
            // Written only when false, the non-default state.
            return !CanMove;
        }

        private void ResetCanMove()
        {
            // Goes through the setter, so a reset raises the usual notifications when the value
            // changes.
            CanMove = true;
        }

        protected virtual void OnCanMoveChanged(bool newvalue, bool oldvalue)
        {
            // Raises CanMoveChanged. The Boolean parameters exist only for overrides.
            FireEvent(EventCanMoveChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="CanMove"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_CanMoveChangedDescription")]
		public event EventHandler CanMoveChanged
		{
			add { Events.AddHandler(EventCanMoveChanged, value); }
			remove { Events.RemoveHandler(EventCanMoveChanged, value); }
        }

		#endregion

		#region CanRotate

        /// <summary>
        /// Specifies whether the rotation angle of this object can be modified.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property is meaningful only when the graphic belongs to a GraphicView.
        /// </para>
        /// <para>You can set this property to <b>false</b> to prevent the graphic
        /// object from being rotated.
        /// </para>
        /// </remarks>
        [LocalizedCategory("Behavior")]
        [Localizable(true)]
        [LocalizedDescription("GraphicObject_CanRotateDescription")]
        [StyleProperty(true)]
        public virtual bool CanRotate
        {
            // Kept in the bit named FlagNotRotable; true by default.
            get { return !GetFlag(FlagNotRotable); }
            set
            {
                bool oldValue = CanRotate;
                if (value != oldValue)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, "CanRotate");

                    OnGraphicChanging(args);

                    // Same negated storage as CanMove.
                    SetFlag(FlagNotRotable, !value);
                    OnCanRotateChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeCanRotate()
        {
            // Written only when rotation is disabled.
            return !CanRotate;
        }

        private void ResetCanRotate()
        {
            CanRotate = true;
        }

        protected virtual void OnCanRotateChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventCanRotateChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="CanRotate"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_CanRotateChangedDescription")]
        public event EventHandler CanRotateChanged
		{
			add { Events.AddHandler(EventCanRotateChanged, value); }
			remove { Events.RemoveHandler(EventCanRotateChanged, value); }
        }

		#endregion

		#region CanResize

        /// <summary>
        /// Specifies whether this object can be resized using the mouse.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property is meaningful only when the graphic belongs to a GraphicView.
        /// </para>
        /// <para>You can set this property to <b>false</b> to prevent the graphic
        /// object from being resized.
        /// </para>
        /// </remarks>
        [LocalizedCategory("Behavior")]
        [Localizable(true)]
        [LocalizedDescription("GraphicObject_CanResizeDescription")]
        [StyleProperty(true)]
        public virtual bool CanResize
        {
            // Kept in the bit named FlagNotReshapable; true by default.
            get { return !GetFlag(FlagNotReshapable); }
            set
            {
                bool oldValue = CanResize;
                if (value != oldValue)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, "CanResize");

                    OnGraphicChanging(args);

                    // Clearing the flag makes the object resizable again.
                    SetFlag(FlagNotReshapable, !value);
                    OnCanResizeChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeCanResize()
        {
            // Written only when resizing is disabled.
            return !CanResize;
        }

        private void ResetCanResize()
        {
            CanResize = true;
        }

        protected virtual void OnCanResizeChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventCanResizeChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="CanResize"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_CanResizeChangedDescription")]
        public event EventHandler CanResizeChanged
		{
			add { Events.AddHandler(EventCanResizeChanged, value); }
			remove { Events.RemoveHandler(EventCanResizeChanged, value); }
        }

		#endregion

		#region CanEditText

        /// <summary>
        /// Specifies whether a text editing session can be enabled.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property is meaningful only when the graphic belongs to a GraphicView.
        /// </para>
        /// <para>You can set this property to <b>false</b> to prevent the text of the graphic
        /// object from being edited.
        /// </para>
        /// </remarks>
        [LocalizedCategory("Behavior")]
        [Localizable(true)]
        [LocalizedDescription("GraphicObject_CanEditTextDescription")]
        [StyleProperty(true)]
        public virtual bool CanEditText
        {
            // Kept in the bit named FlagNotEditableText; true by default. PaintText and
            // IsDrawingText do not read it, so text is still drawn when editing is off.
            get { return !GetFlag(FlagNotEditableText); }
            set
            {
                bool oldValue = CanEditText;
                if (value != oldValue)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, "CanEditText");

                    OnGraphicChanging(args);

                    // Same negated storage as the other Can... flags.
                    SetFlag(FlagNotEditableText, !value);
                    OnCanEditTextChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeCanEditText()
        {
            // Written only when text editing is disabled.
            return !CanEditText;
        }

        private void ResetCanEditText()
        {
            CanEditText = true;
        }

        protected virtual void OnCanEditTextChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventCanEditTextChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="CanEditText"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_CanEditTextChangedDescription")]
        public event EventHandler CanEditTextChanged
		{
			add { Events.AddHandler(EventCanEditTextChanged, value); }
			remove { Events.RemoveHandler(EventCanEditTextChanged, value); }
        }

		#endregion

		#region CanReparent

        /// <summary>
        /// Specifies whether a graphic object, that belongs to a <see cref="GraphicView"/>,
        /// can change its parent.
        /// </summary>
        /// <remarks>
        /// This property is meaningful only when the graphic belongs to a GraphicView.
        /// </remarks>
        [Localizable(true)]
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("GraphicObject_CanReparentDescription")]
        [StyleProperty(true)]
        public virtual bool CanReparent
        {
            // Kept in the bit named FlagNotReparentable; true by default.
            get { return !GetFlag(FlagNotReparentable); }
            set
            {
                bool oldValue = CanReparent;
                if (value != oldValue)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, "CanReparent");

                    OnGraphicChanging(args);

                    // The flag holds the inverse of CanReparent.
                    SetFlag(FlagNotReparentable, !value);
                    OnCanReparentChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeCanReparent()
        {
            // Written only when reparenting is disabled.
            return !CanReparent;
        }

        private void ResetCanReparent()
        {
            CanReparent = true;
        }

        protected virtual void OnCanReparentChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventCanReparentChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="CanReparent"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_CanReparentChangedDescription")]
        public event EventHandler CanReparentChanged
		{
			add { Events.AddHandler(EventCanReparentChanged, value); }
			remove { Events.RemoveHandler(EventCanReparentChanged, value); }
        }

		#endregion

		#region CanCopy

        /// <summary>
        /// Specifies whether this object can be copied.
        /// </summary>
        [Localizable(true)]
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("GraphicObject_CanCopyDescription")]
        [StyleProperty(true)]
        public virtual bool CanCopy
        {
            // Kept in the bit named FlagNotCopiable; true by default. Clone does not consult it.
            get { return !GetFlag(FlagNotCopiable); }
            set
            {
                bool oldValue = CanCopy;
                if (value != oldValue)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, "CanCopy");

                    OnGraphicChanging(args);

                    // The flag holds the inverse of CanCopy.
                    SetFlag(FlagNotCopiable, !value);
                    OnCanCopyChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeCanCopy()
        {
            // Written only when copying is disabled.
            return !CanCopy;
        }

        private void ResetCanCopy()
        {
            CanCopy = true;
        }

        protected virtual void OnCanCopyChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventCanCopyChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="CanCopy"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_CanCopyChangedDescription")]
        public event EventHandler CanCopyChanged
		{
			add { Events.AddHandler(EventCanCopyChanged, value); }
			remove { Events.RemoveHandler(EventCanCopyChanged, value); }
        }

		#endregion

		#region CanHitTest

        /// <summary>
        /// Specifies whether a user can interact with this object, for example by
        /// performing a mouse click or hovering the mouse over the object.
        /// </summary>
        /// <remarks>
        /// This property is meaningful only when the graphic belongs to a GraphicView.
        /// </remarks>
        [LocalizedCategory("Behavior")]
        [Localizable(true)]
        [LocalizedDescription("GraphicObject_CanHitTestDescription")]
        [StyleProperty(true)]
        public virtual bool CanHitTest
        {
            // When false, Intersects returns false and HitTest returns null at once, before any
            // bounds are computed, so neither the shape nor its text can be picked.
            get { return !GetFlag(FlagNotHitTestable); }
            set
            {
                bool oldValue = CanHitTest;
                if (value != oldValue)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, "CanHitTest");

                    OnGraphicChanging(args);

                    // The flag holds the inverse of CanHitTest.
                    SetFlag(FlagNotHitTestable, !value);
                    OnCanHitTestChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeCanHitTest()
        {
            // Written only when hit testing is disabled.
            return !CanHitTest;
        }

        private void ResetCanHitTest()
        {
            CanHitTest = true;
        }

        protected virtual void OnCanHitTestChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventCanHitTestChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="CanHitTest"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_CanHitTestChangedDescription")]
        public event EventHandler CanHitTestChanged
		{
			add { Events.AddHandler(EventCanHitTestChanged, value); }
			remove { Events.RemoveHandler(EventCanHitTestChanged, value); }
        }

		#endregion

		#region CanSelect

        /// <summary>
        /// Specifies whether a user can select this object.
        /// </summary>
        /// <remarks>
        /// This property is meaningful only when the graphic belongs to a GraphicView.
        /// </remarks>
        [Localizable(true)]
        [LocalizedCategory("Behavior")]
        [LocalizedDescription("GraphicObject_CanSelectDescription")]
        [StyleProperty(true)]
        public virtual bool CanSelect
        {
            // Kept in the bit named FlagNotSelectable; true by default.
            get { return !GetFlag(FlagNotSelectable); }
            set
            {
                bool oldValue = CanSelect;
                if (value != oldValue)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, "CanSelect");

                    OnGraphicChanging(args);

                    // The flag holds the inverse of CanSelect.
                    SetFlag(FlagNotSelectable, !value);
                    OnCanSelectChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeCanSelect()
        {
            // Written only when selection is disabled.
            return !CanSelect;
        }

        private void ResetCanSelect()
        {
            CanSelect = true;
        }

        protected virtual void OnCanSelectChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventCanSelectChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="CanSelect"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_CanSelectChangedDescription")]
        public event EventHandler CanSelectChanged
		{
			add { Events.AddHandler(EventCanSelectChanged, value); }
			remove { Events.RemoveHandler(EventCanSelectChanged, value); }
        }

		#endregion

		#region CanConnect

        /// <summary>
        /// Specifies whether this object should interact with links or not.
        /// </summary>
        [LocalizedCategory("Behavior")]
        [Localizable(true)]
        [LocalizedDescription("GraphicObject_CanConnectDescription")]
        [StyleProperty(true)]
        public virtual bool CanConnect
        {
            // Kept in the bit named FlagNotConnectable; true by default. The anchor queries in
            // this class do not consult it.
            get { return !GetFlag(FlagNotConnectable); }
            set
            {
                bool oldValue = CanConnect;
                if (value != oldValue)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, "CanConnect");

                    OnGraphicChanging(args);

                    // The flag holds the inverse of CanConnect.
                    SetFlag(FlagNotConnectable, !value);
                    OnCanConnectChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeCanConnect()
        {
            // Written only when connection is disabled.
            return !CanConnect;
        }

        private void ResetCanConnect()
        {
            CanConnect = true;
        }

        protected virtual void OnCanConnectChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventCanConnectChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="CanConnect"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_CanConnectChangedDescription")]
        public event EventHandler CanConnectChanged
		{
			add { Events.AddHandler(EventCanConnectChanged, value); }
			remove { Events.RemoveHandler(EventCanConnectChanged, value); }
        }

		#endregion

		#region Enabled

        /// <summary>
        /// Specifies whether this object can be interacted with by the user.
        /// </summary>
        /// <remarks>
        /// This property is meaningful only when the graphic belongs to a GraphicView.
        /// </remarks>
        [LocalizedCategory("Behavior")]
        [Localizable(true)]
        [LocalizedDescription("GraphicObject_EnabledDescription")]
        [StyleProperty(true)]
        public virtual bool Enabled
        {
            // Kept in the bit named FlagNotEnabled, so every new object starts enabled.
            get { return !GetFlag(FlagNotEnabled); }
            set
            {
                bool oldValue = Enabled;
                if (value != oldValue)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, "Enabled");

                    OnGraphicChanging(args);

                    // The flag holds the inverse of Enabled.
                    SetFlag(FlagNotEnabled, !value);
                    OnEnabledChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeEnabled()
        {
            // Written only when the object is disabled.
            return !Enabled;
        }

        private void ResetEnabled()
        {
            Enabled = true;
        }

        protected virtual void OnEnabledChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventEnabledChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="Enabled"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_EnabledChangedDescription")]
        public event EventHandler EnabledChanged
		{
			add { Events.AddHandler(EventEnabledChanged, value); }
			remove { Events.RemoveHandler(EventEnabledChanged, value); }
        }

		#endregion

		#endregion
        
		#region Text

        /// <summary>
        /// Specifies the text to draw.
        /// </summary>
        [Localizable(true)]
        [LocalizedCategory("Appearance")]
        [DefaultValue("")]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor)), StyleProperty(true)]
        [LocalizedDescription("GraphicObject_TextDescription")]
        public virtual string Text
		{
			get
			{
                // The flag check avoids a bag lookup for objects that have no text.
                if (!GetFlag(FlagHasText)) return String.Empty;

				// A direct cast is used because the entry under _textProperty is only ever written
				// by this setter, with a non-empty string.
				string o = (string)Properties[_textProperty];

				if (o == null)
				{
					return String.Empty;
				}

				return o;
			}

			set
			{
                // The old value is read before null is turned into an empty string. Null and empty
                // both mean no text, so clearing already-empty text raises nothing.
                string a = Text;
                if (value == null) value = string.Empty;
				if (value != a)
				{
                    GraphicChange gc = GraphicChange.None;
                    // Reading TextAppearance creates and hooks a default appearance when none is
                    // stored, so after any text change the object has one and IsDrawingText can
                    // become true. The change is Style, widened to Bounds and GeometryBounds when
                    // AutoSize is on, because HasPreferredWidth and HasPreferredHeight then depend
                    // on the text.
                    if (TextAppearance != null) gc |= AutoSize ? (GraphicChange.Bounds | GraphicChange.GeometryBounds | GraphicChange.Style) : GraphicChange.Style; 
                    
                    GraphicChangeEventArgs args
                    = new GraphicChangeEventArgs(this, gc, "Text");

                    OnGraphicChanging(args);

                    // The flag and the bag entry are kept in step. Empty text clears both, so the
                    // Text getter can short-circuit on the flag alone.
                    if (value.Length != 0)
                    {
                        SetFlag(FlagHasText, true);
                        Properties[_textProperty] = value;
                    }
                    else
                    {
                        SetFlag(FlagHasText, false);
                        Properties.Remove(_textProperty);
                    }

                    // The normalized value is passed, so overrides never see null.
                    OnTextChanged(value, a);

                    OnGraphicChanged(args);
                }
			}
		}

        protected virtual void OnTextChanged(string newvalue, string oldvalue)
        {
			// Raises TextChanged after the text and its flag have both been updated.
			FireEvent(EventTextChanged, EventArgs.Empty);        
        }

        /// <summary>
        /// Occurs when the <see cref="Text"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_TextChangedDescription")]
        public event EventHandler TextChanged
		{
			add { Events.AddHandler(EventTextChanged, value); }
			remove { Events.RemoveHandler(EventTextChanged, value); }
		}

		#endregion

		#region TextStyle

        /// <summary>
        /// Specifies the appearance or style of the text.
        /// </summary>
        [Localizable(true)]
        [LocalizedCategory("Appearance")]
        [StyleProperty(true)]
        [AmbientValue(null)]
        [MergableProperty(false)]
        [LocalizedDescription("GraphicObject_TextAppearanceDescription")]
        public virtual TextAppearance TextAppearance
        {
            get
            {
                // Never returns null. When nothing is stored, a new TextAppearance is created,
                // hooked without checking Mutable, and stored, so a plain read has side effects.
                // IsDrawingText and ShouldSerializeTextAppearance test the bag first for that
                // reason.
                TextAppearance appearance = Properties[_textAppearanceProperty] as TextAppearance;
                if (appearance == null)
                {
                    appearance = new TextAppearance();
                    appearance.Changing += TextAppearanceIsChanging;
                    appearance.Changed += TextAppearanceHasChanged;
                    Properties[_textAppearanceProperty] = appearance;
                }
                return appearance;
            }

            set
            {
                // Compares against the stored entry, not the getter, so assigning while nothing is
                // stored does not first create a default.
                TextAppearance oldValue = Properties[_textAppearanceProperty] as TextAppearance;

                if (value != oldValue)
                {
                    // Always reports Style and Bounds, plus GeometryBounds when AutoSize is on.
                    // Text assigned without AutoSize reports only Style.
                    GraphicChange gc = (AutoSize ? (GraphicChange.Bounds | GraphicChange.GeometryBounds | GraphicChange.Style) : (GraphicChange.Style | GraphicChange.Bounds));
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, gc, "TextAppearance");

                    OnGraphicChanging(args);

                    // Handlers move from the old appearance to the new one, and each side is
                    // touched only when that appearance is mutable.
                    if (oldValue != null && oldValue.Mutable)
                    {
                        oldValue.Changing -= TextAppearanceIsChanging;
                        oldValue.Changed -= TextAppearanceHasChanged;
                    }

                    // Assigning null removes the entry, but the next read of TextAppearance
                    // creates a fresh default.
                    if (value == null)
                        Properties.Remove(_textAppearanceProperty);
                    else
                        Properties[_textAppearanceProperty] = value;

                    if (value != null && value.Mutable)
                    {
                        value.Changing += TextAppearanceIsChanging;
                        value.Changed += TextAppearanceHasChanged;
                    }
                    // Raises TextAppearanceChanged through the overload that takes the new and old
                    // appearances.
                    OnTextAppearanceChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        protected virtual void OnTextAppearanceChanged(TextAppearance newvalue, TextAppearance oldvalue)
        {
            // Reached on whole-object replacement. In-place edits arrive through the
            // StyleChangeType overload instead.
            FireEvent(EventTextAppearanceChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="TextAppearance"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_TextAppearanceChangedDescription")]
        public event EventHandler TextAppearanceChanged
        {
            add { Events.AddHandler(EventTextAppearanceChanged, value); }
            remove { Events.RemoveHandler(EventTextAppearanceChanged, value); }
        }

        private bool ShouldSerializeTextAppearance()
        {
            // False when nothing is stored. When an appearance is stored, it is written if it is
            // shared, or if it differs from the class's static default, so a lazily created
            // default that was never edited is not persisted.
            if (Properties.Contains(_textAppearanceProperty))
            {
                TextAppearance style = TextAppearance;
                return style == null || style.IsShared ||
                    !style.Equals(TextAppearance._defaultTextAppearance);
            }

            return false;
        }

        private void TextAppearanceIsChanging(object source, StyleChangeEventArgs args)
        {
            // Maps a style change to graphic change flags. A Bounds-type change reports Style and
            // Bounds, plus GeometryBounds under AutoSize; any other change type reports Style
            // only.
            OnGraphicChanging(args.ChangeType == StyleChangeType.Bounds ? AutoSize ? (GraphicChange.Bounds | GraphicChange.GeometryBounds | GraphicChange.Style) : (GraphicChange.Style | GraphicChange.Bounds) : GraphicChange.Style);
        }

        private void TextAppearanceHasChanged(object source, StyleChangeEventArgs args)
        {
            // The StyleChangeType overload is raised first, then the Changed notification with the
            // same flags that the Changing side used.
            OnTextAppearanceChanged(args.ChangeType);
            OnGraphicChanged(args.ChangeType == StyleChangeType.Bounds ? AutoSize ? (GraphicChange.Bounds | GraphicChange.GeometryBounds | GraphicChange.Style) : (GraphicChange.Style | GraphicChange.Bounds) : GraphicChange.Style);
        }

        protected virtual void OnTextAppearanceChanged(StyleChangeType changeType)
        {
            // Second overload, used for in-place appearance edits. An override of only the
            // (newvalue, oldvalue) overload does not see those edits.
            FireEvent(EventTextAppearanceChanged, EventArgs.Empty);
        }

		#endregion

		#region Filter

        /// <summary>
        /// Filter to render the object
        /// </summary>
        [LocalizedCategory("Appearance"), StyleProperty(true)]
        [Localizable(true)]
        [LocalizedDescription("GraphicObject_FilterDescription")]
        [DefaultValue((string) null)]
        [MergableProperty(true)]
        public Filter Filter
        {
            // Kept in a field rather than the bag, because Paint and GetRenderBounds read it on
            // every call.
            get { return _filter; }
            set
            {
                if (_filter != value)
                {
                    Filter oldValue = _filter;
                    // Every filter assignment is reported as Style, Bounds and GeometryBounds.
                    // While the filter is well specified, GetRenderBounds uses the filter's own
                    // bounds instead of the styled bounds.
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this,
                            GraphicChange.Style | GraphicChange.Bounds | GraphicChange.GeometryBounds, "Filter");

                    OnGraphicChanging(args);

                    // Handlers move from the old filter to the new one, and only mutable filters
                    // get them.
                    if (oldValue != null && oldValue.Mutable)
                    {
                        oldValue.Changing -= OnFilterContentChanging;
                        oldValue.Changed -= OnFilterContentChanged;
                    }

                    _filter = value;

                    if (_filter != null && _filter.Mutable)
                    {
                        _filter.Changing += OnFilterContentChanging;
                        _filter.Changed += OnFilterContentChanged;
                    }

                    // Overrides receive the new and old filters; in-place edits use the
                    // StyleChangeType overload instead.
                    OnFilterChanged(_filter, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        private void OnFilterContentChanging(object source, StyleChangeEventArgs args)
        {
            // A Bounds-type content change reports Style, Bounds and GeometryBounds whatever
            // AutoSize is; any other change type reports Style only.
            OnGraphicChanging(args.ChangeType == StyleChangeType.Bounds ? GraphicChange.Style | GraphicChange.Bounds | GraphicChange.GeometryBounds : GraphicChange.Style);
        }

        private void OnFilterContentChanged(object source, StyleChangeEventArgs args)
        {
            // Raises FilterChanged through the StyleChangeType overload before the Changed
            // notification.
            OnFilterChanged(args.ChangeType);
            OnGraphicChanged(args.ChangeType == StyleChangeType.Bounds ? GraphicChange.Style | GraphicChange.Bounds | GraphicChange.GeometryBounds : GraphicChange.Style);
        }

        protected virtual void OnFilterChanged(Filter newvalue, Filter oldvalue)
        {
            // Raised when the filter is replaced.
            FireEvent(EventFilterChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="Filter"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_FilterChangedDescription")]
        public event EventHandler FilterChanged
        {
            add { Events.AddHandler(EventFilterChanged, value); }
            remove { Events.RemoveHandler(EventFilterChanged, value); }
        }

        protected virtual void OnFilterChanged(StyleChangeType type)
        {
            // Raised when the content of a mutable filter changes in place.
            FireEvent(EventFilterChanged, EventArgs.Empty);
        }

		#endregion

		#region Clip

        /// <summary>
        /// Specifies the clip (mask or shape) to apply on drawing.
        /// </summary>
        [LocalizedCategory("Appearance"), StyleProperty(true)]
        [Localizable(true), LocalizedDescription("GraphicObject_ClipDescription")]
        [DefaultValue((string) null)]
        [Browsable(false)]
        public ClipPath Clip
        {
            get
            {
                // The flag short-circuits the lookup, and null means no clip.
                if (!GetFlag(FlagHasClip)) return null;
                
                ClipPath clipArea = Properties[_clipProperty] as ClipPath;
                
                if (clipArea == null) return null;

                return clipArea;
            }

            set
            {
                // oldValue is captured before the flag and entry change. Clip is read again just
                // below, and at that point it still returns the old value, which is the one being
                // unhooked.
                ClipPath oldValue = Clip;
                if (value != Clip)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, GraphicChange.AppearanceMask, "Clip");

                    OnGraphicChanging(args);

                    if (Clip != null && Clip.Mutable)
                    {
                        Clip.Changed -= ClipHasChanged;
                    }

                    // The flag and the bag entry are kept in step, as for Text.
                    if (value == null)
                    {
                        SetFlag(FlagHasClip, false);
                        Properties.Remove(_clipProperty);
                    }
                    else
                    {
                        SetFlag(FlagHasClip, true);
                        Properties[_clipProperty] = value;
                    }

                    // Only Changed is hooked, with no Changing handler, so an in-place clip edit
                    // produces a Changed notification without a preceding Changing one.
                    if (value != null && value.Mutable)
                    {
                        value.Changed += ClipHasChanged;
                    }

                    // Overrides receive the new and old clips.
                    OnClipChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        protected virtual void OnClipChanged(ClipPath newvalue, ClipPath oldvalue)
        {
			FireEvent(EventClipChanged, EventArgs.Empty);        
        }

        /// <summary>
        /// Occurs when the <see cref="Clip"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_ClipChangedDescription")]
        public event EventHandler ClipChanged
		{
			add { Events.AddHandler(EventClipChanged, value); }
			remove { Events.RemoveHandler(EventClipChanged, value); }
		}

        protected virtual void OnClipChanged()
        {
            // Overload raised for in-place edits of a mutable clip.
            FireEvent(EventClipChanged, EventArgs.Empty);        
        }

        private void ClipHasChanged(object sender, StyleChangeEventArgs e)
        {
            // Raises ClipChanged, then an AppearanceMask change so that the object is repainted.
            OnClipChanged();
            OnGraphicChanged(GraphicChange.AppearanceMask);
        }


		#endregion

        #region Transformation

        /// <summary>
        /// Specifies the position and manipulation of this object's
        /// coordinate system within its <see cref="Parent"/> object's
        /// coordinate system.
        /// </summary>
        [Localizable(true)]
        [LocalizedCategory("Appearance")]
        [StyleProperty(true)]
        [LocalizedDescription("GraphicObject_TransformDescription")]
        public virtual Transform Transform
        {
            // Maps this object's geometry space into its parent's space; it is the identity by
            // default.
            get { return _transform; }
            set
            {
                // Checked first because Intersects, HitTest, SetBounds and GetPreferredSize all
                // call Transform.Inverse(). A non-invertible transform throws ArgumentException,
                // and the old transform is kept.
                if (!value.IsInvertible)
                {
                    throw new ArgumentException("Invalid Transformation.");
                }

                Transform oldValue = Transform;
                if (value != oldValue)
                {
                    // Reported as a Transform change only. Listeners derive the bounds change
                    // themselves.
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, GraphicChange.Transform, "Transform");

                    OnGraphicChanging(args);

                    // Bounds and every derived rectangle are computed from this field on demand,
                    // so nothing else needs updating here.
                    _transform = value;

                    OnTransformChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        protected virtual void OnTransformChanged(Transform newvalue, Transform oldvalue)
        {
            FireEvent(EventTransformChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="Transform"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_TransformChangedDescription")]
        public event EventHandler TransformChanged
        {
            add { Events.AddHandler(EventTransformChanged, value); }
            remove { Events.RemoveHandler(EventTransformChanged, value); }
        }

        private bool ShouldSerializeTransform()
        {
            // Only a non-identity transform is written.
            return IsTransformed;
        }

        private void ResetTransform()
        {
            // Goes through the setter, so resetting an identity transform raises nothing.
            Transform = Transform.Identity;
        }

        #endregion

        #region Opacity

		/// <summary>
        /// Specifies the alpha-channel used by the <see cref="Brush"/>class
        /// when drawing, <b>Opacity</b> specifies transparency of a rendered image.
        /// </summary>
        [Localizable(true)]
        [LocalizedCategory("Appearance")]
        [StyleProperty(true)]
        [DefaultValue(1.0f)]
        [TypeConverter(typeof(OpacityConverter))]
        [LocalizedDescription("GraphicObject_OpacityDescription")]
        public float Opacity
        {
            // Paint draws nothing below 0.001. A value other than 1 is routed through
            // OpacityRenderer unless SupportsCoreTransparency is true.
            get { return _opacity; }
            set
            {
                // Out-of-range values throw before anything changes; both 0 and 1 are accepted.
                if (value > 1 || value < 0) throw new ArgumentOutOfRangeException("value", "opacity should be in [0,1] range");
                float oldValue = Opacity;
                if (value != oldValue)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, GraphicChange.AppearanceMask, "Opacity");

                    OnGraphicChanging(args);

                    _opacity = value;

                    OnOpacityChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        protected virtual void OnOpacityChanged(float newvalue, float oldvalue)
        {
            // Raises OpacityChanged after _opacity has been updated.
            FireEvent(EventOpacityChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="Opacity"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_OpacityChangedDescription")]
        public event EventHandler OpacityChanged
        {
            add { Events.AddHandler(EventOpacityChanged, value); }
            remove { Events.RemoveHandler(EventOpacityChanged, value); }
        }

        #endregion

        #region Visibility

        /// <summary>
        /// Specifies the visibility of this object.
        /// </summary>
        [Localizable(true)]
        [LocalizedCategory("Appearance")]
        [StyleProperty(true)]
        [DefaultValue(Visibility.Visible)]
        [LocalizedDescription("GraphicObject_VisibilityDescription")]
        public virtual Visibility Visibility
        {
            // DefaultValue advertises Visible; the value is kept in a plain field.
            get { return _visibility; }
            set
            {
                Visibility oldValue = Visibility;

                if (value != oldValue)
                {
                    // The change flags depend on both states. Moving to or from Visible adds
                    // AppearanceMask, and moving to or from Collapsed adds Bounds. Visible to
                    // Collapsed therefore reports VisibilityMask, AppearanceMask and Bounds, while
                    // a change between two values that are neither Visible nor Collapsed reports
                    // only VisibilityMask.
                    GraphicChange g = GraphicChange.VisibilityMask;
                    if (oldValue == Visibility.Visible || value == Visibility.Visible)
                        g |= GraphicChange.AppearanceMask;
                    if (oldValue == Visibility.Collapsed || value == Visibility.Collapsed)
                        g |= GraphicChange.Bounds;

                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, g, "Visibility");

                    OnGraphicChanging(args);

                    // Stored between the Changing and Changed notifications, so IsVisible and
                    // IsCollapsed read the old state in the first and the new state in the second.
                    _visibility = value;

                    OnVisibilityChanged(value, oldValue);

                    OnGraphicChanged(args);
                }
            }
        }

        protected virtual void OnVisibilityChanged(Visibility newvalue, Visibility oldvalue)
        {
            // Raises VisibilityChanged after the new state has been stored.
            FireEvent(EventVisibilityChanged, EventArgs.Empty);        
        }

        /// <summary>
        /// Occurs when the <see cref="Visibility"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_VisibilityChangedDescription")]
        public event EventHandler VisibilityChanged
		{
			add { Events.AddHandler(EventVisibilityChanged, value); }
			remove { Events.RemoveHandler(EventVisibilityChanged, value); }
        }

        /// <summary>
        /// True if the Visibility is set to 'Visible'.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsVisible
        {
            // Used by OnGraphicChanging and OnGraphicChanged: an object that is not visible is not
            // invalidated for an appearance change unless the change is itself a visibility
            // change.
            get { return Visibility == Visibility.Visible; }
        }

        /// <summary>
        /// True if the visibility of this object is Visibility.Collapsed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual bool IsCollapsed
        {
            // A collapsed object skips the bounds-related client work in the change notifications
            // unless the change is itself a visibility change.
            get { return Visibility == Visibility.Collapsed; }
        }

        #endregion

        #region IsTransformed

		/// <summary>
        /// Whether a transformation has been applied to this object.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsTransformed
        {
            // False for the identity transform. It decides whether Transform is serialized and
            // whether Intersects clones and maps the region.
            get { return !_transform.IsIdentity; }
        }

		#endregion

		#region HasPreferredHeight
        
		/// <summary>
        /// Determines whether this object has a preferred height or not.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool HasPreferredHeight
        {
            get
            {
                // With AutoSize off there is never a preferred height.
                if (!AutoSize) // if auto size is false
                    return false; // by conception has not a preferred height

                // With AutoSize on, only non-empty text gives a preferred height. The property is
                // virtual, so shapes with other content can answer differently.
                return Text.Length != 0;
            }
        }

        #endregion

		#region HasPreferredWidth

        /// <summary>
        /// Determines whether this object has a preferred width or not.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool HasPreferredWidth
        {
            get
            {
                // Same rule as HasPreferredHeight. GetAutoSize and ResizeToPreferredSize use the
                // pair to decide which dimensions follow the preferred size.
                if (!AutoSize) // if auto size is false
                    return false; // by conception has not a preferred width

                return Text.Length != 0;
            }
        }
		
		#endregion

        #region IsFiltered

        /// <summary>
        /// Whether this object has a filter and, if filter
        /// unit is object bouding box, that it has a non empty bounds.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual bool IsFiltered
        {
            // A filter that is set but not well specified counts as no filter, so Paint and
            // GetRenderBounds ignore it.
            get { return Filter != null && Filter.IsWellSpecified(); }
        }

        internal bool HasAFilterWithBounds
        {
            get
            {
                // True only for a usable filter whose units are not ObjectBBox and whose
                // FilterRegion is neither empty nor invalid.
                if (!IsFiltered) return false;
                if (Filter.FilterUnits == CoordinateSpace.ObjectBBox) return false;
                Rectangle2D bounds = Filter.FilterRegion;
                if (bounds.IsEmpty || Filter.FilterRegion.IsInvalid) return false;
                return true;
            }
        }

        #endregion

        #region IsDrawingText

        /// <summary>
        /// Whether this object has some text and a text appearance.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual bool IsDrawingText
        {
            // The order of the tests matters. The flag and Contains tests run before
            // TextAppearance, whose getter would otherwise create a default appearance. Without a
            // stored appearance, the text is neither painted, hit-tested nor intersected.
            get { return GetFlag(FlagHasText) && !string.IsNullOrEmpty(Text) && Properties.Contains(_textAppearanceProperty) && TextAppearance != null; }
        }
        
		#endregion

		#region Parent

        /// <summary>
        /// Returns the physical parent that contains this object,
        /// a <see cref="GraphicContainer"/> instance.
        /// </summary>             
        /// <remarks>
        /// This property can differ from <see cref="LogicalParent"/>.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GraphicContainer Parent
        {
            // Written only by SetParent.
            get { return _parent; }
        }

        /// <summary>
        /// Returns the logical parent that contains this object,
        /// a <see cref="GraphicContainer"/> instance. It is used to implement semantics hierarchy.
        /// </summary>
        /// <remarks>
        /// The logical parent is not persistent, but computed upon request.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GraphicContainer LogicalParent
        {
            get
            {
                // Computed on first read and cached in the bag, including a null result: the key
                // is then present with a null value, so the walk is not repeated until SetParent
                // removes the key.
                if (!Properties.Contains(_logicalParentProperty))
                {
                    GraphicContainer parent = ComputeLogicalParent();
                    Properties[_logicalParentProperty] = parent;
                    return parent;
                }
                else
                {
                    return Properties[_logicalParentProperty] as GraphicContainer;
                }
            }
        }

        /// <summary>
        /// Walks the ancestors from the top-level container downward and stops at the first one
        /// that claims this object through IsLogicalParent. A top-level claimant is returned as is.
        /// A nested claimant is returned only if it has a logical parent itself, which recursively
        /// walks its own ancestors; otherwise the result is null. When no ancestor claims the
        /// object, the result is also null.
        /// </summary>
        private GraphicContainer ComputeLogicalParent()
        {
            GraphicObject[] path = GetPathFromRoot();

            foreach (GraphicObject obj in path)
            {
                GraphicContainer g = (GraphicContainer) obj;
                if (g.IsLogicalParent(this))
                {
                    GraphicContainer res;
                    if (g.Parent == null)
                        res = g;
                    else res = g.LogicalParent != null ? g : null;
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Only records the parent and drops caches; it raises no ParentChanging or ParentChanged
        /// event and does not invalidate. The logical parent and the geometry cache both depend on
        /// the ancestor chain, so both are cleared on every call, including the call with null
        /// during Dispose.
        /// </summary>
        internal protected void SetParent(GraphicContainer parent)
        {
            _parent = parent;
            Properties.Remove(_logicalParentProperty);
            GeometryCache.InvalidateGeometryCache(this);
        }

        #endregion

        #region Geometry

        /// <summary>
        /// Specifies the position  of this object within its parent.
        /// </summary>
        /// <remarks>
        /// Notice that this property is not meaningful <see cref="GraphicLink"/> objects
        /// because it depends on their points.
        /// </remarks>
        [LocalizedDescription("GraphicObject_LocationDescription")]
        [LocalizedCategory("SizeLocation")]
        public Point2D Location 
        {
            get 
            {
				// This is the top-left corner of the axis-aligned Bounds in parent space. For a
				// rotated object it is the corner of the enclosing box, not a corner of the shape.
				return Bounds.Location;
			}
			
            set 
            {
				// Move translates only when the point differs from the current top-left corner.
				Move(value);
            }
		}

        private bool ShouldSerializeLocation()
        {
            // Location is never written by designer serialization.
            return false;
        }

        /// <summary>
        /// Specifies the size of the object in coordinates of space of its parent.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Note that this property is not meaningful for <see cref="GraphicLink"/> object
        /// because it depends on their points.
        /// </para>
        /// </remarks>
        [LocalizedCategory("SizeLocation")]
        [LocalizedDescription("GraphicObject_SizeDescription")]
        public Size2D Size
		{
            // The size of Bounds in parent space. Setting it keeps the top-left corner through
            // Resize.
            get { return Bounds.Size;}
			set 
			{
				Resize(value.Width, value.Height);
            }
        }

        private bool ShouldSerializeSize()
        {
            // Size is never written by designer serialization either.
            return false;
        }

        /// <summary>
        /// Specifies the horizontal coordinate of the position of this
        /// object within its parent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public float X 
        {
			get 
            {
				return Bounds.X;
			}
			set 
			{
                // Keeps Y by reading Bounds again, so the assignment results in a single
                // horizontal Translate.
                Location = new Point2D(value, Bounds.Y);
            }
		}

        /// <summary>
        /// Specifies the vertical coordinate of the position of this
        /// object within its parent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public float Y 
        {
			get 
            {
				return Bounds.Y;
			}
			set 
			{
                // Keeps X, so the assignment results in a single vertical Translate.
                Location = new Point2D(Bounds.X, value);
			}
		}

        /// <summary>
        /// Specifies the width of the object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public float Width
        {
            get
            {
                return Bounds.Width;
            }
            set
            {
                // Goes through Size and Resize, keeping the current height and the top-left
                // corner.
                Size = new Size2D(value, Bounds.Height);
            }
        }

        /// <summary>
        /// Specifies the left coordinate
        /// of the bounds of this object within its parent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public float Left 
        {
			get 
            {
				// This and the other edge accessors compute Bounds again on each call, which maps
				// GeometryBounds through Transform; nothing is cached.
				return Bounds.Left;
			}
		}

        /// <summary>
        /// Specifies the top coordinate
        /// of the bounds of this object within its parent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public float Top 
        {
			get 
            {
				return Bounds.Top;
			}
		}

        /// <summary>
        /// Specifies the right coordinate
        /// of the bounds of this object within its parent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public float Right 
        {
			get 
            {
				return Bounds.Right;
			}
		}

        /// <summary>
        /// Specifies the bottom coordinate
        /// of the bounds of this object within its parent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public float Bottom
        {
            get
            {
				return Bounds.Bottom;
            }
        }

        /// <summary>
        /// Specifies the height of the object.
        /// </summary>
        /// <remarks>
        /// Note that this property has no meaning for graphic 
        /// link objects because it depends on their points.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public float Height 
        {
			get 
            {
				return Bounds.Height;
			}
			set 
			{
                // Goes through Size and Resize, keeping the current width and the top-left corner.
                Size = new Size2D(Bounds.Width, value);
            }
        }
        
		#endregion

		#endregion

		#region Methods

        #region Layout

        /// <summary>
        /// Moves this object to the specified point.
        /// The location of the object is that of the upper-left corner.
        /// </summary>
        /// <param name="point">
        /// A Point2D that identifies the new location.
        /// </param>
        public void Move(Point2D point)
        {
            // TopLeft alignment makes point the new top-left corner of Bounds.
            Move(point, ContentAlignment.TopLeft);
        }

        /// <summary>
        /// Moves this object to the specified point.
        /// The location of the object is that of the indicated alignement.
        /// </summary>
        /// <param name="point">
        /// A Point2D that identifies the new location.
        /// </param>
        /// <param name="alignment">
        /// A Alignment object that indicates the alignment of the graphic on the input location.
        /// </param>
        public void Move(Point2D point, ContentAlignment alignment)
        {
            // Splits the point into coordinates for the overload that does the work.
            Move(point.X, point.Y, alignment);
        }

        /// <summary>
        /// Moves this object to the specified location, specified by x and y.
        /// The location of the object is that of the indicated alignement.
        /// </summary>
        /// <param name="x">x location</param>
        /// <param name="y">y location</param>
        /// <param name="alignment">A Alignment object that indicates the alignment of the graphic on the input location.</param>
        public void Move(float x, float y, ContentAlignment alignment)
        {
            // Finds the reference point of the current parent-space bounds for the alignment, then
            // translates by the difference. For example, with bounds at (10, 20) sized 100 by 50
            // and TopLeft alignment, moving to (30, 20) gives dx 20 and dy 0.
            Rectangle2D rect = Bounds;
            Point2D loc = GeometryUtil.GetPointFromAlignment(rect, alignment);
            float dx = x - loc.X;
            float dy = y - loc.Y;
            // A zero delta leaves the object untouched and raises no events.
            if (dx != 0 || dy != 0) Translate(dx, dy);
        }

        /// <summary>
        /// Translate the object.
        /// Increments the overall Location of the bounds rectangle of object by the specified amount.
        /// </summary>
        /// <param name="x">the amount by which to change the x-coordinate of the location.</param>
        /// <param name="y">the amount by which to change the y-coordinate of the location.</param>
        public void Translate(float x, float y)
        {
            // Shifts the parent-space bounds and writes them back through Bounds. The work happens
            // in SetBounds, which sees an unchanged size and, in Resize mode, turns the shift into
            // an offset of the geometry bounds.
            Rectangle2D bounds = Bounds;
            bounds.X += x;
            bounds.Y += y;
            Bounds = bounds;
        }

        /// <summary>
        /// Change the size of the object given the values.
        /// </summary>
        /// <param name="width">the new width</param>
        /// <param name="height">the new height</param>
        public void Resize(float width, float height)
        {
            // Keeps X and Y of the parent-space bounds. If the whole rectangle ends up unchanged,
            // SetBounds returns without raising anything.
            Rectangle2D bounds = Bounds;
            bounds.Width = width;
            bounds.Height = height;
            Bounds = bounds;
        }

        /// <summary>
        /// Gets or sets the geometry bounds of this object.
        /// </summary>
        /// 
        /// <remarks>
        /// <para>The geometry bounds rectangle gives the exact bounds of the object without
        /// any transformation.</para>
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle2D GeometryBounds
        {
            // Both directions call the subclass directly, with no transform mapping.
            get { return GetGeometryBounds(); }
            set { SetGeometryBounds(value); }
        }

        /// <summary>
        /// Gets or sets the bounds of this object in the coordinate
        /// space of its parent.
        /// The rectangle is axis-aligned.
        /// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle2D Bounds
		{
            get 
            {
                // Recomputed on each read from GeometryBounds and Transform.
                return GetBounds(Transform);
			}
			
            set 
            {
                // All moves and resizes in this class end up in SetBounds with the current
                // Transform.
                SetBounds(Transform, value);
            }
		}

        public virtual Rectangle2D GetBounds(Transform t)
        {
            // Maps the geometry rectangle through t and returns the axis-aligned box of the
            // result. Rotating a 10 by 10 square by 45 degrees gives a box of about 14.1 by 14.1.
            return t.TransformRectangle(GeometryBounds);
        }

        /// <summary>
        /// In Resize mode, bounds of the same size become an offset of the geometry, and under a
        /// rotation that is a multiple of 90 degrees a new size becomes new geometry bounds; in
        /// both cases the Transform is left alone. Any other rotation, and any other ResizeMode,
        /// changes the Transform instead. The method is virtual, so subclasses can replace this
        /// policy.
        /// </summary>
        public virtual void SetBounds(Transform t, Rectangle2D rect)
        {
            Rectangle2D oldBounds = GetBounds(t);
            // An identical rectangle returns before any notification.
            if (oldBounds == rect) return;

            if (ResizeMode == ResizeMode.Resize)
            {
                if (rect.Size == oldBounds.Size)
                {
                    // A pure move. The parent-space delta is mapped back into geometry space as a
                    // vector, so translation is ignored and only scale and rotation apply. Under a
                    // 2x scale, a move of (10, 0) becomes a geometry offset of (5, 0).
                    Point2D delta = new Point2D(rect.X - oldBounds.X, 
                        rect.Y - oldBounds.Y);
                    delta = t.Inverse().TransformVector(delta);
                    Rectangle2D geometryBounds = GetGeometryBounds();
                    geometryBounds.Offset(delta);
                    SetGeometryBounds(geometryBounds);
                }
                else if (GeometryUtil.IsRotationMultipleOf90(t))
                {
                    // With an axis-preserving rotation, the inverse-mapped rectangle fits the
                    // geometry exactly, so the new size goes into the geometry and the Transform
                    // is kept.
                    SetGeometryBounds(t.Inverse().TransformRectangle(rect));
                }
                else
                {
                    // With an arbitrary rotation, the geometry is left untouched and a new
                    // Transform carries the change.
                    SetBoundsWithTransform(t, oldBounds, rect);
                }
            }
            else
            {
                SetBoundsWithTransform(t, oldBounds, rect);
            }
        }

        public virtual Rectangle2D GetStyledBounds(Transform t)
        {
            // The base version equals GetBounds. Overrides can add stroke or decoration extents,
            // which GetRenderBounds, GetBoundsForStroke and GetToolTipData then pick up.
            return GetBounds(t);
        }

        public virtual Rectangle2D GetRenderBounds(Transform t)
        {
            // t maps the parent's space to the target space. Putting Transform first makes t map
            // geometry to the target, because in these products the left factor is applied first,
            // as GetGeometryToContainerTransform shows.
            t = Transform * t;
            if (!IsFiltered)
                return GetStyledBounds(t);
            // With a usable filter, the filter's own bounds, in geometry space, replace the styled
            // bounds.
            Rectangle2D bounds = _filter.GetBounds(this);
            bounds = t.TransformRectangle(bounds);
            return bounds;
        }

        public virtual Rectangle2D GetEditTextBounds()
        {
            // Untransformed bounds, which equal GeometryBounds mapped by the identity.
            Rectangle2D rect = GetBounds(Transform.Identity);
            return rect;
        }

        public virtual Rectangle2D GetDisplayBounds()
		{
            // Same untransformed bounds; GetBoundsForFilter goes through this virtual method.
            return GetBounds(Transform.Identity);
		}

        public Rectangle2D GetRelativeBounds(GraphicContainer container)
        {
            // Bounds of this object expressed in the coordinate space of container, which must be
            // an ancestor.
            Transform transform = GetGeometryToContainerTransform(container);
            return GetBounds(transform);
        }

        public Transform GetGeometryToContainerTransform(GraphicContainer container)
        {
            // Throws for a null container, and also for an object without a parent.
            if (container == null)
                throw new ArgumentNullException("container");

            if (Parent == null)
                throw new ArgumentException("object has no parent.");

            // This object's Transform comes first, then the parent's chain up to container.
            return Transform * Parent.GetTransformToContainer(container);
        }

        public Transform GetGeometryToViewTransform(IDiagramView view)
        {
            // Maps through the view's content root, then the view's own transform. The object must
            // therefore lie under view.Content.
            if (view == null) throw new ArgumentNullException("view");
            Transform transform = GetGeometryToContainerTransform(view.Content);
            transform *= view.Transform;
            return transform;
        }

        internal Transform GetGeometryToLogicalAncestor(GraphicContainer ancestor)
        {
            // Takes the path to the ancestor, then removes the ancestor's LogicalChildTransform
            // and applies its ChildTransform in its place.
            Transform t = GetGeometryToContainerTransform(ancestor);
            t *= ancestor.LogicalChildTransform.Inverse();

            t *= ancestor.ChildTransform;
            return t;
        }

        internal Rectangle2D GetBoundsForFilter()
        {
            // Filters measure against the untransformed display bounds.
            return GetDisplayBounds();
        }

        internal Rectangle2D GetBoundsForStroke(Stroke stroke, Transform t)
        {
            // Plain geometry bounds are used when the stroke cannot spill outside them: an inset
            // stroke, or a width of at most 2 once measured through t.
            if (stroke.Alignment == System.Drawing.Drawing2D.PenAlignment.Inset)
                return GeometryBounds;
            if (stroke.GetWidth(t) <= 2)
                return GeometryBounds;
            // Otherwise the styled bounds in t's space are mapped back into geometry space. This
            // can be larger than the stroke outline when t rotates, because both mappings take
            // axis-aligned boxes.
            Rectangle2D strokedBounds = GetStyledBounds(t);
            return t.Inverse().TransformRectangle(strokedBounds);
        }

        internal void SetBoundsWithTransform(Transform t, Rectangle2D oldBounds, Rectangle2D newBounds)
        {
            // Marks that bounds are being set, so that OnGraphicChanged keeps the geometry cache
            // while the Transform assignment below raises its notifications. A nested call sees
            // the marker already present and leaves its removal to the outer call.
            bool setting = Properties.Contains(_settingBoundsProperty);
            if (!setting)
                Properties.Add(_settingBoundsProperty, true);

            try
            {
                if (oldBounds.Size == newBounds.Size)
                {
                    // Same size: the rectangle-to-rectangle transform from
                    // GeometryUtil.ComputeNonNullTransform is composed with t, with its inverse
                    // and with the current Transform.
                    Transform objectTransform = GeometryUtil.ComputeNonNullTransform(oldBounds, newBounds);
                    objectTransform = t * objectTransform; // geometry to screen = parent * object(parent to screen)
                    objectTransform *= t.Inverse();
                    objectTransform *= Transform; // includes rotation too 
                    // Assigned only when the product is invertible, since the Transform setter
                    // throws otherwise. A degenerate result leaves the object unchanged.
                    if (objectTransform.IsInvertible)
                        Transform = objectTransform;

                }
                else
                {
                    // New size: the cached starting bounds, parent transform and object transform
                    // are reused while t stays a scale of the cached transform. Successive steps
                    // of one resize are then computed from the same starting state instead of from
                    // the previous step's result.
                    GeometryCache cache = GeometryCache.GetGeometryCache(this, t, oldBounds, Transform);
                    Transform objectTransform = GeometryUtil.ComputeNonNullTransform(cache.Bounds, newBounds);
                    objectTransform = cache.Transform * objectTransform; // geometry to screen = parent * object(parent to screen)
                    objectTransform *= cache.Transform.Inverse();
                    objectTransform *= cache.ObjectTransform; // include rotation
                    // Same invertibility guard as the same-size branch.
                    if (objectTransform.IsInvertible)
                        Transform = objectTransform;
                }
            }
            finally
            {
                // Removed only by the call that added it.
                if (!setting)
                    Properties.Remove(_settingBoundsProperty);
            }
        }

        #endregion

        #region Intersection

        /// <summary>
        /// Returns true if the given region intersects
        /// this graphic object.
        /// </summary>
        /// <param name="region">
        /// A <see cref="Region"/> giving the area to test, in the parent's space.
        /// </param>
        /// <param name="context">
        /// A
        /// <see cref="DrawingContext"/> instance containing information on
        /// the drawing attributes (brush and stroke) to use.
        /// </param> 
        /// <returns>
        /// True if the region intersects this graphic.
        /// </returns>
        public virtual bool Intersects(Region region, DrawingContext context)
        {
            // Objects that cannot be hit-tested never intersect, and no bounds are computed for
            // them.
            if (!CanHitTest) return false; // doesn't intersect if can't be hittested

            // check with render bounds first
            
            Rectangle2D rect = GeometryUtil.GetRegionBounds(region, context.Graphics);
            // Cheap rejection: the region's bounding box is tested against the render bounds, both
            // mapped through context.Transform.
            if (!Intersects(rect, context.Transform))
            {
                return false;
            }

            bool transformed = IsTransformed;
            Region transformedrect;

            // Maps the region into this object's own space. A clone is used so the caller's region
            // is left untouched, and the clone is disposed in the finally block.
            if (transformed)
            {
                transformedrect = region.Clone();
                Transform t = Transform; // Transform is transform to parent coordinate
                t.Inverse().TransformRegion(transformedrect);
            }
            else
            {
                // Without a transform, the caller's region is used directly and is not disposed
                // here.
                transformedrect = region;
            }

            try
            {
                // Pushed so that IntersectsCore and IntersectsText run with this object on the
                // context; the finally block always pops it.
                context.PushGraphicObject(this);

                bool res = IntersectsCore(transformedrect, context);
                if (res)
                {
                    return res;
                }

                // Falls back to the text box, but only when text is actually drawn.
                return IsDrawingText && IntersectsText(transformedrect, context);
            }
            finally
            {
                context.PopGraphicObject();
                if (transformed) transformedrect.Dispose();
            }
        }
        
		/// <summary>
		/// Determines whether the specified rectangle intersects the
        /// render bounds of this object.
		/// </summary>
		/// <param name='rect'>
		/// The rectangle to test.
		/// </param>
        /// <param name="t">
        /// The transformation between the rectangle space and this object&apos;s parent.
        /// </param>
        /// <returns>
        /// <b>True</b> if the rectangle parameter intersects this object;
        /// otherwise <b>False</b>. 
        /// </returns>
        public virtual bool Intersects(Rectangle2D rect, Transform t)
        {
            // Both rectangles are compared in the target space of t.
            rect = t.TransformRectangle(rect);
            return GetRenderBounds(t).IntersectsWith(rect);
        }

        #endregion

        #region Containment

        /// <summary>
        /// Determines whether the specified point lies within the
        /// render bounds of this object.
        /// </summary>
        public virtual bool Contains(Point2D point, Transform t)
        {
            point = t.TransformPoint(point);
            // Maps the point into t's target space and tests it against the render bounds there.
            return GetRenderBounds(t).Contains(point);
        }

        // must use screen coordinates because the world space is too
        // coarse for stroke sizing.
        private bool AlmostContains(Point2D point, DrawingContext context)
        {
            Transform t = context.Transform;
            point = t.TransformPoint(point);
            Rectangle2D bounds = GetRenderBounds(t);
            // Two units of slack on each side: render bounds at (10, 10) sized 20 by 20 become (8,
            // 8) sized 24 by 24, so a point at (9, 15) passes this pre-check.
            bounds.Inflate(2,2);
            return bounds.Contains(point);
        }

        private bool ClipContains(Point2D point, DrawingContext context)
        {
            // Tests the geometry-space point against the visible clip of context.Graphics.
            return context.Graphics.IsVisible((PointF)point);
        }

        public virtual GraphicObject HitTest(Point2D point, DrawingContext context)
        {
            // Objects that cannot be hit-tested return null before any work is done.
            if (!CanHitTest) return null;

            
            if (!AlmostContains(point, context))
            {
                return null;
            }

            try
            {
                context.PushGraphicObject(this);
                Transform t = Transform;
                // From here on, the point is in this object's own space.
                point = t.Inverse().TransformPoint(point);

                if (ClipContains(point, context))
                {
                    // A non-null result from the core test is returned as is; it can be an object
                    // other than this one.
                    GraphicObject res = HitTestCore(point, context);
                    if (res != null)
                    {
                        return res;
                    }

                    // Text counts as a hit only when it is drawn, and this object is then
                    // returned.
                    if (IsDrawingText && HitTestText(point, context))
                        return this;
                }

                return null;
            }
            finally
            {
                context.PopGraphicObject();
            }
        }

        protected virtual bool HitTestText(Point2D point, DrawingContext context)
        {
            string text = Text;

            // No text means no hit.
            if (text.Length == 0) return false;

            TextAppearance textAppearance = TextAppearance;

            if (textAppearance == null) return false;

            // The text box is the geometry bounds reduced by the appearance's margins. If the
            // margins leave no positive width or height, nothing can be hit.
            Rectangle2D rect = textAppearance.Margins.Deflate(GeometryBounds);

            if (rect.Width <= 0 || rect.Height <= 0) return false;

            // The string format is disposed in the finally block.
            StringFormat sf = textAppearance.GetStringFormat();
            try
            {
                bool vertical = (sf.FormatFlags & StringFormatFlags.DirectionVertical) != 0;
                // Measures with the context's Graphics inside the deflated rectangle, then places
                // the measured size by alignment, vertical direction and rotation, as PaintText
                // does.
                SizeF textsize = context.Graphics.MeasureString(text, textAppearance.Font, (SizeF) rect.Size, sf);
                Rectangle2D textbounds = GeometryUtil.GetTextBounds(rect, new Size2D(textsize.Width, textsize.Height),
                    textAppearance.HorizontalAlignment, textAppearance.VerticalAlignment, vertical, !textAppearance.ClockWiseRotation);
                return textbounds.Contains(point);
            }
            finally
            {
                if (sf != null)
                    sf.Dispose();
            }
        }

        protected virtual bool IntersectsText(Region region, DrawingContext context)
        {
            string text = Text;

            // Same early exits as HitTestText.
            if (text.Length == 0) return false;

            TextAppearance textAppearance = TextAppearance;

            if (textAppearance == null) return false;

            // The same deflated rectangle used for painting and hit testing.
            Rectangle2D rect = textAppearance.Margins.Deflate(GeometryBounds);

            if (rect.Width <= 0 || rect.Height <= 0) return false;

            StringFormat sf = textAppearance.GetStringFormat();
            try
            {
                bool vertical = (sf.FormatFlags & StringFormatFlags.DirectionVertical) != 0;
                SizeF textsize = context.Graphics.MeasureString(text, textAppearance.Font, (SizeF)rect.Size, sf);
                Rectangle2D textbounds = GeometryUtil.GetTextBounds(rect, new Size2D(textsize.Width, textsize.Height),
                    textAppearance.HorizontalAlignment, textAppearance.VerticalAlignment, vertical, !textAppearance.ClockWiseRotation);
                // Tests whether any part of the placed text box lies in the region.
                return region.IsVisible((RectangleF)textbounds);
            }
            finally
            {
                if (sf != null)
                    sf.Dispose();
            }
        }

        #endregion

        #region Copy and Paste

		#region PreferredSize

        internal Size2D GetAutoSize()
        {
            // Convenience overload; an empty proposed size means that nothing is imposed.
            return GetAutoSize(Size2D.Empty);
        }

        internal Size2D GetAutoSize(Size2D proposedSize)
        {
            // Preferred dimensions apply only under a rotation that is a multiple of 90 degrees;
            // otherwise both dimensions come from the proposal or the current size.
            bool rot90 = GeometryUtil.IsRotationMultipleOf90(Transform);
            bool prefW = rot90 && HasPreferredWidth;
            bool prefH = rot90 && HasPreferredHeight;

            // The preferred size is computed only when at least one dimension needs it.
            Size2D u = prefH || prefW ? GetPreferredSize(proposedSize) : Size2D.Empty;

            // A dimension without a preference takes the proposed value, or the current one when
            // the proposal is 0. With no AutoSize and a proposal of (120, 0), the result is 120
            // wide and the current height.
            if (!prefW) u.Width = proposedSize.Width == 0 ? Width : proposedSize.Width;
            if (!prefH) u.Height = proposedSize.Height == 0 ? Height : proposedSize.Height; 
            
            return u;
        }

        /// <summary>
        /// Resizes the geometry, not Bounds, so the Transform and the geometry origin stay as they
        /// are.
        /// </summary>
        private void ResizeToPreferredSize(bool prefW, bool prefH)
        {
            // Returns when neither dimension follows the preferred size.
            if (!prefW && !prefH) return;
            
            Rectangle2D bounds = GeometryBounds;
            
            // The preferred size in geometry space, with nothing imposed.
            Size2D bs = GetPreferredSizeCore(Size2D.Empty);
            // Dimensions without a preference keep their current geometry values.
            if (!prefW) bs.Width = bounds.Width;
            if (!prefH) bs.Height = bounds.Height;

            // An unchanged size returns before GeometryBounds is set, so no notification is
            // raised.
            if (bounds.Size == bs) return;

            bounds.Size = bs;
            GeometryBounds = bounds;
        }

        internal void ResizeToPreferredSize()
        {
            // Follows only the dimensions that AutoSize and the text allow. OnGraphicChanged calls
            // this form.
            ResizeToPreferredSize(HasPreferredWidth, HasPreferredHeight);
        }

        public void FitToSize()
        {
            // Forces both dimensions to the preferred size, whatever AutoSize is.
            ResizeToPreferredSize(true, true);
        }

        /// <summary>
        /// Returns the preferred size of the object, in the coordinate space of its parent,
        /// for the given proposed size. A zero dimension of the proposed size is computed.
        /// </summary>
        [Browsable(false)]
        public virtual Size2D GetPreferredSize(Size2D proposedSize)
        {
            // When both dimensions are given, there is nothing to compute.
            if (proposedSize.Width != 0 && proposedSize.Height != 0) return proposedSize;

            // Any rotation that is not a multiple of 90 degrees throws NotSupportedException.
            if (!GeometryUtil.IsRotationMultipleOf90(Transform))
                throw new NotSupportedException("PreferredSize only supports rotation of 90 degrees.");

            Transform t = Transform;
            Transform inverse = t.Inverse();

            // Maps the parent-space proposal into geometry space and drops signs, since a rotation
            // can make components negative. Under a 90 degree rotation, a proposal of (0, 80)
            // becomes 80 wide in geometry, and the result is rotated back so that the 80 comes out
            // as the height.
            proposedSize = inverse.TransformVector(proposedSize);
            proposedSize.Width = Math.Abs(proposedSize.Width);
            proposedSize.Height = Math.Abs(proposedSize.Height);
            
            // The core works in geometry space; its result is mapped back to parent space as a
            // box.
            Size2D size = GetPreferredSizeCore(proposedSize);
            Rectangle2D sizeRect = new Rectangle2D(new Point2D(), size);
            sizeRect = Transform.TransformRectangle(sizeRect);
            return sizeRect.Size;
        }

        /// <summary>
        /// Returns a <see cref="Size"/> object that represents the preferred size of the object.
        /// By default, the size is determined from the size of the text.
        /// </summary>
        protected virtual Size2D GetPreferredSizeCore(Size2D proposedSize)
        {
            // The base preference is the text size; shapes with other content can override it.
            return GetPreferredSizeCoreFromText(proposedSize);
        }

        internal Size2D GetPreferredSizeCoreFromText(Size2D proposedSize)
        {
            // A fully specified proposal is returned unchanged.
            if (proposedSize.Width > 0 && proposedSize.Height > 0)
                return proposedSize;

            Size2D preferredSize = proposedSize;

            TextAppearance ta = TextAppearance;

            // Kept for appearances that are missing; the getter shown here never returns null.
            if (ta == null)
                return preferredSize;

            bool vertical = ((ta.Format & StringFormatFlags.DirectionVertical) != 0);
            if (vertical)
            {
                // Vertical text wraps by height. The available height is the proposal minus the
                // vertical margins, at least 0.1, and 0 means unlimited.
                float os = proposedSize.Height == 0 ? 0 : Math.Max(0.1f, proposedSize.Height - ta.Margins.Vertical);
                Size2D textSize = GetTextSize(Text, ta, os);
                // With no proposed height the whole measured size is used, even when a width was
                // proposed. With a height and no width, only the width is filled in.
                if (proposedSize.Height == 0)
                    preferredSize = textSize;
                else if (proposedSize.Width == 0)
                    preferredSize.Width = textSize.Width;
            }
            else
            {
                // Horizontal text wraps by width. With margins totalling 10 and a proposal of
                // (200, 0), the text wraps at 190, and the result is 200 wide by the measured
                // height. A proposal of (0, 50) ignores the 50 and returns the unconstrained text
                // size.
                float os = proposedSize.Width == 0 ? 0 : Math.Max(0.1f, proposedSize.Width - ta.Margins.Horizontal);
                Size2D textSize = GetTextSize(Text, ta, os);
                if (proposedSize.Width == 0)
                    preferredSize = textSize;
                else if (proposedSize.Height == 0)
                    preferredSize.Height = textSize.Height;
            }
            return preferredSize;
        }

        internal static Size2D GetTextSize(string text, TextAppearance style, float proposedSize)
        {
            Size2D textSize = Size2D.Empty;

            // Measures on the shared default Graphics. Its rendering hint is swapped for the
            // appearance's hint and restored in the finally block.
            System.Drawing.Graphics g = GeometryUtil.GetDefaultGraphics();
            TextRenderingHint old = g.TextRenderingHint;
            try
            {
                bool vertical = ((style.Format & StringFormatFlags.DirectionVertical) != 0);

                g.TextRenderingHint = style.RenderingHint;

                // Empty text still yields one line: a space is measured for the line extent, and
                // the advance dimension is set to 0. For vertical text the extents are swapped
                // first.
                if (text.Length == 0)
                {
                    textSize = (Size2D)g.MeasureString(" ", style.Font);
                    if (vertical)
                    {
                        textSize.Width = textSize.Height;
                        textSize.Height = 0;
                    }
                    else
                        textSize.Width = 0;
                    return style.Margins.Inflate(textSize);
                }

                // The layout area is unlimited, except along the wrapping dimension when a
                // positive size is proposed.
                textSize = proposedSize <= 0 ?  new Size2D(Single.MaxValue, Single.MaxValue) :
                    vertical ? new Size2D(Single.MaxValue, proposedSize) : new Size2D(proposedSize, Single.MaxValue);
                
                StringFormat sf = style.GetStringFormat();
                try
                {
                    textSize = (Size2D) g.MeasureString(text, style.Font, (SizeF) textSize, sf);
                }
                finally
                {
                    if (sf != null)
                        sf.Dispose();
                }
            }
            finally
            {
                g.TextRenderingHint = old;
            }
            // Margins are added to the measured size, so callers receive the outer size of the
            // text box.
            return style.Margins.Inflate(textSize);
        }

        #endregion

		#endregion

		#region Events

        #region Mouse Capture

        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_GotMouseDescription")]
        public event ObjectEventHandler GotMouseCapture
        {
            add
            {
                // Raised by OnGotMouseCapture, which the static capture dispatchers call.
                Events.AddHandler(EventGotMouseCapture, value);
            }
            remove
            {
                Events.RemoveHandler(EventGotMouseCapture, value);
            }
        }

        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_GotKeyDescription")]
        public event ObjectEventHandler GotKeyCapture
        {
            add
            {
                // Raised by OnGotKeyCapture; the args are ObjectEventArgs, with no key data.
                Events.AddHandler(EventGotKeyCapture, value);
            }
            remove
            {
                Events.RemoveHandler(EventGotKeyCapture, value);
            }
        }

        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_LostMouseDescription")]
        public event ObjectEventHandler LostMouseCapture
        {
            add
            {
                // Raised by OnLostMouseCapture.
                Events.AddHandler(EventLostMouseCapture, value);
            }
            remove
            {
                Events.RemoveHandler(EventLostMouseCapture, value);
            }
        }

        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_LostKeyDescription")]
        public event ObjectEventHandler LostKeyCapture
        {
            add
            {
                // Raised by OnLostKeyCapture.
                Events.AddHandler(EventLostKeyCapture, value);
            }
            remove
            {
                Events.RemoveHandler(EventLostKeyCapture, value);
            }
        }


        #endregion

        #region Mouse

		/// <summary>
		/// Occurs when the mouse clicks this graphic object.
		/// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_MouseClickDescription")]
        public event ObjectMouseEventHandler MouseClick
		{
			// Stored under its own key and raised only by OnMouseClick. Overrides that skip the
			// base call also silence this event.
			add { Events.AddHandler(EventMouseClick, value); }
			remove { Events.RemoveHandler(EventMouseClick, value); }
		}

		/// <summary>
		/// Occurs when the mouse clicks this graphic object or a descendant.
		/// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_PreviewMouseClickDescription")]
        public event ObjectMouseEventHandler PreviewMouseClick
		{
			// Kept separate from MouseClick; the preview flag passed to OnMouseClickDispatcher
			// decides which of the two is raised.
			add { Events.AddHandler(EventPreviewMouseClick, value); }
			remove { Events.RemoveHandler(EventPreviewMouseClick, value); }
		}

		/// <summary>
		/// Occurs when the mouse is down on this graphic object.
		/// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_MouseDownDescription")]
        public event ObjectMouseEventHandler MouseDown
		{
			add { Events.AddHandler(EventMouseDown, value); }
			remove { Events.RemoveHandler(EventMouseDown, value); }
		}

		/// <summary>
		/// Occurs when the mouse is down on this graphic object or a descendant.
		/// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_PreviewMouseDownDescription")]
        public event ObjectMouseEventHandler PreviewMouseDown
		{
			add { Events.AddHandler(EventPreviewMouseDown, value); }
			remove { Events.RemoveHandler(EventPreviewMouseDown, value); }
		}

		/// <summary>
		/// Occurs when the mouse is up on this graphic object.
		/// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_MouseUpDescription")]
        public event ObjectMouseEventHandler MouseUp
		{
			add { Events.AddHandler(EventMouseUp, value); }
			remove { Events.RemoveHandler(EventMouseUp, value); }
		}

		/// <summary>
		/// Occurs when the mouse is up on this graphic object or a descendant.
		/// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_PreviewMouseUpDescription")]
        public event ObjectMouseEventHandler PreviewMouseUp
		{
			add { Events.AddHandler(EventPreviewMouseUp, value); }
			remove { Events.RemoveHandler(EventPreviewMouseUp, value); }
		}

		/// <summary>
		/// Occurs when the mouse moves on this graphic object.
		/// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_MouseMoveDescription")]
        public event ObjectMouseEventHandler MouseMove
		{
			add { Events.AddHandler(EventMouseMove, value); }
			remove { Events.RemoveHandler(EventMouseMove, value); }
		}

		/// <summary>
		/// Occurs when the mouse moves on this graphic object or a descendant.
		/// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_PreviewMouseMoveDescription")]
        public event ObjectMouseEventHandler PreviewMouseMove
		{
			add { Events.AddHandler(EventPreviewMouseMove, value); }
			remove { Events.RemoveHandler(EventPreviewMouseMove, value); }
		}

		/// <summary>
		/// Occurs when the mouse enters this graphic object.
		/// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_MouseEnterDescription")]
        public event ObjectEventHandler MouseEnter
		{
			// Raised by OnMouseEnter with ObjectEventArgs, so handlers get no mouse position.
			add { Events.AddHandler(EventMouseEnter, value); }
			remove { Events.RemoveHandler(EventMouseEnter, value); }
		}

		/// <summary>
		/// Occurs when the mouse leaves this graphic object.
		/// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_MouseLeaveDescription")]
        public event ObjectEventHandler MouseLeave
		{
			// Raised by OnMouseLeave with ObjectEventArgs.
			add { Events.AddHandler(EventMouseLeave, value); }
			remove { Events.RemoveHandler(EventMouseLeave, value); }
		}

        #endregion

        #region Keyboard

		/// <summary>
		/// Occurs when the key is down on this graphic object.
		/// </summary>
        /// <remarks>
        /// For this event to be received, the object has to have keyboard capture
        /// (see <see cref="DiagramController.KeyboardOwner"/>).
        /// </remarks>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_KeyDownDescription")]
        public event ObjectKeyEventHandler KeyDown
		{
			// Raised by OnKeyDown through OnKeyDownDispatcher when preview is false.
			add { Events.AddHandler(EventKeyDown, value); }
			remove { Events.RemoveHandler(EventKeyDown, value); }
		}

		/// <summary>
		/// Occurs when the key is down on this graphic object or a descendant.
		/// </summary>
        /// <remarks>
        /// For this event to be received, the object or a descendant has to have keyboard capture
        /// (see <see cref="DiagramController.KeyboardOwner"/>).
        /// </remarks>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_PreviewKeyDownDescription")]
        public event ObjectKeyEventHandler PreviewKeyDown
		{
			add { Events.AddHandler(EventPreviewKeyDown, value); }
			remove { Events.RemoveHandler(EventPreviewKeyDown, value); }
		}

		/// <summary>
		/// Occurs when the key is up on this graphic object.
		/// </summary>
        /// <remarks>
        /// For this event to be received, the object has to have keyboard capture
        /// (see <see cref="DiagramController.KeyboardOwner"/>).
        /// </remarks>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_KeyUpDescription")]
        public event ObjectKeyEventHandler KeyUp
		{
			add { Events.AddHandler(EventKeyUp, value); }
			remove { Events.RemoveHandler(EventKeyUp, value); }
		}

		/// <summary>
		/// Occurs when the key is up on this graphic object or a descendant.
		/// </summary>
        /// <remarks>
        /// For this event to be received, the object or a descendant has to have keyboard capture
        /// (see <see cref="DiagramController.KeyboardOwner"/>).
        /// </remarks>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_PreviewKeyUpDescription")]
        public event ObjectKeyEventHandler PreviewKeyUp
		{
			add { Events.AddHandler(EventPreviewKeyUp, value); }
			remove { Events.RemoveHandler(EventPreviewKeyUp, value); }
		}

		/// <summary>
		/// Occurs when the key is pressed on this graphic object.
		/// </summary>
        /// <remarks>
        /// For this event to be received, the object has to have keyboard capture
        /// (see <see cref="DiagramController.KeyboardOwner"/>).
        /// </remarks>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_KeyPressDescription")]
        public event ObjectKeyPressEventHandler KeyPress
		{
			add { Events.AddHandler(EventKeyPress, value); }
			remove { Events.RemoveHandler(EventKeyPress, value); }
		}

		/// <summary>
		/// Occurs when the key is pressed on this graphic object or a descendant.
		/// </summary>
        /// <remarks>
        /// For this event to be received, the object or a descendant have to have keyboard capture
        /// (see <see cref="DiagramController.KeyboardOwner"/>).
        /// </remarks>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_PreviewKeyPressDescription")]
        public event ObjectKeyPressEventHandler PreviewKeyPress
		{
			// Raised by OnPreviewKeyPress through OnKeyPressDispatcher when preview is true.
			add { Events.AddHandler(EventPreviewKeyPress, value); }
			remove { Events.RemoveHandler(EventPreviewKeyPress, value); }
        }
 
        #endregion

        #region Raising events

        protected virtual void OnGotMouseCapture(ObjectEventArgs e)
        {
            // Each On... method raises only handlers of its own key; there is no other behavior to
            // preserve when overriding.
            FireObjectEvent(EventGotMouseCapture, e);
        }

        protected virtual void OnGotKeyCapture(ObjectEventArgs e)
        {
            FireObjectEvent(EventGotKeyCapture, e);
        }

        protected virtual void OnLostMouseCapture(ObjectEventArgs e)
        {
            FireObjectEvent(EventLostMouseCapture, e);
        }

        protected virtual void OnLostKeyCapture(ObjectEventArgs e)
        {
            FireObjectEvent(EventLostKeyCapture, e);
        }

        protected virtual void OnMouseClick(ObjectMouseEventArgs e)
        {
            // Mouse click args are passed to handlers unchanged.
            FireObjectMouseEvent(EventMouseClick, e);
        }

        protected virtual void OnPreviewMouseClick(ObjectMouseEventArgs e)
        {
            FireObjectMouseEvent(EventPreviewMouseClick, e);
        }

        protected virtual void OnMouseDown(ObjectMouseEventArgs e)
        {
            FireObjectMouseEvent(EventMouseDown, e);
        }

        protected virtual void OnPreviewMouseDown(ObjectMouseEventArgs e)
        {
            FireObjectMouseEvent(EventPreviewMouseDown, e);
        }

        protected virtual void OnMouseUp(ObjectMouseEventArgs e)
        {
            FireObjectMouseEvent(EventMouseUp, e);
        }

        protected virtual void OnPreviewMouseUp(ObjectMouseEventArgs e)
        {
            FireObjectMouseEvent(EventPreviewMouseUp, e);
        }

        protected virtual void OnMouseMove(ObjectMouseEventArgs e)
        {
            FireObjectMouseEvent(EventMouseMove, e);
        }

        protected virtual void OnPreviewMouseMove(ObjectMouseEventArgs e)
        {
            FireObjectMouseEvent(EventPreviewMouseMove, e);
        }

        protected virtual void OnMouseEnter(ObjectEventArgs e)
        {
            FireObjectEvent(EventMouseEnter, e);
        }

        protected virtual void OnMouseLeave(ObjectEventArgs e)
        {
            FireObjectEvent(EventMouseLeave, e);
        }

        protected virtual void OnKeyDown(ObjectKeyEventArgs e)
        {
            FireObjectKeyEvent(EventKeyDown, e);
        }

        protected virtual void OnPreviewKeyDown(ObjectKeyEventArgs e)
        {
            FireObjectKeyEvent(EventPreviewKeyDown, e);
        }

        protected virtual void OnKeyUp(ObjectKeyEventArgs e)
        {
            FireObjectKeyEvent(EventKeyUp, e);
        }

        protected virtual void OnPreviewKeyUp(ObjectKeyEventArgs e)
        {
            FireObjectKeyEvent(EventPreviewKeyUp, e);
        }

        protected virtual void OnKeyPress(ObjectKeyPressEventArgs e)
        {
            FireObjectKeyPressEvent(EventKeyPress, e);
        }

        protected virtual void OnPreviewKeyPress(ObjectKeyPressEventArgs e)
        {
            FireObjectKeyPressEvent(EventPreviewKeyPress, e);
        }  

        #endregion

        #region Dispatchers

        /// <summary>
        /// The dispatchers share one signature (object, base args, preview flag) and call the
        /// protected virtual handlers. The args are cast to the mouse args type, so passing any
        /// other type throws InvalidCastException.
        /// </summary>
        internal static void OnMouseClickDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            if (preview)
                obj.OnPreviewMouseClick((ObjectMouseEventArgs)arg); // virtual 
            else
                obj.OnMouseClick((ObjectMouseEventArgs)arg);
        }

        internal static void OnMouseDownDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            if (preview)
                obj.OnPreviewMouseDown((ObjectMouseEventArgs)arg);
            else
                obj.OnMouseDown((ObjectMouseEventArgs)arg);
        }

        internal static void OnMouseUpDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            if (preview)
                obj.OnPreviewMouseUp((ObjectMouseEventArgs)arg);
            else
                obj.OnMouseUp((ObjectMouseEventArgs)arg);
        }

        internal static void OnMouseMoveDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            if (preview)
                obj.OnPreviewMouseMove((ObjectMouseEventArgs)arg);
            else
                obj.OnMouseMove((ObjectMouseEventArgs)arg);
        }

        /// <summary>
        /// preview is ignored, because capture, enter and leave have no preview variant.
        /// </summary>
        internal static void OnGotMouseCaptureDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            obj.OnGotMouseCapture(arg);
        }

        internal static void OnLostMouseCaptureDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            obj.OnLostMouseCapture(arg);
        }

        internal static void OnGotKeyCaptureDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            obj.OnGotKeyCapture(arg);
        }

        internal static void OnLostKeyCaptureDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            obj.OnLostKeyCapture(arg);
        }

        internal static void OnMouseLeaveDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            obj.OnMouseLeave(arg);
        }

        internal static void OnMouseEnterDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            obj.OnMouseEnter(arg);
        }

        /// <summary>
        /// Key dispatchers cast to ObjectKeyEventArgs, or to ObjectKeyPressEventArgs for KeyPress,
        /// with the same preview split as the mouse dispatchers.
        /// </summary>
        internal static void OnKeyUpDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            if (preview)
                obj.OnPreviewKeyUp((ObjectKeyEventArgs)arg);
            else
                obj.OnKeyUp((ObjectKeyEventArgs)arg);
        }

        internal static void OnKeyDownDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            if (preview)
                obj.OnPreviewKeyDown((ObjectKeyEventArgs)arg);
            else
                obj.OnKeyDown((ObjectKeyEventArgs)arg);
        }

        internal static void OnKeyPressDispatcher(GraphicObject obj, ObjectEventArgs arg, bool preview)
        {
            if (preview)
                obj.OnPreviewKeyPress((ObjectKeyPressEventArgs)arg);
            else
                obj.OnKeyPress((ObjectKeyPressEventArgs)arg);
        }

        #endregion

        #endregion

        #region Tool Tip, Offscreen

        /// <summary>
        /// Get the region and text of the tool tip of this object.
        /// </summary>
        public virtual ToolTipData GetToolTipData(Point2D point,
            Transform t)
        {
            // No tip gives ToolTipData.Empty, whose fields are both null, so IsEmpty is true.
            if (ToolTip.Length == 0)
                return ToolTipData.Empty;
            
            // A new Region covering the styled bounds in t's space; the returned data carries it.
            Region r = new Region((RectangleF)GetStyledBounds(t));
            return new ToolTipData(r, ToolTip);
        }


        /// <summary>
        /// Pairs a tooltip text with the region where it applies.
        /// </summary>
        public struct ToolTipData
        {
            private string _tooltip;
            private Region _region;

            public ToolTipData(Region region, string tooltip)
            {
                _region = region;
                _tooltip = tooltip;
            }

            public bool IsEmpty
            {
                // Empty when either part is missing.
                get { return _region == null || _tooltip == null; }
            }

            public Region Region
            {
                get { return _region;}
            }

            public string ToolTip
            {
                get { return _tooltip; }
            }

            /// <summary>
            /// A static field left at its default, so both fields are null.
            /// </summary>
            public static ToolTipData Empty;
        }

        internal ToolTipData InternalGetToolTipData(Point2D point,
            Transform t)
        {
            // Internal entry point that forwards to the virtual method.
            return GetToolTipData(point, t);
        }

        /// <summary>
        /// Whether the object should dispatch selection events to this
        /// object.  
        /// </summary>
        protected internal virtual bool ShouldDispatchSelectionEvents(GraphicObject child)
        {
            // Delegates to SelectionGraphic.ReflectShouldDispatchEvent, with child first and this
            // object second.
            return SelectionGraphic.ReflectShouldDispatchEvent(child, this);
        }

        #endregion

        #region Drawing

        protected internal virtual bool SupportsCoreTransparency
        {
            // False by default, so Paint sends any opacity below 1 through OpacityRenderer.
            // Subclasses returning true apply _opacity themselves inside PaintCore.
            get { return false; }
        }

        internal void InternalPaintFullOpacity(DrawingContext context)
        {
            // Without core transparency, InternalPaint runs as is, since the opacity is then
            // applied outside the core.
            if (!SupportsCoreTransparency)
            {
                InternalPaint(context);
                return; // will take care of Opacity property
            }

            // With core transparency, _opacity is forced to 1 for this call and restored in the
            // finally block, even when painting throws.
            float oldopacity = _opacity;
            _opacity = 1;

            try
            {
                InternalPaint(context);
            }
            finally
            {
                _opacity = oldopacity;
            }
        }

        internal void InternalPaint(DrawingContext context)
        {
            try
            {
                // PaintCore first, then the text, so the text is drawn on top of the shape.
                PaintCore(context);

                if (IsDrawingText)
                    PaintText(context);
            }
            catch (Exception)
            {
                // drawing errors are ignored so the diagram keeps working
            }
        }

        protected virtual void PaintText(DrawingContext context)
        {
            string text = Text;

            // No text, or no room inside the margins, draws nothing.
            if (text.Length == 0) return;
            
            TextAppearance textAppearance = TextAppearance;

            if (textAppearance == null) return;

            Rectangle2D rect = textAppearance.Margins.Deflate(GeometryBounds);

            if (rect.IsEmpty) return;

            // do not display text if it cannot even be seen
            float height = textAppearance.Font.GetHeight(context.Graphics);
            Transform t = context.Transform;
            Point2D location = t.TransformPoint(new Point2D(0, 0));
            Point2D other = context.Transform.TransformPoint(new Point2D(0, height));
            float distance = GeometryUtil.GetDistance(location, other);
            if (distance < 1) return;

            TextRenderingHint old = context.Graphics.TextRenderingHint;
            try
            {
                // The rendering hint is changed and the text is clipped to the geometry bounds;
                // both are undone in the finally block.
                context.TextRenderingHint = textAppearance.RenderingHint;
                context.PushClip(GeometryBounds);
                
                StringFormat sf = textAppearance.GetStringFormat(context);
                
                try
                {
                    bool ver = (sf.FormatFlags & StringFormatFlags.DirectionVertical) != 0;

                    // Vertical text that is not set to rotate clockwise is drawn turned 180
                    // degrees about the rectangle's center.
                    bool rotClockWise = ver && !textAppearance.ClockWiseRotation;

                    if (textAppearance.Background != null)
                    {
                        Size2D textSize;
                        // A background is filled behind the measured text box. When printing, the
                        // measurement uses the default Graphics and a fresh string format instead
                        // of the printer's Graphics.
                        if (context.IsPrinting)
                        {
                            StringFormat ssf = textAppearance.GetStringFormat();
                            try
                            {
                                textSize = (Size2D)GeometryUtil.GetDefaultGraphics().MeasureString(text, textAppearance.Font, (SizeF)rect.Size, ssf);
                            }
                            finally
                            {
                                if (ssf != null) 
                                    ssf.Dispose();
                            }
                        }
                        else textSize = (Size2D)context.Graphics.MeasureString(text, textAppearance.Font, (SizeF) rect.Size, sf);

                        Rectangle2D textbounds = GeometryUtil.GetTextBounds(rect, textSize,
                            textAppearance.HorizontalAlignment, textAppearance.VerticalAlignment, ver, rotClockWise);
                        Brush bb;
                        // The brush is sized to the text box and disposed right after the fill.
                        bb = textAppearance.Background.GetBrush(textbounds);
                        try
                        {
                            context.Graphics.FillRectangle(bb, (RectangleF)textbounds);
                        }
                        finally
                        {
                            if (bb != null)
                                bb.Dispose();
                        }
                    }

                    if (rotClockWise)
                    {
                        // The 180 degree turn is pushed only around DrawString, and popped just
                        // after.
                        context.PushTransform(new Transform(180, rect.Center));
                    }
                    
                    Brush b;
                    // The foreground brush is sized to the whole deflated rectangle.
                    b = textAppearance.Foreground.GetBrush(rect);
                    try
                    {
                        context.Graphics.DrawString(text, textAppearance.Font, b, (RectangleF)rect, sf);
                    }
                    finally
                    {
                        if (b != null)
                            b.Dispose();
                    }
                    
                    if (rotClockWise)
                        context.PopTransform();
                }
                finally
                {
                    if (sf != null) 
                        sf.Dispose();
                }
            }
            finally
            {
                context.PopClip();
                context.TextRenderingHint = old;
            }
        }

        public virtual void Paint(DrawingContext context)
        {
            // Nothing is drawn when the visible clip is empty.
            if (context.Graphics.IsVisibleClipEmpty) return;

            // Opacity below 0.001 counts as fully transparent, and no work is done.
            if (_opacity < 0.001f) return;


            // The filter path is tried before the opacity path, so a filtered object never goes
            // through OpacityRenderer here.
            if (IsFiltered)
            {
                PaintWithFilter(context);
                return;
            }

            // Partial opacity that the core does not handle is delegated to OpacityRenderer.
            if (_opacity != 1 && !SupportsCoreTransparency)
            {
                PaintWithTransparency(context);
                return;
            }

            // Plain path: the object is pushed on the context while InternalPaint runs and popped
            // even if the push is followed by an exception.
            context.PushGraphicObject(this);
            try
            {
                InternalPaint(context);
            }
            finally
            {
                context.PopGraphicObject();
            }
        }

        private void PaintWithTransparency(DrawingContext context)
        {
            OpacityRenderer.Draw(this, context);
        }

        private void PaintWithFilter(DrawingContext context)
        {
            _filter.Draw(this, context);
        }

        #endregion

        #region Graphic Change

        /// <summary>
        /// Update info kept in the bag; assigning null removes the entry.
        /// </summary>
        internal UpdateInfo UpdateChange
        {
            get { return (UpdateInfo) Properties[_updateProperty]; }
            set
            {
                if (value == null)
                    Properties.Remove(_updateProperty);
                else
                    Properties[_updateProperty] = value;
            }
        }

        public void BeginUpdate()
        {
            // Only the outermost BeginUpdate notifies, and it does so while _updating is still 0,
            // so OnGraphicChanging does not swallow the BeginUpdate change.
            if (_updating  == 0)
            {
                OnGraphicChanging(GraphicChange.BeginUpdate);

                // Starts a fresh accumulator; changes made while updating are OR-ed into it by
                // OnGraphicChanged.
                _updatingChange = GraphicChange.None;
                _updating++;
                OnIsUpdatingChanged(EventArgs.Empty);
            }
            else
            {
                // Nested calls only deepen the count.
                _updating++;
            }
        }

        public void EndUpdate()
        {
            // EndUpdate without a matching BeginUpdate throws InvalidOperationException.
            if (_updating == 0)
                throw new InvalidOperationException("Graphic object not in Begin/End Update cycle.");

            // The counter is decremented before notifying, so the final Changed is not accumulated
            // again. For example, Begin, setting Text (Style), setting Opacity (AppearanceMask),
            // then End delivers one Changed with Style, AppearanceMask and EndUpdateMask.
            if (--_updating == 0)
            {
                OnGraphicChanged(_updatingChange | GraphicChange.EndUpdateMask);
                OnIsUpdatingChanged(EventArgs.Empty);
            }
        }

        [Browsable(false)]
        public bool IsUpdating
        {
            // While true, OnGraphicChanging returns at once and OnGraphicChanged only accumulates
            // change flags.
            get { return _updating != 0; }
        }

        /// <summary>
        /// Occurs when the <see cref="IsUpdating"/> property value changes.
        /// </summary>
        [Browsable(false)]
        public event EventHandler IsUpdatingChanged
        {
            add { Events.AddHandler(EventIsUpdatingChanged, value); }
            remove { Events.RemoveHandler(EventIsUpdatingChanged, value); }
        }

        protected virtual void OnIsUpdatingChanged(EventArgs args)
        {
            // Raised once when the outermost update starts and once when it ends.
            FireEvent(EventIsUpdatingChanged, args);
        }

        #endregion

        #region View Properties

        internal void ResetViewProperties(IDiagramView view)
        {
            // Per-view settings are keyed by the view object itself. Resetting keeps an existing
            // entry but makes it visible and hit-testable again.
            object p = Properties[view];
            if (p != null)
            {
                ViewProperties v = (ViewProperties)p;
                v.Visible = v.HitTestable = true;
            }
        }

        internal bool IsVisibleInView(IDiagramView view)
        {
            object p = Properties[view];
            // A missing entry means visible.
            return p == null || ((ViewProperties) p).Visible;
        }

        internal void SetVisibleInView(IDiagramView view, bool visible)
        {
            object p = Properties[view];
            if (p == null)
            {
                // An entry is created only to store false; setting true with no entry is already
                // the default.
                if (visible == true) return;
                p = new ViewProperties();
                Properties[view] = p;
            }
            ViewProperties vp = (ViewProperties) p;
            if (vp.Visible == visible) return;
            vp.Visible = visible;
            // Only a real change invalidates the object.
            Invalidate();
        }

        internal bool IsHitTestableInView(IDiagramView view)
        {
            object p = Properties[view];
            // A missing entry means hit-testable.
            return p == null || ((ViewProperties)p).HitTestable;
        }

        internal void SetHitTestableInView(IDiagramView view, bool hitTestable)
        {
            object p = Properties[view];
            if (p == null)
            {
                if (hitTestable == true) return;
                p = new ViewProperties();
                Properties[view] = p;
            }
            ViewProperties vp = (ViewProperties)p;
            if (vp.HitTestable == hitTestable) return;
            // Unlike visibility, this does not invalidate, because nothing drawn changes.
            vp.HitTestable = hitTestable;
        }

        /// <summary>
        /// Two inverted bits: bit 0 set means hidden and bit 1 set means not hit-testable, so a
        /// zero value is visible and hit-testable.
        /// </summary>
        internal class ViewProperties 
        {
            private ushort _flag;

            public bool Visible
            {
                get { return (_flag & 1) == 0; }
                set
                {
                    if (value)
                        _flag = (ushort) (_flag & ~1);
                    else
                        _flag |= 1;
                } 
            }

            public bool HitTestable
            {
                get { return (_flag & 2) == 0; }
                set
                {
                    if (value)
                        _flag = (ushort)(_flag & ~2);
                    else
                        _flag |= 2;
                }
            }
        }

        #endregion

        #region Serialization

        public void RemoveFromParent()
        {
            // Without a logical parent nothing happens. A parent that does not support child
            // management makes the call throw ArgumentException.
            GraphicContainer parent = LogicalParent;
            if (parent != null)
            {
                if (parent.SupportsChildManagement)
                    parent.RemoveChild(this);
                else throw new ArgumentException("Object cannot be removed from its parent.");
            }
        }

        public void SaveAsXml(Stream stream)
        {
            // Writes this object with DiagramXmlSerializer to the caller's stream, which is left
            // open.
            DiagramXmlSerializer serializer = new DiagramXmlSerializer();
            serializer.Serialize(this, stream);
        }
        public static GraphicObject FromXmlStream(Stream stream)
        {
            DiagramXmlSerializer serializer = new DiagramXmlSerializer();
            // The cast throws if the root of the stream is not a GraphicObject.
            GraphicObject o = (GraphicObject) serializer.Deserialize(stream);
            return o;
        }

        public static GraphicObject FromUri(Uri uri)
        {
            // A null URI throws ArgumentNullException.
            if (uri == null) throw new ArgumentNullException("uri");

            string s = uri.ToString();
            // Only the suffix of the full URI string is checked, and case counts. URIs ending in
            // .ivn or .ivnz are read by the XML deserializer; .svg, .svgz and anything else throw.
            bool svg = s.EndsWith(".ivn") || s.EndsWith(".ivnz");
            bool xaml = false;
            if (!svg)
                xaml = s.EndsWith(".svg") || s.EndsWith(".svgz");
            if (svg || xaml)
            {
                // Fetched through WebRequest, so any scheme it supports works. The response stream
                // is closed by the using block, whether the method returns or throws.
                WebRequest request = WebRequest.Create(uri);
                WebResponse response = request.GetResponse();

                using (Stream stream = response.GetResponseStream())
                {
                    if (svg) return FromXmlStream(stream);
                    if (xaml)
                    {
                        // the SVG reader isn't part of this build (see README).
                        throw new NotSupportedException("SVG files are not supported: " + uri.ToString());
                    }
                }
            }
            throw new ArgumentException("Format not supported : " + uri.ToString());
        }

        public virtual GraphicObject Clone()
        {
            // Deep copy made by writing this object into a memory stream (initial capacity 4096
            // bytes) with DiagramXmlSerializer and reading it back, so the copy holds what that
            // serializer writes.
            using (MemoryStream m = new MemoryStream(4096))
            {
                DiagramXmlSerializer s = new DiagramXmlSerializer();
                s.Serialize(this, m);
                m.Position = 0;
                GraphicObject o = (GraphicObject)s.Deserialize(m);
                return o;
            }
        }

        internal void CopyStylePropertiesTo(GraphicObject obj)
        {
            // Copies this object's style values onto obj through obj's property setters, so obj
            // raises its usual notifications.
            obj.ApplyStyleProperties(GetStyleProperties());
        }

        internal void ApplyStyleProperties(IDictionary properties)
        {
            PropertyDescriptor pd;

            // Looks up each name through TypeDescriptor and skips unknown names, read-only
            // properties and those not marked as style properties.
            foreach (DictionaryEntry e in properties)
            {
                pd = TypeDescriptor.GetProperties(this)[e.Key as string];
                if (pd != null && !pd.IsReadOnly && ((StylePropertyAttribute)pd.Attributes[typeof(StylePropertyAttribute)]).IsAStyleProperty)
                {
                    // A value is applied only when it is null or assignable to the property type;
                    // other entries are dropped silently.
                    if (e.Value == null || pd.PropertyType.IsAssignableFrom(e.Value.GetType()))
                        pd.SetValue(this, e.Value);
                }
            }
        }

        internal virtual IDictionary GetStyleProperties()
        {
            Dictionary<string, object> properties = new Dictionary<string, object>();

            GraphicObject obj = this;
            PropertyDescriptorCollection coll = TypeDescriptor.GetProperties(obj);
            foreach (PropertyDescriptor pd in coll)
            {
                // Only writable properties are collected.
                if (pd.IsReadOnly) continue;
                // Properties declared on GraphicObject are skipped while at their defaults, judged
                // by ShouldSerializeValue. Properties declared by subclasses are collected
                // whatever their value.
                if (pd.ComponentType == typeof(GraphicObject) && !pd.ShouldSerializeValue(obj))
                    continue;
                if (!((StylePropertyAttribute)pd.Attributes[typeof(StylePropertyAttribute)]).IsAStyleProperty)
                    continue;
                object value = pd.GetValue(obj);

                // ICloneable values are cloned so the target gets its own copy, except immutable
                // StyleBase values, which are shared as they are.
                if (value is ICloneable)
                {
                    if (value is StyleBase)
                    {
                        StyleBase sb = (StyleBase)value;
                        if (sb.Mutable)
                            value = ((ICloneable)value).Clone();
                    }
                    else
                        value = ((ICloneable)value).Clone();
                }
                // Keyed by property name, the same key ApplyStyleProperties looks up.
                properties[pd.Name] = value;
            }

            return properties;
        }

        #endregion

        #region Path

        /// <summary>
        /// Returns true if this object is a direct or transitive
        /// descendant of the specified container object.
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        /// <returns>
        /// True if this object is a direct or transitive
        /// descendant of the specified container object.
        /// </returns>
        public bool IsDescendantOf(GraphicContainer container)
        {
            // A null container throws ArgumentNullException; otherwise the test is delegated to
            // container.IsAncestorOf.
            if (container == null)
            {
                throw new ArgumentNullException("container",
                    "object should not be null");
            }
            return container.IsAncestorOf(this);
        }

        private List<GraphicContainer> ComputePath(GraphicContainer root, bool from)
        {
            List<GraphicContainer> path = new List<GraphicContainer>(16);
            // The object itself as root gives an empty path.
            if (this == root)
            {
                return path;
            }

            // Collects ancestors from the parent upward, excluding root; a null root means up to
            // the top-level container.
            GraphicContainer c = Parent;
            while (c != null && c != root)
            {
                path.Add(c);
                c = c.Parent;
            }

            // A non-null root that is never reached throws ArgumentException.
            if (c == null && root != null)
            {
                throw new ArgumentException("object is not located in this hierarchy.");
            }

            // from reverses the list so the ancestor end comes first. For A containing B
            // containing C, C's path from the root is [A, B], its path to the root is [B, A], and
            // its path from A is [B].
            if (from) path.Reverse();

            return path;
        }

        public GraphicContainer[] GetPathFromRoot()
        {
            // Nearest-to-root first; ComputeLogicalParent walks it in that order.
            return GetPathFromAncestor(null);
        }

        public GraphicContainer[] GetPathToRoot()
        {
            return GetPathToAncestor(null);
        }

        public GraphicContainer[] GetPathFromAncestor(GraphicContainer parent)
        {
            List<GraphicContainer> path = ComputePath(parent, true);
            return path.ToArray();
        }

        public GraphicContainer[] GetPathToAncestor(GraphicContainer parent)
        {
            List<GraphicContainer> path = ComputePath(parent, false);
            return path.ToArray();
        }

        #endregion

        #region Bubble Up Events

        /// <summary>
        /// Invalidates the portion of the graphic that needs to be repainted.
        /// </summary>
        public virtual void Invalidate()
        {
            // An object without a parent has nothing to invalidate.
            if (_parent != null)
            {
                _parent.InvalidateChild(this);
            }
        }

        /// <summary>
        /// Notifies the parent that whether this object should receive
        /// parent change notifications has changed.
        /// </summary>
        protected void OnShouldReceiveParentChangeNotificationsChanged()
        {
            if (_parent != null)
            {
                // Lets the parent know when the result of ShouldReceiveParentChangeNotifications
                // may have changed.
                _parent.ChildTrackingOfParentChangesChanged(this);
            }
        }

        protected internal virtual bool ShouldReceiveParentChangeNotifications
        {
            // True while at least one ParentChanged handler is attached.
            get { return Events[EventParentChanged] != null; }
        }

        internal void OnGraphicChangingInternal(GraphicChange type)
        {
            // Internal wrappers that build args with only a change type, or only a property name.
            OnGraphicChanging(new GraphicChangeEventArgs(this, type));
        }

        internal void OnGraphicChangedInternal(GraphicChange type)
        {
            OnGraphicChanged(new GraphicChangeEventArgs(this, type));
        }

        internal void OnGraphicChanged(string property)
        {
            OnGraphicChanged(new GraphicChangeEventArgs(this, property));
        }

        internal void OnGraphicChanged()
        {
            // The parameterless form reports an appearance change, which leads to a repaint.
            OnGraphicChanged(GraphicChange.AppearanceMask);
        }

		protected void OnGraphicChanged(GraphicChange type)
		{
			OnGraphicChanged(new GraphicChangeEventArgs(this, type));
		}

		protected void OnGraphicChanging(GraphicChange type)
		{
			OnGraphicChanging(new GraphicChangeEventArgs(this, type));
		}

        /// <summary>
        /// FireEvent graphic change events, visual notification and txns.
        /// </summary>
        protected virtual void OnGraphicChanging(GraphicChangeEventArgs args)
        {
            // Suppressed during BeginUpdate and EndUpdate; only the closing Changed is reported.
            if (IsUpdating) return;
            
            GraphicChange change = args.GraphicChange;
            bool visibilityChange = (change & GraphicChange.VisibilityMask) != 0;
            // A visibility change always counts. Otherwise rendering matters only for a visible
            // object and an appearance change, and client work only for an object that is not
            // collapsed and a styled-bounds change.
            bool notifyRendering = (visibilityChange || IsVisible) && (change & GraphicChange.AppearanceMask) != 0;
            bool notifyClient = (visibilityChange || !IsCollapsed) && (change & GraphicChange.StyledBoundsMask) != 0;
				
            if (notifyClient || visibilityChange)
            {
                // Invalidates before the change, while the old state still defines the area to
                // repaint.
                if (notifyRendering) Invalidate();
            }
            
            // The parent is not told while it is initializing, disposing or disposed.
            if (_parent != null && !_parent.IsInitializing && !_parent.IsDisposed && !_parent.IsDisposing)
            {
                _parent.OnChildChanging(args);
            }

            // Bounds changes also raise BoundsChanging, before the general Changing event.
            if (args.IsBoundsChangeEvent)
                OnBoundsChanging(EventArgs.Empty);

            OnChanging(args); // only necessary for transaction notification
        }

        protected virtual void OnGraphicChanged(GraphicChangeEventArgs args)
        {
            // While ResizeToPreferredSize runs from inside this method, every nested Changed
            // returns here, so the auto-fit neither recurses nor notifies the parent separately.
            if (Properties.Contains(_fittingToSizeProperty)) return;

            GraphicChange change = args.GraphicChange;
            if (IsUpdating)
            {
                // While updating, the change is only accumulated for EndUpdate.
                _updatingChange |= change;
                change |= GraphicChange.UpdateMask; 
                return;
            }
            
            // A bounds change made outside SetBoundsWithTransform drops the geometry cache, so the
            // next transform-based resize starts from current values.
            if (args.IsBoundsChangeEvent && !Properties.Contains(_settingBoundsProperty))
            {
                GeometryCache.InvalidateGeometryCache(this);
            }

            bool visibilityChange = (change & GraphicChange.VisibilityMask) != 0;
            bool notifyRendering = (visibilityChange || IsVisible) && (change & GraphicChange.AppearanceMask) != 0;
            bool notifyClient = (visibilityChange || !IsCollapsed) && (change & GraphicChange.StyledBoundsMask) != 0;

            if (notifyClient)
            {
                // The args are widened to the whole styled-bounds mask before the parent and
                // listeners see them.
                args.GraphicChange |= GraphicChange.StyledBoundsMask;
                // Auto-fit runs here unless the parent reports that it sizes its children itself.
                // Only AutoSize objects with text actually resize, since ResizeToPreferredSize
                // checks HasPreferredWidth and HasPreferredHeight.
                if (_parent == null || !_parent.SupportsChildAutoSizing)
                {
                    Properties.Add(_fittingToSizeProperty, null);
                    try
                    {
                        ResizeToPreferredSize();
                    }
                    finally 
                    {
                        Properties.Remove(_fittingToSizeProperty);
                    }
                }
            }

			// The parent is told after the auto-fit, so it sees the final size, and not while it
			// is initializing, disposing or disposed.
			if (_parent != null && !_parent.IsInitializing && !_parent.IsDisposing && !_parent.IsDisposed)
			{
                _parent.OnChildChanged(args);
			}

            // Invalidated again after the change, for the new area.
            if (notifyRendering)
            {
                Invalidate();
            }

            // BoundsChanged comes before the general Changed event, mirroring the Changing side.
            if (args.IsBoundsChangeEvent)
                OnBoundsChanged(EventArgs.Empty);

            OnChanged(args);
        }

		/// <summary>
		/// Called when this object is detached or attached to its parent.
		/// </summary>
		[Browsable(false)]
		public event GraphicChangeEventHandler ParentChanging
		{
			// Plain registration; unlike ParentChanged, adding a handler does not notify the
			// parent.
			add  { Events.AddHandler(EventParentChanging, value); }
			remove { Events.RemoveHandler(EventParentChanging, value); }
		}

        protected internal virtual void OnParentChanging(GraphicChangeEventArgs args)
        {
            // Called from outside this class; nothing here raises it.
            GraphicChangeEventHandler o = (GraphicChangeEventHandler)Events[EventParentChanging];
            if (o != null) o(this, args);
        }

        /// <summary>
        /// Called when this object is detached or attached to its parent.
        /// </summary>
        [Browsable(false)]
        public event GraphicChangeEventHandler ParentChanged
        {
            add
            {
                // Attaching the first handler can flip ShouldReceiveParentChangeNotifications, and
                // the parent is then told through OnShouldReceiveParentChangeNotificationsChanged.
                // Further handlers are simply added.
                GraphicChangeEventHandler oldvalue = Events[EventParentChanged] as GraphicChangeEventHandler;
                if (oldvalue == null)
                {
                    bool oldValue = ShouldReceiveParentChangeNotifications;
                    Events.AddHandler(EventParentChanged, value);

                    if (ShouldReceiveParentChangeNotifications != oldValue)
                        OnShouldReceiveParentChangeNotificationsChanged();
                }
                else
                {
                    Events.AddHandler(EventParentChanged, value);
                }
            }
            remove
            {
                // Removing a handler is checked the same way; when none was attached, nothing is
                // removed.
                GraphicChangeEventHandler oldvalue = Events[EventParentChanged] as GraphicChangeEventHandler;
                if (oldvalue != null)
                {
                    bool oldValue = ShouldReceiveParentChangeNotifications;
                    Events.RemoveHandler(EventParentChanged, value);

                    if (ShouldReceiveParentChangeNotifications != oldValue)
                        OnShouldReceiveParentChangeNotificationsChanged();
                }
            }
        }

        protected internal virtual void OnParentChanged(GraphicChangeEventArgs args)
        {
            // Raised only through this method, which is called from outside this class.
            GraphicChangeEventHandler o = (GraphicChangeEventHandler) Events[EventParentChanged];
            if (o != null) o(this, args);
        }

		/// <summary>
		/// Occurs when the graphic has changed.
		/// </summary>
        [Browsable(false)]
        public event GraphicChangeEventHandler Changed
		{
			add { Events.AddHandler(EventChanged, value); }
			remove { Events.RemoveHandler(EventChanged, value); }
		}

		protected virtual void OnChanged(GraphicChangeEventArgs args)
		{
			// The last step of OnGraphicChanged, after the parent and the bounds listeners.
			GraphicChangeEventHandler o = (GraphicChangeEventHandler)Events[EventChanged];
			if (o != null) o(this, args);
		}

        /// <summary>
        /// Occurs before the graphic is changed.
        /// </summary>
        [Browsable(false)]
        public event GraphicChangeEventHandler Changing
        {
            add { Events.AddHandler(EventChanging, value); }
            remove { Events.RemoveHandler(EventChanging, value); }
        }

        protected virtual void OnChanging(GraphicChangeEventArgs args)
        {
            // The last step of OnGraphicChanging.
            GraphicChangeEventHandler o = (GraphicChangeEventHandler)Events[EventChanging];
            if (o != null) o(this, args);
        }

        /// <summary>
        /// Occurs when the <see cref="Bounds"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_BoundsChangedDescription")]
        public event EventHandler BoundsChanged
        {
            add { Events.AddHandler(EventBoundsChanged, value); }
            remove { Events.RemoveHandler(EventBoundsChanged, value); }
        }

        protected virtual void OnBoundsChanged(EventArgs args)
        {
            // Raised from OnGraphicChanged for bounds-change args.
            EventHandler o = (EventHandler)Events[EventBoundsChanged];
            if (o != null) o(this, args);
        }

        /// <summary>
        /// Occurs before the <see cref="Bounds"/> property value changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged"), LocalizedDescription("GraphicObject_BoundsChangingDescription")]
        public event EventHandler BoundsChanging
        {
            add { Events.AddHandler(EventBoundsChanging, value); }
            remove { Events.RemoveHandler(EventBoundsChanging, value); }
        }

        protected virtual void OnBoundsChanging(EventArgs args)
        {
            // Raised from OnGraphicChanging for bounds-change args, before Changing.
            EventHandler o = (EventHandler)Events[EventBoundsChanging];
            if (o != null) o(this, args);
        }

        #endregion

        #region Anchors

        /// <summary>
        /// Specifies the anchors of the graphic object that are used
        /// to attach links.
        /// </summary>
        /// <remarks>
        /// <para>The owner of an anchor is set to this instance when the anchor
        /// is added to the collection.
        /// </para>
        /// <para>
        /// You may add as many anchors as you wish. 
        /// </para>
        /// </remarks>         
        [MergableProperty(false)]
        [Editor("ILOG.Diagrammer.Design.AnchorCollectionEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedDescription("GraphicObject_AnchorsDescription")]
        [LocalizedCategory("Behavior")]
        public System.Collections.ObjectModel.Collection<Anchor> Anchors
        {
            get
            {
                // Created on first access. The list sets and clears each anchor's owner as anchors
                // are added, replaced or removed.
                if (_anchors == null)
                {
                    _anchors = new GraphicObjectAnchorList(this);
                }
                return _anchors;
            }
        }

        public virtual ICollection<Anchor> GetAnchors(ILink link, bool start)
        {
            // A new list on each call, holding the explicit anchors that accept the link at the
            // given end.
            ICollection<Anchor> anchors = new List<Anchor>();
            foreach (Anchor anchor in Anchors)
            {
                if (anchor.Accepts(link, start)) anchors.Add(anchor);
            }
            return anchors;
        }

        private ICollection<Anchor> FilterAnchors(ICollection<Anchor> anchors, ILink link, bool start)
        {
            // Same acceptance filter as GetAnchors, applied to any collection.
            ICollection<Anchor> res = new List<Anchor>();
            foreach (Anchor anchor in anchors)
            {
                if (anchor.Accepts(link, start)) res.Add(anchor);
            }
            return res;
        }

        /// <summary>
        /// Indicates whether there are explicit anchors, or default ones if enabled.
        /// </summary>
        internal bool HasPossibleAnchors(ILink link, bool start)
        {
            // True when an explicit anchor accepts the link, or, with UseDefaultAnchors on, when
            // one of the default anchors does. Unlike GetPossibleAnchors, it sets no anchor's
            // owner.
            ICollection<Anchor> anchors = GetAnchors(link, start);
            if (anchors.Count != 0)
                return true ;
            if (UseDefaultAnchors)
            {
                anchors = FilterAnchors(GetDefaultAnchors(), link, start);
                if (anchors.Count != 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the possible anchors, given the owned ones and
        /// the default anchors if default anchors should be used.
        /// </summary>
        /// <returns>The possible anchors of the graphic object.</returns>
        internal ICollection<Anchor> GetPossibleAnchors(ILink link, bool start)
        {
            // Explicit anchors that accept the link are marked as not default.
            ICollection<Anchor> anchors = GetAnchors(link, start);
            foreach (Anchor anchor in anchors)
            {
                anchor.IsDefault = false;
            }
            if (UseDefaultAnchors)
            {
                ICollection<Anchor> defs = FilterAnchors(GetDefaultAnchors(), link, start);
                foreach (Anchor def in defs)
                {
                    // A default anchor is added only when no explicit anchor IsSame as it; the
                    // flag named same stays true in that case. The comparison runs against every
                    // explicit anchor, accepted or not.
                    bool same = true;
                    foreach (Anchor anchor in Anchors)
                    {
                        if (anchor.IsSame(def))
                        {
                            same = false;
                            break;
                        }
                    }
                    if (same)
                    {
                        // Added defaults are fresh instances, marked as default and owned by this
                        // object, but they are not inserted into Anchors.
                        def.IsDefault = true;
                        def.SetOwner(this);
                        anchors.Add(def);
                    }
                }
            }
            return anchors;
        }

        protected virtual bool ShouldSerializeAnchors()
        {
            // Written only when explicit anchors exist.
            return _anchors != null && _anchors.Count != 0;
        }

        private void ResetAnchors()
        {
            // Clearing goes through the list, which also resets each anchor's owner.
            Anchors.Clear();
        }

        /// <summary>
        /// Returns the default anchors for this node (four bounds anchors).
        /// </summary>
        /// <returns>The default anchors for this node.</returns>
        public virtual ICollection<Anchor> GetDefaultAnchors()
        {
            // Four new bounds anchors, one per side, are created on each call.
            ICollection<Anchor> anchors = new List<Anchor>();

            anchors.Add(new BoundsAnchor(AnchorPosition.Left));
            anchors.Add(new BoundsAnchor(AnchorPosition.Top));
            anchors.Add(new BoundsAnchor(AnchorPosition.Right));
            anchors.Add(new BoundsAnchor(AnchorPosition.Bottom));

            return anchors;
        }

        public ReadOnlyCollection<ILink> GetLinks(LinkType type)
        {
            List<ILink> links = new List<ILink>();
            if (_anchors != null)
                foreach (Anchor anchor in _anchors)
                {
                    foreach (ILink link in anchor.Links)
                    {
                        // A link is kept when the anchor at the requested end is owned by this
                        // object. With both flags set, each test is made separately.
                        if ((type & LinkType.Starting) != 0 && link.StartAnchor != null && link.StartAnchor.Owner == this)
                            links.Add(link);
                        if ((type & LinkType.Ending) != 0 && link.EndAnchor != null && link.EndAnchor.Owner == this)
                            links.Add(link);
                    }
                }
            return links.AsReadOnly();
        }

        public ReadOnlyCollection<GraphicObject> GetNodes(LinkType type)
        {
            // Starting links contribute the owner of their end anchor, and Ending links the owner
            // of their start anchor. The set keeps each node once, in first-seen order.
            ReadOnlyCollection<ILink> links = GetLinks(type);
            List<GraphicObject> nodes = new List<GraphicObject>();
            HashSet all = new HashSet();

            foreach (ILink link in links)
            {
                if ((type & LinkType.Starting) != 0 && link.EndAnchor != null && link.EndAnchor.Owner != null &&
                    !all.Contains(link.EndAnchor.Owner))
                {
                    nodes.Add(link.EndAnchor.Owner);
                    all.Add(link.EndAnchor.Owner);
                }
                if ((type & LinkType.Ending) != 0 && link.StartAnchor != null && link.StartAnchor.Owner != null &&
                    !all.Contains(link.StartAnchor.Owner))
                {
                    nodes.Add(link.StartAnchor.Owner);
                    all.Add(link.StartAnchor.Owner);
                }
            }

            return nodes.AsReadOnly();
        }

        protected internal virtual void OnLinkConnected(ReadOnlyCollection<ILink> links)
        {
            // The links argument is not passed to handlers; LinksConnected carries empty args.
            FireEvent(EventLinksConnected, EventArgs.Empty);
        }

        protected internal virtual void OnLinkDisconnected(ReadOnlyCollection<ILink> links)
        {
            // Same as OnLinkConnected, for LinksDisconnected.
            FireEvent(EventLinksDisconnected, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when links are connected to this object.
        /// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_LinksConnectedDescription")]
        public event EventHandler LinksConnected
        {
            add
            {
                Events.AddHandler(EventLinksConnected, value);
            }
            remove
            {
                Events.RemoveHandler(EventLinksConnected, value);
            }
        }

        /// <summary>
        /// Occurs when links are disconnected to this object.
        /// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_LinksDisconnectedDescription")]
        public event EventHandler LinksDisconnected
        {
            add
            {
                Events.AddHandler(EventLinksDisconnected, value);
            }
            remove
            {
                Events.RemoveHandler(EventLinksDisconnected, value);
            }
        }

        /// <summary>
        /// Specifies whether to use default anchors when connecting or reconnecting
        /// links to this object.
        /// </summary>
        [Localizable(true), LocalizedCategory("Behavior")]
        [LocalizedDescription("GraphicObject_UseDefaultAnchorsDescription")]
        public bool UseDefaultAnchors
        {
            // Stored in the negated FlagNotUseDefaultAnchors bit, so it is on by default.
            // HasPossibleAnchors and GetPossibleAnchors read it.
            get { return !GetFlag(FlagNotUseDefaultAnchors); }
            set
            {
                if (UseDefaultAnchors != value)
                {
                    GraphicChangeEventArgs args
                        = new GraphicChangeEventArgs(this, "UseDefaultAnchors");

                    OnGraphicChanging(args);

                    SetFlag(FlagNotUseDefaultAnchors, !value);
                    // Passing !value as the old value holds because the setter only gets here when
                    // the value flips.
                    OnUseDefaultAnchorsChanged(value, !value);

                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeUseDefaultAnchors()
        {
            // Written only when default anchors are turned off.
            return !UseDefaultAnchors;
        }

        private void ResetUseDefaultAnchors()
        {
            UseDefaultAnchors = true;
        }

        /// <summary>
        /// Occurs when the <see cref="UseDefaultAnchors"/> property value changes.
        /// </summary>
        [LocalizedCategory("Behavior"), LocalizedDescription("GraphicObject_UseDefaultAnchorsChangedDescription")]
        public event EventHandler UseDefaultAnchorsChanged
        {
            add { Events.AddHandler(EventUseDefaultAnchorsChanged, value); }
            remove { Events.RemoveHandler(EventUseDefaultAnchorsChanged, value); }
        }

        protected virtual void OnUseDefaultAnchorsChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventUseDefaultAnchorsChanged, EventArgs.Empty);
        }

        #endregion

        #region IComponent implementation

        [Browsable(false), DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISite Site
        {
            get
            {
                // Stored in the bag; assigning null removes the entry.
                return Properties[_siteProperty] as ISite;
            }
            
            set
            {
                if (value == null)
                    Properties.Remove(_siteProperty);
                else
                    Properties[_siteProperty] = value;
            }
        }

        [LocalizedDescription("GraphicObject_NameDescription")]
        [Browsable(false)]
        public string Name
        {
            get
            {
                // An explicitly stored name comes first, then the site's name, otherwise an empty
                // string.
                string o = (string)Properties[_nameProperty];

                if (string.IsNullOrEmpty(o) && Site != null)
                    o = Site.Name;
                if (o != null)
                    return o;
                return "";
            }
            set
            {
                // Null or empty stores a null value rather than removing the key, and the getter
                // then falls back to the site's name.
                if (String.IsNullOrEmpty(value))
                    Properties[_nameProperty] = null;
                else
                    Properties[_nameProperty] = value;
            }
        }
        #endregion
        #endregion

        #region Fields

        /// <summary>
        /// Nesting depth of BeginUpdate and EndUpdate; 0 means not updating.
        /// </summary>
        private int _updating;
        /// <summary>
        /// Change flags collected while updating and delivered by the final EndUpdate.
        /// </summary>
        private GraphicChange _updatingChange;

		private static Font defaultFont;

        /// <summary>
        /// Bits described by the Flag constants; zero is the default state.
        /// </summary>
        private uint _flags;

        private GraphicContainer _parent;
        private Filter _filter;

        private Visibility _visibility;

        private HybridDictionary _properties;
        
        private GraphicObjectAnchorList _anchors;

        private float _opacity = 1.0f;
        /// <summary>
        /// Identity by default; the Transform setter keeps it invertible.
        /// </summary>
        private Transform _transform = Transform.Identity;

        private EventHandlerList _events;

        #endregion

		/// <summary>
		/// Anchor collection that automatically sets and resets the owner on the element added to (or removed from)
		/// the collection
		/// </summary>
        internal class GraphicObjectAnchorList : System.Collections.ObjectModel.Collection<Anchor>
        {
            /// <summary>
            /// Owner assigned to every anchor added to this list.
            /// </summary>
            GraphicObject _owner;

            public GraphicObjectAnchorList(GraphicObject owner)
                : base()
            {
                _owner = owner;
            }

			protected override void ClearItems()
			{
				// Owners are released before the items are cleared.
				foreach (Anchor a in this)
				{
					a.SetOwner(null);
				}
				base.ClearItems();
			}

			protected override void InsertItem(int index, Anchor item)
			{
				// Inserting sets the owner before the item enters the list.
				item.SetOwner(_owner);
				base.InsertItem(index, item);
			}

			protected override void RemoveItem(int index)
			{
				// The removed anchor loses its owner.
				this[index].SetOwner(null);
				base.RemoveItem(index);
			}

			protected override void SetItem(int index, Anchor item)
			{
                // Replacing an anchor with an equal one does nothing; otherwise the old anchor
                // loses its owner and the new one gains it.
                if (Object.Equals(item, this[index])) return;
				this[index].SetOwner(null);
				item.SetOwner(_owner);
				base.SetItem(index, item);
			}
        }

        #region BoundsCache

        /// <summary>
        /// Small recent-first cache of up to 10 pairs of a transform and the rectangle computed
        /// under it. A lookup can reuse a rectangle for a transform that differs only by
        /// translation, or also by scale when scaling is supported.
        /// </summary>
        internal class BoundsCache
        {
            private List<KeyValuePair<Transform, Rectangle2D>> _boundsCache;
            private bool _supportsScaling;

            public BoundsCache(bool supportsScaling)
            {
                _boundsCache = new List<KeyValuePair<Transform, Rectangle2D>>(10);
                _supportsScaling = supportsScaling;
            }

            public void AddValue(Transform t, Rectangle2D rect)
            {
                // When full, the oldest pair, at index 0, is evicted.
                if (_boundsCache.Count == 10)
                    _boundsCache.RemoveAt(0);

                KeyValuePair<Transform, Rectangle2D> pair = new KeyValuePair<Transform, Rectangle2D>(t, rect);
                _boundsCache.Add(pair);
            }

            public bool GetValue(Transform t, out Rectangle2D rect)
            {
                if (_boundsCache.Count != 0)
                {
                    // Searches newest first.
                    for (int i = _boundsCache.Count - 1; i >= 0; i--)
                    {
                        KeyValuePair<Transform, Rectangle2D> pair = _boundsCache[i];
                        Transform t2 = pair.Key;
                        // Accepts a cached transform that differs from t by a translation, or, if
                        // scaling is supported, by a scale.
                        if ((_supportsScaling && Transform.IsAScale(t, t2)) || (Transform.IsATranslation(t, t2)))
                        {
                            rect = pair.Value;
                            // The cached rectangle is mapped from the cached transform to t,
                            // unless it is invalid or that transform cannot be inverted, in which
                            // case it is returned as stored.
                            if (!rect.IsInvalid && t2.IsInvertible)
                            {
                                Transform tr = Transform.GetTransform(t2, t);
                                rect = tr.TransformRectangle(rect);
                            }
                            // A hit is moved to the end, so it becomes the newest and the last to
                            // be evicted.
                            if (i != _boundsCache.Count - 1)
                            {
                                _boundsCache.RemoveAt(i);
                                _boundsCache.Add(pair);
                            }
                            return true;
                        }
                    }
                }

                // A miss returns Rectangle2D.Invalid together with false.
                rect = Rectangle2D.Invalid;
                return false;
            }
        }

        #endregion

        #region GeometryCache

        /// <summary>
        /// Starting state of a transform-based resize, stored boxed in the object's property bag
        /// under a private key. Readers receive a copy.
        /// </summary>
        internal struct GeometryCache
        {
            private static readonly object _key = new object();
            public Transform Transform;
            public Transform ObjectTransform;
            public Rectangle2D Bounds;

            public static GeometryCache GetGeometryCache(GraphicObject obj, Transform t, Rectangle2D bounds, Transform objectTransform)
            {
                // A stored cache is reused while t is a scale of its transform; otherwise it is
                // replaced by one built from the arguments.
                object o = obj.Properties[_key];

                if (o != null)
                {
                    GeometryCache c = (GeometryCache)o;
                    if (Transform.IsAScale(c.Transform, t))
                        return c;
                    o = null;
                }

                if (o == null)
                {
                    GeometryCache c = new GeometryCache();
                    c.Bounds = bounds;
                    c.Transform = t;
                    c.ObjectTransform = objectTransform;
                    obj.Properties[_key] = c;
                    return c;
                }
                return (GeometryCache)o;
            }

            public static void InvalidateGeometryCache(GraphicObject obj)
            {
                // Called by SetParent and by bounds changes made outside SetBoundsWithTransform.
                obj.Properties.Remove(_key);
            }
        }

        #endregion

        #region UpdateInfo

        /// <summary>
        /// Starts at a count of 1 with no change recorded; instances live in the bag through
        /// UpdateChange.
        /// </summary>
        internal class UpdateInfo
        {
            public UpdateInfo(GraphicObject obj)
            {
                Count = 1;
                GraphicChange = GraphicChange.None;
            }

            public int Count;
            public GraphicChange GraphicChange;
        }

        #endregion
	}
}
