/*
 * Shows the anchors of the diagram node under the pointer and lets the user move, duplicate, add
 * or remove them. With _editAnchorsOnly cleared, the same code also creates a link or reconnects
 * one end of a link to an anchor. Mouse moves hit-test a target node, build a cached and filtered
 * anchor list for it, pick the anchor under the pointer and drag the link end there. Mouse and key
 * events start and stop anchor moves or fix the link end. StartInteraction opens a designer
 * transaction that StopInteraction commits or cancels, while each anchor move runs in its own
 * nested transaction. The pointer position is kept in content coordinates in _currentPoint, and
 * the node, anchor and anchor cache are state shared by every handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel.Design;
using ILOG.Diagrammer.Properties;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Design;
using Rectangle = System.Drawing.Rectangle;

namespace ILOG.Diagrammer.Windows.Forms
{
	/// <include file='doc.xml' path='doc/class[@name="EditAnchorsInteractor"]/*'/>
	public class EditAnchorsInteractor : ViewInteractor {
		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.Constructor"]/*'/>
		public EditAnchorsInteractor() {
			// The flag is internal, so code in the same assembly can clear it to enable the link
			// creation and reconnection paths.
			_editAnchorsOnly = true;

			// Normal anchors get a circular gradient from the anchor color to white at 30%
			// opacity. Highlighted anchors use the same gradient fully opaque with a stroke of
			// width 2.
			PathGradientFill anchorFill = new PathGradientFill();
			anchorFill.CenterPoint = new Point2D(0.0f, 0.0f);
			anchorFill.EndColor = Color.White;
			anchorFill.GradientShape = PathGradientShape.Circle;
			anchorFill.StartColor = _anchorColor;
			anchorFill.Opacity = 0.3f;
			_anchorFill = anchorFill;

			_anchorStroke = new Stroke(_anchorColor);
			_anchorStroke.Fill.Opacity = 0.5f;
		
			anchorFill = new PathGradientFill();
			anchorFill.CenterPoint = new Point2D(0.0f, 0.0f);
			anchorFill.EndColor = Color.White;
			anchorFill.GradientShape = PathGradientShape.Circle;
			anchorFill.StartColor = _anchorColor;
			_highlightedAnchorFill = anchorFill;

			_highlightedAnchorStroke = new Stroke(_anchorColor, 2.0f);

			// Kept in a field so SetNode adds and removes the same handler on each node's Disposed
			// event.
			_nodeDisposed = new EventHandler(NodeDisposed);
		}

        /// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.ToolTip"]/*'/>
		public ToolTip ToolTip {
			get { return _tooltip; }
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.AnchorStroke"]/*'/>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("CreateLink_AnchorStrokeDescription")]
		public Stroke AnchorStroke {
			get { return _anchorStroke; }
			set { _anchorStroke = value; }
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.HighlightedAnchorStroke"]/*'/>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("CreateLink_HighlightedAnchorStrokeDescription")]
		public Stroke HighlightedAnchorStroke {
			get { return _highlightedAnchorStroke; }
			set { _highlightedAnchorStroke = value; }
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.AnchorFill"]/*'/>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("CreateLink_AnchorFillDescription")]
		public Fill AnchorFill {
			get { return _anchorFill; }
			set { _anchorFill = value; }
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.HighlightedAnchorFill"]/*'/>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("CreateLink_HighlightedAnchorFillDescription")]
		public Fill HighlightedAnchorFill {
			get { return _highlightedAnchorFill; }
			set { _highlightedAnchorFill = value; }
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.AnchorColor"]/*'/>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("CreateLink_AnchorColorDescription")]
		public Color AnchorColor {
			get { return _anchorColor; }
			// Only the field changes here; fills and strokes built in the constructor keep the
			// color they were created with.
			set { _anchorColor = value; }
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.AnchorSize"]/*'/>
		[LocalizedCategory("Appearance")]
		[DefaultValue(_defaultAnchorSize)]
		[LocalizedDescription("CreateLink_AnchorSizeDescription")]
		public float AnchorSize {
			get { return _anchorSize; }
			set { _anchorSize = value; }
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.Cursor"]/*'/>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("CreateLink_CursorDescription")]
		public Cursor Cursor {
			get { return _cursor; }
			set { _cursor = value; }
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.CanScroll"]/*'/>
		protected virtual bool CanScroll {
			// Auto-scroll during a drag follows the view's selection style setting.
			get { return _view.SelectionLayer.SelectionStyle.AutoScroll; }
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.IsReconnecting"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public bool IsReconnecting {
			get { return _reconnectMode; }
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.ShowToolTips"]/*'/>
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("CreateLink_ShowTooltipsDescription")]
		[DefaultValue(true)]
		public bool ShowTooltips {
			get { return _showTooltips; }
			set { 
				_showTooltips = value;
			}
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.StartInteraction"]/*'/>
		protected override void StartInteraction() {
			base.StartInteraction();
	
			// The transaction description depends on the mode: editing anchors, reconnecting a
			// link or creating a link.
			_currentTransaction = CreateTransaction(_editAnchorsOnly ?
				Resources.EditAnchorsInteractor_EditAnchorsTransactionDescription :
				(_reconnectMode ?
				 Resources.CreateLinkInteractor_ReconnectLinkTransactionDescription :
				 Resources.CreateLinkInteractor_CreateLinkTransactionDescription));

			// Snapshot of both link ends. RaiseChangeEvents compares against it to report changes,
			// and StopInteraction restores the points from it when a reconnection is cancelled.
			if (_link != null) {
				_oldStartAnchor = _link.StartAnchor;
				_oldEndAnchor = _link.EndAnchor;
				_oldStartPoint = _link.StartPoint;
				_oldEndPoint = _link.EndPoint;
			}
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.OnViewChanging"]/*'/>
		protected override void OnViewChanging(ViewChangedEventArgs args) {
			base.OnViewChanging(args);

			// A null new view means the interactor is detaching, so its status text is cleared.
			if (args.NewView == null)
				SetStatusBarText(null);

			HideTooltip();
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.OnViewChanged"]/*'/>
		protected override void OnViewChanged(ViewChangedEventArgs args) {
			base.OnViewChanged(args);

			// The old view gets its cursor back and is repainted to erase anchors drawn for a
			// highlighted node, then all interaction state is cleared.
			if (args.OldView != null) {
				args.OldView.RestoreCursor();

				if (_node != null)
					args.OldView.Invalidate();

				Reset();
			}

			if (args.NewView != null)
				SetViewCursor(this.Cursor);
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.StopInteraction(System.Boolean)"]/*'/>
		protected override void StopInteraction(bool validate) {
			// Guard against re-entry, since the calls below (events, base.StopInteraction, Reset)
			// can lead back here while a stop is in progress.
			if (_stoppingInteraction)
				return;

			_stoppingInteraction = true;

			if (View == null) {
				_stoppingInteraction = false;
				return;
			}

			try {
				View.ReleaseLayerCapture();

				// For a validated create or reconnect, the link is reparented first. A new link is
				// then removed and re-added through AddObject so that the add happens inside the
				// open transaction.
				if (validate && !_editAnchorsOnly) {
					DiagramUtil.ReparentLink((IDiagramView) View, _link);

					if (!_reconnectMode) {
						GraphicObject obj = _link as GraphicObject;
						GraphicContainer container = obj.Parent;

						container.RemoveChild(obj);
						AddObject(obj, container);
					}

					LinkConnectedEventArgs args = new LinkConnectedEventArgs(
						_link, _oldStartAnchor, _oldEndAnchor);
					View.OnGraphicLinkConnected(args);

					// A handler that cancels the connected event turns the whole stop into a
					// cancel, which undoes the link below.
					if (args.Cancel)
						validate = false;
					else
						RaiseChangeEvents();
				}

				// Ends an anchor move with the same outcome before the outer transaction is
				// committed or cancelled, so the nested transaction closes first.
				if (_moving) {
					StopMovingAnchor(validate);
				}

				if (!validate && !_editAnchorsOnly) {
					if (_reconnectMode) {
						// On cancel in reconnect mode, only the end being dragged is restored,
						// using the anchor saved in _oldAnchor and the point from the snapshot.
						if (IsStart) {
							_link.StartAnchor = _oldAnchor;
							_link.StartPoint = _oldStartPoint;
						}
						else {
							_link.EndAnchor = _oldAnchor;
							_link.EndPoint = _oldEndPoint;
						}
					}
					else if (_link is GraphicObject) {
						RemoveObject((GraphicObject) _link);
					}
				}

				// Committed or cancelled only after all link and anchor changes above, so they
				// fall inside the transaction.
				if (_currentTransaction != null) {
					if (validate)
						_currentTransaction.Commit();
					else
						_currentTransaction.Cancel();
					_currentTransaction = null;
				}

				base.StopInteraction(validate);

				// Edit mode keeps the current node and anchor across interactions, while link
				// modes start fresh each time.
				if (!_editAnchorsOnly)
					Reset();
			}
			finally {
				// Cleared in finally so that an exception does not leave the guard set and block
				// later stops.
				_stoppingInteraction = false;
				HideTooltip();
			}
		}

		/// <summary>
		/// For each changed property, the old value is put back, Changing is raised, the new value
		/// is set again and Changed is raised, so designer listeners see a proper old-to-new pair.
		/// Example: if StartAnchor went from A to B, it is reset to A, Changing fires, then B is
		/// set and Changed fires. BeginUpdate/EndUpdate brackets all of this.
		/// </summary>
		private void RaiseChangeEvents() {
			IComponent component = _link as IComponent;
			if (component == null)
				return;

			if (component is GraphicObject)
				((GraphicObject)component).BeginUpdate();

			try {
				Anchor anchor = _link.StartAnchor;
				Anchor anchor2 = _link.EndAnchor;
				Point2D startPoint = _link.StartPoint;
				Point2D endPoint = _link.EndPoint;

				if (anchor != _oldStartAnchor) {
					_link.StartAnchor = _oldStartAnchor;
					DiagramUtil.RaiseComponentChanging(component, "StartAnchor");
					_link.StartAnchor = anchor;
					DiagramUtil.RaiseComponentChanged(component, "StartAnchor");
				}

				if (anchor2 != _oldEndAnchor) {
					_link.EndAnchor = _oldEndAnchor;
					DiagramUtil.RaiseComponentChanging(component, "EndAnchor");
					_link.EndAnchor = anchor2;
					DiagramUtil.RaiseComponentChanged(component, "EndAnchor");
				}
				
				if (startPoint != _oldStartPoint) {
					// For a point change, that end's anchor is set to null while the old and new
					// points are assigned, and is then restored to the new anchor.
					_link.StartAnchor = null;
					_link.StartPoint = _oldStartPoint;
					DiagramUtil.RaiseComponentChanging(component, "StartPoint");
					_link.StartPoint = startPoint;
					DiagramUtil.RaiseComponentChanged(component, "StartPoint");
					_link.StartAnchor = anchor;
				}

				if (endPoint != _oldEndPoint) {
					_link.EndAnchor = null;
					_link.EndPoint = _oldEndPoint;
					DiagramUtil.RaiseComponentChanging(component, "EndPoint");
					_link.EndPoint = endPoint;
					DiagramUtil.RaiseComponentChanged(component, "EndPoint");
					_link.EndAnchor = anchor2;
				}
			}
			finally {
				if (component is GraphicObject)
					((GraphicObject)component).EndUpdate();
			}		
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.OnMouseDown(System.Windows.Forms.MouseEventArgs)"]/*'/>
		protected internal override void OnMouseDown(MouseEventArgs args) {
			// In link modes, a press while an anchor is being moved is ignored.
			if (_moving && !_editAnchorsOnly)
				return;

			// A copy of the press is kept so OnMouseMove can tell a click from a drag.
			_mouseDownEventArgs = new MouseEventArgs(args.Button, args.Clicks, args.X, args.Y, args.Delta);

			// A Ctrl-click over a node, off any anchor or on a non-default one, is handled
			// entirely in OnMouseUp as add or remove, so no interaction starts here.
			if (!_moving && _editAnchorsOnly && _node != null && ((Control.ModifierKeys & Keys.Control) != 0) &&
				(_anchor == null || !_anchor.IsDefault))
				return;

			if (!InOperation) {
				StartInteraction();
				// In edit mode, pressing on an anchor starts moving it, and Ctrl turns the move
				// into a duplicate.
				if (_editAnchorsOnly && _anchor != null)
					StartMovingAnchor((Control.ModifierKeys & Keys.Control) != 0);
			}
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.OnMouseMove(System.Windows.Forms.MouseEventArgs)"]/*'/>
		protected internal override void OnMouseMove(MouseEventArgs args) {
			if (_moving) {
				MoveAnchor(args.Location);
				return;
			}

			if (_mouseDownEventArgs != null) {
				// Squared distance from the press, compared with 50, which is about 7.07 pixels.
				// Example: an offset of (5,5) gives 50 and still counts as a click, while (6,5)
				// gives 61 and starts the drag.
				double dist = (args.X-_mouseDownEventArgs.X)*(args.X-_mouseDownEventArgs.X) + (args.Y-_mouseDownEventArgs.Y)*(args.Y-_mouseDownEventArgs.Y);

				if (dist > 50) {
					_mouseDownEventArgs = null;
					// A Ctrl-drag from an anchor in edit mode starts a duplicating move instead of
					// a link action.
					if (_editAnchorsOnly && _anchor != null && ((Control.ModifierKeys & Keys.Control) != 0)) {
						StartMovingAnchor(true);
						return;
					}

					StartOrEnd(_mouseDownEventArgs);
				}
				else
					return;
			}

			if (View == null)
				return;

			InvalidateAnchors();
			if (InOperation && CanScroll)
				View.StartAutoScroll(args.Location, this);
			
			Point point = args.Location;
			
			// The view's handler may replace both the target and the location that the rest of
			// this method uses.
			GraphicObject target = GetLinkTarget(point, _link, IsStart);
			QueryLinkTargetEventArgs targetArgs = new QueryLinkTargetEventArgs(target, point, _link, IsStart);
			View.OnQueryLinkTargetGraphic(targetArgs);
			target = targetArgs.LinkTarget;
			point = targetArgs.Location;

			// View coordinates are converted to content coordinates and rounded to whole units.
			Transform transform = ViewTransform.Inverse();
			_currentPoint = Point.Round(transform.TransformPoint(point));
			
			GraphicObject node = null;

			Rectangle2D bounds;
			// The current node is kept while the pointer is within 10 units of its anchors'
			// bounds, provided the new target is null or an object whose render bounds enclose the
			// node. This stops a surrounding object from taking over while the pointer is over
			// anchors drawn outside the node.
			if (_node != null && target != _node &&
				(target == null || View.GetObjectRenderBounds(target).Contains(View.GetObjectRenderBounds(_node))))
			{
                bounds = AnchorsBounds(_node);
				bounds.Inflate(10, 10);
				if (bounds.Contains(point))
					node = _node;
			}

			if (node == null)
			{
				node = target;
				// A link cannot be its own target.
				if (node == _link)
					node = null;
			}
			
			// A node that contains the link, or is reached through links attached to it, is not
			// offered as a target.
			if (node != null && _link is GraphicObject && DependsOn(node, (GraphicObject) _link)) {
				node = null;
			}

			SetNode(node, true);
			// HitTestAnchor may also move _currentPoint onto the centre of the anchor it finds.
			if (node != null)
				SetAnchor(HitTestAnchor(node));
			else
				SetAnchor(null);

			if (_link != null) {
				if (_anchor == null) {
					// Grid snapping applies only when the end is not over an anchor.
					SnapCurrentPoint();
				}

				if (IsStart) {
					Anchor previous = _link.StartAnchor;

					// Anchors that need a reference point are not attached to the link end; the
					// end gets only the point.
					if (_anchor == null || _anchor.IsReferencePointNeeded)
						_link.StartAnchor = null;
					else
						_link.StartAnchor = _anchor;

					_link.StartPoint = ToLink(_currentPoint);
				
					// When the end loses its anchor, the cached default anchors are disposed so
					// the list is rebuilt.
					if (previous != _link.StartAnchor) {
						if (_link.StartAnchor == null)
							DisposeDefaultAnchors();
					}
				}
				else {
					Anchor previous = _link.EndAnchor;
					
					if (_anchor == null || _anchor.IsReferencePointNeeded)
						_link.EndAnchor = null;
					else
						_link.EndAnchor = _anchor;
					
					_link.EndPoint = ToLink(_currentPoint);

					if (previous != _link.EndAnchor) {
						if (_link.EndAnchor == null)
							DisposeDefaultAnchors();
					}
				}
			}

			InvalidateAnchors();
		}
		
		/// <summary>
		/// Picks a target point per axis: either the grid-snapped pointer or the point a temporary
		/// shape anchor on the node reports, whichever is closer to the pointer. It then moves the
		/// anchor by the difference, measured in the node's geometry coordinates.
		/// </summary>
		private void MoveAnchor(Point mousePosition) {
			Transform transform = ViewTransform;
			Point2D offset2, workspaceOffset;
			Point2D p1 = _anchor.GetRelativePoint(View.Content, _currentPoint);
			Point2D p = new Point2D(mousePosition.X, mousePosition.Y);
			p = transform.Inverse().TransformPoint(p);
			
			workspaceOffset = SnapPoint(p);

			// The temporary anchor is given the node as owner only to compute a point, then
			// detached and disposed.
			ShapeAnchor s = new ShapeAnchor();
			s.SetOwner(_node);
			offset2 = s.GetRelativePoint(View.Content, p);
			s.SetOwner(null);
			s.Dispose();
			if (System.Math.Abs(workspaceOffset.X - p.X) < System.Math.Abs(offset2.X - p.X)) {
				p.X = workspaceOffset.X;
			}
			else {
				p.X = offset2.X;
			}

			if (System.Math.Abs(workspaceOffset.Y - p.Y) < System.Math.Abs(offset2.Y - p.Y)) {
				p.Y = workspaceOffset.Y;
			}
			else {
				p.Y = offset2.Y;
			}

			Transform inv = _node.GetGeometryToContainerTransform(View.Content);
			inv = inv.Inverse();
			p1 = inv.TransformPoint(p1);
			p = inv.TransformPoint(p);
			workspaceOffset = inv.TransformPoint(workspaceOffset);

			float dx = p.X - p1.X;
			float dy = p.Y - p1.Y;

			float workspaceDx = workspaceOffset.X - p1.X;
			float workspaceDy = workspaceOffset.Y - p1.Y;

			// Example: with the anchor at (10,20) and the chosen point at (14.6,20.4), dy of 0.4
			// becomes 0, so dx is replaced by the grid delta, for instance 5 for a grid point at
			// (15,20).
			if (System.Math.Abs(dx) <= 1.0f) dx = 0f;
			if (System.Math.Abs(dy) <= 1.0f) dy = 0f;

			if (dy == 0 && dx != 0) dx = workspaceDx;
			if (dx == 0 && dy != 0) dy = workspaceDy;

			if (System.Math.Abs(dx) <= 1.0f) dx = 0f;
			if (System.Math.Abs(dy) <= 1.0f) dy = 0f;

			if (dx != 0 || dy != 0)
			{
				Invalidate(_node);

				// On the first real move of a duplicating drag, a clone with the same owner
				// replaces the anchor on the link end and becomes the current anchor. It is
				// recorded so the anchor list keeps showing it, and _duplicate is cleared so one
				// drag makes only one clone.
				if (_duplicate) {
					Anchor clone = _anchor.Clone();
					clone.IsDuplicated = true;
					clone.SetOwner(_anchor.Owner);

					if (_link != null) {
						if (_link.StartAnchor == _anchor)
							_link.StartAnchor = clone;
						else if (_link.EndAnchor == _anchor)
							_link.EndAnchor = clone;
					}

					SetAnchor(clone);

					if (_duplicatedAnchors == null)
						_duplicatedAnchors = new List<Anchor>();

					_duplicatedAnchors.Add(clone);
					DisposeDefaultAnchors();
					_duplicate = false;
				}
				
				_anchor.Move(new Point2D(dx, dy));
				Invalidate(_node);
			}
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.OnMouseUp(System.Windows.Forms.MouseEventArgs)"]/*'/>
		protected internal override void OnMouseUp(MouseEventArgs args) {
			// Releasing the button always ends any pending click-or-drag test.
			_mouseDownEventArgs = null;

			// Ctrl-click in edit mode: on empty node area it adds a centred bounds anchor and
			// moves it to the click; on a non-default anchor it removes that anchor.
			if (!_moving && _editAnchorsOnly && _node != null && ((Control.ModifierKeys & Keys.Control) != 0) &&
				(_anchor == null || !_anchor.IsDefault))
			{
				Invalidate(_node);

				Anchor deletedAnchor = null;
				if (_anchor == null)
				{
					Anchor a = new BoundsAnchor(AnchorPosition.Center);
					DiagramUtil.AddAnchors(_node, a);
					SetAnchor(a);
					// _moving is set true around MoveAnchor because SnapPoint skips grid snapping
					// while a node is hovered and no move is in progress.
					_moving = true;
					
					MoveAnchor(args.Location);
					
					_moving = false;
				}
				else 
				{
					deletedAnchor = _anchor;
					DiagramUtil.RemoveAnchors(_node, deletedAnchor);
					SetAnchor(null);
				}
				
				DisposeDefaultAnchors();
				Invalidate(_node);
						
				return;
			}

			// In link modes, releasing during an operation fixes the current end or creates the
			// link.
			if (_inOperation) {
				StartOrEnd(args);
				return;
			}

			if (_moving) {
				// In edit mode, releasing after a drag keeps the moved anchor.
				StopMovingAnchor(true);
			}
		}

		/// <summary>
		/// Implements this to process the OnKeyDown event.
		/// </summary>
		/// <param name="args">Key event arguments.</param>
		protected internal override void OnKeyDown(KeyEventArgs args) {
			// Escape cancels the whole interaction, undoing any link and anchor changes.
			if (args.KeyCode == Keys.Escape)
				StopInteraction(false);
			else if (!_moving) 
			{
				// In link modes, Shift starts moving the hovered anchor and Ctrl starts a
				// duplicating move.
				if (!_editAnchorsOnly && (args.KeyCode == Keys.ShiftKey || args.KeyCode == Keys.ControlKey))
					StartMovingAnchor(args.KeyCode == Keys.ControlKey);
				else if (_anchor != null && _editAnchorsOnly && args.KeyCode == Keys.ControlKey)
				{
					if (_anchor.IsDefault)
					{
						// Cursors are loaded from resources on first use and cached in static
						// fields shared by all instances.
						if (_duplicateCursor == null)
							_duplicateCursor = GetCursorFromResources(Resources.duplicate);

						SetViewCursor(_duplicateCursor);
					}
					else
					{
						if (_addRemoveCursor == null)
							_addRemoveCursor = GetCursorFromResources(Resources.addremovesel);

						SetViewCursor(_addRemoveCursor);
					}
				}
				else if (_node != null && _editAnchorsOnly && args.KeyCode == Keys.ControlKey)
				{
					// Ctrl over a node, off any anchor or on a non-default one, shows the
					// add-anchor cursor.
					if (_anchor == null || !_anchor.IsDefault)
					{
						if (_addAnchorCursor == null)
							_addAnchorCursor = GetCursorFromResources(Resources.addanchor);

						SetViewCursor(_addAnchorCursor);
					}
				}
			}

			base.OnKeyDown(args);
		}

		/// <summary>
		/// Implements this to process the OnKeyUp event.
		/// </summary>
		/// <param name="e">Key event arguments.</param>
		protected internal override void OnKeyUp(KeyEventArgs e) {
			// In link modes, releasing Shift or Ctrl ends and keeps the anchor move; in edit mode
			// it only restores the cursor.
			if (e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.ControlKey) {
				if (!_editAnchorsOnly)
					StopMovingAnchor(true);
				else if (_anchor != null)
					SetViewCursor(Cursors.SizeAll);
				else
					SetViewCursor(Cursor);
			}

			base.OnKeyUp(e);
		}

		private void StartMovingAnchor(bool duplicate)
		{
			// Only a movable anchor can start a move, and a second start while moving is ignored.
			if (_anchor == null || _moving || !_anchor.CanBeMoved())
				return;

			_moving = true;
			_duplicate = duplicate;
	
			SetViewCursor(Cursors.Cross);
			HideTooltip();
			UpdateStatusBarText();

			// The move gets its own transaction. Changing is raised only for anchors that already
			// have a site, while unsited anchors are added to the node when the move is kept.
			_anchorsTransaction = CreateTransaction(Resources.EditAnchorsInteractor_EditAnchorsTransactionDescription);
			if (_anchor.Site != null)
				DiagramUtil.RaiseComponentChanging(_anchor, null);
		}

		private void StopMovingAnchor(bool validate)
		{
			if (!_moving)
				return;

			// A sited anchor reports Changed. An unsited one that is kept is added to the node and
			// stops being a default anchor.
			if (_anchor != null) {
				if (_anchor.Site != null)
					DiagramUtil.RaiseComponentChanged(_anchor, null);
				else if (validate)
				{
					DiagramUtil.AddAnchors(_node, _anchor);
					_anchor.IsDefault = false;
				}

				// The move transaction is closed only when an anchor is current.
				if (_anchorsTransaction != null) {
					if (validate) 
						_anchorsTransaction.Commit();
					else
						_anchorsTransaction.Cancel();
 
					_anchorsTransaction = null;
				}
			}

			// Clears the duplicates and drops the cached list so the next draw rebuilds it.
			_moving = false;
			_duplicatedAnchors = null;
			DisposeDefaultAnchors();
			SetViewCursor(Cursor);
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.DrawGhost(ILOG.Diagrammer.DrawingContext)"]/*'/>
		protected internal override void DrawGhost(DrawingContext context) {
			// High-quality smoothing is used only for the anchors, and the caller's mode is
			// restored afterwards.
			if (_node != null) {
				Graphics g = context.Graphics;
				SmoothingMode s = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.HighQuality;

				try {
					DrawAnchors(_node, g);
				}
				finally {
					g.SmoothingMode = s;
				}
			}
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.HandleRadius"]/*'/>
		protected virtual void DrawAnchor(Anchor a, Point2D p, GraphicObject obj, Graphics g, bool highlighted)
		{
			// Draws a circle of radius _anchorSize around p in view coordinates; the default 5
			// gives a 10 by 10 box. Brush and pen are disposed after each anchor.
			Stroke stroke = highlighted ? _highlightedAnchorStroke : _anchorStroke;
			Fill fill = highlighted ? _highlightedAnchorFill : _anchorFill;
			
			Rectangle2D rect = new Rectangle2D(p.X - _anchorSize, p.Y - _anchorSize,
											   2 * _anchorSize, 2 * _anchorSize);

            if (fill != null) {
				using (Brush brush = fill.GetBrush(rect)) {
					g.FillEllipse(brush, rect);
				}
			}
			if (stroke != null) {
				using (Pen pen = stroke.GetPen(_rect, Transform.Identity)) {
					g.DrawEllipse(pen, rect);
				}
			}
		}

		/// <summary>
		/// Given the anchor bounds. 
		/// </summary>
		/// <param name="obj"> Graphics object.</param>
		protected virtual Rectangle2D GetAnchorBounds(Anchor a, Point2D p, GraphicObject obj)
		{
			// The circle box grows by half the highlighted stroke width so it covers the thickest
			// outline. With defaults, size 5 and width 2 give a 12 by 12 box. The same box is used
			// for painting updates, hit testing and spacing.
			Rectangle2D rect = new Rectangle2D(p.X - _anchorSize, p.Y - _anchorSize,
											   2 * _anchorSize, 2 * _anchorSize);

			if (_highlightedAnchorStroke != null) {
				float w = _highlightedAnchorStroke.Width * 0.5f;
				rect.Inflate(w, w);
			}

			return rect;
		}
		

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.GetHitObject(System.Drawing.Point,ILOG.Diagrammer.ILink,System.Boolean)"]/*'/>
		public virtual GraphicObject GetLinkTarget(Point point, ILink link, bool start) {
			// Hit testing is switched off on the link itself so the object under it is found. The
			// previous setting is restored in finally, even if an exception occurs.
			GraphicObject linkObject = link as GraphicObject;
			bool canHit = linkObject != null ? linkObject.CanHitTest : true;

			try {
				if (linkObject != null) {
					linkObject.CanHitTest = false;
				}

				GraphicObject g = this.HitTest(point);

				return (g == null) ? null : DiagramUtil.GetLinkTarget(g, link, start, View);
			}
			finally {
				if (linkObject != null) {
					linkObject.CanHitTest = canHit;
				}
			}
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.NewAnchor(GraphicObject,ILink,System.Boolean)"]/*'/>
		protected virtual ICollection<Anchor> GetAnchors(GraphicObject obj, ILink link, bool start) {
			// The node supplies the anchors it allows for this link end.
			return obj.GetPossibleAnchors(link, start);
		}
		

		private void InvalidateAnchor(Anchor anchor)
		{
			Transform t = ViewTransform;

			Rectangle2D rect;
			// The anchor position is taken in content coordinates, turned into view coordinates,
			// grown by 2 and cropped before it is invalidated.
			Point2D p = anchor.GetRelativePoint(View.Content, _currentPoint);
			p = t.TransformPoint(p);

			rect = GetAnchorBounds(_anchor, p, _node);
	
			rect.Inflate(2, 2);

			InvalidateView(DrawUtil.CropRectangle(rect));		
		}

		internal void InvalidateAnchors()
		{
			if (_node == null)
				return;

			foreach (Anchor a in GetAnchorsForCurrentPoint())
			{
				// Only the current anchor and anchors needing a reference point are repainted on
				// each pointer move.
				if (a == _anchor || a.IsReferencePointNeeded)
					InvalidateAnchor(a);
			}
		}

		/// <summary>
		/// Default anchors in the cache other than the current one are detached and disposed. The
		/// cache is then dropped so GetAnchorsForCurrentPoint rebuilds it.
		/// </summary>
		private void DisposeDefaultAnchors()
		{
			if (_anchors == null)
				return;

			foreach (Anchor a in _anchors) 
			{
				if (a != _anchor && a.IsDefault) {
					a.SetOwner(null);
                    a.Dispose();
				}
			}

			_anchors = null;
		}

		private bool IsStart
		{
			// True when reconnecting the start end, or when no link exists yet and the first click
			// picks the start; && binds before ||.
			get { return _reconnectMode && _start || _link == null; }
		}

		/// <summary>
		/// The cache is thrown away if any anchor has lost its owner. It is rebuilt from
		/// GetAnchors, filtered by the view's handler, thinned by NotTooClose, and then extended
		/// with this node's duplicated anchors.
		/// </summary>
		private ICollection<Anchor> GetAnchorsForCurrentPoint()
		{
			if (_anchors != null) 
			{
				foreach (Anchor a in _anchors) 
				{
					if (a.Owner == null) 
					{
						_anchors = null;
						break;
					}
				}
			}

			if (_anchors == null) 
			{
				_anchors = GetAnchors(_node, _link, IsStart);
				FilterAnchorsEventArgs args = new FilterAnchorsEventArgs(_node, _link, IsStart, _currentPoint, _anchors);
				View.FilterGraphicObjectAnchors(args);
				ICollection<Anchor> result = NotTooClose(_node, args.Anchors);
				if (_duplicatedAnchors != null) {
					foreach (Anchor a in _duplicatedAnchors) {
						if (a.Owner == _node)
							result.Add(a);
					}
				}
				_anchors = result;
			}

			return _anchors;
		}

		internal void SetNode(GraphicObject obj, bool invalidate)
		{
			// Setting the same node again does nothing. Otherwise the Disposed handler moves from
			// the old node to the new one, the anchor cache is dropped, and both nodes are
			// repainted when requested.
			if (_node == obj)
				return;
			
			if (_node != null) {
				if (invalidate && View != null)
					Invalidate(_node);
				_node.Disposed -= _nodeDisposed;
			}

			_node = obj;

			DisposeDefaultAnchors();
			if (_node != null) {
				if (invalidate && View != null)
					Invalidate(_node);
				_node.Disposed += _nodeDisposed;
			}

			UpdateStatusBarText();
		}

		internal void SetAnchor(Anchor anchor) 
		{
			_anchor = anchor;

			// Tooltip and cursor are left alone during a move, and in edit mode the cursor is also
			// left alone while Ctrl sets it.
			if (!_moving) {
				if (_showTooltips) {
					if (_anchor != null) {
						string tooltip = _anchor.ToString(); 

						if (_anchor.CanBeMoved()) {
							if (_editAnchorsOnly)
								tooltip = String.Format(_anchor.IsDefault ? 
									Resources.EditAnchorsInteractor_MovableDefaultAnchorTooltipFormat :
									Resources.EditAnchorsInteractor_MovableAnchorTooltipFormat, tooltip);
							else
								tooltip = String.Format(Resources.CreateLinkInteractor_MovableAnchorTooltipFormat, tooltip);
						}
						
						ShowTooltip(tooltip);
					}
					else if (_editAnchorsOnly && _node != null)
						ShowTooltip(Resources.EditAnchorsInteractor_AddAnchorTooltip);
					else
						HideTooltip();
				}

				if (_editAnchorsOnly && (Control.ModifierKeys & Keys.Control) == 0) {
					if (_anchor != null)
						SetViewCursor(Cursors.SizeAll);
					else
						SetViewCursor(this.Cursor);
				}
			}

			UpdateStatusBarText();
		}

		/// <summary>
		/// Over a node but not on an anchor, the press cancels. Without a link, edit mode just
		/// commits, while create mode builds the link, starts it at the anchor or the snapped
		/// point, adds it to the content and raises a cancellable created event. With a link, the
		/// dragged end is fixed and the interaction committed.
		/// </summary>
		private void StartOrEnd(MouseEventArgs args) {
			if (_node != null && _anchor == null) {
				StopInteraction(false);
				return;
			}

			if (_link == null) {
				if (!_inOperation)
					StartInteraction();

				if (_editAnchorsOnly) {
					StopInteraction(true);
					return;
				}
				
				_link = CreateLinkInternal();

				if (_anchor != null) {
					// An unsited default anchor becomes a real anchor of the node once a link
					// attaches to it.
					if (_anchor.Site == null)
					{
						DiagramUtil.AddAnchors(_node, _anchor);
						_anchor.IsDefault = false;
					}

					Invalidate(_node);
					_link.StartAnchor = _anchor;
				}
				else
				{
					SnapCurrentPoint();
					_link.StartPoint = ToLink(_currentPoint);
				}

				_link.EndPoint = ToLink(_currentPoint);

				if (_link is GraphicObject)
					View.Content.AddChild((GraphicObject)_link);

				LinkCreatedEventArgs cancelArgs = new LinkCreatedEventArgs(_link);
				View.OnGraphicLinkCreated(cancelArgs);
				if (cancelArgs.Cancel) {
					StopInteraction(false);
					return;
				}
			}
			else {
				if (_anchor != null) {
					if (_anchor.Site == null)
					{
						DiagramUtil.AddAnchors(_node, _anchor);
						_anchor.IsDefault = false;
					}

					Invalidate(_node);

					if (IsStart) {
						_link.StartAnchor = _anchor;
					}
					else {
						_link.EndAnchor = _anchor;
					}
				}
				else
				{
					SnapCurrentPoint();

					if (IsStart) {
						_link.StartPoint = ToLink(_currentPoint);
					}
					else {
						_link.EndPoint = ToLink(_currentPoint);
					}
				}

				StopInteraction(true);
			}
		}

		internal virtual ILink CreateLinkInternal() {
			// Returns no link here, so the create path needs a link from an override.
			return null;
		}

		private void Reset() {
			SetNode(null, true);
			_anchor = null;
			_link = null;
			_mouseDownEventArgs = null;

			_start = false;
			// Reconnect mode hands the view back to the interactor that was active before.
			if (_reconnectMode && View != null)
				View.Interactor = _oldInteractor;

			_reconnectMode = false;
			_oldInteractor = null;
			_oldAnchor = null;
			_oldStartAnchor = null;
			_oldEndAnchor = null;
			_oldStartPoint = Point2D.Empty;
			_oldEndPoint = Point2D.Empty;

			HideTooltip();

			_moving = false;
			_duplicate = false;
			_duplicatedAnchors = null;
			DisposeDefaultAnchors();

			SetStatusBarText(null);
		}

		/// <summary>
		/// Repaints the node together with anchors drawn outside its bounds; objects with no parent
		/// are skipped.
		/// </summary>
		private void Invalidate(GraphicObject obj) {
			if (obj != null && obj.Parent != null)
			{
				Rectangle2D bounds = AnchorsBounds(obj);
				InvalidateView(DrawUtil.CropRectangle(bounds));
			}
		}

		private void DrawAnchors(GraphicObject obj, Graphics g)
		{
			foreach (Anchor a in GetAnchorsForCurrentPoint())
			{
				// During a move, only anchors that can be moved are drawn.
				if (_moving && !a.CanBeMoved())
					continue;

				Point2D p = a.GetRelativePoint(View.Content, _currentPoint);
				Transform t = ViewTransform;
				p = t.TransformPoint(p);

				DrawAnchor(a, p, obj, g, a == _anchor);
			}
		}

		/// <summary>
		/// Keeps anchors in order and drops any anchor that IsSame as an already kept one, or whose
		/// box overlaps a kept box grown by 2. Example with defaults: centres 8 apart give half
		/// widths 6+8=14, which is more than 8, so the second is dropped. Reference-point anchors
		/// are only checked by IsSame and placed at the end. Dropped default anchors are detached.
		/// </summary>
		private ICollection<Anchor> NotTooClose(GraphicObject obj, ICollection<Anchor> collection) 
		{
			List<Anchor> tmp = new List<Anchor>(collection.Count);
			List<Anchor> result = new List<Anchor>(collection.Count);
			Transform t = ViewTransform;

			foreach (Anchor a in collection) 
			{
				List<Anchor> dest = a.IsReferencePointNeeded ? tmp : result;
				bool add = true;
				for (int i = 0; i < dest.Count; i++) 
				{
					Anchor a2 = (Anchor) dest[i];

					if (a.IsSame(a2))
					{
						if (a.IsDefault)
							a.SetOwner(null);
						add = false;
						break;
					}
					else if (!a.IsReferencePointNeeded)
					{
						Point2D p = a.GetRelativePoint(View.Content, _currentPoint);
						p = t.TransformPoint(p);

						Rectangle2D rect1 = GetAnchorBounds(a, p, obj);

						p = a2.GetRelativePoint(View.Content, _currentPoint);
						p = t.TransformPoint(p);
						
						Rectangle2D rect2 = GetAnchorBounds(a2, p, obj);

						rect2.Inflate(2, 2);

						if (rect1.IntersectsWith(rect2)) 
						{
							add = false;
							break;
						}
					}
				}
				if (add)
					dest.Add(a);
				else if (a.IsDefault)
					a.SetOwner(null);
			}

			foreach (Anchor a in tmp)
			{
				result.Add(a);
			}

			return result;
		}

		/// <summary>
		/// Union, in view coordinates, of the node's render bounds and the box of each owned
		/// anchor.
		/// </summary>
		private Rectangle2D AnchorsBounds(GraphicObject obj)
		{	
			Transform t = ViewTransform;

			Rectangle2D r = View.GetObjectRenderBounds(obj);

			foreach (Anchor a in GetAnchorsForCurrentPoint())
			{
				if (a.Owner != null) 
				{
					Point2D p = a.GetRelativePoint(View.Content, _currentPoint);
					p = t.TransformPoint(p);

					Rectangle2D rect = GetAnchorBounds(a, p, obj);
					r = Rectangle2D.Union(r, rect);
				}
			}

			return r;
		}

		/// <summary>
		/// Returns the first anchor in list order whose box grown by 2 contains the pointer, and
		/// moves _currentPoint onto that anchor's position.
		/// </summary>
		private Anchor HitTestAnchor(GraphicObject obj) {
			Transform t = ViewTransform;
			Point2D p = t.TransformPoint(_currentPoint);
			
			foreach (Anchor a in GetAnchorsForCurrentPoint()) 
			{
				Point2D p1 = a.GetRelativePoint(View.Content, _currentPoint);
				p1 = t.TransformPoint(p1);

				Rectangle2D rect = GetAnchorBounds(a, p1, obj);
				rect.Inflate(2, 2);

				if (rect.Contains(p))
				{
					_currentPoint = Point.Round(t.Inverse().TransformPoint(p1));
					return a;
				}
			}
			
			return null;
		}

		private void NodeDisposed(object sender, System.EventArgs args) {
			// The node is already gone, so it is forgotten without repainting.
			SetNode(null, false);
		}

		private Point2D SnapPoint(Point2D p)
		{
			// Alt turns snapping off, and so does hovering over a node when no move is in
			// progress.
			if ((Control.ModifierKeys & Keys.Alt) != 0)
				return p;
			
			if (_node != null && !_moving)
				return p;

			if (View != null && View.Grid != null) {
				p = View.Grid.Snap(p);
			}

			return p;
		}

		private void SnapCurrentPoint()
		{
			_currentPoint = Point.Round(SnapPoint(_currentPoint));
		}
	
		/// <summary>
		/// True when depends is a container holding on, or is one of the links attached to on, or
		/// when a recursive call with such a link and depends reports a dependency.
		/// </summary>
		private bool DependsOn(GraphicObject depends, GraphicObject on) {
			if (depends is GraphicContainer && ((GraphicContainer)depends).IsAncestorOf(on))
				return true;
			
			foreach (ILink l in on.GetLinks(LinkType.StartingOrEnding)) 
			{
				if (l == depends || l is GraphicObject && DependsOn((GraphicObject)l, depends))
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Converts a content point into the link's geometry coordinates when the link has a
		/// parent; otherwise the point is returned unchanged.
		/// </summary>
		private Point2D ToLink(Point2D p) 
		{
			GraphicObject linkObj = _link as GraphicObject;

			if (linkObj != null && linkObj.Parent != null)
			{
				Transform t = linkObj.GetGeometryToContainerTransform(View.Content);
				t = t.Inverse();

				p = t.TransformPoint(p);
			}

			return p;
		}

		private void ShowTooltip(string tooltip) {
			if (View != null) {
				// SetToolTip is skipped when both the text and the mouse position match the last
				// call.
				if (_tooltip.GetToolTip(View) != tooltip || (Control.MousePosition != _tooltipPosition)) {
					_tooltip.SetToolTip(View, tooltip);
				    _tooltipPosition = Control.MousePosition;
				}
			}
		}

		private void HideTooltip() {
			if (View != null && _tooltip.GetToolTip(View) != null) {
				_tooltip.SetToolTip(View, null);
				_tooltipPosition = Point.Empty;
			}
		}

		/// <include file='doc.xml' path='doc/member[@name="EditAnchorsInteractor.UpdateStatusBarText"]/*'/>
		protected override void UpdateStatusBarText()
		{
			// Each mode checks its states in order of priority: moving, then over an anchor, then
			// over a node, then empty space.
			string text;

			if (View == null)
				text = null;
			else if (_editAnchorsOnly) {
				if (_moving)
					text = Resources.EditAnchorsInteractor_Status_MovingAnchor;
				else if (_anchor != null && _anchor.CanBeMoved() && _anchor.IsDefault)
					text = Resources.EditAnchorsInteractor_Status_OverMovableDefaultAnchor;
				else if (_anchor != null && _anchor.CanBeMoved())
					text = Resources.EditAnchorsInteractor_Status_OverMovableAnchor;
				else if (_node != null)
					text = Resources.EditAnchorsInteractor_Status_OverNode;
				else
					text = Resources.EditAnchorsInteractor_Status_OverEmptySpace;
			}
			else {
				if (_moving)
					text = Resources.CreateLinkInteractor_Status_MovingAnchor;
				else if (_anchor != null && _anchor.CanBeMoved())
					text = Resources.CreateLinkInteractor_Status_OverMovableAnchor;
				else if (_anchor != null)
					text = Resources.CreateLinkInteractor_Status_OverAnchor;
				else if (_node != null)
					text = Resources.CreateLinkInteractor_Status_OverNode;
				else
					text = Resources.CreateLinkInteractor_Status_OverEmptySpace;
			}

			SetStatusBarText(text);
		}

		// Instance Fields
		private Color _anchorColor = _defaultAnchorColor;
		/// <summary>
		/// Cursor shown while hovering with no anchor under the pointer.
		/// </summary>
		private Cursor _cursor = Cursors.Cross;
		/// <summary>
		/// Fixed unit rectangle passed to Stroke.GetPen when anchor outlines are drawn.
		/// </summary>
		private Rectangle2D _rect = new Rectangle2D(0, 0, 1, 1);
		private float _anchorSize = _defaultAnchorSize;
		private ToolTip _tooltip = new ToolTip();
		private bool _showTooltips = true;

		// Package-level fields
		internal Point _currentPoint;
		/// <summary>
		/// Node whose anchors are shown; its Disposed event is watched while it is set.
		/// </summary>
		private GraphicObject _node;
		/// <summary>
		/// Cached anchor list for _node, rebuilt lazily when null or when an entry has lost its
		/// owner.
		/// </summary>
		private ICollection<Anchor> _anchors;
		private Anchor _anchor;
		internal ILink _link;
		private Stroke _anchorStroke;
		private Stroke _highlightedAnchorStroke;
		private Fill _anchorFill;
		private Fill _highlightedAnchorFill;

		private EventHandler _nodeDisposed;
	
		private MouseEventArgs _mouseDownEventArgs;

		// Reconnect variables
		internal bool _reconnectMode;
		/// <summary>
		/// Anchor that the reconnected end had before, restored when the reconnection is cancelled.
		/// </summary>
		internal Anchor _oldAnchor;
		internal bool _start;
		/// <summary>
		/// Interactor that Reset puts back on the view after a reconnection.
		/// </summary>
		internal ViewInteractor _oldInteractor;

		// Tooltip
		private Point _tooltipPosition;

		private const float _anchorMargin = 2f;

		/// <summary>
		/// Radius of the drawn anchor circle, not its diameter.
		/// </summary>
		private const float _defaultAnchorSize = 5f;
		private static readonly Color _defaultAnchorColor = Color.Red;

		private bool _moving;
		private bool _duplicate;
		/// <summary>
		/// Clones made by duplicating moves, kept visible in the anchor list until the move ends.
		/// </summary>
		private List<Anchor> _duplicatedAnchors;
		private static Cursor _duplicateCursor;
		private static Cursor _addAnchorCursor;
		private static Cursor _addRemoveCursor;

		/// <summary>
		/// Values captured in StartInteraction, used for change events and for cancel.
		/// </summary>
		private Anchor _oldStartAnchor;
		private Anchor _oldEndAnchor;
		private Point2D _oldStartPoint;
		private Point2D _oldEndPoint;
		private DesignerTransaction _currentTransaction;
		/// <summary>
		/// Nested transaction covering a single anchor move.
		/// </summary>
		private DesignerTransaction _anchorsTransaction;
		
		internal bool _editAnchorsOnly;

		/// <summary>
		/// Set while StopInteraction runs, to block re-entry.
		/// </summary>
		private bool _stoppingInteraction;
	}
}
