using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ILOG.Diagrammer.Properties;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Windows.Forms;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// A selection graphic with handles: it draws the outline of the selected object and a set
	/// of handles (in view coordinates, see <see cref="GetHandlePoints"/>) that the user drags to
	/// change the object. This class has three handles: the move handle (0), the rotation
	/// handle (1) and the center of the rotation (2, shown while rotating); subclasses add
	/// theirs after these.
	/// </summary>
	/// <remarks>
	/// While a handle is dragged, the changes are made on <see cref="EditedObject"/>: the
	/// selected object itself when the selection style edits instantly, else a ghost copy whose
	/// state is copied back to the selected object (<see cref="ValidateGhostGraphic"/>) when the
	/// mouse button is released.
	/// </remarks>
	public class DefaultSelectionGraphic : SelectionGraphic
	{
		public const int MoveHandleIndex = 0;
		public const int RotateHandleIndex = 1;
		public const int RotationCenterHandleIndex = 2;

		private int _interactiveHandle = -1;
		private GraphicObject _ghost;
		private Point2D _startPoint;
		private Point2D _lastPoint;
		private Transform _startTransform;
		private Rectangle2D _startGeometry;
		private DesignerTransaction _transaction;

		/// <summary>
		/// Creates the selection graphic of <paramref name="obj"/>.
		/// </summary>
		public DefaultSelectionGraphic(GraphicObject obj)
			: base(obj)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _interactiveHandle != -1)
				StopInteraction(false);
			base.Dispose(disposing);
		}

		#region Properties

		/// <summary>
		/// The selection style of the view, or null when the graphic is in no view.
		/// </summary>
		public SelectionStyle SelectionStyle
		{
			get { return SelectionLayer != null ? SelectionLayer.SelectionStyle : null; }
		}

		private SelectionStyle Style
		{
			get { return SelectionStyle ?? SelectionStyle.DefaultSelectionStyle; }
		}

		/// <summary>
		/// The index of the handle being dragged, or -1.
		/// </summary>
		protected int InteractiveHandle
		{
			get { return _interactiveHandle; }
		}

		/// <summary>
		/// The object the handles change: the ghost while a handle is dragged without instant
		/// editing, else the selected object.
		/// </summary>
		protected GraphicObject EditedObject
		{
			get { return _ghost ?? SelectedObject; }
		}

		/// <summary>
		/// Whether the outline of the selected object is drawn.
		/// </summary>
		protected virtual bool ShowBorder
		{
			get { return true; }
		}

		/// <summary>
		/// Whether the move handle can be shown.
		/// </summary>
		protected virtual bool ShowMoveHandle
		{
			get { return false; }
		}

		/// <summary>
		/// Whether the rotation handle can be shown: the selection style and the object allow
		/// rotation.
		/// </summary>
		protected virtual bool CanRotateSelectedObject
		{
			get { return Style.CanRotate && SelectedObject.CanRotate && DiagramUtil.CanRotateChild(SelectedObject); }
		}

		/// <summary>
		/// True when the selected object is too small in the view to show all its handles apart.
		/// </summary>
		protected bool HasSmallSize
		{
			get
			{
				if (View == null || SelectedObject.Parent == null)
					return false;
				Rectangle2D bounds = GetSelectedObjectToViewTransform().TransformRectangle(EditedObject.GeometryBounds);
				float min = 3 * Style.HandleSize;
				return bounds.Width < min || bounds.Height < min;
			}
		}

		/// <summary>
		/// Whether dragged handles snap to the grid of the view (the snap modifier key turns it
		/// off).
		/// </summary>
		protected bool SnapToGrid
		{
			get { return Style.SnapToGrid && (Control.ModifierKeys & Style.NoSnapModifier) == 0; }
		}

		#endregion

		#region Handles

		/// <summary>
		/// The transform from the geometry of the edited object to the view.
		/// </summary>
		public override Transform GetSelectedObjectToViewTransform()
		{
			return EditedObject.Transform * SelectedObjectParentToViewTransform;
		}

		/// <summary>
		/// The positions of the handles, in view coordinates (the index of a point is the index
		/// of its handle).
		/// </summary>
		public virtual List<Point2D> GetHandlePoints()
		{
			List<Point2D> points = new List<Point2D>();
			Transform t = GetSelectedObjectToViewTransform();
			Rectangle2D rect = EditedObject.GeometryBounds;
			Point2D center = t.TransformPoint(GeometryUtil.GetCenter(rect));
			Point2D topMiddle = t.TransformPoint(new Point2D(rect.X + rect.Width / 2, rect.Y));
			Rectangle2D viewBounds = t.TransformRectangle(rect);
			float size = Style.HandleSize;
			points.Add(new Point2D(viewBounds.X - 2 * size, viewBounds.Y - 2 * size));
			// The rotation handle stands above the middle of the top side, away from the center.
			float dx = topMiddle.X - center.X;
			float dy = topMiddle.Y - center.Y;
			float length = (float)Math.Sqrt(dx * dx + dy * dy);
			if (length < 0.001f)
			{
				dx = 0;
				dy = -1;
				length = 1;
			}
			points.Add(new Point2D(topMiddle.X + dx / length * 4 * size, topMiddle.Y + dy / length * 4 * size));
			points.Add(center);
			return points;
		}

		/// <summary>
		/// The shape of a handle.
		/// </summary>
		public virtual SelectionHandleType GetHandleType(int index)
		{
			if (index == RotateHandleIndex || index == RotationCenterHandleIndex)
				return SelectionHandleType.Circle;
			return SelectionHandleType.Square;
		}

		/// <summary>
		/// Whether a handle is shown (and can be dragged).
		/// </summary>
		protected virtual bool IsHandleVisible(int index)
		{
			switch (index)
			{
				case MoveHandleIndex:
					return ShowMoveHandle && Style.CanMove && SelectedObject.CanMove && DiagramUtil.CanChangeLocation(SelectedObject);
				case RotateHandleIndex:
					return CanRotateSelectedObject && !HasSmallSize;
				case RotationCenterHandleIndex:
					return _interactiveHandle == RotateHandleIndex;
			}
			return false;
		}

		/// <summary>
		/// The cursor shown over a handle.
		/// </summary>
		protected virtual Cursor GetHandleCursor(int index)
		{
			switch (index)
			{
				case MoveHandleIndex:
					return Cursors.SizeAll;
				case RotateHandleIndex:
					return Cursors.Hand;
			}
			return Cursors.Default;
		}

		/// <summary>
		/// The cursor shown while a handle is dragged.
		/// </summary>
		protected virtual Cursor GetHandleMovingCursor(int index)
		{
			return GetHandleCursor(index);
		}

		/// <summary>
		/// The text telling what a handle does: its tool tip, its status bar text, or the name of
		/// the transaction of its change.
		/// </summary>
		protected virtual string GetHandleDescription(int index, HandleDescriptionType type)
		{
			if (index == MoveHandleIndex)
			{
				switch (type)
				{
					case HandleDescriptionType.ToolTip:
						return Resources.DefaultSelectionGraphic_MoveHandleToolTip;
					case HandleDescriptionType.Transaction:
						return Resources.DefaultSelectionGraphic_MoveHandleDescription;
					default:
						return Resources.DefaultSelectionGraphic_MoveHandleStatusBarText;
				}
			}
			if (index == RotateHandleIndex)
			{
				switch (type)
				{
					case HandleDescriptionType.ToolTip:
						return Resources.DefaultSelectionGraphic_RotateHandleToolTip;
					case HandleDescriptionType.Transaction:
						return Resources.DefaultSelectionGraphic_RotateHandleDescription;
					default:
						return Resources.DefaultSelectionGraphic_RotateHandleStatusBarText;
				}
			}
			return null;
		}

		/// <summary>
		/// Moves a handle: <paramref name="point"/> is where the handle is dragged to,
		/// <paramref name="lastPoint"/> where it was at the previous call and
		/// <paramref name="startPoint"/> where the drag began (all in view coordinates).
		/// </summary>
		protected virtual void MoveHandle(int index, Point2D startPoint, Point2D lastPoint, Point2D point)
		{
			GraphicObject obj = EditedObject;
			Transform viewToParent = SelectedObjectParentToViewTransform.Inverse();
			if (index == MoveHandleIndex)
			{
				Point2D from = viewToParent.TransformPoint(lastPoint);
				Point2D to = viewToParent.TransformPoint(point);
				obj.Transform = obj.Transform.Translate(to.X - from.X, to.Y - from.Y);
			}
			else if (index == RotateHandleIndex)
			{
				Point2D center = _startTransform.TransformPoint(GeometryUtil.GetCenter(obj.GeometryBounds));
				Point2D viewCenter = SelectedObjectParentToViewTransform.TransformPoint(center);
				float angle = GeometryUtil.GetAngleBetweenVectors(viewCenter, startPoint, viewCenter, point);
				if (SnapToGrid)
					angle = SnapHandleAngle(index, angle);
				obj.Transform = _startTransform.RotateAt(angle, center);
			}
		}

		/// <summary>
		/// The point a dragged handle goes to when snapping to the grid.
		/// </summary>
		protected virtual Point2D SnapHandlePoint(int index, Point2D point)
		{
			if (index == RotateHandleIndex)
				return point;
			DiagramView view = DiagramView;
			return view != null ? view.SnapToPoint(point) : point;
		}

		/// <summary>
		/// The angle a rotation snaps to: the nearest multiple of 15 degrees.
		/// </summary>
		protected virtual float SnapHandleAngle(int index, float angle)
		{
			return (float)(Math.Round(angle / 15.0) * 15.0);
		}

		/// <summary>
		/// The visible handle at <paramref name="point"/> (in view coordinates), or -1.
		/// </summary>
		protected int GetHandleAt(Point2D point)
		{
			if (View == null || SelectedObject.Parent == null)
				return -1;
			List<Point2D> points = GetHandlePoints();
			float half = Style.HandleSize / 2 + 1;
			for (int i = points.Count - 1; i >= 0; i--)
			{
				if (!IsHandleVisible(i))
					continue;
				if (Math.Abs(points[i].X - point.X) <= half && Math.Abs(points[i].Y - point.Y) <= half)
					return i;
			}
			return -1;
		}

		#endregion

		#region Interaction

		/// <summary>
		/// Called when the user starts dragging <see cref="InteractiveHandle"/>; the default
		/// announces the change of the selected object.
		/// </summary>
		protected virtual void OnInteractionStarted()
		{
			if (_interactiveHandle == MoveHandleIndex || _interactiveHandle == RotateHandleIndex)
				RaiseComponentChanging("Transform");
		}

		/// <summary>
		/// Called when the user releases the dragged handle, after the changes of the ghost were
		/// copied to the selected object.
		/// </summary>
		protected virtual void OnInteractionValidated()
		{
			if (_interactiveHandle == MoveHandleIndex || _interactiveHandle == RotateHandleIndex)
				RaiseComponentChanged("Transform");
		}

		/// <summary>
		/// Copies the changes made on the ghost to the selected object.
		/// </summary>
		protected virtual void ValidateGhostGraphic(GraphicObject ghost)
		{
			SelectedObject.Transform = ghost.Transform;
		}

		/// <summary>
		/// Tells the designer (if any) that a property of the selected object is about to
		/// change.
		/// </summary>
		protected void RaiseComponentChanging(string propertyName)
		{
			DiagramUtil.RaiseComponentChanging(SelectedObject, propertyName);
		}

		/// <summary>
		/// Tells the designer (if any) that a property of the selected object has changed.
		/// </summary>
		protected void RaiseComponentChanged(string propertyName)
		{
			DiagramUtil.RaiseComponentChanged(SelectedObject, propertyName);
		}

		private void StartInteraction(int index, Point2D point)
		{
			_interactiveHandle = index;
			_startPoint = _lastPoint = point;
			_startTransform = SelectedObject.Transform;
			_startGeometry = SelectedObject.GeometryBounds;
			if (SelectedObject.Site != null)
				_transaction = DiagramUtil.CreateTransaction(SelectedObject.Site, GetHandleDescription(index, HandleDescriptionType.Transaction) ?? "");
			if (!Style.InstantEditing)
			{
				GeometryChanging();
				_ghost = DiagramUtil.CreateGhost(SelectedObject, 0.5f);
				GeometryChanged();
			}
			OnInteractionStarted();
			DiagramView view = DiagramView;
			if (view != null)
				view.CaptureMouse(this, SelectionLayer);
		}

		private void StopInteraction(bool validate)
		{
			GraphicObject ghost = _ghost;
			try
			{
				GeometryChanging();
				if (validate)
				{
					if (ghost != null)
					{
						_ghost = null;
						ValidateGhostGraphic(ghost);
						_ghost = ghost;
					}
					OnInteractionValidated();
					if (_transaction != null)
						_transaction.Commit();
				}
				else
				{
					if (ghost == null)
					{
						SelectedObject.Transform = _startTransform;
						if (SelectedObject.GeometryBounds != _startGeometry)
							SelectedObject.GeometryBounds = _startGeometry;
					}
					if (_transaction != null)
						_transaction.Cancel();
				}
			}
			finally
			{
				_transaction = null;
				_ghost = null;
				_interactiveHandle = -1;
				if (ghost != null)
					ghost.Dispose();
				GeometryChanged();
				DiagramView view = DiagramView;
				if (view != null)
					view.ReleaseMouseCapture();
				SetStatusBarText(null);
			}
		}

		protected override void OnMouseDown(ObjectMouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Consumed || _interactiveHandle != -1 || (e.Button & MouseButtons.Left) == 0)
				return;
			int index = GetHandleAt(e.Location);
			if (index == -1)
				return;
			e.Consumed = true;
			StartInteraction(index, e.Location);
			SetStatusBarText(GetHandleDescription(index, HandleDescriptionType.StatusBarText));
		}

		protected override void OnMouseMove(ObjectMouseEventArgs e)
		{
			base.OnMouseMove(e);
			DiagramView view = DiagramView;
			if (_interactiveHandle == -1)
			{
				int index = GetHandleAt(e.Location);
				if (index != -1 && view != null)
				{
					view.CurrentCursor = GetHandleCursor(index);
					e.CursorChanged = true;
					SetStatusBarText(GetHandleDescription(index, HandleDescriptionType.StatusBarText));
				}
				return;
			}
			e.Consumed = true;
			if (view != null)
			{
				view.CurrentCursor = GetHandleMovingCursor(_interactiveHandle);
				e.CursorChanged = true;
			}
			Point2D point = e.Location;
			if (SnapToGrid)
				point = SnapHandlePoint(_interactiveHandle, point);
			if (point == _lastPoint)
				return;
			GeometryChanging();
			MoveHandle(_interactiveHandle, _startPoint, _lastPoint, point);
			_lastPoint = point;
			GeometryChanged();
		}

		protected override void OnMouseUp(ObjectMouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_interactiveHandle == -1)
				return;
			e.Consumed = true;
			StopInteraction(true);
		}

		protected override void OnLostMouseCapture(ObjectEventArgs e)
		{
			base.OnLostMouseCapture(e);
			// Losing the mouse while dragging (another window took it) cancels the change.
			if (_interactiveHandle != -1)
				StopInteraction(false);
		}

		#endregion

		#region Painting and geometry

		/// <summary>
		/// The corners of the outline of the edited object, in view coordinates.
		/// </summary>
		private Point2D[] GetBorderPoints()
		{
			Point2D[] points = GeometryUtil.GetPointsFromRectangle(EditedObject.GeometryBounds);
			GetSelectedObjectToViewTransform().TransformPoints(points);
			return points;
		}

		protected override Rectangle2D GetGeometryBounds()
		{
			if (View == null || SelectedObject.Parent == null)
				return Rectangle2D.Empty;
			List<Point2D> points = new List<Point2D>();
			if (ShowBorder)
				points.AddRange(GetBorderPoints());
			List<Point2D> handles = GetHandlePoints();
			for (int i = 0; i < handles.Count; i++)
			{
				if (IsHandleVisible(i))
					points.Add(handles[i]);
			}
			if (points.Count == 0)
				return Rectangle2D.Empty;
			Rectangle2D bounds = GeometryUtil.GetRectangleFromPoints(points);
			float size = Style.HandleSize;
			bounds.Inflate(size, size);
			return bounds;
		}

		protected override GraphicObject HitTestCore(Point2D point, DrawingContext context)
		{
			return GetHandleAt(point) != -1 ? this : null;
		}

		protected override void PaintCore(DrawingContext context)
		{
			if (View == null || SelectedObject.Parent == null)
				return;
			SelectionStyle style = Style;
			Graphics g = context.Graphics;
			SmoothingMode oldMode = g.SmoothingMode;
			try
			{
				if (ShowBorder)
				{
					g.SmoothingMode = SmoothingMode.None;
					using (Pen pen = new Pen(style.ForeColor, 1f))
					{
						pen.DashStyle = style.DashStyle;
						g.DrawPolygon(pen, GeometryUtil.ConvertToPointF(GetBorderPoints(), Transform.Identity));
					}
				}
				g.SmoothingMode = SmoothingMode.AntiAlias;
				bool primary = IsPrimarySelection;
				Color back = primary ? style.PrimarySelectionHandleBackColor : style.HandleBackColor;
				Color fore = primary ? style.PrimarySelectionHandleForeColor : style.HandleForeColor;
				float size = style.HandleSize;
				List<Point2D> points = GetHandlePoints();
				using (Brush brush = new SolidBrush(back))
				using (Pen pen = new Pen(fore, 1f))
				{
					for (int i = 0; i < points.Count; i++)
					{
						if (!IsHandleVisible(i))
							continue;
						RectangleF r = new RectangleF(points[i].X - size / 2, points[i].Y - size / 2, size, size);
						if (GetHandleType(i) == SelectionHandleType.Circle)
						{
							g.FillEllipse(brush, r);
							g.DrawEllipse(pen, r.X, r.Y, r.Width, r.Height);
						}
						else
						{
							g.FillRectangle(brush, r);
							g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
						}
					}
				}
				if (_ghost != null)
				{
					context.PushTransform(SelectedObjectParentToViewTransform);
					try
					{
						_ghost.Paint(context);
					}
					finally
					{
						context.PopTransform();
					}
				}
			}
			finally
			{
				g.SmoothingMode = oldMode;
			}
		}

		#endregion
	}

	/// <summary>
	/// A selection graphic with resize handles at the corners (3, 5, 7, 9) and in the middle of
	/// the sides (4, 6, 8, 10) of the selected object, after the handles of
	/// <see cref="DefaultSelectionGraphic"/>.
	/// </summary>
	public class ReshapeSelectionGraphic : DefaultSelectionGraphic
	{
		public const int FirstResizeHandleIndex = 3;
		public const int LastResizeHandleIndex = 10;

		// The side each resize handle moves: -1 the left (top) side, 1 the right (bottom) side.
		private static readonly int[] _handleX = { -1, 0, 1, 1, 1, 0, -1, -1 };
		private static readonly int[] _handleY = { -1, -1, -1, 0, 1, 1, 1, 0 };

		public ReshapeSelectionGraphic(GraphicObject obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Whether resizing keeps the proportions of the object (by default while Shift is
		/// held).
		/// </summary>
		protected virtual bool KeepAspectRatio
		{
			get { return (Control.ModifierKeys & Keys.Shift) != 0; }
		}

		/// <summary>
		/// Whether the handles in the middle of the sides are shown.
		/// </summary>
		protected virtual bool ShowMiddleHandles
		{
			get { return true; }
		}

		/// <summary>
		/// How the object is resized: its geometry changes (Resize) or it is scaled (Zoom).
		/// </summary>
		protected virtual ResizeMode SelectedObjectResizeMode
		{
			get { return SelectedObject.ResizeMode; }
		}

		/// <summary>
		/// The smallest size of the object (an empty size: no limit).
		/// </summary>
		protected virtual Size2D GetMinimumSize()
		{
			return Size2D.Empty;
		}

		/// <summary>
		/// The largest size of the object (an empty size: no limit).
		/// </summary>
		protected virtual Size2D GetMaximumSize()
		{
			return Size2D.Empty;
		}

		private bool IsResizeHandle(int index)
		{
			return index >= FirstResizeHandleIndex && index <= LastResizeHandleIndex;
		}

		private SelectionStyle ResizeStyle
		{
			get { return SelectionStyle ?? SelectionStyle.DefaultSelectionStyle; }
		}

		public override List<Point2D> GetHandlePoints()
		{
			List<Point2D> points = base.GetHandlePoints();
			Transform t = GetSelectedObjectToViewTransform();
			Rectangle2D rect = EditedObject.GeometryBounds;
			for (int i = 0; i < 8; i++)
			{
				Point2D p = new Point2D(rect.X + rect.Width * (_handleX[i] + 1) / 2, rect.Y + rect.Height * (_handleY[i] + 1) / 2);
				points.Add(t.TransformPoint(p));
			}
			return points;
		}

		protected override bool IsHandleVisible(int index)
		{
			if (!IsResizeHandle(index))
				return base.IsHandleVisible(index);
			int i = index - FirstResizeHandleIndex;
			if (!ResizeStyle.CanResize || !SelectedObject.CanResize)
				return false;
			if (_handleX[i] != 0 && !DiagramUtil.CanChangeSize(SelectedObject, Orientation.Horizontal))
				return false;
			if (_handleY[i] != 0 && !DiagramUtil.CanChangeSize(SelectedObject, Orientation.Vertical))
				return false;
			bool middle = _handleX[i] == 0 || _handleY[i] == 0;
			if (middle)
				return ShowMiddleHandles && !HasSmallSize;
			return true;
		}

		protected override Cursor GetHandleCursor(int index)
		{
			if (!IsResizeHandle(index))
				return base.GetHandleCursor(index);
			int i = index - FirstResizeHandleIndex;
			// The cursor follows the direction of the handle in the view.
			Transform t = GetSelectedObjectToViewTransform();
			Point2D v = t.TransformVector(new Point2D(_handleX[i], _handleY[i]));
			double angle = Math.Atan2(v.Y, v.X) * 180 / Math.PI;
			int octant = (int)Math.Round(((angle % 180) + 180) % 180 / 45) % 4;
			switch (octant)
			{
				case 0:
					return Cursors.SizeWE;
				case 1:
					return Cursors.SizeNWSE;
				case 2:
					return Cursors.SizeNS;
				default:
					return Cursors.SizeNESW;
			}
		}

		protected override string GetHandleDescription(int index, HandleDescriptionType type)
		{
			if (!IsResizeHandle(index))
				return base.GetHandleDescription(index, type);
			switch (type)
			{
				case HandleDescriptionType.ToolTip:
					return Resources.ReshapeSelectionGraphic_ResizeHandleToolTip;
				case HandleDescriptionType.Transaction:
					return Resources.ReshapeSelectionGraphic_ResizeHandleDescription;
				default:
					return Resources.ReshapeSelectionGraphic_ResizeHandleStatusBarText;
			}
		}

		protected override void OnInteractionStarted()
		{
			base.OnInteractionStarted();
			if (IsResizeHandle(InteractiveHandle))
				RaiseComponentChanging(SelectedObjectResizeMode == ResizeMode.Zoom ? "Transform" : "GeometryBounds");
		}

		protected override void OnInteractionValidated()
		{
			if (IsResizeHandle(InteractiveHandle))
				RaiseComponentChanged(SelectedObjectResizeMode == ResizeMode.Zoom ? "Transform" : "GeometryBounds");
			base.OnInteractionValidated();
		}

		protected override void ValidateGhostGraphic(GraphicObject ghost)
		{
			base.ValidateGhostGraphic(ghost);
			if (SelectedObject.GeometryBounds != ghost.GeometryBounds)
				SelectedObject.GeometryBounds = ghost.GeometryBounds;
		}

		/// <summary>
		/// Moves the sides of the object the resize handle stands for to the dragged point
		/// (in the geometry of the object), keeping the opposite sides in place.
		/// </summary>
		protected override void MoveHandle(int index, Point2D startPoint, Point2D lastPoint, Point2D point)
		{
			if (!IsResizeHandle(index))
			{
				base.MoveHandle(index, startPoint, lastPoint, point);
				return;
			}
			int i = index - FirstResizeHandleIndex;
			GraphicObject obj = EditedObject;
			Point2D p = GetSelectedObjectToViewTransform().Inverse().TransformPoint(point);
			Rectangle2D old = obj.GeometryBounds;
			float left = old.Left, top = old.Top, right = old.Right, bottom = old.Bottom;
			if (_handleX[i] < 0)
				left = Math.Min(p.X, right);
			else if (_handleX[i] > 0)
				right = Math.Max(p.X, left);
			if (_handleY[i] < 0)
				top = Math.Min(p.Y, bottom);
			else if (_handleY[i] > 0)
				bottom = Math.Max(p.Y, top);
			float width = right - left;
			float height = bottom - top;
			if (KeepAspectRatio && old.Width > 0 && old.Height > 0)
			{
				float ratio = old.Width / old.Height;
				if (_handleX[i] == 0)
					width = height * ratio;
				else if (_handleY[i] == 0)
					height = width / ratio;
				else if (width / ratio > height)
					height = width / ratio;
				else
					width = height * ratio;
			}
			Size2D min = GetMinimumSize();
			Size2D max = GetMaximumSize();
			if (min.Width > 0)
				width = Math.Max(width, min.Width);
			if (min.Height > 0)
				height = Math.Max(height, min.Height);
			if (max.Width > 0)
				width = Math.Min(width, max.Width);
			if (max.Height > 0)
				height = Math.Min(height, max.Height);
			// The side opposite the handle stays; a middle handle keeps the other axis centred.
			float x = _handleX[i] < 0 ? old.Right - width : _handleX[i] > 0 ? old.Left : old.X + (old.Width - width) / 2;
			float y = _handleY[i] < 0 ? old.Bottom - height : _handleY[i] > 0 ? old.Top : old.Y + (old.Height - height) / 2;
			Rectangle2D rect = new Rectangle2D(x, y, width, height);
			if (rect == old)
				return;
			if (SelectedObjectResizeMode == ResizeMode.Zoom)
			{
				if (old.Width > 0 && old.Height > 0 && width > 0 && height > 0)
					obj.Transform = new Transform(old, rect) * obj.Transform;
			}
			else
			{
				obj.GeometryBounds = rect;
			}
		}
	}
}
