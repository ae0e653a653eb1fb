/*
 * Lets the user select objects in a diagram view and then move, copy or reparent them by dragging.
 * OnMouseDown hit-tests and updates the selection. From there a gesture goes one of two ways. One
 * way is a rubber-band rectangle, which the base drag-rectangle logic runs and DoIt applies. The
 * other is a drag: once the mouse passes the system drag threshold, OnMouseMove opens a designer
 * transaction, saves start locations and builds ghosts. Each later move re-evaluates copy mode,
 * translates the ghosts and updates the drop target. OnMouseUp applies the result, and
 * StopInteraction commits or cancels the transaction and clears the per-gesture state. Ghosts are
 * tied to their originals through a property key. Most behaviour switches are read live from the
 * view's selection style.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections.ObjectModel;
using System.Collections;
using System.Collections.Specialized;
using ILOG.Diagrammer.Util;

using ILOG.Diagrammer.Design;
using ControlPaint = System.Windows.Forms.ControlPaint;

namespace ILOG.Diagrammer.Windows.Forms
{
    /// <summary>
    /// Represents an interactor that can select <see cref="GraphicObject"/>s
    /// in a <see cref="DiagramView"/>.
    /// </summary>
    /// <remarks>
    /// <para>You can customize the behavior of a SelectInteractor by setting the following properties:
    /// <see cref="MultipleSelection"/>, <see cref="RectangleSelection"/>,
    /// <see cref="CanCopy"/>, <see cref="CanMove"/>,
    /// <see cref="CanReparent"/> and <see cref="CanEditText"/>.
    /// </para>
    /// </remarks>
    public class SelectInteractor : DragRectangleInteractor
    {
        /// <summary>
        /// The move cursor.
        /// </summary>
        private Cursor _moveCursor = Cursors.SizeAll;

        /// <summary>
        /// The hover cursor.
        /// </summary>
        private Cursor _hoverCursor
            = _defHoverCursor;

        /// <summary>
        /// The copy cursor.
        /// </summary>
        private Cursor _copyCursor
            = _defCopyCursor;

        /// <summary>
        /// The reparent cursor.
        /// </summary>
        private Cursor _reparentCursor
            = _defReparentCursor;

        /// <summary>
        /// The copy reparent cursor.
        /// </summary>
        private Cursor _copyReparentCursor
            = _defCopyReparentCursor;

        /// <summary>
        /// The default hover cursor.
        /// </summary>
        private static readonly
            Cursor _defHoverCursor
            = ViewInteractor.GetCursorFromResources(
            ILOG.Diagrammer.Properties.Resources.move);

        /// <summary>
        /// The default reparent cursor.
        /// </summary>
        private static readonly
            Cursor _defReparentCursor
            = ViewInteractor.GetCursorFromResources(
            ILOG.Diagrammer.Properties.Resources.reparent);

        /// <summary>
        /// The default copy cursor.
        /// </summary>
        private static readonly
            Cursor _defCopyCursor
            = ViewInteractor.GetCursorFromResources(
            ILOG.Diagrammer.Properties.Resources.copysel);

        /// <summary>
        /// The default copy reparent cursor.
        /// </summary>
        private static readonly
            Cursor _defCopyReparentCursor
            = ViewInteractor.GetCursorFromResources(
            ILOG.Diagrammer.Properties.Resources.reparentcopy);

        /// <summary>
        /// Identity keys for the inherited Events handler list. Each changed event adds, removes
        /// and fires its handlers under its own key object, so the interactor needs no delegate
        /// field per event.
        /// </summary>
        static readonly object EventMoveCursorChanged = new object();
        static readonly object EventHoverCursorChanged = new object();
        static readonly object EventCopyCursorChanged = new object();
        static readonly object EventReparentCursorChanged = new object();
        static readonly object EventCopyReparentCursorChanged = new object();
        static readonly object EventNoSnapModifierChanged = new object();
        static readonly object EventCopyModifierChanged = new object();
        static readonly object EventReparentModifierChanged = new object();
        static readonly object EventChildSelectionModifierChanged = new object();

        /// <summary>
        /// Property key placed in a ghost's Properties, pointing back to the selected object the
        /// ghost stands for. During instant moving without copying, the ghost is the object itself,
        /// so RemoveGhosts removes the key instead of disposing the ghost.
        /// </summary>
        static readonly object SelectedObjectProperty = new object();

        /// <summary>
        /// A modifier set that UpdateDropTarget, UpdateCopyMode, TranslateObjects or OnMouseDown
        /// checks. It is read from the view's selection style on every access, so it needs a view
        /// and follows later style changes. OnMouseDown requires all of its keys to be held,
        /// because it compares with ==.
        /// </summary>
        internal Keys ChildSelectionModifier
        {
            get
            {
                return _view.SelectionLayer.SelectionStyle.ChildSelectionModifier;
            }
        }

        /// <summary>
        /// While any key of this set is held, UpdateDropTarget rejects reparenting, and releasing
        /// the mouse then moves or copies within the current parent.
        /// </summary>
        internal Keys NoReparentModifier
        {
            get
            {
                return _view.SelectionLayer.SelectionStyle.NoReparentModifier;
            }
        }

        /// <summary>
        /// Copy mode needs only one key of this set to be held, because it is tested with a bitwise
        /// AND compared to zero. It is re-checked at mouse down, on every drag move and on Control
        /// or Shift key transitions.
        /// </summary>
        internal Keys CopyModifier
        {
            get
            {
                return _view.SelectionLayer.SelectionStyle.CopyModifier;
            }
        }

        /// <summary>
        /// Holding any key of this set skips grid snapping in TranslateObjects, even when
        /// SnapToGrid is true.
        /// </summary>
        internal Keys NoSnapModifier
        {
            get
            {
                return _view.SelectionLayer.SelectionStyle.NoSnapModifier;
            }
        }

        /// <summary>
        /// Packs the four per-gesture booleans below. Reset clears all of them at the end of each
        /// interaction.
        /// </summary>
        private BitVector32 _flag = new BitVector32();

        /// <summary>
        /// Set while a rubber-band selection is in progress. Mouse moves and mouse up are then
        /// handed to the base drag-rectangle logic, and GetOperationCursor returns null.
        /// </summary>
        private static readonly int DragSelRectFlag
          = BitVector32.CreateMask();
        /// <summary>
        /// CreateMask chained on the previous mask yields the next free bit. This flag marks a
        /// Shift or Control click on an already selected object. If no drag follows, the object is
        /// deselected on mouse up.
        /// </summary>
        private static readonly int DeselectSelFlag
          = BitVector32.CreateMask(DragSelRectFlag);
        /// <summary>
        /// Marks a plain click on the object that is already primary. If no drag follows, its
        /// selection graphic is told it was reselected on mouse up.
        /// </summary>
        private static readonly int ReselectFlag
          = BitVector32.CreateMask(DeselectSelFlag);
        /// <summary>
        /// Set once the mouse has moved past half the system drag size. Only after this are a
        /// transaction, saved locations and ghosts created. Mouse up uses it to tell a click from a
        /// drag.
        /// </summary>
        private static readonly int MoveStartedFlag
          = BitVector32.CreateMask(ReselectFlag);

        private void SetFlag(int flag, bool value)
        {
            _flag[flag] = value;
        }

        private bool GetFlag(int flag)
        {
            return _flag[flag];
        }



        /// <summary>
        /// Client coordinates of the last mouse down. They are used for the drag threshold and for
        /// the double-click distance check, and Reset does not clear them.
        /// </summary>
        Point _mouseDownLocation = System.Drawing.Point.Empty;
        /// <summary>
        /// The mouse-down point in content coordinates, found through the inverse view transform.
        /// TranslateObjects maps it back with the current transform, so the drag offset stays right
        /// when the view scrolls or zooms mid-drag.
        /// </summary>
        Point2D _mouseDownContentLocation = System.Drawing.Point.Empty;
        /// <summary>
        /// Selectable form of the object under the mouse at mouse down. It anchors the drag offset,
        /// the copy checks and the drop-target checks. When it is null, the click started a
        /// rectangle or cleared the selection.
        /// </summary>
        GraphicObject _hitTestObj;
        /// <summary>
        /// Copy of the mouse-down hit object that survives Reset, because OnMouseDoubleClick needs
        /// it after StopInteraction has cleared _hitTestObj.
        /// </summary>
        private GraphicObject _mouseDownObject;
        /// <summary>
        /// Ghosts drawn during a drag, one for each top-level transaction object that can be
        /// copied, reparented or moved. It is null until the first move past the threshold, and
        /// null again after RemoveGhosts.
        /// </summary>
        private List<GraphicObject> _ghostObjs;
        /// <summary>
        /// Union of the ghost render bounds in view coordinates. It stays Rectangle2D.Invalid until
        /// the first non-empty ghost is added, and it drives repaint invalidation.
        /// </summary>
        private Rectangle2D _ghostBounds;
        /// <summary>
        /// Start Location of every object in the transaction, captured once when the drag starts.
        /// Translations are added to these values rather than to current positions, so repeated
        /// moves never accumulate error.
        /// </summary>
        private Dictionary<GraphicObject, Point2D> _savedLocation;
        /// <summary>
        /// The designer transaction opened at drag start. It groups all location changes so one
        /// undo reverts the whole drag.
        /// </summary>
        private DesignerTransaction _currentTransaction;
        /// <summary>
        /// The top-level selected objects taking part in the gesture, used as a set (every value is
        /// true). It is snapshotted so it does not follow later selection changes.
        /// </summary>
        private IDictionary<GraphicObject, Boolean> _objectsInTransaction;
        /// <summary>
        /// True while the copy modifier is held, copying is allowed and the hit object can be
        /// copied.
        /// </summary>
        private Boolean _copying;
        /// <summary>
        /// True when the selection style enables instant editing and moving, and every transaction
        /// object is movable. The originals then move live instead of ghosts.
        /// </summary>
        private Boolean _instantMoving;
        /// <summary>
        /// Result of the latest UpdateDropTarget call. It is true only when a drop target other
        /// than the hit object's current logical parent was accepted.
        /// </summary>
        private Boolean _reparenting;
        /// <summary>
        /// Mouse offset from the hit object's bounds origin, in view coordinates, taken at mouse
        /// down. It keeps the same grab point under the cursor while dragging.
        /// </summary>
        private Point2D _selDelta;
        /// <summary>
        /// True when the hit object can be neither copied, moved nor reparented. In that case a
        /// drag past the threshold ends the interaction instead of opening a transaction.
        /// </summary>
        private Boolean _cannotMoveCopyOrReparent;

        /// <summary>
        /// Creates a new instance and configures it to react on 
        /// <see cref="MouseButtons.Left"/>.
        /// </summary>
        public SelectInteractor()
            : this(MouseButtons.Left)
        {
        }

        /// <summary>
        /// Creates a new instance and configures it to react on the specified
        /// <paramref name="buttons"/>.
        /// </summary>
        /// <param name="buttons">The mouse buttons to react on.</param>
        public SelectInteractor(MouseButtons buttons)
            : base(buttons)
        {
        }

        /// <summary>
        /// Gets the applicable selection style.
        /// </summary>
        public SelectionStyle SelectionStyle
        {
            get
            {
                return _view.SelectionLayer.SelectionStyle;
            }
        }

        private SelectionLayer SelectionLayer
        {
            get
            {
                return _view.SelectionLayer;
            }
        }

        /// <summary>
        /// The <see cref="DiagramView"/>'s selection.
        /// </summary>
        /// <returns>Gets the view's selection.</returns>
        public SelectionService Selection
        {
            get
            {
                return _view.Selection;
            }
        }

        private ICollection<GraphicObject> SelectedObjects
        {
            get
            {
                return _view.SelectionLayer.SelectedObjects;
            }
        }

        /// <summary>
        /// Reports false to the base class for this interactor.
        /// </summary>
        internal protected override Boolean DrawsGhostOnTop
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets whether moved objects are snapped to the grid.
        /// </summary>
        /// <returns>Whether to snap to the grid.</returns>
        protected virtual Boolean SnapToGrid
        {
            // Like the properties below, this forwards to the current selection style on each
            // access, so subclasses can override the behaviour without changing the shared style.
            get
            {
                return this.SelectionStyle.SnapToGrid;
            }
        }

        /// <summary>
        /// Gets or sets whether to perform InstantEditing or snapping.
        /// The default of false provokes snapping and translations.
        /// You need to set it to true for free-hand drawing.
        /// </summary>
        /// <value><b>true</b> to apply InstantEditing; otherwise, <b>false</b>.</value>
        /// <returns>Whether to apply InstantEditing.</returns>
        protected virtual Boolean InstantEditing
        {
            // Only takes effect together with CanMove. ComputeInstantMoving also needs every
            // transaction object to be movable before live moving is used.
            get
            {
                return this.SelectionStyle.InstantEditing;
            }
        }

        /// <summary>
        /// Gets or sets whether multiples objects can be selected at the same time.
        /// </summary>
        /// <value><b>true</b> to allow mutliple selection; otherwise, <b>false</b>.</value>
        /// <returns>Whether to allow multiple selection.</returns>
        protected virtual Boolean MultipleSelection
        {
            // When false, Shift or Control no longer add to the selection, and a click on empty
            // space only clears the selection instead of starting a rectangle.
            get
            {
                return this.SelectionStyle.MultipleSelection;
            }
        }

        /// <summary>
        /// Gets or sets whether a rectangle can be drawn to select objects.
        /// </summary>
        /// <value><b>true</b> to allow rectangle selection; otherwise, <b>false</b>.</value>
        /// <returns>Whether to allow rectangle selection.</returns>
        /// <seealso cref="MultipleSelection"/>
        protected virtual Boolean RectangleSelection
        {
            // Has effect only while MultipleSelection is also true. OnMouseDown checks both before
            // starting a rubber band on empty space.
            get
            {
                return this.SelectionStyle.RectangleSelection;
            }
        }

        /// <summary>
        /// Gets or sets whether copying of objects can be performed.
        /// </summary>
        /// <value><b>true</b> to enable copying; otherwise, <b>false</b>.</value>
        /// <returns>Whether to enable copying.</returns>
        protected virtual Boolean CanCopy
        {
            get
            {
                // Checked at mouse down, on each drag move through UpdateCopyMode, and on Control
                // or Shift key changes. Turning it off mid-drag leaves copy mode at the next
                // update.
                return this.SelectionStyle.CanCopy;
            }
        }

        /// <summary>
        /// Gets or sets whether objects can be moved.
        /// </summary>
        /// <value><b>true</b> to enable moving; otherwise, <b>false</b>.</value>
        /// <returns>Whether to enable moving.</returns>
        protected virtual Boolean CanMove
        {
            get
            {
                // When false, plain moves are not applied on mouse up, instant moving is disabled,
                // and the hover cursor is not shown over objects.
                return this.SelectionStyle.CanMove;
            }
        }

        /// <summary>
        /// Gets or sets whether children can be reparented to another container.
        /// </summary>
        /// <value><b>true</b> to enable reparenting; otherwise, <b>false</b>.</value>
        /// <returns>Whether to enable reparenting.</returns>
        protected virtual Boolean CanReparent
        {
            get
            {
                // When false, UpdateDropTarget never accepts a drop target, so a drag can still
                // move or copy but never changes parents.
                return this.SelectionStyle.CanReparent;
            }
        }

        /// <summary>
        /// Gets or sets whether you can start editing a label by clicking on it.
        /// </summary>
        /// <value><c>true</c> if you can start editing a label by clicking on it, <c>false</c> otherwise.</value>
        protected virtual Boolean CanEditText
        {
            get
            {
                // Gates double-click text editing in OnMouseDoubleClick, together with
                // AllowTextEditing on the clicked object.
                return this.SelectionStyle.CanEditText;
            }
        }

        /// <summary>
        /// Gets or sets whether clicking on an object will provoke the usual event dispatching.
        /// </summary>
        /// <value><c>true</c> to enable event dispatching, <c>false</c> otherwise.</value>
        protected virtual Boolean CanDispatchEvents
        {
            get
            {
                // When false, ShouldDispatchMouseEvents always returns false, so clicks on content
                // objects drive selection and are never handed to the objects.
                return this.SelectionStyle.CanDispatchEvents;
            }
        }

        /// <summary>
        /// Gets or sets the primary selection policy, i.e. when multiple objects are selected it 
        /// controls whether the primary selected object becomes the first or the last selected object.
        /// </summary>
        protected virtual PrimarySelectionPolicy PrimarySelectionPolicy
        {
            get
            {
                // OnMouseDown acts only on the LastSelected value, which makes a newly added
                // object primary. Other values leave the primary choice to the selection service.
                return this.SelectionStyle.PrimarySelectionPolicy;
            }
        }

        /// <summary>
        /// Gets or sets the cursor for the copy mode.
        /// </summary>
        [LocalizedDescription("SelectInteractor_CopyCursorDescription")]
        [LocalizedCategory("Appearance")]
        public Cursor CopyCursor
        {
            get
            {
                return _copyCursor;
            }
            set
            {
                // The comparison is made with the incoming value before null is replaced.
                // Assigning null stores the default cursor, and the changed event is raised
                // whenever the incoming value differs from the stored one.
                if (_copyCursor != value)
                {
                    _copyCursor = (value == null) ? _defCopyCursor : value;
                    this.OnCopyCursorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Follows the ShouldSerialize/Reset naming pattern that the WinForms designer discovers by
        /// reflection. It compares by reference, so only a cursor other than the shared default
        /// instance is serialized.
        /// </summary>
        internal Boolean ShouldSerializeCopyCursor()
        {
            return _copyCursor != _defCopyCursor;
        }

        /// <summary>
        /// Goes through the property setter, so resetting raises CopyCursorChanged when the cursor
        /// actually changes.
        /// </summary>
        internal void ResetCopyCursor()
        {
            this.CopyCursor = _defCopyCursor;
        }

        /// <summary>
        /// Raised when the <see cref="CopyCursor"/> has changed.
        /// </summary>
        [LocalizedDescription("SelectInteractor_CopyCursorChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler CopyCursorChanged
        {
            add
            {
                // Handlers are stored in the inherited Events list under this event's key, so
                // FireEvent can find them by the same key.
                Events.AddHandler(EventCopyCursorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCopyCursorChanged, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="CopyCursorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/>.</param>
        protected virtual void OnCopyCursorChanged(EventArgs e)
        {
            // Raised from the CopyCursor setter after the new cursor has been stored, so handlers
            // read the updated value.
            FireEvent(EventCopyCursorChanged, e);
        }

        /// <summary>
        /// Gets or sets the cursor for the reparent mode.
        /// </summary>
        [LocalizedDescription("SelectInteractor_ReparentCursorDescription")]
        [LocalizedCategory("Appearance")]
        public Cursor ReparentCursor
        {
            get
            {
                return _reparentCursor;
            }
            set
            {
                if (_reparentCursor != value)
                {
                    // Null restores the resource-loaded default reparent cursor, which
                    // GetOperationCursor shows while a drop target is valid and copy mode is off.
                    _reparentCursor = (value == null) ? _defReparentCursor : value;
                    this.OnReparentCursorChanged(EventArgs.Empty);
                }
            }
        }

        internal Boolean ShouldSerializeReparentCursor()
        {
            // True only when a cursor other than the shared default instance is set, so the
            // designer persists only customized values.
            return _reparentCursor != _defReparentCursor;
        }

        internal void ResetReparentCursor()
        {
            this.ReparentCursor = _defReparentCursor;
        }

        /// <summary>
        /// Raised when the <see cref="ReparentCursor"/> has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("SelectInteractor_ReparentCursorChangedDescription")]
        public event EventHandler ReparentCursorChanged
        {
            add
            {
                Events.AddHandler(EventReparentCursorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventReparentCursorChanged, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="ReparentCursorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/>.</param>
        protected virtual void OnReparentCursorChanged(EventArgs e)
        {
            FireEvent(EventReparentCursorChanged, e);
        }

        /// <summary>
        /// Gets or sets the cursor for the copy reparent mode.
        /// </summary>
        [LocalizedDescription("SelectInteractor_CopyReparentCursorDescription")]
        [LocalizedCategory("Appearance")]
        public Cursor CopyReparentCursor
        {
            get
            {
                return _copyReparentCursor;
            }
            set
            {
                if (_copyReparentCursor != value)
                {
                    // Shown by GetOperationCursor when copy mode and reparenting are both active.
                    // Null falls back to the shared default.
                    _copyReparentCursor = (value == null) ? _defCopyReparentCursor : value;
                    this.OnCopyReparentCursorChanged(EventArgs.Empty);
                }
            }
        }

        internal Boolean ShouldSerializeCopyReparentCursor()
        {
            return _copyReparentCursor != _defCopyReparentCursor;
        }

        internal void ResetCopyReparentCursor()
        {
            this.CopyReparentCursor = _defCopyReparentCursor;
        }

        /// <summary>
        /// Raised when the <see cref="CopyReparentCursor"/> has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("SelectInteractor_CopyReparentCursorChangedDescription")]
        public event EventHandler CopyReparentCursorChanged
        {
            add
            {
                Events.AddHandler(EventCopyReparentCursorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCopyReparentCursorChanged, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="CopyReparentCursorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/>.</param>
        protected virtual void OnCopyReparentCursorChanged(EventArgs e)
        {
            FireEvent(EventCopyReparentCursorChanged, e);
        }

        /// <summary>
        /// Gets or sets the cursor when hovering objects.
        /// </summary>
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("SelectInteractor_HoverCursorDescription")]
        public Cursor HoverCursor
        {
            get
            {
                return _hoverCursor;
            }
            set
            {
                if (_hoverCursor != value)
                {
                    // Shown over movable objects while idle, and used as the fallback whenever
                    // GetOperationCursor returns null during a drag.
                    _hoverCursor = value == null ? _defHoverCursor : value;
                    this.OnHoverCursorChanged(EventArgs.Empty);
                }
            }
        }

        internal Boolean ShouldSerializeHoverCursor()
        {
            return _hoverCursor != _defHoverCursor;
        }

        internal void ResetHoverCursor()
        {
            this.HoverCursor = _defHoverCursor;
        }

        /// <summary>
        /// Raised when the <see cref="HoverCursor"/> has changed.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("SelectInteractor_HoverCursorChangedDescription")]
        public event EventHandler HoverCursorChanged
        {
            add
            {
                Events.AddHandler(EventHoverCursorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventHoverCursorChanged, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="HoverCursorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/>.</param>
        protected virtual void OnHoverCursorChanged(EventArgs e)
        {
            FireEvent(EventHoverCursorChanged, e);
        }

        /// <summary>
        /// Gets or sets the cursor when moving.
        /// </summary>
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("SelectInteractor_MoveCursorDescription")]
        public Cursor MoveCursor
        {
            get
            {
                return _moveCursor;
            }
            set
            {
                if (_moveCursor != value)
                {
                    // Unlike the other cursors, the default here is the system SizeAll cursor, not
                    // a resource. ShouldSerialize and Reset compare against Cursors.SizeAll to
                    // match.
                    _moveCursor = value == null ? Cursors.SizeAll : value;
                    this.OnMoveCursorChanged(EventArgs.Empty);
                }
            }
        }

        internal Boolean ShouldSerializeMoveCursor()
        {
            return _moveCursor != Cursors.SizeAll;
        }

        internal void ResetMoveCursor()
        {
            this.MoveCursor = Cursors.SizeAll;
        }

        /// <summary>
        /// Raised when the <see cref="MoveCursor"/> has changed.
        /// </summary>
        [LocalizedDescription("SelectInteractor_MoveCursorChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler MoveCursorChanged
        {
            add
            {
                Events.AddHandler(EventMoveCursorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventMoveCursorChanged, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="MoveCursorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/>.</param>
        protected virtual void OnMoveCursorChanged(EventArgs e)
        {
            // Raised from the MoveCursor setter after the field is updated.
            FireEvent(EventMoveCursorChanged, e);
        }

        internal protected override Boolean ShouldDispatchMouseEvents(GraphicObject target)
        {
            // Decides whether a mouse event on target goes to the object itself or drives
            // selection. It returns true only when dispatching is enabled, target has a selectable
            // form, and that form accepts selection events for target.
            if (!this.CanDispatchEvents)
            {
                return false;
            }
            GraphicObject selectedObject = this.GetSelectableObject(target);
            if (selectedObject == null)
            {
                return false;
            }
            return selectedObject.ShouldDispatchSelectionEvents(target);
        }


        private void ResetObjectsVisibility()
        {
            // Undoes SetObjectsVisibility and SetObjectsHitTestable on the originals.
            // StopInteraction calls it before RemoveGhosts because it walks the ghost list to
            // reach them.
            if (_ghostObjs == null)
            {
                return;
            }
            foreach (GraphicObject ghost in _ghostObjs)
            {
                GraphicObject obj
                    = (GraphicObject)ghost.Properties[SelectedObjectProperty];
                obj.ResetViewProperties(View);
            }
        }

        private void SetObjectsVisibility(Boolean visible)
        {
            // UpdateCopyMode passes the copy state during instant moving, so the originals are
            // visible in the view only while copying.
            if (_ghostObjs == null)
            {
                return;
            }
            foreach (GraphicObject ghost in _ghostObjs)
            {
                GraphicObject obj
                    = (GraphicObject)ghost.Properties[SelectedObjectProperty];
                obj.SetVisibleInView(View, visible);
            }
        }

        private void SetObjectsHitTestable(Boolean hitTestable)
        {
            // Outside instant moving, UpdateCopyMode makes the originals hit-testable only while
            // copying. A plain drag therefore leaves them out of view hit tests such as the one
            // GetDropTarget makes.
            if (_ghostObjs == null)
            {
                return;
            }
            foreach (GraphicObject ghost in _ghostObjs)
            {
                GraphicObject obj
                    = (GraphicObject)ghost.Properties[SelectedObjectProperty];
                obj.SetHitTestableInView(View, hitTestable);
            }
        }

        private void UpdateDropTarget(Point location)
        {
            // Reparenting requires a hit object, CanReparent, and no no-reparent key held. The hit
            // object must also be reparentable, unless copying, since a clone may be placed
            // anywhere.
            Boolean validReparent
                = _hitTestObj != null
                && CanReparent
                && (Control.ModifierKeys & NoReparentModifier) == 0
                && (DiagramUtil.IsReparentable(_hitTestObj, _objectsInTransaction)
                || _copying);
            // the hit test object must be reparentable or we should copy
            if (validReparent)
            {
                // The resolved target is offered to the view's QueryDropTargetGraphic handlers,
                // which may cancel it or substitute another container.
                GraphicContainer dropTarget = GetDropTarget(location);
                QueryDropTargetEventArgs args
                    = new QueryDropTargetEventArgs(dropTarget, location, _hitTestObj);
                View.OnQueryDropTargetGraphic(args);
                if (args.Cancel)
                {
                    validReparent = false;
                }
                else
                {
                    dropTarget = args.DropTarget;
                    if (dropTarget == null)
                    {
                        // A null target after the query means the view's root content.
                        dropTarget = View.Content;
                    }
                    else
                    {
                        // Walks up the logical parents. If the target or any ancestor is selected,
                        // the drop is refused, since that container is itself part of the drag.
                        for (GraphicContainer container = dropTarget;
                             container != null; container = container.LogicalParent)
                        {
                            // Check selected container
                            if (Selection.IsSelected(container))
                            {
                                validReparent = false;
                                break;
                            }
                        }
                    }
                }
                if (validReparent)
                {
                    // No need to update if unchanged
                    if (!Object.ReferenceEquals(
                            dropTarget, _hitTestObj.LogicalParent))
                    {
                        this.SelectionLayer.SetDropTarget(dropTarget);
                    }
                    else
                    {
                        validReparent = false;
                    }
                }
            }
            if (!validReparent)
            // Remove drop target if invalid
            {
                // Clearing the selection layer's drop target removes any highlight left from an
                // earlier move.
                this.SelectionLayer.SetDropTarget(null);
            }
            // The result feeds the cursor choice, the status text and which branch OnMouseUp
            // takes.
            _reparenting = validReparent;
        }

        private void UpdateCopyMode()
        {
            // Evaluated from the live modifier state, so pressing or releasing the copy key
            // mid-drag toggles copy mode on the next move or key event.
            Boolean validCopy
                = this.CanCopy
                && (Control.ModifierKeys & CopyModifier) != 0
                && DiagramUtil.CanCopyObject(_hitTestObj);
            // During instant moving the ghost list depends on copy mode: without copying the
            // ghosts are the originals themselves, and with copying they are separate ghost
            // objects. A change of mode therefore forces a rebuild.
            if (_instantMoving && _ghostObjs != null)
            {
                if (validCopy != _copying)
                {
                    // Records where each current ghost sits, keyed by original, so the rebuilt
                    // ghosts can continue from the same positions.
                    Dictionary<GraphicObject, Point2D> locations
                        = SaveLocations(_ghostObjs);
                    if (validCopy)
                    {
                        // On entering copy mode, the originals that were moving live are put back
                        // at their start locations, since only the copies should travel.
                        RestoreSavedLocations(_ghostObjs, _savedLocation);
                    }
                    RemoveGhosts();
                    _copying = validCopy;
                    // Bounds are not recomputed here because the TranslateObjects call that
                    // follows recomputes _ghostBounds anyway.
                    UseGhosts(false);
                    // Places the new ghosts where the old ones were. On leaving copy mode, the
                    // originals jump to where the copy ghosts had been dragged.
                    RestoreSavedLocations(_ghostObjs, locations);
                }
                SetObjectsVisibility(validCopy);
            }
            else
            {
                _copying = validCopy;
                SetObjectsHitTestable(validCopy);
            }
        }

        private void TranslateObjects(Point2D point)
        {
            // Adjust point from mouse/ghost anchor point.
            // point is the location of the mouse (or hit test object).
            // selDelta is the distance from the hit test object origin, 
            // in view coordinate.
            Point2D newPoint
		  = new Point2D(point.X - _selDelta.X, point.Y - _selDelta.Y);

            // Snap location to grid, if necessary
            if (SnapToGrid && (Control.ModifierKeys & NoSnapModifier) == 0)
            {
                // Snapping adjusts the anchor point, so the delta below shifts by the same amount
                // and the hit object's origin lands on the snapped point.
                newPoint = _view.SnapToPoint(newPoint);
            }

            // Move ghosts
            Transform transform = ViewTransform;
            Point2D contentLocation
                = transform.TransformPoint(_mouseDownContentLocation);
            // The view-space displacement since mouse down. Example: mouse down at view (100,100)
            // with no scroll and _selDelta (5,5), mouse now at (130,120), so newPoint is (125,115)
            // and delta is (125-100+5, 115-100+5) = (30,20).
            Point2D delta
                = new Point2D((float)newPoint.X - contentLocation.X + _selDelta.X,
                        (float)newPoint.Y - contentLocation.Y + _selDelta.Y);
            // Invalidates the old ghost area before the bounds are recomputed, so the previous
            // ghost images get erased.
            InvalidateGhost();

            // Compute new bounds
            _ghostBounds = Rectangle2D.Invalid;

            // The root contains nested objects and containers
            // We have to filter nested containers
            for (Int32 i = 0; i < _ghostObjs.Count; i++)
            {
                GraphicObject ghost = _ghostObjs[i];
                GraphicObject obj
                    = (GraphicObject)ghost.Properties[SelectedObjectProperty];

                GraphicContainer objectParent = obj.Parent;
                Transform objectParentedTransform
                    = View.GetContainerToViewTransform(objectParent).Inverse();
                // Converts the view delta into the parent's coordinate space. TransformVector
                // ignores translation. Example: for a parent drawn at scale 2, a view delta of
                // (30,20) becomes (15,10).
                Point2D objectDelta = objectParentedTransform.TransformVector(delta);
                Single dx = objectDelta.X;
                Single dy = objectDelta.Y;
                // Point2D is a struct, so changing savedLocation here leaves the dictionary entry
                // untouched, and each move restarts from the original location.
                Point2D savedLocation = _savedLocation[obj];
                savedLocation.X += dx;
                savedLocation.Y += dy;
                if (ghost.Location != savedLocation)
                {
                    // Goes through MoveObject so moving and moved events fire. A handler that
                    // cancels leaves the ghost where it was.
                    MoveObject(ghost, savedLocation);
                }
                // InstantEditing
                if (_instantMoving
                    && !_copying && !Object.ReferenceEquals(ghost, obj)
                    && DiagramUtil.IsMovable(obj, _objectsInTransaction)
                    && obj.Location != ghost.Location)
                {
                    obj.Location = ghost.Location;
                }
                // Compute bounds
                objectParentedTransform = View.GetContainerToViewTransform(obj.Parent);
                Rectangle2D ghostBounds
                    = ghost.GetRenderBounds(objectParentedTransform);
                // Empty or invalid render bounds are skipped, so one degenerate ghost cannot turn
                // the union invalid.
                if (!ghostBounds.IsEmpty && !ghostBounds.IsInvalid)
                {
                    if (_ghostBounds.IsInvalid)
                    {
                        _ghostBounds = ghostBounds;
                    }
                    else
                    {
			    _ghostBounds = Rectangle2D.Union(_ghostBounds, ghostBounds);
                    }
                }
            }

            // Redraw new graphic objects
            InvalidateGhost();
        }

        private GraphicObject CopyObject(GraphicObject obj, GraphicObject clone,
            GraphicContainer target, Point2D point)
        {
            // The view's copying handlers may cancel the copy, or replace the clone, the target
            // container or the location. The rest of this method uses the values from args.
            ObjectCopyEventArgs args
                = new ObjectCopyEventArgs(obj, clone, target, point);
            View.OnSelectedGraphicObjectCopying(args);
            if (args.Cancel)
            {
                // A null return tells OnMouseUp to leave this clone out of the new selection.
                return null;
            }
            DoCopyObject(obj, args.Clone, args.TargetContainer, args.Location);
            View.OnSelectedGraphicObjectCopied(args);
            // Returns args.Clone rather than the clone passed in, so a clone substituted by a
            // handler is the one that gets selected.
            return args.Clone;
        }

        private void MoveObject(GraphicObject obj, Point2D point)
        {
            ObjectMoveEventArgs args
                = new ObjectMoveEventArgs(obj, point);
            // Handlers may cancel the move or change args.Location. Moved fires only when the move
            // happened.
            View.OnSelectedGraphicObjectMoving(args);
            if (args.Cancel)
            {
                return;
            }
            DoMoveObject(obj, args.Location);
            View.OnSelectedGraphicObjectMoved(args);
        }

        private void ReparentObject(GraphicObject obj, GraphicContainer target,
            Point2D point)
        {
            ObjectReparentEventArgs args
                = new ObjectReparentEventArgs(obj, target, point);
            // Handlers may cancel, or change args.DropTarget and args.Location, before
            // DoReparentObject runs.
            View.OnSelectedGraphicObjectReparenting(args);
            if (args.Cancel)
            {
                return;
            }
            DoReparentObject(obj, args.DropTarget, args.Location);
            View.OnSelectedGraphicObjectReparented(args);
        }

        private static void RaiseLocationChanging(IDictionary<GraphicObject, Boolean> objects)
        {
            // Only objects movable within this set get the notification, mirroring the objects
            // whose locations the drag can change.
            foreach (GraphicObject obj in objects.Keys)
            {
                if (DiagramUtil.IsMovable(obj, objects))
                {
                    DiagramUtil.RaiseLocationChanging(obj);
                }
            }
        }

        private static void RaiseLocationChanged(IDictionary<GraphicObject, Boolean> objects)
        {
            // Paired with RaiseLocationChanging over the same set, so every changing notification
            // gets a matching changed notification on commit.
            foreach (GraphicObject obj in objects.Keys)
            {
                if (DiagramUtil.IsMovable(obj, objects))
                {
                    DiagramUtil.RaiseLocationChanged(obj);
                }
            }
        }

        private void CreateMoveTransaction()
        {
            // Opens at most one transaction per drag. The changing notifications are raised after
            // it exists, so the location changes are recorded inside it.
            if (_currentTransaction == null)
            {
                // OnMouseMove catches an InvalidOperationException from this call and ends the
                // interaction without moving anything.
                _currentTransaction
                    = this.CreateTransaction(
                    ILOG.Diagrammer.Properties.Resources.SelectInteractor_MoveObjectsTransactionDescription);
                RaiseLocationChanging(_objectsInTransaction);
            }
        }

        private void CommitMoveTransaction()
        {
            if (_currentTransaction != null)
            {
                // The changed notifications are raised before Commit so that they belong to the
                // transaction.
                RaiseLocationChanged(_objectsInTransaction);
                _currentTransaction.Commit();
                _currentTransaction = null;
            }
        }

        private void CancelMoveTransaction()
        {
            // Cancelling raises no LocationChanged. The instant-move positions are restored
            // separately by StopInteraction before this runs.
            if (_currentTransaction != null)
            {
                _currentTransaction.Cancel();
                _currentTransaction = null;
            }
        }

        private Cursor GetOperationCursor(GraphicObject hitTestObj, Point p)
        {
            // During a rubber-band selection no operation cursor applies. A null return lets each
            // caller keep or choose its own cursor.
            if (GetFlag(DragSelRectFlag))
            {
                return null;
            }
            Cursor cursor = null;
            // When idle, the cursor shows what a drag would do. Containers that start child
            // selection at p show the arrow, because dragging inside them draws a rectangle.
            if (!_inOperation)
            {
                GraphicContainer container = hitTestObj as GraphicContainer;
                if (hitTestObj == null)
                {
                    cursor = null;
                }
                else if (container != null
                    && this.SupportsMultipleChildSelection(container, p))
                {
                    cursor = Cursors.Arrow;
                }
                else if (this.CanMove && hitTestObj != null
                    && DiagramUtil.IsMovable(hitTestObj, _objectsInTransaction))
                {
                    cursor = this.HoverCursor; // start operation
                }
                else
                {
                    cursor = Cursors.Arrow; // no operation
                }
            }
            else
            {
                Boolean copying = _copying;
                Boolean reparenting = _reparenting;
                // During an operation the cursor follows the two mode flags: both set gives
                // CopyReparentCursor, copy only gives CopyCursor, reparent only gives
                // ReparentCursor, and neither gives MoveCursor. When nothing can move, copy or
                // reparent, the result stays null.
                if (copying && reparenting)
                {
                    cursor = CopyReparentCursor;
                }
                else if (copying && !reparenting)
                {
                    cursor = CopyCursor;
                }
                else if (reparenting && !copying)
                {
                    cursor = ReparentCursor;
                }
                else if (!_cannotMoveCopyOrReparent)
                {
                    cursor = this.MoveCursor;
                }
            }
            return cursor;
        }

        private Boolean SupportsMultipleChildSelection(GraphicContainer container, Point p)
        {
            if (container.SupportsMultipleChildSelection)
            {
                // Passes the raw object hit at p, not its selectable form, so the container can
                // decide based on which part of it was clicked.
                GraphicLayer.HitTestInfo hitInfo = _view.HitTestLayer(p);
                GraphicObject obj = hitInfo.GraphicObject;
                return container.ShouldStartMultipleChildrenSelection(obj);
            }
            return false;
        }

        /// <summary>
        /// Raises the <see cref="DiagramView.CreateGhostGraphic"/> event and return the
        /// <see cref="CreateGhostGraphicEventArgs.GhostGraphic"/> property.
        /// </summary>
        /// <param name="obj">The <see cref="GraphicObject"/> from which to create the ghost.</param>
        /// <returns>The ghost, or <c>null</c>.</returns>
        protected virtual GraphicObject CreateGhostGraphic(GraphicObject obj)
        {
            // If no CreateGhostGraphic handler sets GhostGraphic, this returns null, and UseGhosts
            // falls back to DiagramUtil.CreateGhost.
            CreateGhostGraphicEventArgs args
                = new CreateGhostGraphicEventArgs();
            args.GraphicObject = obj;
            View.OnCreateGhostGraphic(args);
            return args.GhostGraphic;
        }

        private void UseGhosts(Boolean computeBounds)
        {
            // TranslateObjects recomputes the bounds on every move, so callers that translate
            // right after building skip this work.
            if (computeBounds)
            {
                _ghostBounds = Rectangle2D.Invalid;
            }
            // Build ghosts from selection
            IList<GraphicObject> objects
                = DiagramUtil.FilterNestedObjects(_objectsInTransaction.Keys);
            _ghostObjs = new List<GraphicObject>(objects.Count);
            foreach (GraphicObject obj in objects)
            {
                // With instant moving and no copy, the object itself serves as its own ghost and
                // moves live. Otherwise a separate ghost is requested.
                GraphicObject ghost
                    = (_instantMoving && !_copying)
                    ? obj
                : CreateGhostGraphic(obj);
                if (ghost == null)
                {
                    ghost = DiagramUtil.CreateGhost(obj, 0.5F);
                }
                // Link ghost and graphic
                ghost.Properties[SelectedObjectProperty] = obj;
                // Bounds are computed in world coordinates
                if ((_copying && DiagramUtil.CanCopyObject(obj))
                    || DiagramUtil.IsReparentable(obj, _objectsInTransaction)
                    || DiagramUtil.IsMovable(obj, _objectsInTransaction))
                {
                    // Only copy, move and reparented objects are displayed
                    _ghostObjs.Add(ghost);
                    if (computeBounds)
                    {
                        // Uses the parent's container-to-view transform so the bounds come out in
                        // view coordinates, the same space InvalidateGhost uses.
                        Transform transform = View.GetContainerToViewTransform(obj.Parent);
                        Rectangle2D ghostBounds = ghost.GetRenderBounds(transform);
                        if (!ghostBounds.IsEmpty && !ghostBounds.IsInvalid)
                        {
                            if (_ghostBounds.IsInvalid)
                            {
                                _ghostBounds = ghostBounds;
                            }
                            else
                            {
                                _ghostBounds = Rectangle2D.Union(_ghostBounds, ghostBounds);
                            }
                        }
                    }
                }
            }
            // The list is re-sorted by DiagramUtil.SortObjectsToTranslate, and both
            // TranslateObjects and OnMouseUp walk it in that order.
            _ghostObjs = DiagramUtil.SortObjectsToTranslate(_ghostObjs);
        }

        private void InvalidateGhost()
        {
            // Nothing is invalidated before any ghost bounds exist. The 2-pixel inflation gives a
            // margin for antialiased edges, and CropRectangle turns the float bounds into a
            // Rectangle for the view.
            if (_ghostObjs != null && !_ghostBounds.IsInvalid
                && !_ghostBounds.IsEmpty)
            {
                Rectangle2D invalidateBounds = _ghostBounds;
                invalidateBounds.Inflate(2f, 2f);
                InvalidateView(DrawUtil.CropRectangle(invalidateBounds));
            }
        }

        private void RemoveGhosts()
        {
            if (_ghostObjs == null)
            {
                return;
            }
            foreach (GraphicObject ghost in _ghostObjs)
            {
                GraphicObject obj
                    = (GraphicObject)ghost.Properties[SelectedObjectProperty];
                // Only separately created ghosts are disposed. When the ghost is the diagram
                // object itself, only the back-link is removed, so the real object survives.
                if (!Object.ReferenceEquals(obj, ghost))
                {
                    ghost.Dispose();
                }
                else
                {
                    ghost.Properties.Remove(SelectedObjectProperty);
                }
            }
            _ghostObjs = null;
        }

        /// <summary>
        /// Captures ghost positions keyed by their originals. UpdateCopyMode uses it to carry
        /// positions across a ghost rebuild.
        /// </summary>
        private static Dictionary<GraphicObject, Point2D> SaveLocations(
            IEnumerable<GraphicObject> objects)
        {
            Dictionary<GraphicObject, Point2D> savedLocations
                = new Dictionary<GraphicObject, Point2D>();
            foreach (GraphicObject ghost in objects)
            {
                GraphicObject obj
                    = (GraphicObject)ghost.Properties[SelectedObjectProperty];
                savedLocations[obj] = ghost.Location;
            }
            return savedLocations;
        }

        private void RestoreSavedLocations(
            IEnumerable<GraphicObject> objects,
            Dictionary<GraphicObject, Point2D> savedLocations)
        {
            foreach (GraphicObject ghost in objects)
            {
                GraphicObject obj
                    = (GraphicObject)ghost.Properties[SelectedObjectProperty];
                // A ghost that is the original itself is repositioned only when the object is
                // movable, so an unmovable object is never moved by a restore.
                if (!Object.ReferenceEquals(obj, ghost)
                    ||
                    DiagramUtil.IsMovable(obj, _objectsInTransaction))
                {
                    ghost.Location = savedLocations[obj];
                }
            }
        }

        /// <summary>
        /// Called once when the drag starts, after the transaction opens. It records the start
        /// Location of every transaction object, which TranslateObjects adds its deltas to.
        /// </summary>
        private void SaveLocations()
        {
            _savedLocation = new Dictionary<GraphicObject, Point2D>();
            foreach (GraphicObject obj in _objectsInTransaction.Keys)
            {
                _savedLocation[obj] = obj.Location;
            }
        }

        private void RestoreSavedLocations()
        {
            // Nothing to restore if the drag was cancelled before it started.
            if (_savedLocation == null)
            {
                return;
            }
            foreach (GraphicObject obj in _savedLocation.Keys)
            {
                // Puts the originals back at their start positions. StopInteraction calls this
                // only when an instant move is cancelled.
                obj.Location = _savedLocation[obj];
            }
        }

        private void Reset()
        {
            // Clears the per-gesture state. _mouseDownObject and _mouseDownLocation are kept for
            // the double-click check that follows a click.
            _hitTestObj = null;
            _ghostObjs = null;
            _ghostBounds = Rectangle2D.Empty;
            _copying = false;
            _cannotMoveCopyOrReparent = false;
            _reparenting = false;
            _instantMoving = false;
            _objectsInTransaction = null;
            // A null view is possible while the view is changing, so the selection layer is
            // touched only when a view exists.
            if (_view != null)
            {
                this.SelectionLayer.SetDropTarget(null);
            }
            if (_savedLocation != null)
            {
                _savedLocation.Clear();
            }
            _savedLocation = null;
            SetFlag(DragSelRectFlag, false);
            SetFlag(DeselectSelFlag, false);
            SetFlag(ReselectFlag, false);
            SetFlag(MoveStartedFlag, false);
        }

        /// <summary>
        /// Copies an object being interactively copied by the user
        /// and adds the clone to its new parent.
        /// </summary>
        /// <remarks>
        /// This method is performed by the interactor when the user interactively copies an object.
        /// </remarks>
        /// <param name="obj">The original object.</param>
        /// <param name="clone">The clone.</param>
        /// <param name="target">The future parent of <paramref name="clone"/>.</param>
        /// <param name="point">A point in view coordinates.</param>
        /// <returns>The copied object.</returns>
        protected virtual GraphicObject DoCopyObject(GraphicObject obj,
            GraphicObject clone, GraphicContainer target, Point2D point)
        {
            // DiagramUtil.AddGraphicObject adds the clone to target at point. OnMouseUp passes
            // point in view coordinates.
            DiagramUtil.AddGraphicObject(View, point, clone, target);
            return clone;
        }

        /// <summary>
        /// Moves an object being interactively moved by the user.
        /// </summary>
        /// <remarks>
        /// This method is performed by the interactor when the user interactively moves an object.
        /// </remarks>
        /// <param name="obj">The object to move.</param>
        /// <param name="point">A point in view coordinates.</param>
        protected virtual void DoMoveObject(GraphicObject obj, Point2D point)
        {
            // TranslateObjects passes its saved location plus a delta converted to the parent's
            // space, so the point it supplies is in the object's parent coordinates.
            obj.Location = point;
        }

        /// <summary>
        /// Reparents an object being interactively reparented by the user.
        /// </summary>
        /// <remarks>
        /// This method is performed by the interactor when the user interactively reparents an object.
        /// </remarks>
        /// <param name="obj">The object to reparent.</param>
        /// <param name="target">The future parent of <paramref name="obj"/>.</param>
        /// <param name="point">A point in view coordinates.</param>
        protected virtual void DoReparentObject(GraphicObject obj,
            GraphicContainer target, Point2D point)
        {
            // OnMouseUp passes the ghost location mapped through the original parent's transform,
            // so point here is in view coordinates.
            DiagramUtil.Reparent(View, point, obj, target);
        }

        /// <summary>
        /// Internal method that is called when the mouse cursor is double clicked over <see cref="DiagramView"/>.
        /// </summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected internal override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Only the configured button triggers editing. Other buttons fall through to the base
            // handling.
            if (this.CanEditText
                && (e.Button & _button) != 0)
            {
                Size doubleClickSize = SystemInformation.DoubleClickSize;
                GraphicObject hitTest = _mouseDownObject;
                // The object is the one hit at the previous mouse down. The second click must land
                // strictly inside the system double-click area around that point. Example: with a
                // width of 4, an X distance of 3 qualifies and 4 does not.
                if (hitTest != null
                    && Math.Abs(_mouseDownLocation.X - e.X) < doubleClickSize.Width
                    && Math.Abs(_mouseDownLocation.Y - e.Y) < doubleClickSize.Height
                    && this.AllowTextEditing(hitTest))
                {
                    SelectionGraphic g = View.GetSelectionGraphic(hitTest);
                    if (g != null)
                    {
                        // The selection graphic is told the object was reselected, with no
                        // specific hit part, before the edit starts.
                        g.ObjectReselectedInternal(null);
                    }
                    this.StartEditText(hitTest);
                    // Returns without calling the base, so the double click is used up by editing.
                    return;
                }
            }
            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Starts editing a <see cref="GraphicObject"/>'s <see cref="GraphicObject.Text"/>.
        /// </summary>
        /// <param name="obj">The <see cref="GraphicObject"/> text to edit.</param>
        [Obsolete("Use DiagramView.StartEditText")]
        public void StartEditText(GraphicObject obj)
        {
            // Kept for compatibility and forwards to the view, which owns text editing.
            _view.StartEditText(obj);
        }

        /// <summary>
        /// Stops editing a <see cref="GraphicObject"/>'s <see cref="GraphicObject.Text"/>.
        /// </summary>
        /// <param name="validate">A boolean indicating whether to validate the changes.</param>
        [Obsolete("Use DiagramView.StopEditText")]
        public void StopEditText(Boolean validate)
        {
            _view.StopEditText(validate);
        }

        /// <summary>
        /// Creates a control to let user edit a <see cref="GraphicObject"/>
        /// </summary>
        /// <param name="obj">The <see cref="GraphicObject"/> to edit.</param>
        [Obsolete("Use DiagramView.GraphicObjectTextEditing")]
        protected internal virtual Control CreateEditControl(GraphicObject obj)
        {
            return _view.CreateEditControl(obj);
        }

        /// <summary>
        /// Checks if <see cref="GraphicObject"/> allows text editing.
        /// </summary>
        protected virtual Boolean AllowTextEditing(GraphicObject obj)
        {
            // The default defers to the object's own CanEditText. Subclasses can restrict editing
            // further.
            return obj.CanEditText;
        }

        /// <summary>
        /// Called by the interactor when text edition is cancelled to dispose the edit control.
        /// </summary>
        /// <param name="obj">The <see cref="GraphicObject"/> that had text edited.</param>
        /// <param name="control">The control that was used to edit the text.</param>
        [Obsolete("Use DiagramView.GraphicObjectTextEdited")]
        protected internal virtual void CancelTextEditing(
            GraphicObject obj, Control control)
        {
            // Nothing to do by default
        }

        /// <summary>
        /// Called by the interactor when text edition is validated to update the 
        /// ILogicalGraphicObject's text.
        /// </summary>
        /// <remarks>
        /// This method is called by the interactor when the user stops editing the object's text by pressing <code>RETURN</code>
        /// </remarks>
        /// <param name="obj">The <see cref="GraphicObject"/> that had text edited.</param>
        /// <param name="control">The control that was used to edit the text.</param>
        [Obsolete("Use DiagramView.GraphicObjectTextEdited")]
        protected internal virtual void ValidateTextEditing(
            GraphicObject obj, Control control)
        {
            // Forwards to the view's validation of the edited text.
            _view.ValidateTextEditing(obj, control);
        }

        internal protected override void OnMouseDown(MouseEventArgs e)
        {
            GraphicLayer.HitTestInfo hitInfo = _view.HitTestLayer(e.Location);

            // A hit on any layer other than content, such as selection handles, goes straight to
            // that object, and the selection logic is skipped.
            if (hitInfo.GraphicLayer != null
                && !Object.ReferenceEquals(hitInfo.GraphicLayer, _view.ContentLayer))
            {
                if (hitInfo.GraphicObject != null)
                {
                    DispatchMouseDownEvent(hitInfo.GraphicObject, hitInfo.GraphicLayer, e);
                }
                return;
            }

            // Works on the selectable form, for example a parent of the clicked shape, since that
            // is what gets selected and dragged.
            _hitTestObj = GetSelectableObject(hitInfo.GraphicObject);
            _mouseDownObject = _hitTestObj;
            _mouseDownLocation = e.Location;
            // Buttons this interactor does not handle leave the selection alone. The mouse down is
            // still given to the object when it accepts dispatching.
            if ((e.Button & _button) == 0)
            {
                if (hitInfo.GraphicObject != null && _hitTestObj != null
                    && ShouldDispatchMouseEvents(hitInfo.GraphicObject))
                {
                    _view.SetLastMouseDownObject(hitInfo.GraphicObject,
                        hitInfo.GraphicLayer);
                    DispatchMouseDownEvent(hitInfo.GraphicObject, e);
                }
                return;
            }

            // Shift and Control act the same here, extending or toggling the selection.
            Boolean keyDown
                = (Control.ModifierKeys & Keys.Shift) == Keys.Shift
                || (Control.ModifierKeys & Keys.Control) == Keys.Control;

            // Miss selectable object
            if (_hitTestObj == null)
            {
                // Start selection rectangle
                if (this.MultipleSelection && this.RectangleSelection)
                {
                    // A plain click on empty space starts a fresh rectangle. With Shift or Control
                    // the selection is kept, so DoIt can toggle objects against it.
                    if (!keyDown)
                    {
                        Selection.ClearSelection();
                    }
                    SetFlag(DragSelRectFlag, true);
                    base.OnMouseDown(e);
                    this.UpdateStatusBarText();
                }
                // Single selection which can only be cleared
                else
                {
                    // Without rectangle selection, an empty click only clears the selection.
                    Selection.ClearSelection();
                }
                return;
            }

            Boolean selected = Selection.IsSelected(_hitTestObj);
            if (!selected)
            {
                // A plain click, or any click under single selection, replaces the selection with
                // the hit object.
                if (!keyDown || !this.MultipleSelection)
                {
                    Selection.ClearSelection();
                }
                // Select object candidate
                Selection.AddSelectedObject(_hitTestObj);
                if (this.PrimarySelectionPolicy == PrimarySelectionPolicy.LastSelected)
                {
                    Selection.PrimarySelection = _hitTestObj;
                }
            }
            // _hitTestObj is already selected, no decision yet
            else
            {
                if (keyDown)
                {
                    // Shift or Control on an already selected object might be a deselect, or the
                    // start of a drag. The decision waits for mouse up.
                    SetFlag(DeselectSelFlag, true);
                }
                else if (!Object.ReferenceEquals(Selection.PrimarySelection, _hitTestObj))
                {
                    // Clicking a selected object that is not primary makes it primary right away.
                    // No flag is set, so mouse up does nothing extra.
                    Selection.PrimarySelection = _hitTestObj;
                }
                else
                {
                    // Clicking the primary object again is a reselect candidate. It is handled on
                    // mouse up unless a drag starts.
                    SetFlag(ReselectFlag, true);
                }
            }


            // The selection has already been updated, and the object may now take the mouse down
            // itself. No drag interaction starts in that case.
            if (hitInfo.GraphicObject != null && this.ShouldDispatchMouseEvents(hitInfo.GraphicObject))
            {
                _view.SetLastMouseDownObject(hitInfo.GraphicObject, hitInfo.GraphicLayer);
                DispatchMouseDownEvent(hitInfo.GraphicObject, e);
                return;
            }

            // Start interaction
            GraphicContainer container = _hitTestObj as GraphicContainer;
            // Holding every key of the child-selection modifier, or a plain click on a container
            // that supports child selection, starts a rectangle from inside the object. DoIt then
            // limits it to that container's children.
            Boolean s = (Control.ModifierKeys & ChildSelectionModifier) == ChildSelectionModifier;
            if (s
                || (container != null && this.SupportsMultipleChildSelection(container, e.Location)
                && !keyDown))
            {
                SetFlag(DragSelRectFlag, true);
                this.SetViewCursor(Cursors.Arrow);
                base.OnMouseDown(e);
                this.UpdateStatusBarText();
                return;
            }
            // Move or reparent
            _objectsInTransaction = this.ComputeObjectsInTransaction();
            // The initial copy state comes from the modifiers at press time. UpdateCopyMode
            // re-evaluates it on every move.
            _copying
                = this.CanCopy
                && (Control.ModifierKeys & CopyModifier) != 0
                && DiagramUtil.CanCopyObject(_hitTestObj);
            // Example: with CanMove true but the hit object not movable, CanReparent false, and no
            // copy key held, this becomes true.
            _cannotMoveCopyOrReparent
                = !_copying
                && (!this.CanMove
                || !DiagramUtil.IsMovable(_hitTestObj, _objectsInTransaction))
                && (!this.CanReparent
                || !DiagramUtil.IsReparentable(_hitTestObj, _objectsInTransaction));

            // Nothing to do unless the user may want to deselect the hit test object.
            if (!GetFlag(DeselectSelFlag) && _cannotMoveCopyOrReparent)
            {
                _objectsInTransaction = null;
                return;
            }

            // Start interaction
            this.StartInteraction();

            // To place ghost according to mouse location
            Rectangle2D bounds = _hitTestObj.Bounds;
            Transform transform = _hitTestObj.Parent.GetTransformToView(_view);
            Point2D point = transform.TransformPoint(bounds.Location);
            _selDelta = new Point2D(e.X - point.X, e.Y - point.Y);
            // Stored in content coordinates so TranslateObjects can map it back through whatever
            // transform applies later, after scrolling or zooming.
            _mouseDownContentLocation = ViewTransform.Inverse().TransformPoint(e.Location);
            _reparenting = false;
            _instantMoving = this.ComputeInstantMoving(_objectsInTransaction);
            // The cursor is only changed when an operation cursor applies. Otherwise the current
            // one stays.
            Cursor newCursor = GetOperationCursor(_hitTestObj, e.Location);
            if (newCursor != null)
            {
                SetViewCursor(newCursor);
            }
            UpdateStatusBarText();
        }

        private IDictionary<GraphicObject, Boolean> ComputeObjectsInTransaction()
        {
            // Build the objects in transaction
            // First, filter nested objects
            // Second, copy objects since the selection data will change
            Dictionary<GraphicObject, Boolean> objTransaction
                = new Dictionary<GraphicObject, Boolean>(Selection.SelectedCount);
            foreach (GraphicObject selObj
                in DiagramUtil.FilterNestedObjects(_view.GetSelectedObjects()))
            {
                objTransaction.Add(selObj, true);
            }
            return objTransaction;
        }

        private Boolean ComputeInstantMoving(IDictionary<GraphicObject, Boolean> dictionary)
        {
            // All or nothing: a single unmovable object turns instant moving off for the whole
            // drag, so the selection never splits into live and ghosted parts. An empty set
            // returns true when the settings allow.
            if (!InstantEditing || !CanMove)
            {
                return false;
            }
            foreach (GraphicObject obj in dictionary.Keys)
            {
                if (!DiagramUtil.IsMovable(obj, dictionary))
                {
                    return false;
                }
            }
            return true;
        }

        private void InternalMouseMove(Point point)
        {
            // Copy mode is updated first because it may rebuild the ghost list that the
            // translation then moves. The drop target and cursor come after, since both depend on
            // the updated modes.
            UpdateCopyMode();
            TranslateObjects(point);
            UpdateDropTarget(point);
            Cursor newCursor = GetOperationCursor(_hitTestObj, point);
            if (newCursor == null)
            {
                // A null operation cursor, for example when nothing can move, falls back to
                // HoverCursor during a drag.
                newCursor = HoverCursor;
            }
            SetViewCursor(newCursor);
            UpdateStatusBarText();
        }

        internal protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_inOperation)
            {
                // A rubber band is fully handled by the base drag-rectangle logic.
                if (GetFlag(DragSelRectFlag))
                {
                    base.OnMouseMove(e);
                    return;
                }
                if (!GetFlag(MoveStartedFlag))
                {
                    // Let SystemInformation configure drag
                    Size dragSize = SystemInformation.DragSize;
                    // The drag starts once either axis moves more than half the system drag size.
                    // Example: with a drag size of 4x4, a 3-pixel move starts it (3 > 2) and a
                    // 2-pixel move does not.
                    Boolean startMove
                        = Math.Abs(_mouseDownLocation.X - e.X) > dragSize.Width / 2
                        || Math.Abs(_mouseDownLocation.Y - e.Y) > dragSize.Height / 2;
                    if (!startMove)
                    {
                        return;
                    }
                    SetFlag(MoveStartedFlag, true);
                    // Once a drag has begun, the pending deselect and reselect decisions are
                    // dropped, so mouse up will not toggle the selection.
                    SetFlag(DeselectSelFlag, false);
                    SetFlag(ReselectFlag, false);

                    if (_cannotMoveCopyOrReparent)
                    {
                        StopInteraction(false);
                        return;
                    }
                    try
                    {
                        // The transaction is opened before the locations are saved, so all changes
                        // are grouped for undo.
                        CreateMoveTransaction();
                    }
                    catch (InvalidOperationException)
                    {
                        StopInteraction(false);
                        return;
                    }
                    SaveLocations();
                }
                // Build ghosts
                if (_ghostObjs == null)
                {
                    // Ghosts are built lazily on the first move past the threshold, computing
                    // bounds so the first invalidation covers them.
                    UseGhosts(true);
                }
                InternalMouseMove(e.Location);
                // Start auto-scrolling
                if (CanScroll)
                {
                    // Lets the view scroll when the mouse nears its edge during the drag, passing
                    // this interactor along.
                    View.StartAutoScroll(e.Location, this);
                }
                // Forces an immediate repaint so the ghosts keep up with the mouse.
                View.Update(); // make sure to redraw immediately
            }
            else
            {
                GraphicLayer.HitTestInfo hitInfo = _view.HitTestLayer(e.Location);
                Boolean isMouseInView = false;
                // isMouseInView reports whether the hovered element takes mouse events: always
                // true for non-content layers, and true for content objects only when dispatching
                // applies to them.
                if (_view.LayerHovered != null &&
                    !Object.ReferenceEquals(_view.LayerHovered,
                    _view.ContentLayer))
                {
                    isMouseInView = true;
                }
                else if (this.CanDispatchEvents)
                {
                    GraphicObject obj = GetSelectableObject(_view.CurrentHovered);
                    isMouseInView
                        = obj != null
                        && _view.CurrentHovered != null
                        && ShouldDispatchMouseEvents(_view.CurrentHovered);
                }

                // The LogicalGraphicObject's selection tools in the foreground graphic 
                // layer, eg resize knob.
                if (hitInfo.GraphicLayer != null
                    && !Object.ReferenceEquals(hitInfo.GraphicLayer, _view.ContentLayer))
                {
                    // Hovering selection tools, such as resize knobs: the hovered object is
                    // updated, it gets the mouse move, and its own cursor is used unless a handler
                    // changed the cursor.
                    _view.SetCurrentHovered(hitInfo.GraphicObject, hitInfo.GraphicLayer,
                        isMouseInView, true, AllowsToolTips, e.Location);
                    // OnMouseMove with the selection layer
                    if (hitInfo.GraphicObject != null)
                    {
                        ObjectMouseEventArgs args
                            = DispatchMouseMoveEvent(hitInfo.GraphicObject, hitInfo.GraphicLayer, e);
                        if (!args.CursorChanged)
                        {
                            _view.CurrentCursor = hitInfo.GraphicObject.Cursor;
                        }
                    }
                    else
                    {
                        _view.RestoreCursor();
                    }
                }
                else
                {
                    // Content layer: objects that accept dispatching handle their own mouse move
                    // and cursor. Otherwise the operation cursor shows what a drag would do.
                    GraphicObject hitTest = GetSelectableObject(hitInfo.GraphicObject);
                    // when hovering an object of the content layer, this is the generic way 
                    // to handle events, cursors, tooltips
                    if (hitTest != null)
                    {
                        Boolean isMouseOverObject
                            = hitInfo.GraphicObject != null
                            && ShouldDispatchMouseEvents(hitInfo.GraphicObject);
                        _view.SetCurrentHovered(hitInfo.GraphicObject, hitInfo.GraphicLayer,
                            isMouseInView, isMouseOverObject, AllowsToolTips, e.Location);

                        if (isMouseOverObject)
                        {
                            // Dispatch MouseMove event
                            ObjectMouseEventArgs args
                                = DispatchMouseMoveEvent(hitInfo.GraphicObject,
                                    hitInfo.GraphicLayer, e);
                            if (!args.CursorChanged)
                            {
                                _view.CurrentCursor = hitInfo.GraphicObject.Cursor;
                            }
                        }
                        else
                        {
                            // Shows the hovered cursor, eg MoveCursor
                            Cursor cursor
                                = GetOperationCursor(hitTest, e.Location);
                            if (cursor == null)
                            {
                                cursor = HoverCursor;
                            }
                            SetViewCursor(cursor);
                        }
                    }
                    else
                    {
                        // Over nothing selectable, hover is cleared and the view's normal cursor
                        // comes back.
                        _view.SetCurrentHovered(null, null,
                            isMouseInView, false, AllowsToolTips, e.Location);
                        _view.RestoreCursor();
                    }

                    UpdateStatusBarText();
                }
            }
        }

        internal protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!_inOperation)
            {
                // Outside an operation this is a click on an object that handles its own events.
                // Click and mouse up are dispatched, then the remembered mouse-down object is
                // cleared.
                if (this.CanDispatchEvents)
                {
                    GraphicLayer.HitTestInfo hitInfo = _view.HitTestLayer(e.Location);
                    GraphicObject selectableObject
                        = this.GetSelectableObject(hitInfo.GraphicObject);
                    if (selectableObject != null && hitInfo.GraphicObject != null
                        && ShouldDispatchMouseEvents(hitInfo.GraphicObject))
                    {
                        // Common object to dispatch mouse down/mouse up/mouse click
                        GraphicObject graphicObj
                            = View.GetClickedObject(hitInfo.GraphicObject);
                        if (graphicObj != null)
                        {
                            ObjectMouseEventArgs args
                                = View.ToObjectMouseEventArgs(
                                    hitInfo.GraphicLayer, graphicObj, e,
                                    View.LastMouseDownClicks);
                            DiagramView.DispatchObjectEvent(View,
                                GraphicObject.OnMouseClickDispatcher, graphicObj, args);
                        }
                        DispatchMouseUpEvent(hitInfo.GraphicObject, e);
                    }
                    _view.SetLastMouseDownObject(null, null);
                }
                return;
            }

            // Drag rectangle
            if (GetFlag(DragSelRectFlag))
            {
                // The base drag-rectangle logic handles the release. This class's rectangle
                // selection itself is in DoIt.
                base.OnMouseUp(e);
                return;
            }
            // Deselect or reselect
            if (!GetFlag(MoveStartedFlag))
            {
                // The modifiers are read again at release. A deselect only happens if Shift or
                // Control is still held, and a reselect only if neither is.
                Boolean keyDown =
                    (Control.ModifierKeys & Keys.Control) != 0
                    || (Control.ModifierKeys & Keys.Shift) != 0;
                if (GetFlag(DeselectSelFlag) && keyDown)
                {
                    Selection.RemoveSelectedObject(_hitTestObj);
                }
                else if (GetFlag(ReselectFlag) && !keyDown)
                {
                    SelectionGraphic g = this.SelectionLayer.GetSelectionGraphic(_hitTestObj);
                    if (g != null)
                    {
                        GraphicLayer.HitTestInfo hitInfo = _view.HitTestLayer(e.Location);
                        // The selection graphic receives the exact part under the mouse, so it can
                        // react to which part was clicked again.
                        g.ObjectReselectedInternal(hitInfo.GraphicObject);
                    }
                }
                base.OnMouseUp(e);
                return;
            }

            try
            {
                // Invalidates the ghost area before applying the result so the ghosts are erased.
                InvalidateView(GetInvalidateRect());
                if (_copying)
                {
                    // Viable objects
                    List<GraphicObject> viables = new List<GraphicObject>(_ghostObjs.Count);
                    for (Int32 i = 0; i < _ghostObjs.Count; i++)
                    {
                        GraphicObject ghost = _ghostObjs[i];
                        GraphicObject obj
                            = (GraphicObject)ghost.Properties[SelectedObjectProperty];
                        if (DiagramUtil.CanCopyObject(obj))
                        {
                            viables.Add(obj);
                        }
                    }
                    // copy all the viable objects to respect relationship between objects
                    IList<GraphicObject> clones
                        = DiagramUtil.CloneGraphicObjects(viables);
                    List<GraphicObject> newSelection
                        = new List<GraphicObject>(viables.Count);
                    for (Int32 i = 0; i < _ghostObjs.Count; i++)
                    {
                        GraphicObject ghost = _ghostObjs[i];
                        GraphicObject obj
                            = (GraphicObject)ghost.Properties[SelectedObjectProperty];
                        // clones was built from viables, which skips objects that cannot be
                        // copied, so each clone is looked up through its original's index there.
                        Int32 viableIndex = viables.IndexOf(obj);
                        // Example: ghosts for A, B and C with B not copyable gives viables [A, C].
                        // A maps to clones[0], C to clones[1], and B gets no clone.
                        GraphicObject clone = viableIndex >= 0 ? clones[viableIndex] : null;
                        if (clone != null)
                        {
                            GraphicContainer parent;
                            // The parent is the drop target, or the root content when none is set,
                            // while reparenting. Otherwise the clone goes beside its original.
                            if (_reparenting)
                            {
                                parent = this.SelectionLayer.DropTarget;
                                if (parent == null)
                                {
                                    parent = _view.Content;
                                }
                            }
                            else
                            {
                                parent = obj.LogicalParent;
                            }
                            if (DiagramUtil.CanDropObject(parent, clone, View))
                            {
                                // The ghost location is in the original parent's coordinates, so
                                // it is mapped to view coordinates before CopyObject.
                                Transform parentedTransform = obj.Parent.GetTransformToView(_view);
                                Point2D delta = parentedTransform.TransformPoint(ghost.Location);
                                clone = CopyObject(obj, clone, parent, delta);
                                if (clone != null)
                                {
                                    newSelection.Add(clone);
                                }
                            }
                        }
                    }
                    // After a copy, the clones that were actually added become the selection,
                    // replacing the originals.
                    Selection.SetSelectedObjects(newSelection);
                }
                else if (_reparenting)
                {
                    for (Int32 i = 0; i < _ghostObjs.Count; i++)
                    {
                        GraphicObject ghost = _ghostObjs[i];
                        GraphicObject obj
                            = (GraphicObject)ghost.Properties[SelectedObjectProperty];
                        GraphicContainer target = null;
                        // Only reparentable objects go to the drop target. Others keep their
                        // logical parent but may still be repositioned below.
                        if (DiagramUtil.IsReparentable(obj, _objectsInTransaction))
                        {
                            target = this.SelectionLayer.DropTarget;
                            if (target == null)
                            {
                                target = _view.Content;
                            }
                        }
                        if (target == null)
                        {
                            target = obj.LogicalParent;
                        }
                        if (target.CanDropChild(obj))
                        {
                            // Only reparent when target != parent 
                            // or one of the object is movable
                            if (!Object.ReferenceEquals(target, obj.LogicalParent)
                                || DiagramUtil.IsMovable(obj, _objectsInTransaction))
                            {
                                Transform parentedTransform = obj.Parent.GetTransformToView(_view);
                                Point2D delta = parentedTransform.TransformPoint(ghost.Location);
                                ReparentObject(obj, target, delta);
                            }
                        }
                    }
                    // Select objects
                    Selection.SetSelectedObjects(_objectsInTransaction.Keys);
                }
                else if (this.CanMove && !_instantMoving)
                {
                    foreach (GraphicObject ghost in _ghostObjs)
                    {
                        GraphicObject obj
                            = (GraphicObject)ghost.Properties[SelectedObjectProperty];
                        if (DiagramUtil.IsMovable(obj, _objectsInTransaction))
                        {
                            obj.Location = ghost.Location;
                        }
                    }
                }
                InvalidateView(GetInvalidateRect());
            }
            catch (System.Exception)
            {
                StopInteraction(false);
                return;
            }
            // Reached only on success, and commits the transaction.
            StopInteraction(true);
        }

        internal protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only Control and Shift transitions are handled, so the mode can change without
            // waiting for a mouse move. Other keys go to the base.
            if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey)
            {
                // Key events carry no mouse location, so the current screen position is converted
                // to client coordinates.
                Point p = _view.PointToClient(Control.MousePosition);
                // Update copy mode and drop target
                if (_inOperation && GetFlag(MoveStartedFlag))
                {
                    // Mid-drag, copy mode and the drop target are re-evaluated at once for the new
                    // modifier state.
                    UpdateCopyMode();
                    UpdateDropTarget(p);
                }
                GraphicLayer.HitTestInfo hitInfo = _view.HitTestLayer(p);
                // The LogicalGraphicObject's selection tools in the foreground graphic
                // layer, eg resize knob.
                if (hitInfo.GraphicLayer is SelectionLayer && hitInfo.GraphicObject != null)
                {
                    // OnMouseMove with the selection layer
                    MouseEventArgs args
                        = new MouseEventArgs(Control.MouseButtons, 0, p.X, p.Y, 0);
                    ObjectMouseEventArgs newArgs
                        = DispatchMouseMoveEvent(hitInfo.GraphicObject, hitInfo.GraphicLayer,
                            args);
                    if (!newArgs.CursorChanged)
                    {
                        _view.CurrentCursor
                            = hitInfo.GraphicObject.Cursor;
                    }
                }
                else
                {
                    // Uses the raw hit object rather than its selectable form, and keeps the
                    // current cursor when no operation cursor applies.
                    GraphicObject obj = _view.HitTest(p);
                    // non-selectable LogicalGraphicObject
                    Cursor newCursor = GetOperationCursor(obj, p);
                    if (newCursor != null)
                    {
                        SetViewCursor(newCursor);
                    }
                }
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        internal protected override void OnKeyUp(KeyEventArgs e)
        {
            // Mirrors OnKeyDown so releasing Control or Shift reverts the copy mode, the drop
            // target and the cursor immediately.
            if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey)
            {
                Point p = _view.PointToClient(Control.MousePosition);
                // Update copy mode and drop target
                if (_inOperation && GetFlag(MoveStartedFlag))
                {
                    UpdateCopyMode();
                    UpdateDropTarget(p);
                }
                GraphicLayer.HitTestInfo hitInfo = _view.HitTestLayer(p);
                // The LogicalGraphicObject's selection tools in the foreground graphic
                // layer, eg resize knob.
                if (hitInfo.GraphicLayer is SelectionLayer && hitInfo.GraphicObject != null)
                {
                    // OnMouseMove with the selection layer
                    MouseEventArgs args
                        = new MouseEventArgs(Control.MouseButtons, 0, p.X, p.Y, 0);
                    ObjectMouseEventArgs newArgs
                        = DispatchMouseMoveEvent(hitInfo.GraphicObject, hitInfo.GraphicLayer,
                            args);
                    if (!newArgs.CursorChanged)
                    {
                        _view.CurrentCursor
                            = hitInfo.GraphicObject.Cursor;
                    }
                }
                else
                {
                    GraphicObject obj = _view.HitTest(p);
                    // non-selectable LogicalGraphicObject
                    Cursor newCursor = GetOperationCursor(obj, p);
                    if (newCursor != null)
                    {
                        this.SetViewCursor(newCursor);
                    }
                }
            }
            else
            {
                base.OnKeyUp(e);
            }
        }

        internal protected override void DrawGhost(DrawingContext context)
        {
            // Before ghosts exist, for example during a rubber band, the base drawing is used.
            if (!_inOperation || _ghostObjs == null)
            {
                base.DrawGhost(context);
            }
            else
            {
                foreach (GraphicObject ghost in _ghostObjs)
                {
                    // We draw with the unparented container transform
                    // and the ghost local transform includes location
                    // so it must not get applied twice!
                    GraphicObject obj
                        = (GraphicObject)ghost.Properties[SelectedObjectProperty];
                    Transform containerTransformToView
                        = _view.GetContainerToViewTransform(obj.Parent);
                    // The ghost's local transform already includes its location, so only the
                    // parent container's transform is pushed. The finally block keeps the
                    // transform stack balanced if Paint throws.
                    context.PushTransform(containerTransformToView);
                    try
                    {
                        ghost.Paint(context);
                    }
                    finally
                    {
                        context.PopTransform();
                    }
                }
            }
        }

        /// <exclude/>
        protected override Rectangle GetInvalidateRect()
        {
            // Adds the inflated ghost bounds to the base area, so the repaint covers both the
            // rectangle and the ghosts.
            Rectangle bounds = base.GetInvalidateRect();
            if (_ghostObjs != null)
            {
                // Left antialias margin
                Rectangle2D ghostBounds = _ghostBounds;
                ghostBounds.Inflate(2f, 2f);
                bounds = bounds.IsEmpty
                    ? DrawUtil.CropRectangle(ghostBounds)
                    : Rectangle.Union(bounds, DrawUtil.CropRectangle(ghostBounds));
            }
            return bounds;
        }

        /// <exclude/>
        protected override void UpdateStatusBarText()
        {
            String text = null;
            if (View != null)
            {
                // Precedence: idle, then rectangle, then copy with reparent, copy, reparent, and
                // finally plain move. With no view the text is null.
                if (!InOperation)
                {
                    text = ILOG.Diagrammer.Properties.Resources.SelectInteractor_Status_NoOp;
                }
                else if (GetFlag(DragSelRectFlag))
                {
                    text = ILOG.Diagrammer.Properties.Resources.SelectInteractor_Status_DragRect;
                }
                else if (_copying && _reparenting)
                {
                    text = ILOG.Diagrammer.Properties.Resources.SelectInteractor_Status_CopyingReparenting;
                }
                else if (_copying)
                {
                    text = ILOG.Diagrammer.Properties.Resources.SelectInteractor_Status_Copying;
                }
                else if (_reparenting)
                {
                    text = ILOG.Diagrammer.Properties.Resources.SelectInteractor_Status_Reparenting;
                }
                else
                {
                    text = ILOG.Diagrammer.Properties.Resources.SelectInteractor_Status_Moving;
                }
            }
            SetStatusBarText(text);
        }

        /// <exclude/>
        protected override void OnViewChanging(ViewChangedEventArgs args)
        {
            // Clears all gesture state so nothing from the old view survives into the new one.
            base.OnViewChanging(args);
            Reset();
        }

        /// <exclude/>
        protected override void StartInteraction()
        {
            base.StartInteraction();
            // OnMouseDown computes the set only on the move path. A gesture that reaches here
            // without it gets it now.
            if (_objectsInTransaction == null)
            {
                _objectsInTransaction = this.ComputeObjectsInTransaction();
            }
            UpdateStatusBarText();
        }

        /// <exclude/>
        protected override void StopInteraction(Boolean validate)
        {
            // A cancelled instant move puts the originals back first, since they moved without
            // ghosts.
            if (!validate && _instantMoving)
            {
                RestoreSavedLocations();
            }
            if (_currentTransaction != null)
            {
                if (validate)
                {
                    CommitMoveTransaction();
                }
                else
                {
                    CancelMoveTransaction();
                }
            }
            // The originals' view visibility and hit-testability are reset while the ghost list
            // still exists to reach them. The ghosts are removed only after that.
            ResetObjectsVisibility();
            RemoveGhosts();
            base.StopInteraction(validate);
            // Reset comes after the base stop, and the status text is refreshed last so it
            // reflects the ended interaction.
            Reset();
            UpdateStatusBarText();
        }

        internal protected override Boolean AllowsToolTips
        {
            get
            {
                // Always true, and passed to the view's SetCurrentHovered while hovering.
                return true;
            }
        }

        /// <exclude/>
        protected override void DoIt()
        {
            // Applies only to rubber-band selections. An empty rectangle, as from a plain click,
            // changes nothing here.
            if (GetFlag(DragSelRectFlag))
            {
                // Intersecting objects
                if (!DragRectangle.IsEmpty)
                {
                    GraphicContainer contentContainer = View.Content;
                    if (contentContainer == null)
                    {
                        return;
                    }
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        path.AddRectangle(DragRectangle);
                        using (Region region = new Region(path))
                        {
                            // Restrict to the children of the hit container, if any
                            ReadOnlyCollection<GraphicObject> inter;
                            GraphicContainer hitContainer = _hitTestObj as GraphicContainer;
                            // A rectangle started inside a container (child selection) is limited
                            // to that container's children. Otherwise the whole content is
                            // searched.
                            if (hitContainer != null && View.Content.IsAncestorOf(hitContainer))
                            {
                                inter = View.GetIntersectObjects(region, hitContainer, false);
                            }
                            else
                            {
                                inter = View.GetIntersectObjects(region, null, false);
                            }
                            // get the selectable version of the objects
                            List<GraphicObject> list = new List<GraphicObject>(inter.Count);
                            foreach (GraphicObject obj in inter)
                            {
                                GraphicObject selObj = this.GetSelectableObject(obj);
                                if (selObj != null)
                                {
                                    list.Add(selObj);
                                }
                            }
                            if (list.Count > 0)
                            {
                                Boolean keyDown
                                    = (Control.ModifierKeys & Keys.Shift) == Keys.Shift
                                    || (Control.ModifierKeys & Keys.Control) == Keys.Control;
                                // With Shift or Control each found object is toggled against the
                                // current selection. Without them the found objects replace it. If
                                // nothing is found, the selection is left unchanged.
                                if (keyDown)
                                {
                                    SelectionService selection = Selection;
                                    for (Int32 i = 0; i < list.Count; i++)
                                    {
                                        GraphicObject x = list[i];
                                        if (selection.IsSelected(x))
                                        {
                                            selection.RemoveSelectedObject(x);
                                        }
                                        else
                                        {
                                            selection.AddSelectedObject(x);
                                        }
                                    }
                                }
                                else
                                {
                                    Selection.SetSelectedObjects(list);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="GraphicObject"/> at the specified point
        /// and its selectable form.
        /// </summary>
        /// <param name="p">The point to check in <see cref="View"/> coordinates.</param>
        /// <returns>The selectable object found at the specified point.</returns>
        public GraphicObject GetSelectableObject(Point p)
        {
            // Uses the inherited HitTest and returns null when nothing is under p.
            GraphicObject obj
                = HitTest(p);
            if (obj != null)
            {
                return GetSelectableObject(obj);
            }
            return null;
        }

        /// <summary>
        /// Gets a selectable <see cref="GraphicObject"/> from "obj".
        /// </summary>
        /// <param name="obj">The object to check.</param>
        /// <returns>Returns the "selectable" form of this object. 
        /// (For instance it could be one of its parents...)</returns>
        public virtual GraphicObject GetSelectableObject(GraphicObject obj)
        {
            // Without a view there is nothing to resolve, so null is returned. Otherwise the view
            // decides the selectable form.
            if (View == null)
            {
                return null;
            }
            return View.GetSelectableObject(obj);
        }

        /// <summary>
        /// Gets the <see cref="GraphicContainer"/> where the mouse is over
        /// when reparenting is possible.
        /// </summary>
        /// <param name="loc">The location in <see cref="DiagramView"/> coordinates.</param>
        /// <returns>The <see cref="GraphicContainer"/> where the mouse is over.</returns>
        public virtual GraphicContainer GetDropTarget(Point loc)
        {
            // DiagramUtil resolves the container from the hit object and the view, taking the
            // dragged hit object into account. UpdateDropTarget then offers the result to
            // QueryDropTargetGraphic handlers.
            GraphicObject obj = _view.HitTest(loc);
            return DiagramUtil.GetDropTarget(obj, View, _hitTestObj);
        }
    }
}
