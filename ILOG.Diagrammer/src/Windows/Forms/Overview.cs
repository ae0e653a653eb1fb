/*
 * Shows another diagram view's content in a view that auto-zooms to fit it, and draws a
 * translucent marker over the part currently visible in that view. Assigning ControlView copies
 * its Content and subscribes to its content, transform, bounds, size and disposal events; those
 * handlers repaint the overview or follow content swaps. Dispose or a null assignment unsubscribes
 * them again. Left-button presses and drags translate the control view's transform by the gap
 * between the marker's centre and the cursor. OnPaint records the marker's pixel bounds so the
 * next transform change can invalidate only the old and new marker areas. The remaining classes
 * are event argument types whose Cancel, Handled and settable properties let handlers change or
 * veto an edit, move, reparent, copy, resize, drop or selection.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Diagrammer.Util;
using System.ComponentModel;

namespace ILOG.Diagrammer.Windows.Forms
{
	[DefaultProperty("ControlView"),
        ILOG.Diagrammer.Design.LocalizedDescription("Overview_Description"),
        Designer("ILOG.Diagrammer.Design.OverviewDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340")]
	public class Overview : DiagramView
	{
		public Overview()
		{
			// Zoom auto-sizing fits the whole content into the overview. The 0 to Single.MaxValue
			// zoom range keeps that fit from being clamped, and wheel zoom is off.
			AutoSizeContentMode = ResizeMode.Zoom;
			AutoSizeContent = true;
			WheelZoom = false;
			MinimumZoom = 0;
			MaximumZoom = Single.MaxValue;
			this.DispatchEventsToObjects = false;
		}

		protected override void Dispose(bool disposing)
		{
			// Unsubscribes from the control view so it stops calling into this disposed overview.
			if(disposing && _controlView != null)
			{
				_controlView.ContentBoundsChanged -= OnControlViewScrollableBoundsChanged;
				_controlView.TransformChanged -= OnControlViewTransformChanged;
				_controlView.ContentChanged -= OnControlViewContentsChanged;
				_controlView.ViewSizeChanged -= OnControlViewSizeChanged;
				if (_controlView is System.ComponentModel.IComponent) {
					((System.ComponentModel.IComponent)_controlView).Disposed -= OnControlViewDisposed;
				}
				_controlView = null;
			}
			base.Dispose(disposing);
		}

		[	ILOG.Diagrammer.Design.LocalizedCategory("Data"),
            ILOG.Diagrammer.Design.LocalizedDescription("Overview_ControlViewDescription")]
		public IDiagramView ControlView
		{
			get
			{
				return _controlView;
			}
			set
			{
				if(value == this)
				{
					throw new ArgumentException("Cannot set the control view of an overview to itself !");
				}
				if(_controlView != value)
				{
					if(_controlView != null)
					{
						_controlView.ContentBoundsChanged -= OnControlViewScrollableBoundsChanged;
						_controlView.TransformChanged -= OnControlViewTransformChanged;
						_controlView.ContentChanged -= OnControlViewContentsChanged;
						_controlView.ViewSizeChanged -= OnControlViewSizeChanged;
						if (_controlView is System.ComponentModel.IComponent) {
							((System.ComponentModel.IComponent)_controlView).Disposed -= OnControlViewDisposed;
						}
					}
					// Content is taken from the new view before the view is stored; a null view
					// clears Content.
					Content = value != null ? value.Content : null;

					this._controlView = value;

					if(_controlView != null)
					{
						_controlView.ContentBoundsChanged += OnControlViewScrollableBoundsChanged;
						_controlView.TransformChanged += OnControlViewTransformChanged;
						_controlView.ContentChanged += OnControlViewContentsChanged;
						_controlView.ViewSizeChanged += OnControlViewSizeChanged;
						// Only views that are IComponent expose Disposed; other views are not
						// tracked for disposal.
						if (_controlView is System.ComponentModel.IComponent) {
							((System.ComponentModel.IComponent)_controlView).Disposed += OnControlViewDisposed;
						}
					}

				}
			}
		}

		[Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new GraphicContainer Content
		{
			get
			{
				return base.Content;
			}
			set
			{
				base.Content = value;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// process events from the mouse-left button only!
			if(e.Button != MouseButtons.Left)
				return;

			UpdateControlViewTransform(e.Location);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// process events from the mouse-left button only!
			if(e.Button != MouseButtons.Left)
				return;

			UpdateControlViewTransform(e.Location);
		}

		/// <summary>
		/// Does nothing until a control view with content is set.
		/// </summary>
		private void UpdateControlViewTransform(Point location)
		{
			if(ControlView == null || ControlView.Content == null)
				return;

			using(GraphicsPath p = OverviewPath)
			{
				// The marker's bounds are in overview pixels; their centre is one end of the
				// offset applied below.
				Rectangle2D rect = (Rectangle2D)p.GetBounds();
				Point2D center = rect.Center;

				// find the scrolling pos in Content coordinates.
				Point2D[] points = new Point2D[] {center, (Point2D)location};
				// The centre and the cursor both go through the inverse overview transform, so the
				// offset is measured in content units.
				Transform tr = Transform.Inverse();
				tr.TransformPoints(points);

				// udpate the ControlView transform.
				tr = new Transform(1,0,0,1,points[0].X - points[1].X, points[0].Y - points[1].Y);
				// The translation is composed with the current control view transform. For
				// example, centre (50,50) and cursor (80,60) in content coordinates give a
				// translation of (-30,-10).
				ControlView.Transform = tr * ControlView.Transform;
			}
			// Update repaints the overview at once, so the marker follows the drag.
			Update();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if(ControlView != null && _controlView.Content != null)
			{
				using(GraphicsPath p = OverviewPath)
				{
					// The marker's rounded pixel bounds are kept for
					// OnControlViewTransformChanged, which invalidates them when the marker moves.
					_oldBounds = DrawUtil.CropRectangle(p.GetBounds());
					// Alpha 50 of 255 over the fore colour lets the diagram show through the
					// marker.
					using(Brush b = new SolidBrush(Color.FromArgb(50, this.ForeColor)))
						e.Graphics.FillPath(b, p);
				}
			}
		}

		private GraphicsPath OverviewPath
		{
			// Returns a new GraphicsPath on every call; UpdateControlViewTransform and OnPaint
			// dispose it with using.
			get
			{
				// the view rectangle
        Rectangle2D r = new Rectangle2D(Point2D.Empty, this._controlView.ViewSize);

				// the control view transform
				Transform ct = ControlView.Transform;

				// all the points in Content coordinates
				GraphicsPath path = new GraphicsPath();
				// Starts as the control view's visible area in its own view pixels, from the
				// origin to its ViewSize.
				path.AddRectangle((RectangleF)r);

				// transform to Overview.Content
				Transform t = ct.Inverse();
				t.TransformGraphicsPath(path);

				// transform to overview.view
				this.Transform.TransformGraphicsPath(path);

				return path;
			}
		}

		private void OnControlViewDisposed(object sender, EventArgs args)
		{
			// Setting ControlView to null also unhooks every handler and clears Content.
			ControlView = null;
		}

		private void OnControlViewContentsChanged(object sender, ContentChangeEventArgs args)
		{
			// Keeps the overview showing the same container after the control view swaps its
			// content.
			this.Content = _controlView.Content;
		}

		private void OnControlViewScrollableBoundsChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void OnControlViewTransformChanged(object sender, EventArgs e)
		{
			RectangleF outline = OverviewPath.GetBounds();
			Rectangle newOutline = DrawUtil.CropRectangle(outline);
			// When both the old and the new marker cover the whole overview, the fill looks the
			// same, so nothing is invalidated.
			if(newOutline.Contains(this.ViewRectangle) && _oldBounds.Contains(ViewRectangle))
				return;

			// Overlapping old and new markers are repainted as one union rectangle; disjoint ones
			// are invalidated separately so the area between them is not redrawn. For example, old
			// (0,0,20,20) and new (10,10,20,20) give one invalidation of (0,0,30,30).
			if(newOutline.IntersectsWith(_oldBounds))
				InternalInvalidate(Rectangle.Union(newOutline, _oldBounds));
			else
			{
				InternalInvalidate(_oldBounds);
				InternalInvalidate(newOutline);
			}

		}

		private void OnControlViewSizeChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		private IDiagramView _controlView;
		/// <summary>
		/// Marker bounds from the last paint; empty until the first paint with a control view.
		/// </summary>
		private Rectangle _oldBounds = Rectangle.Empty;
	}

    /// <summary>
    /// Carries a text edit of a graphic object to handlers, which can supply their own EditControl
    /// or build the default one, then validate or cancel the edit.
    /// </summary>
    public sealed class GraphicObjectEditTextEventArgs : EventArgs
    {
        public GraphicObject GraphicObject {
            get;
            internal set;
        }
        public bool Cancel {
            get;
            set;
        }
        public bool Handled {
            get;
            set;
        }
        public bool ValidateEditing {
            get;
            set;
        }
        public Control EditControl {
            get;
            set;
        }
        internal DiagramView View {
            get;
            set;
        }
        /// <summary>
        /// View and Bounds must be set first; the view creates the control, which is then placed at
        /// Bounds.
        /// </summary>
        public void CreateDefaultEditControl() {
            EditControl = View.CreateEditControl(GraphicObject);
            EditControl.Bounds = Bounds;
        }
        public void ValidateTextEditing() {
            // Hands the object and the edit control to the view's ValidateTextEditing, then marks
            // the event handled.
            View.ValidateTextEditing(GraphicObject, EditControl);
            Handled = true;
        }
        public void CancelTextEditing() {
            // Only marks the event handled; ValidateEditing is left unchanged.
            Handled = true;
        }
        public Rectangle Bounds {
            get;
            internal set;
        }
    }
    public sealed class CreateGhostGraphicEventArgs : EventArgs
    {
        public GraphicObject GraphicObject {
            get;
            internal set;
        }
        public GraphicObject GhostGraphic {
            get;
            set;
        }
        public void CreateDefaultGhostGraphic() {
         // Builds the ghost from GraphicObject through DiagramUtil.CreateGhost, so GraphicObject
         // must be set first.
         this.GhostGraphic = DiagramUtil.CreateGhost(this.GraphicObject, .5f);
        }
    }
    /// <summary>
    /// Handlers can veto the move with Cancel or change the target Location; the moved object can
    /// only be set internally.
    /// </summary>
    public sealed class ObjectMoveEventArgs : EventArgs
    {
          internal ObjectMoveEventArgs(GraphicObject obj,Point2D point)
      {
        this.GraphicObject=obj;
        this.Location=point;
      }
      public GraphicObject GraphicObject
      {
            get;
            internal set;
      }
      public bool Cancel
      {
                get;
                set;
      }
      public Point2D Location
      {
                get;
                set;
      }
    }
 /// <summary>
 /// Handlers can redirect the drop by replacing DropTarget or Location, or veto it with Cancel.
 /// </summary>
 public sealed class ObjectReparentEventArgs : EventArgs
  {
    internal ObjectReparentEventArgs(GraphicObject obj,GraphicContainer target,Point2D point)
    {
      this.GraphicObject=obj;
      this.DropTarget=target;
      this.Location=point;
    }
      public GraphicObject GraphicObject
    {
            get;
            internal set;
    }
      public GraphicContainer DropTarget
    {
            get;
            set;
    }
      public bool Cancel
    {
            get;
            set;
    }
      public Point2D Location
    {
            get;
            set;
    }
  }
  /// <summary>
  /// Handlers may swap the Clone, TargetContainer or Location, or veto the copy.
  /// </summary>
  public sealed class ObjectCopyEventArgs : EventArgs
  {
    internal ObjectCopyEventArgs(GraphicObject obj,GraphicObject clone,GraphicContainer target,Point2D point)
    {
      this.GraphicObject=obj;
      this.Clone=clone;
      this.TargetContainer=target;
      this.Location=point;
    }
      public GraphicObject GraphicObject
    {
            get;
            internal set;
    }
      public GraphicObject Clone
    {
            get;
            set;
    }
      public GraphicContainer TargetContainer
    {
            get;
            set;
    }
      public bool Cancel
    {
            get;
            set;
    }
      public Point2D Location
    {
            get;
            set;
    }
  }
  /// <summary>
  /// Handlers can adjust the new Bounds or veto the resize.
  /// </summary>
  public sealed class ObjectResizeEventArgs : EventArgs
  {
    internal ObjectResizeEventArgs(GraphicObject obj,Rectangle2D bounds)
    {
      this.GraphicObject=obj;
      this.Bounds=bounds;
    }
      public GraphicObject GraphicObject
    {
            get;
            internal set;
    }
      public bool Cancel
    {
            get;
            set;
    }
      public Rectangle2D Bounds
    {
            get;
            set;
    }
  }
   /// <summary>
   /// One constructor fills Source and leaves Type null; the other fills Type and leaves Source
   /// null. Handlers may replace DropTarget or cancel, while Location can only be set internally.
   /// </summary>
   public sealed class QueryDropTargetEventArgs : EventArgs
  {
    internal QueryDropTargetEventArgs(GraphicContainer target,
                                      Point2D point,
                                      GraphicObject obj)
    {
      DropTarget=target;
      Location=point;
      Source = obj;
    }

    internal QueryDropTargetEventArgs(GraphicContainer target,
                                      Point2D point,
                                      Type type)
    {
      DropTarget=target;
      Location=point;
      Type=type;
    }
      public GraphicObject Source
    {
            get;
            internal set;
    }
      public Type Type
    {
            get;
            internal set;
    }
      public GraphicContainer DropTarget
    {
            get;
            set;
    }
      public bool Cancel
    {
            get;
            set;
    }
      public Point2D Location
    {
            get;
            internal set;
    }
  }

    /// <summary>
    /// Handlers may replace SelectedObject, the object chosen for Target, or cancel.
    /// </summary>
    public sealed class QuerySelectedObjectEventArgs : EventArgs
    {
        internal QuerySelectedObjectEventArgs(GraphicObject target, GraphicObject selectedObject)
        {
            SelectedObject = selectedObject;
            Target = target;
        }

        public GraphicObject Target
        {
            get;
            internal set;
        }
        public GraphicObject SelectedObject
        {
            get;
            set;
        }
        public bool Cancel
        {
            get;
            set;
        }
    }
}
