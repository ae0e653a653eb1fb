using System;
using System.ComponentModel;
using System.Drawing;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// A container that places its children itself (see <see cref="DoLayout"/>) inside a
	/// rectangle of its own, over a background.
	/// </summary>
	public abstract class ObjectsControl : Composite
	{
		internal static readonly Rectangle2D _defaultRectangle = new Rectangle2D(0f, 0f, 100f, 100f);
		private static readonly object EventRectangleChanged = new object();
		private static readonly object EventBackgroundChanged = new object();

		private Rectangle2D _rectangle = _defaultRectangle;
		private Fill _background;
		private bool _validLayout;
		private bool _inLayout;

		protected ObjectsControl()
		{
		}

		/// <summary>
		/// The area given to the children.
		/// </summary>
		[LocalizedCategory("Geometry")]
		[LocalizedDescription("ObjectsControl_RectangleDescription")]
		[Localizable(true)]
		public Rectangle2D Rectangle
		{
			get { return _rectangle; }
			set
			{
				// An equal rectangle raises no notifications.
				if (value == _rectangle)
					return;
				Rectangle2D oldvalue = _rectangle;
				GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "Rectangle");
				OnGraphicChanging(args);
				_rectangle = value;
				// InvalidateLayout(false) skips its own change report, because OnGraphicChanged
				// follows.
				OnRectangleChanged(value, oldvalue);
				OnGraphicChanged(args);
			}
		}

		protected virtual void OnRectangleChanged(Rectangle2D newvalue, Rectangle2D oldvalue)
		{
			FireEvent(EventRectangleChanged, EventArgs.Empty);
			InvalidateLayout(false);
		}

		[LocalizedCategory("PropertyChanged")]
		public event EventHandler RectangleChanged
		{
			add { Events.AddHandler(EventRectangleChanged, value); }
			remove { Events.RemoveHandler(EventRectangleChanged, value); }
		}

		/// <summary>
		/// The area the children are placed in, in the space of the children.
		/// </summary>
		[Browsable(false)]
		public Rectangle2D ClientRectangle
		{
			// The rectangle is mapped through the inverse of ChildTransform.
			get { return ChildTransform.Inverse().TransformRectangle(_rectangle); }
		}

		/// <summary>
		/// The fill painted behind the children, or null.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[Localizable(true)]
		public Fill Background
		{
			get { return _background; }
			set
			{
				// The comparison is by reference, so an equal but distinct fill still replaces the
				// current one and gets the handlers.
				if ((object)value == _background)
					return;
				Fill oldvalue = _background;
				GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.Style, "Background");
				OnGraphicChanging(args);
				// Handlers are attached only to mutable fills, and detached under the same
				// condition.
				if (_background != null && _background.Mutable)
				{
					_background.Changing -= BackgroundIsChanging;
					_background.Changed -= BackgroundHasChanged;
				}
				_background = value;
				if (_background != null && _background.Mutable)
				{
					_background.Changing += BackgroundIsChanging;
					_background.Changed += BackgroundHasChanged;
				}
				OnBackgroundChanged(value, oldvalue);
				OnGraphicChanged(args);
			}
		}

		protected virtual void OnBackgroundChanged(Fill newvalue, Fill oldvalue)
		{
			FireEvent(EventBackgroundChanged, EventArgs.Empty);
		}

		[LocalizedCategory("PropertyChanged")]
		public event EventHandler BackgroundChanged
		{
			add { Events.AddHandler(EventBackgroundChanged, value); }
			remove { Events.RemoveHandler(EventBackgroundChanged, value); }
		}

		private void BackgroundIsChanging(object sender, StyleChangeEventArgs e)
		{
			// Edits inside the background fill are reported as style changes of this object.
			OnGraphicChanging(GraphicChange.Style);
		}

		private void BackgroundHasChanged(object sender, StyleChangeEventArgs e)
		{
			FireEvent(EventBackgroundChanged, EventArgs.Empty);
			OnGraphicChanged(GraphicChange.Style);
		}

		#region Geometry

		internal override bool ChildBoundsDefineGeometry
		{
			// The bounds come from Rectangle, not from the children.
			get { return false; }
		}

		protected override Rectangle2D GetGeometryBounds()
		{
			return _rectangle;
		}

		protected override void SetGeometryBounds(Rectangle2D rect)
		{
			// Going through the Rectangle setter raises notifications and triggers a new layout.
			Rectangle = rect;
		}

		public override Rectangle2D GetBounds(Transform t)
		{
			return t.TransformRectangle(GeometryBounds);
		}

		public override Rectangle2D GetStyledBounds(Transform t)
		{
			// The background is painted only inside the geometry bounds, so the styled bounds are
			// the same.
			return GetBounds(t);
		}

		[Browsable(false)]
		public override bool SupportsChildAutoSizing
		{
			get { return true; }
		}

		#endregion

		#region Layout

		/// <summary>
		/// Tells that the children must be placed again.
		/// </summary>
		protected void InvalidateLayout()
		{
			InvalidateLayout(true);
		}

		/// <summary>
		/// Tells that the children must be placed again; with <paramref name="redraw"/>, this
		/// object reports the change (its preferred size may change).
		/// </summary>
		protected void InvalidateLayout(bool redraw)
		{
			// The flag is cleared even during initialization. EndInit then calls
			// InvalidateLayout(true), which lays the children out.
			_validLayout = false;
			if (IsInitializing)
				return;
			InvalidateCheckLayout();
			// Children moved by DoLayout report back here, and returning stops layout from
			// re-entering itself.
			if (_inLayout)
				return;
			if (redraw)
			{
				// With AutoSize, the preferred size can change, so the styled bounds are reported.
				OnGraphicChanged(AutoSize ? GraphicChange.StyledBounds : GraphicChange.ChildrenChange);
			}
			// While updating, layout waits until OnIsUpdatingChanged.
			if (!IsUpdating)
				CheckLayout();
		}

		internal override void CheckLayout()
		{
			if (_validLayout || _inLayout || IsInitializing)
				return;
			ValidateCheckLayout();
			_inLayout = true;
			try
			{
				DoLayout(ClientRectangle);
				// The flag is set only if DoLayout returns. If it throws, the layout stays invalid
				// and is retried, and the finally block always clears _inLayout.
				_validLayout = true;
			}
			finally
			{
				_inLayout = false;
			}
		}

		/// <summary>
		/// True while the children are being placed.
		/// </summary>
		internal bool IsInLayout
		{
			get { return _inLayout; }
		}

		/// <summary>
		/// Places the children in <paramref name="rect"/> (in the space of the children).
		/// </summary>
		protected virtual void DoLayout(Rectangle2D rect)
		{
		}

		protected override void OnIsUpdatingChanged(EventArgs args)
		{
			base.OnIsUpdatingChanged(args);
			if (!IsUpdating && !_validLayout)
				CheckLayout();
		}

		public override void EndInit()
		{
			base.EndInit();
			InvalidateLayout(true);
		}

		internal override void OnObjectsChanged(GraphicChangeEventArgs args)
		{
			InvalidateLayout(true);
		}

		protected internal override void OnChildChanged(GraphicChangeEventArgs args)
		{
			base.OnChildChanged(args);
			// Only styled-bounds changes of direct children trigger a new layout, and never those
			// made by the layout itself.
			if (!_inLayout && args.Source != null && args.Source.Parent == this && args.IsStyledBoundsChangeEvent)
				InvalidateLayout(true);
		}

		/// <summary>
		/// The size the children need, from their own preferred sizes.
		/// </summary>
		protected override Size2D GetPreferredSizeCore(Size2D proposedSize)
		{
			// The widest and tallest non-collapsed children are taken separately, then any
			// positive proposed dimension overrides. Children of 30x10 and 20x40 with a proposal
			// of (0, 50) give (30, 50).
			float width = 0f;
			float height = 0f;
			foreach (GraphicObject child in Objects)
			{
				if (child.IsCollapsed)
					continue;
				Size2D size = child.GetAutoSize();
				width = Math.Max(width, size.Width);
				height = Math.Max(height, size.Height);
			}
			if (proposedSize.Width > 0)
				width = proposedSize.Width;
			if (proposedSize.Height > 0)
				height = proposedSize.Height;
			return new Size2D(width, height);
		}

		#endregion

		#region Painting

		protected override void PaintCore(DrawingContext context)
		{
			if (_background != null)
			{
				Rectangle2D rect = GeometryBounds;
				// The brush is disposed right after filling the geometry bounds.
				using (Brush brush = context.GetBrush(_background, rect, null))
				{
					context.Graphics.FillRectangle(brush, (RectangleF)rect);
				}
			}
			base.PaintCore(context);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			// Unhooking stops a mutable fill from keeping this object referenced and calling it
			// after disposal.
			if (disposing && _background != null && _background.Mutable)
			{
				_background.Changing -= BackgroundIsChanging;
				_background.Changed -= BackgroundHasChanged;
			}
			base.Dispose(disposing);
		}
	}
}
