using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

using ILOG.Diagrammer;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Windows.Forms;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Windows.Forms {
	/// <summary>
	/// Interactor that parameters the view to be panned using
	/// mouse gestures.
	/// </summary>
	/// <remarks>
	/// <para>
	/// You start the pan interaction by pressing the
	/// button specified in the constructor. While
	/// moving with the button down, the view will
	/// be moved accordingly. To stop the interaction
	/// and execute the action just release the mouse button
	/// you started the interaction with.
	/// </para>
	/// </remarks>
	public class PanInteractor : ViewInteractor {
		/// <summary>
		/// Creates a pan interactor which is activated using
		/// the left mouse button.
		/// </summary>
		public PanInteractor() : this(MouseButtons.Left) {}

		private static readonly object EventOpaqueEditChanged = new object();
		private static readonly object EventHoverCursorChanged = new object();
		private static readonly object EventPanCursorChanged = new object();
		private static readonly object EventGhostColorChanged = new object();
		private static readonly object EventDashStyleChanged = new object();

		/// <summary>
		/// Shared defaults. HoverCursor and PanCursor fall back to these on null, and serialization
		/// compares against them by reference.
		/// </summary>
		private static Cursor _defHoverCursor = Cursors.SizeAll;
		private static Cursor _defPanCursor = Cursors.SizeAll;

		private Cursor _hoverCursor = _defHoverCursor;
		private Cursor _panCursor = _defPanCursor;

		/// <summary>
		/// Screen position at mouse-down. The outline mode measures the total pan from this point.
		/// </summary>
		private Point2D _startPt;
		/// <summary>
		/// Position at the last mouse event. Live panning moves by the distance from this point.
		/// </summary>
		private Point2D _prevPt;
		/// <summary>
		/// Transform saved at the start, which is restored when the pan is cancelled.
		/// </summary>
		private Transform _prevTransform;
		/// <summary>
		/// Outline rectangle in physical coordinates, used only when OpaqueEdit is false.
		/// </summary>
		private Rectangle _bbox = Rectangle.Empty;
		private Color _ghostColor = SystemColors.WindowText;
		private DashStyle _ghostDash = DashStyle.Dot;

		/// <summary>
		/// Constructor for setting the mouse buttons that trigger the interactor.
		/// </summary>
		/// <param name="buttons">
		/// The mouse buttons that trigger the pan interactor.
		/// </param>
		public PanInteractor(MouseButtons buttons) : base(buttons) {
			// Matches the DefaultValue(true) on OpaqueEdit, so the designer does not serialize the
			// default.
			_opaqueEdit = true;
		}

		#region GhostColor property and events
		/// <summary>
		/// Color of the ghost lines used for the pan outline.
		/// </summary>
		[LocalizedDescription("PanInteractor_GhostColorDescription")]
		[DefaultValue(typeof(Color), "WindowText")]
		[LocalizedCategory("Appearance")]
		public Color GhostColor {
			get {
				return _ghostColor;
			}
			set {
				if (_ghostColor != value) {
					_ghostColor = value;
					OnGhostColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Fired after the GhostColor has changed.
		/// </summary>
		[LocalizedDescription("PanInteractor_GhostColorChangedDescription")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler GhostColorChanged {
			add {
				Events.AddHandler(EventGhostColorChanged, value);
			}
			remove {
				Events.RemoveHandler(EventGhostColorChanged, value);
			}
		}

		/// <summary>
		/// Called when the GhostColorChanged property has changed,
		/// and fires an event.
		/// </summary>
		protected virtual void OnGhostColorChanged(EventArgs e) {
			FireEvent(EventGhostColorChanged, e);
		}
		#endregion

		#region DashStyle property and events
		/// <summary>
		/// Dash style for pan outline.
		/// </summary>
		[LocalizedDescription("PanInteractor_DashStyleDescription")]
		[DefaultValue(typeof(DashStyle), "Dot")]
		[LocalizedCategory("Appearance")]
		public DashStyle DashStyle {
			get {
				return _ghostDash;
			}
			set {
				if (_ghostDash != value) {
					_ghostDash = value;
					OnDashStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Fired after the DashStyle has changed.
		/// </summary>
		[LocalizedDescription("PanInteractor_DashStyleChangedDescription")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler DashStyleChanged {
			add {
				Events.AddHandler(EventDashStyleChanged, value);
			}
			remove {
				Events.RemoveHandler(EventDashStyleChanged, value);
			}
		}
		
		/// <summary>
		/// Called when the DashStyle property has changed,
		/// and fires an event.
		/// </summary>
		protected virtual void OnDashStyleChanged(EventArgs e) {
			FireEvent(EventDashStyleChanged, e);
		}
		#endregion

		#region OpaqueEdit property and events
		bool _opaqueEdit;

		/// <summary>
		/// Determines whether to use editing with outline.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If <see cref="OpaqueEdit"/> is true,
		/// the entire pan is redrawn as the mouse moves;
		/// otherwise, an outline will first be
		/// shown and the actual move will occur only when
		/// the interaction is terminated.
		/// </para>
		/// </remarks>
		[LocalizedCategory("Behavior")]
		[DefaultValue(true)]
		[LocalizedDescription("PanInteractor_OpaqueEditDescription")]
		public bool OpaqueEdit {
			get {
				return _opaqueEdit;
			}
			
			set {
				if (_opaqueEdit != value) {
					_opaqueEdit = value;
					OnOpaqueEditChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Fires after the OpaqueEdit has changed.
		/// </summary>
		[LocalizedDescription("PanInteractor_OpaqueEditChangedDescription")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler OpaqueEditChanged {
			add {
				Events.AddHandler(EventOpaqueEditChanged, value);
			}
			remove {
				Events.RemoveHandler(EventOpaqueEditChanged, value);
			}
		}

		/// <summary>
		/// Called when the OpaqueEdit property has changed,
		/// and fires an event.
		/// </summary>
		protected virtual void OnOpaqueEditChanged(EventArgs e) {
			FireEvent(EventOpaqueEditChanged, e);
		}
		#endregion

		#region HoverCursor property and events
		/// <summary>
		/// The cursor shown while the mouse hovers the view
		/// outside of a pan operation.
		/// </summary>
		[LocalizedDescription("PanInteractor_HoverCursorDescription")]
		[LocalizedCategory("Appearance")]
		public Cursor HoverCursor {
			get {
				return _hoverCursor;
			}
			
			set {
				if (_hoverCursor != value) {
					// A null value resets the property to the shared default instead of storing
					// null.
					_hoverCursor = (value == null) ? _defHoverCursor : value;
					OnHoverCursorChanged(EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Reference comparison, so an equivalent cursor object that is not the shared default is
		/// still serialized.
		/// </summary>
		internal bool ShouldSerializeHoverCursor() {
			return _hoverCursor != _defHoverCursor;
		}

		internal void ResetHoverCursor() {
			HoverCursor = _defHoverCursor;
		}

		/// <summary>
		/// Fires after the HoverCursor has changed.
		/// </summary>
		[LocalizedDescription("PanInteractor_HoverCursorChangedDescription")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler HoverCursorChanged {
			add {
				Events.AddHandler(EventHoverCursorChanged, value);
			}
			remove {
				Events.RemoveHandler(EventHoverCursorChanged, value);
			}
		}
		
		/// <summary>
		/// Called when the HoverCursor property has changed,
		/// and fires an event.
		/// </summary>
		protected virtual void OnHoverCursorChanged(EventArgs e) {
			FireEvent(EventHoverCursorChanged, e);
		}
		#endregion

		#region PanCursor property and events
		/// <summary>
		/// The cursor shown during panning.
		/// </summary>
		[LocalizedDescription("PanInteractor_PanCursorDescription")]
		[LocalizedCategory("Appearance")]
		public Cursor PanCursor {
			get {
				return _panCursor;
			}
			
			set {
				if (_panCursor != value) {
					// A null value resets the property to the shared default instead of storing
					// null.
					_panCursor = (value == null) ? _defPanCursor : value;
					OnPanCursorChanged(EventArgs.Empty);
				}
			}
		}
		
		internal bool ShouldSerializePanCursor() {
			return _panCursor != _defPanCursor;
		}

		internal void ResetPanCursor() {
			PanCursor = _defPanCursor;
		}

		/// <summary>
		/// Fires after the PanCursor has changed.
		/// </summary>
		[LocalizedDescription("PanInteractor_PanCursorChangedDescription")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler PanCursorChanged {
			add {
				Events.AddHandler(EventPanCursorChanged, value);
			}
			remove {
				Events.RemoveHandler(EventPanCursorChanged, value);
			}
		}
		
		/// <summary>
		/// Called when the PanCursor property has changed,
		/// and fires an event.
		/// </summary>
		protected virtual void OnPanCursorChanged(EventArgs e) {
			FireEvent(EventPanCursorChanged, e);
		}
		#endregion

		/// <summary>
		/// Handler called when the View has changed; reset the cursor.
		/// </summary>
		protected override void OnViewChanged(ViewChangedEventArgs args) {
			// The old view gets its cursor back. By the time this runs the View setter has already
			// stored the new view, so SetViewCursor applies the hover cursor to the new view.
			DiagramView oldView = args.OldView;
			if (oldView != null) {
				oldView.RestoreCursor();
			}

			DiagramView newView = args.NewView;
			if (newView != null) {
				SetViewCursor(HoverCursor);
			}

			// Subscribers are notified only after the cursors have been swapped.
			base.OnViewChanged(args);
		}

		/// <summary>
		/// Overrides the OnMouseDown function.
		/// Starts the interaction with the Mouse is pressed.
		/// </summary>
		/// <param name="e">
		/// MouseEvent description.
		/// </param>
		protected internal override void OnMouseDown(MouseEventArgs e) {
			// Starts only for one of the configured buttons with no modifier keys held, so
			// modified presses stay free for other behaviour.
			if ((e.Button & _button) != 0 &&
				Control.ModifierKeys == 0) {
				_startPt = new Point2D(e.X, e.Y);
				_prevPt = _startPt;
				// The outline starts as the visible view rectangle and is then shifted with the
				// mouse.
				_bbox = _view.ViewRectangle;
				StartInteraction();
				// In outline mode the area is invalidated so DrawGhost paints the initial outline.
				if (!_opaqueEdit)
					InvalidateView(_bbox);
			}
		}
		
		/// <summary>
		/// Overrides the OnMouseMove function.
		/// Pans the view, or moves its outline, while the interaction
		/// is active; otherwise shows the hover cursor.
		/// </summary>
		/// <param name="e">
		/// MouseEvent description.
		/// </param>
		protected internal override void OnMouseMove(MouseEventArgs e) {
			if (InOperation)
			{
				Point2D pt = new Point2D(e.X, e.Y);
				// Deltas are taken from the previous event, not the start point, because each live
				// translation builds on the last one.
				float dx = e.X - _prevPt.X;
				float dy = e.Y - _prevPt.Y;
				if (_opaqueEdit) {
					TranslateView(dx, dy);
				} else {
					// The area is invalidated both before and after the shift, so the old outline
					// is erased and the new one painted. The casts truncate fractional deltas.
					InvalidateView(_bbox);
					_bbox.X += (int)dx;
					_bbox.Y += (int)dy;
					InvalidateView(_bbox);
				}
				// _prevPt is updated in both modes. Outline mode needs it at mouse-up to compute
				// the total offset.
				_prevPt = pt;
			} else {
				// Outside an operation, moving the mouse reasserts the hover cursor.
				SetViewCursor(HoverCursor);
			}
		}

		/// <summary>
		/// Overrides the OnMouseUp function.
		/// Ends the interaction once the mouse is released.
		/// </summary>
		/// <param name="e">
		/// MouseEvent description.
		/// </param>
		protected internal override void OnMouseUp(MouseEventArgs e) {
			if (InOperation) {
				if (!_opaqueEdit) {
					// The total offset uses the last move position, not the release position. For
					// example, a start of (100,50) and a last move of (130,40) pan by (30,-10).
					float dx = _prevPt.X - _startPt.X;
					float dy = _prevPt.Y - _startPt.Y;
					// The whole view is invalidated so the outline disappears along with the
					// translated content.
					InvalidateView();
					TranslateView(dx, dy);
					StopInteraction(true);
				} else {
					// In live mode the view has already been translated during the moves, so only
					// validation is left.
					StopInteraction(true);
				}
			}
		}

		/// <summary>
		/// Abort the interaction is the escape key is pressed.
		/// </summary>
		/// <param name="e">
		/// Keyboard event descriptor.
		/// </param>
		protected internal override void OnKeyDown(KeyEventArgs e) {
			if (this._inOperation && e.KeyCode == Keys.Escape) {
				// The outline area is invalidated so the ghost is erased once InOperation turns
				// false.
				if (!_opaqueEdit)
					InvalidateView(_bbox);
				// Cancelling restores the transform saved at the start, which undoes any live
				// panning.
				StopInteraction(false);
			}
		}

		/// <summary>
		/// Pan the view.
		/// </summary>
		/// <param name="dx">
		/// X offset.
		/// </param>
		/// <param name="dy">
		/// Y offset.
		/// </param>
		protected virtual void TranslateView(float dx, float dy) {
			// Requires an attached view.
			_view.Translate(dx, dy);
		}
		
		/// <summary>
		/// Starts the interaction.
		/// </summary>
		protected override void StartInteraction() {
			// The base call runs first, so InOperation is already true when the status text is
			// chosen below.
			base.StartInteraction();
			SetViewCursor(PanCursor);
			// The flag is set here and cleared in StopInteraction under the same OpaqueEdit test.
			// OpaqueEdit must therefore not change during an operation, or the flag is left set.
			if (_opaqueEdit)
				((IDiagramView)_view).AdjustingTransform = true;
            // Saved after the base start and before any move, so a cancel returns to exactly this
            // transform.
            _prevTransform = _view.Transform;
			UpdateStatusBarText();
		}

		/// <summary>
		/// Stop the current interaction; resetting the cursor,
		/// notifying the view of the operation beeing over.
		/// </summary>
		/// <param name="validate">
		/// Whether or not the edition is validated.
		/// </param>
		protected override void StopInteraction(bool validate) {
			// The order matters here. The transform is restored and the state reset while
			// InOperation is still true. The base call then clears the flag and raises the events,
			// and only after that is the status text updated, so it shows the idle hint.
			SetViewCursor(HoverCursor);
			// Only a cancel restores the transform. A validated pan keeps whatever translation was
			// applied.
			if (!validate)
				_view.Transform = _prevTransform;
			if (_opaqueEdit)
				((IDiagramView)_view).AdjustingTransform = false;
			_prevTransform = Transform.Identity;
			_bbox = Rectangle.Empty;
			_startPt = Point2D.Empty;
			base.StopInteraction(validate);
			UpdateStatusBarText();
		}

		/// <summary>
		/// Updates the status bar text of the model editor.
		/// </summary>
		protected override void UpdateStatusBarText() {
			string st = null;
			if (View != null) {
				if (!InOperation)
					st = ILOG.Diagrammer.Properties.Resources.PanInteractor_Status_NoOp;
				else
					st = ILOG.Diagrammer.Properties.Resources.PanInteractor_Status_InOp;
			}
			SetStatusBarText(st);
		}

		/// <summary>
		/// Draws the ghost lines representing the outline of the
		/// panned view area; used when <see cref="OpaqueEdit"/>
		/// is false.
		/// </summary>
		/// <param name="context">
		/// The drawing context.
		/// </param>
		protected internal override void DrawGhost(DrawingContext context) {
			// Ghosts are drawn only during an outline-mode operation. In live mode the view itself
			// moves.
			if (!_inOperation || _opaqueEdit)
				return;

			Graphics graphics = context.Graphics;
			// A width of 0 gives a one-pixel pen whatever the graphics transform is.
			using (Pen linePen = new Pen(_ghostColor, 0.0f)) {
				SmoothingMode oldMode = graphics.SmoothingMode;
				try {
					// Antialiasing is turned off so the dashed outline stays crisp. The caller's
					// mode is restored in the finally block, even if drawing throws.
					graphics.SmoothingMode = SmoothingMode.None;
					linePen.DashCap = System.Drawing.Drawing2D.DashCap.Flat;
					linePen.DashStyle = DashStyle;
					graphics.DrawRectangle(linePen, _bbox.X, _bbox.Y,
						_bbox.Width, _bbox.Height); 
				} finally {
					graphics.SmoothingMode = oldMode;
				}
			}
		}
	}
}
