using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;

using ILOG.Diagrammer.Windows.Forms;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Windows.Forms {
	/// <summary>
	/// Base class for DiagramView interactors.
	/// </summary>
	/// <remarks>
	/// <para>
	/// ViewInteractors define the behavior of a view when mouse or
	/// keyboard events happen. This class provides the plumbing
	/// required to hook your code to the right events.
	/// </para>
	/// <para>
	/// Each interactor is associated with one <see cref="View"/>,
	/// which forwards its mouse and keyboard events to it.
	/// </para>
	/// <para>
	/// To be correctly notified about mouse events, your class should override
	/// one or more of the protected methods in this class, depending on the
	/// required behavior:
	/// </para>
	/// <list type="bullet">
	/// <item>
	/// <term><see cref="ViewInteractor.OnMouseDown"/></term>
	/// <description>to be notified about mouse button down events
	/// </description>
	/// </item>
	/// <item>
	/// <term><see cref="ViewInteractor.OnMouseUp"/></term>
	/// <description>to be notified about mouse button up events
	/// </description>
	/// </item>
	/// <item>
	/// <term><see cref="ViewInteractor.OnMouseClick"/></term>
	/// <description>to be notified about mouse click events
	/// </description>
	/// </item>
	/// <item>
	/// <term><see cref="ViewInteractor.OnMouseDoubleClick"/></term>
	/// <description>to be notified about mouse double-click events
	/// </description>
	/// </item>
	/// <item>
	/// <term><see cref="ViewInteractor.OnMouseMove"/></term>
	/// <description>to be notified about mouse move events
	/// </description>
	/// </item>
	/// <item>
	/// <term><see cref="ViewInteractor.OnMouseWheel"/></term>
	/// <description>to be notified about mouse wheel events
	/// </description>
	/// </item>
	/// <item>
	/// <term><see cref="ViewInteractor.OnMouseEnter"/></term>
	/// <description>to be notified about mouse enter events
	/// </description>
	/// </item>
	/// <item>
	/// <term><see cref="ViewInteractor.OnMouseLeave"/></term>
	/// <description>to be notified about mouse leave events
	/// </description>
	/// </item>
	/// <item>
	/// <term><see cref="ViewInteractor.OnKeyDown"/></term>
	/// <description>to be notified about keyboard key down events
	/// </description>
	/// </item>
	/// <item>
	/// <term><see cref="ViewInteractor.OnKeyUp"/></term>
	/// <description>to be notified about keyboard key up events
	/// </description>
	/// </item>
	/// <item>
	/// <term><see cref="ViewInteractor.OnKeyPress"/></term>
	/// <description>to be notified about keyboard key pressed events
	/// </description>
	/// </item>
	/// <item>
	/// <term><see cref="ViewInteractor.DrawGhost"/></term>
	/// <description>
	/// <para>
	/// to draw temporary ghost objects while an ongoing operation is executing,
	/// for a persistent effect across mouse events.
	/// </para>
	/// <para>
	/// Temporary objects (like selection <dfn>ghost</dfn> objects)
	/// should not be stored inside the diagram objects being edited;
	/// they are painted in the
	/// <see cref="DrawingContext">drawing context</see>
	/// passed to this method instead.
	/// </para>
	/// </description>
	/// </item>
	/// </list>
	/// <para>
	/// You should also override the <see cref="ShouldDispatchMouseEvents"/> method
	/// if you are interested in receiving events about the graphic objects
	/// located under the mouse pointer.
	/// </para>
	/// </remarks>
	public abstract class ViewInteractor {
		/// <summary>
		/// Keys for the handler entries in Events. Only their identity matters, so each event needs
		/// its own instance and must never share one with another event.
		/// </summary>
		private static readonly object EventViewChanged = new object();
		private static readonly object EventViewChanging = new object();
		private static readonly object EventStartOperation = new object();
		private static readonly object EventValidateOperation = new object();
		private static readonly object EventCancelOperation = new object();
		private static readonly object EventSelectOnCreateChanged = new object();

		/// <summary>
		/// Default constructor, which initializes itself to
		/// be completely inactive.
		/// </summary>
		protected ViewInteractor() : this(MouseButtons.None) {}

		/// <summary>
		/// The buttons this interactor reacts to. MouseButtons.None, the value the parameterless
		/// constructor passes, leaves the interactor inactive.
		/// </summary>
		internal MouseButtons _button;
		internal DiagramView _view;
		internal bool _selectOnCreate = true;
		internal FrameStyle _xorStyle;

		/// <summary>
		/// Constructor for initializing you ViewInteractor.
		/// </summary>
		/// <param name="button">
		/// The set of buttons this interactor is interested in.
		/// </param>
		protected ViewInteractor(MouseButtons button)
		{
			_button = button;
		}

		/// <summary>
		/// Whether this interactor can be selected by
		/// <see cref="SelectInteractor"/> to receive events.
		/// </summary>
		/// <remarks>
		/// Usually, this property should return false
		/// and set the <see cref="_xorStyle"/> flag to
		/// what best describes how the interactor
		/// will receive events.
		/// </remarks>
		[Obsolete("This method is no more used. Look at SelectInteractor.CanDispatchEvents.")]
		protected virtual bool CanDispatchEvent {
			get {
				return false;
			}
		}

		/// <summary>
		/// Created lazily by Events, so an interactor with no subscribers never allocates a handler
		/// list.
		/// </summary>
		private EventHandlerList _events = null;
		
		/// <summary>
		/// Gets the list of event handlers that are
		/// attached to this <see cref="ViewInteractor"/>.
		/// </summary>
		protected EventHandlerList Events
		{
			get
			{
				if ( _events == null ) 
				{
					_events = new EventHandlerList();
				}
		    
				return _events;
			}
		}

		/// <summary>
		/// Indicates whether the ghost for an ongoing operation will
		/// be painted on top of graphic objects always. By default
		/// this is set to true.
		/// </summary>
		/// <remarks>
		/// Typically a ghost object is painted on top of other graphic
		/// objects always, but it if you return <c>false</c> here, graphic
		/// objects when repainted will overpaint ghost objects.
		/// </remarks>
		protected internal virtual bool DrawsGhostOnTop {
			get {
				return true;
			}
		}

		/// <summary>
		/// Indicates whether tool tips are allowed for this
		/// interactor. They are not by default.
		/// </summary>
		/// <remarks>
		/// Usually interactors show tool tips matching the
		/// hovered object. However, if you derive from <see cref="ViewInteractor"/>
		/// to implement a painting interactor, or a drawer for
		/// new objects, your may want to suppress the tool tips
		/// being shown during the operation.
		/// </remarks>
		protected internal virtual bool AllowsToolTips {
			get {
				return false;
			}
		}

		#region View property and events
		
		/// <summary>
		/// The <see cref="DiagramView"/> associate with this interactor.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Set this value to <c>null</c> will effectively shut down
		/// any ongoing event handling. Users usually should not need
		/// to set this property directly, since the view will assign
		/// it automatically when interactors are installed.
		/// </para>
		/// </remarks>
		[DefaultValue(null)]
		[Browsable(false)]
		public virtual DiagramView View {
			get {
				return _view;
			}
			// The order matters here. Any ongoing operation is cancelled while the old view is
			// still attached, so its cancel notifications and view callbacks reach the view it ran
			// on. ViewChanging is raised while _view still holds the old view, and ViewChanged
			// after the new one is stored.
			internal set {
				if (_view != value) {
					if (InOperation)
						StopInteraction(false);
					// When detaching, the status bar is cleared now, because after the assignment
					// below there is no view left to reach the editor service through.
					if (value == null)
						SetStatusBarText(null);

					ViewChangedEventArgs args
						= new ViewChangedEventArgs(_view, value);
					OnViewChanging(args);
					// Repaints the old view so that ghosts this interactor drew there are erased
					// before it lets go of the view.
					if (_view != null)
						_view.InternalInvalidate();
					_view = value;
					// The status text is only refreshed once the new view is stored, because
					// GetEditorService finds the editor through View.
					if (_view != null)
						UpdateStatusBarText();
					OnViewChanged(args);
				}
			}
		}

		/// <summary>
		/// Event raised every time the <see cref="View"/> is about
		/// to be changed.
		/// </summary>
		[LocalizedCategory("PropertyChanged")]
		[LocalizedDescription("ViewInteractor_ViewChangingDescription")]
		public event ViewChangeEventHandler ViewChanging {
			add {
				Events.AddHandler(EventViewChanging, value);
			}
			remove {
				Events.RemoveHandler(EventViewChanging, value);
			}
		}

		/// <summary>
		/// Called every time the <see cref="View"/> is about
		/// to be changed.
		/// </summary>
		/// <param name="args">
		/// Describes the old and new views.
		/// </param>
		protected virtual void OnViewChanging(ViewChangedEventArgs args) {
			ViewChangeEventHandler ev = (ViewChangeEventHandler)Events[EventViewChanging];
			if (ev != null) {
				ev(this, args);
			}
		}

		/// <summary>
		/// Event raised every time the <see cref="View"/> has changed.
		/// </summary>
		[LocalizedCategory("PropertyChanged")]
		[LocalizedDescription("ViewInteractor_ViewChangedDescription")]
		public event ViewChangeEventHandler ViewChanged {
			add {
				Events.AddHandler(EventViewChanged, value);
			}
			remove {
				Events.RemoveHandler(EventViewChanged, value);
			}
		}

		/// <summary>
		/// Called every time the <see cref="View"/> has changed.
		/// </summary>
		/// <param name="args">
		/// Describes the old and new views.
		/// </param>
		protected virtual void OnViewChanged(ViewChangedEventArgs args) {
			ViewChangeEventHandler ev = (ViewChangeEventHandler)Events[EventViewChanged];
			if (ev != null) {
				ev(this, args);
			}
		}

		#endregion // View property and events
		#region Buttons property

		/// <summary>
		/// The mouse buttons this interactor is interested in.
		/// </summary>
		[Browsable(false)]
		public MouseButtons Buttons {
			get {
				return _button;
			}
		}

		#endregion

		/// <summary>
		/// Falls back to the identity transform, so coordinate conversions work even when no view
		/// is attached.
		/// </summary>
		internal Transform ViewTransform {
			get {
				if (View == null) {
					return Transform.Identity;
				}

				return View.ViewTransform;
			}
		}

		#region SelectOnCreate property and events
		/// <summary>
		/// Gets or sets whether or not new objects
		/// created by using this interactor should
		/// be automatically selected.
		/// </summary>
		/// <remarks>
		/// <para>
		/// In some cases doing a selection is desirable to show
		/// to the user that the object has been created. Usually
		/// this property should be set to true.
		/// However in some cases, for interactors that are
		/// used to paint new objects,
		/// it might be preferable not to select the newly
		/// created objects.
		/// </para>
		/// </remarks>
		[LocalizedDescription("ViewInteractor_SelectOnCreateDescription")]
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		public bool SelectOnCreate {
			get {
				return _selectOnCreate;
			}
			
			set {
				if (_selectOnCreate != value) {
					_selectOnCreate = value;
					OnSelectOnCreateChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Fires when the <see cref="SelectOnCreate"/> property has changed.
		/// </summary>
		[LocalizedCategory("PropertyChanged")]
		[LocalizedDescription("ViewInteractor_SelectOnCreateChangedDescription")]
		public event EventHandler SelectOnCreateChanged {
			add {
				Events.AddHandler(EventSelectOnCreateChanged, value);
			}
			remove {
				Events.RemoveHandler(EventSelectOnCreateChanged, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectOnCreateChanged"/> event and dispatches
		/// a notification.
		/// </summary>
		/// <param name="e">
		/// Event data.
		/// </param>
		protected virtual void OnSelectOnCreateChanged(EventArgs e) {
			FireEvent(EventSelectOnCreateChanged, e);
		}

		#endregion

		/// <summary>
		/// Raises an event.
		/// </summary>
		/// <param name="key">the event's key.</param>
		/// <param name="e">Event data.</param>
		protected void FireEvent(object key,EventArgs e)
		{
			EventHandler ev = (EventHandler)Events[key];
			if (ev != null) {
				ev(this, e);
			}
		}

		/// <summary>
		/// Returns null when there is no view or content, or when the content cannot manage
		/// children. AddObject and RemoveObject turn that null into a NotSupportedException.
		/// </summary>
		internal GraphicContainer GetInteractiveContainer() {
			if (View == null || View.Content == null ||
				!View.Content.SupportsChildManagement) {
				return null;
			}
			return View.Content;
		}

		internal GraphicObject HitTest(Point point) {
			if (View == null || View.Content == null)
				return null;
			return View.HitTest(point);
		}

		/// <summary>
		/// Requires View and View.Content to be non-null, because both are dereferenced without a
		/// check. When the content has no site, the site of the first selected object is used
		/// instead. If there is no selection or no site, this returns null and the caller makes its
		/// change without a transaction.
		/// </summary>
		internal DesignerTransaction CreateTransaction(string description) {
			ISite site = View.Content.Site;
			if (site == null) {
				SelectionService sel = View.Selection;
				if (sel.SelectedCount == 0)
					return null;
				GraphicObject[] objs = sel.GetSelectedObjects();
				GraphicObject obj = objs[0];
				site = obj.Site;
			}
			if (site == null)
				return null;
			return DiagramUtil.CreateTransaction(site, description);
		}

		/// <summary>
		/// A null container means the interactive container of the view. Steps run in this order:
		/// add, initialize, optionally select, then commit, so the selection change is part of the
		/// same undoable transaction.
		/// </summary>
		internal void AddObject(GraphicObject obj, GraphicContainer container) {
			if (container == null)
				container = GetInteractiveContainer();
			if (container != null) {
				DesignerTransaction transaction =
					CreateTransaction(String.Format(ILOG.Diagrammer.Properties.Resources.ViewInteractor_CreateObjectTransactionDescription,
						obj.GetType().Name));
				try {
					DiagramView view = View;
					DiagramUtil.AddGraphicObject(container, obj);
					DiagramUtil.InitializeNewGraphicObject(obj, null);
					if (SelectOnCreate)
						view.Selection.SetSelectedObjects(new GraphicObject[] {obj});
					if (transaction != null)
						transaction.Commit();
				} finally {
					if (transaction != null && !transaction.Committed)
						transaction.Cancel();
				}
			} else {
				// Reached when no container was passed and the view content does not support child
				// management.
				throw new NotSupportedException("Cannot add objects to this type of container.");
			}
		}

		/// <summary>
		/// Always removes from the interactive container of the view, never from an explicit
		/// container.
		/// </summary>
		internal void RemoveObject(GraphicObject obj) {
			GraphicContainer container = GetInteractiveContainer();
			if (container != null) {
				DesignerTransaction transaction =
					CreateTransaction(String.Format(ILOG.Diagrammer.Properties.Resources.ViewInteractor_RemoveObjectTransactionDescription,
						obj.GetType().Name));
				try {
					DiagramUtil.RemoveGraphicObject(container, obj);
				} finally {
					if (transaction != null)
						transaction.Commit();
				}
			} else {
				throw new NotSupportedException("Cannot remove objects from this type of container.");
			}
		}

		/// <summary>
		/// This function is called when a mouse button is pressed
		/// and the interactor is about to enter an on going operation.
		/// Usually you should call <see cref="StartInteraction"/>
		/// to start interaction if the mouse event is interesting.
		/// </summary>
		/// <param name="e">
		/// Mouse event information.
		/// </param>
		protected internal virtual void OnMouseDown(MouseEventArgs e) {}

		/// <summary>
		/// This function is called when a mouse button is released
		/// and the interactor is about to validate an on going operation.
		/// Usually you should call <see cref="ViewInteractor.StopInteraction"/>
		/// to stop interaction if the mouse event is interesting.
		/// </summary>
		/// <param name="e">
		/// Mouse event information.
		/// </param>
		protected internal virtual void OnMouseUp(MouseEventArgs e) {}

		/// <summary>
		/// This function is called when a mouse button is clicked.
		/// </summary>
		/// <param name="e">
		/// Mouse event information.
		/// </param>
		protected internal virtual void OnMouseClick(MouseEventArgs e) {}

		/// <summary>
		/// This function is called when a mouse button is double-clicked.
		/// </summary>
		/// <param name="e">
		/// Mouse event information.
		/// </param>
		protected internal virtual void OnMouseDoubleClick(MouseEventArgs e) {}

		/// <summary>
		/// This function is called when mouse has moved.
		/// </summary>
		/// <param name="e">
		/// Mouse event information.
		/// </param>
		protected internal virtual void OnMouseMove(MouseEventArgs e) {}

		/// <summary>
		/// This function is called when the mouse wheel
		/// has moved.
		/// </summary>
		/// <param name="e">
		/// Mouse event information.
		/// </param>
		protected internal virtual void OnMouseWheel(MouseEventArgs e) {}

		/// <summary>
		/// This function is called when mouse has entered some
		/// <see cref="DiagramView"/>.
		/// </summary>
		/// <param name="e">
		/// Mouse event information.
		/// </param>
		protected internal virtual void OnMouseEnter(EventArgs e) {}

		/// <summary>
		/// This function is called when mouse has left some
		/// <see cref="DiagramView"/>.
		/// </summary>
		/// <param name="e">
		/// Mouse event information.
		/// </param>
		protected internal virtual void OnMouseLeave(EventArgs e) {}
		
		/// <summary>
		/// This function is called when a keyboard key is down. 
		/// </summary>
		/// <param name="e">
		/// Keyboard event information.
		/// </param>
		protected internal virtual void OnKeyDown(KeyEventArgs e) {}

		/// <summary>
		/// This function is called when a keyboard key is up. 
		/// </summary>
		/// <param name="e">
		/// Keyboard event information.
		/// </param>
		protected internal virtual void OnKeyUp(KeyEventArgs e) {}

		/// <summary>
		/// This function is called when a keyboard key has been pressed. 
		/// </summary>
		/// <param name="e">
		/// Keyboard event information.
		/// </param>
		protected internal virtual void OnKeyPress(KeyPressEventArgs e) {}

		/// <summary>
		/// Helper function for dispatching mouse down events.
		/// </summary>
		/// <param name="target">
		/// The underlying graphic object for the MouseEvent.
		/// </param>
		/// <param name="e">
		/// Event that has triggered this interaction.
		/// </param>
		/// <returns>
		/// True if the event was consumed and the standard behavior
		/// should not take place.
		/// </returns>
		protected bool DispatchMouseDownEvent(GraphicObject target,
											  MouseEventArgs e) {
			return DispatchMouseDownEvent(target, null, e).Consumed;
		}

		/// <summary>
		///		Helper function for dispatching mouse down events.
		/// </summary>
		/// <param name="target">The graphic object hitted.</param>
		/// <param name="layer">The layer where the object is, it's the
		/// content layer is the paramater is null.</param>
		/// <param name="e">The event.</param>
		/// <returns>The created event argument.</returns>
		internal ObjectMouseEventArgs DispatchMouseDownEvent(GraphicObject target,
															 GraphicLayer layer,
															 MouseEventArgs e) {
			// A null layer means the content layer of the view, which is also what the
			// two-argument overloads pass.
			if (layer == null) {
				layer = View.ContentLayer;
			}
			// Converts the mouse event into object-level arguments for the given layer. Consumed
			// on the returned arguments reports whether a handler took the event.
			ObjectMouseEventArgs args = View.ToObjectMouseEventArgs(layer, target, e);
			DiagramView.DispatchObjectEvent(
				View,
				new DiagramView.ObjectEventDispatcher(GraphicObject.OnMouseDownDispatcher),
				target,
				args);
			return args;
		}

		/// <summary>
		/// Helper function for dispatching mouse up events.
		/// </summary>
		/// <param name="target">
		/// The underlying graphic object for the MouseEvent.
		/// </param>
		/// <param name="e">
		/// Event that has triggered this interaction.
		/// </param>
		/// <returns>
		/// True if the event was consumed and the standard behavior
		/// should not take place.
		/// </returns>
		protected bool DispatchMouseUpEvent(GraphicObject target,
											MouseEventArgs e) {
			return DispatchMouseUpEvent(target, null, e).Consumed;
		}

		/// <summary>
		///		Helper function for dispatching mouse up events.
		/// </summary>
		/// <param name="target">The graphic object hitted.</param>
		/// <param name="layer">The layer where the object is, it's the
		/// content layer is the paramater is null.</param>
		/// <param name="e">The event.</param>
		/// <returns>The created event argument.</returns>
		internal ObjectMouseEventArgs DispatchMouseUpEvent(GraphicObject target,
														   GraphicLayer layer,
														   MouseEventArgs e) {
			if (layer == null) {
				layer = View.ContentLayer;
			}
			// Passes the click count recorded at mouse-down, so handlers of the release see the
			// count of the press that began it.
			ObjectMouseEventArgs args = View.ToObjectMouseEventArgs(
				layer, target, e, View.LastMouseDownClicks);
			DiagramView.DispatchObjectEvent(
				View,
				new DiagramView.ObjectEventDispatcher(GraphicObject.OnMouseUpDispatcher),
				target,
				args);
			return args;
		}

		/// <summary>
		/// Helper function for dispatching mouse move events.
		/// </summary>
		/// <param name="target">
		/// The underlying graphic object for the MouseEvent.
		/// </param>
		/// <param name="e">
		/// Event that has triggered this interaction.
		/// </param>
		/// <returns>
		/// True if the event was consumed and the standard behavior
		/// should not take place.
		/// </returns>
		protected bool DispatchMouseMoveEvent(GraphicObject target,
											  MouseEventArgs e) {
			return DispatchMouseMoveEvent(target, null, e).Consumed;
		}

		/// <summary>
		///		Helper function for dispatching mouse move events.
		/// </summary>
		/// <param name="target">The graphic object hitted.</param>
		/// <param name="layer">The layer where the object is, it's the
		/// content layer is the paramater is null.</param>
		/// <param name="e">The event.</param>
		/// <returns>The created event argument.</returns>
		internal ObjectMouseEventArgs DispatchMouseMoveEvent(GraphicObject target,
															 GraphicLayer layer,
															 MouseEventArgs e) {
			if (layer == null) {
				layer = View.ContentLayer;
			}
			ObjectMouseEventArgs args = View.ToObjectMouseEventArgs(layer, target, e);
			DiagramView.DispatchObjectEvent(
				View,
				new DiagramView.ObjectEventDispatcher(GraphicObject.OnMouseMoveDispatcher),
				target,
				args);
			return args;
		}

		/// <summary>
		/// Sets the current hovered graphic, which will show its
		/// tool tip.
		/// </summary>
		/// <param name="target">
		/// The graphic object that is hovered.
		/// </param>
		/// <param name="p">
		/// The position at which it is hovered.
		/// </param>
		protected void SetCurrentHovered(GraphicObject target, Point2D p) {
			// Does nothing when no view is attached. AllowsToolTips decides whether hovering shows
			// a tool tip.
			if (_view != null) {
				_view.SetCurrentHovered(target, _view.ContentLayer,
										true, true, AllowsToolTips, p);
			}
		}

		/// <summary>
		/// Determines if this interactor should receive mouse
		/// move events for every graphic object that is hoevered.
		/// </summary>
		/// <param name="obj">
		/// Object considered.
		/// </param>
		/// <returns>
		/// True to indicate that graphic objects under the
		/// mouse should receive events and this view interactor
		/// is interested in those.
		/// </returns>
		protected internal virtual bool ShouldDispatchMouseEvents(GraphicObject obj) {
			return false;
		}

		/// <summary>
		/// Updates the view area where the interaction takes place.
		/// Only that part is repainted.
		/// </summary>
		/// <param name="r">
		/// Area to invalidate, in physical coordinates.
		/// </param>
		protected void InvalidateView(Rectangle r) {
			// Widens the area to cover pixels of outlines drawn on the rectangle edges. For
			// example, (10,10,20,20) becomes (9,9,20,20) and then (7,7,24,24), so it spans 7 to 31
			// instead of 10 to 30.
			r.Offset(-1, -1);
			r.Inflate(2, 2);
			// Requires an attached view, because _view is not checked for null here or in the
			// overload below.
			_view.InternalInvalidate(r);
		}

		/// <summary>
		/// Updates the view where the interaction takes place.
		/// </summary>
		protected void InvalidateView() {
			_view.InternalInvalidate();
		}

		/// <summary>
		/// Called during repaint to draw temporary ghost objects.
		/// </summary>
		/// <param name="context">
		/// The drawing context.
		/// </param>
		protected internal virtual void DrawGhost(DrawingContext context)
			{}

		/// <summary>
		/// Sets the cursor to be used with the view.
		/// </summary>
		/// <param name="cursor">
		/// The cursor to set.
		/// </param>
		protected virtual void SetViewCursor(Cursor cursor) {
			// Requires an attached view.
			_view.CurrentCursor = cursor;
		}

		/// <summary>
		/// Starts some ongoing interaction.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This function calls <see cref="ViewInteractor.StartInteraction()"/>.
		/// </para>
		/// </remarks>
		internal void StartInteractionInternal() {
			StartInteraction();
		}

		/// <summary>
		/// Stop an ongoing interaction.
		/// </summary>
		/// <param name="validate">
		/// True to tell the interaction that it has been validated.
		/// Else the interaction has been canceled.
		/// </param>
		/// <remarks>
		/// <para>
		/// This function calls <see cref="ViewInteractor.StopInteraction(bool)"/>.
		/// </para>
		/// </remarks>
		internal void StopInteractionInternal(bool validate) {
			StopInteraction(validate);
		}

		#region StartOperation events
		/// <summary>
		/// Called to start interaction.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The default implementation sets <see cref="InOperation"/> to true
		/// and calls <see cref="OnStartOperation"/>.
		/// </para>
		/// </remarks>
		protected virtual void StartInteraction() {
			// The flag is set before StartOperation fires, so handlers and the view already see
			// InOperation as true.
			_inOperation = true;
			OnStartOperation(EventArgs.Empty);
			if (View != null) {
				// The view is notified only after the StartOperation subscribers have run.
				View.OnInteractionStarted();
			}
		}

		/// <summary>
		/// Occurs when this interactor starts an interaction session.
		/// </summary>
		[LocalizedDescription("ViewInteractor_StartOperationDescription")]
		[LocalizedCategory("Behavior")]
		public event EventHandler StartOperation {
			add {
				Events.AddHandler(EventStartOperation, value);
			}
			remove {
				Events.RemoveHandler(EventStartOperation, value);
			}
		}

		/// <summary>
		/// Called when this interactor starts an interaction session.
		/// </summary>
		/// <param name="e">
		/// Event data, which is always <see cref="EventArgs.Empty"/>.
		/// </param>
		protected virtual void OnStartOperation(EventArgs e) {
			FireEvent(EventStartOperation, e);
		}
		#endregion

		#region ValidateOperation events
		/// <summary>
		/// Called to end interaction.
		/// </summary>
		/// <param name="validate">
		/// True to tell the interaction that it has been validated,
		/// false if it has been canceled.
		/// </param>
		/// <remarks>
		/// <para>
		/// The default implementation sets <see cref="InOperation"/> to false
		/// and calls <see cref="OnValidateOperation"/> or
		/// <see cref="OnCancelOperation"/>.
		/// </para>
		/// </remarks>
		protected virtual void StopInteraction(bool validate) {
			// The flag is cleared before the validate or cancel notifications, so handlers already
			// see InOperation as false.
			_inOperation = false;
			// Exactly one of ValidateOperation or CancelOperation fires, followed by the matching
			// view notification.
			if (validate) {
				OnValidateOperation(EventArgs.Empty);
				if (View != null) {
					View.OnInteractionValidated();
				}
			} else {
				OnCancelOperation(EventArgs.Empty);
				if (View != null) {
					View.OnInteractionCanceled();
				}
			}
		}

		/// <summary>
		/// Occurs when this interactor validates an interaction session.
		/// </summary>
		[LocalizedDescription("ViewInteractor_ValidateOperationDescription")]
		[LocalizedCategory("Behavior")]
		public event EventHandler ValidateOperation {
			add {
				Events.AddHandler(EventValidateOperation, value);
			}
			remove {
				Events.RemoveHandler(EventValidateOperation, value);
			}
		}

		/// <summary>
		/// Called when this interactor validates an interaction session.
		/// </summary>
		/// <param name="e">
		/// Event data, which is always <see cref="EventArgs.Empty"/>.
		/// </param>
		protected virtual void OnValidateOperation(EventArgs e) {
			FireEvent(EventValidateOperation, e);
		}
		#endregion

		#region CancelOperation events
		/// <summary>
		/// Occurs when this interactor cancels an interaction session.
		/// </summary>
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("ViewInteractor_CancelOperationDescription")]
		public event EventHandler CancelOperation {
			add {
				Events.AddHandler(EventCancelOperation, value);
			}
			remove {
				Events.RemoveHandler(EventCancelOperation, value);
			}
		}

		/// <summary>
		/// Called when this interactor cancels an interaction session.
		/// </summary>
		/// <param name="e">
		/// Event data, which is always <see cref="EventArgs.Empty"/>.
		/// </param>
		protected virtual void OnCancelOperation(EventArgs e)
		{
			FireEvent(EventCancelOperation, e);
		}
		#endregion

		internal bool _inOperation;

		/// <summary>
		/// Gets whether an interaction session is active.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool InOperation {
			get {
				return _inOperation;
			}
			
			protected set {
				_inOperation = value;
			}
		}

		/// <summary>
		/// Returns null when there is no view, no content, no site, or no editor service registered
		/// on the site. Callers must treat null as having no status bar.
		/// </summary>
		internal IDiagrammerEditorService GetEditorService() {
			if (View != null && View.Content != null &&
				View.Content.Site != null) {
				return View.Content.Site.GetService(
					typeof(IDiagrammerEditorService)) as IDiagrammerEditorService;
			}
			return null;
		}

		/// <summary>
		/// Sets the text to be drawn in the status bar or the
		/// diagram editor container.
		/// </summary>
		/// <param name="text">
		/// Text to set. Set to null to reset the status bar to normal.
		/// </param>
		protected void SetStatusBarText(string text) {
			IDiagrammerEditorService editor = GetEditorService();
			if (editor != null) {
				// Null is turned into an empty string, because it is how callers ask for the
				// status bar to be reset. When no editor service is found, this does nothing.
				if (text != null) {
					editor.SetStatusBarText(text);
				} else {
					editor.SetStatusBarText("");
				}
			}
		}

		/// <summary>
		/// The base version only clears the text when no view is attached. Derived interactors
		/// override it to supply their own hints.
		/// </summary>
		protected virtual void UpdateStatusBarText() {
			if (View == null) {
				SetStatusBarText(null);
			}
		}

		/// <summary>
		/// The Cursor is constructed from the bytes inside the using block, before the stream is
		/// disposed.
		/// </summary>
		internal static Cursor GetCursorFromResources(byte[] bytes) {
			using (Stream stream = new MemoryStream(bytes)) {
				return new Cursor(stream);
			}
		}
	}
}
