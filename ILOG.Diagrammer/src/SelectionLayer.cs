using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Windows.Forms;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// The layer of a view that shows the selection: one <see cref="SelectionGraphic"/> per
	/// selected object (in view coordinates), and the highlight of the container objects are
	/// being dropped into.
	/// </summary>
	internal class SelectionLayer : GraphicLayer, IDisposable
	{
		private SelectionService _selection;
		private SelectionStyle _selectionStyle = new SelectionStyle();
		private Dictionary<GraphicObject, SelectionGraphic> _graphics = new Dictionary<GraphicObject, SelectionGraphic>();
		private List<GraphicObject> _order = new List<GraphicObject>();
		private GraphicContainer _dropTarget;

		/// <summary>
		/// Asks for the selection graphic of a newly selected object.
		/// </summary>
		public event CreateSelectionGraphicEventHandler CreateSelectionGraphic;

		/// <summary>
		/// Raised after the selection of <see cref="Selection"/> has changed.
		/// </summary>
		public event SelectionChangedEventHandler SelectionChanged;

		public SelectionLayer()
		{
			PaintContentOnly = false;
			_selectionStyle.Changed += SelectionStyleChanged;
		}

		public SelectionStyle SelectionStyle
		{
			get { return _selectionStyle; }
		}

		public SelectionService Selection
		{
			get { return _selection; }
			set
			{
				if (_selection == value)
					return;
				if (_selection != null)
					_selection.SelectionChanged -= SelectionServiceChanged;
				ClearGraphics();
				_selection = value;
				if (_selection != null)
				{
					_selection.SelectionChanged += SelectionServiceChanged;
					foreach (GraphicObject obj in _selection)
						AddGraphic(obj);
				}
			}
		}

		/// <summary>
		/// The selected objects, in the order of their selection.
		/// </summary>
		public ICollection<GraphicObject> SelectedObjects
		{
			get { return _order.AsReadOnly(); }
		}

		public SelectionGraphic GetSelectionGraphic(GraphicObject obj)
		{
			SelectionGraphic graphic;
			if (obj != null && _graphics.TryGetValue(obj, out graphic))
				return graphic;
			return null;
		}

		/// <summary>
		/// The container highlighted as the one the moved objects will be dropped into.
		/// </summary>
		public GraphicContainer DropTarget
		{
			get { return _dropTarget; }
		}

		public void SetDropTarget(GraphicContainer target)
		{
			if (target == _dropTarget)
				return;
			InvalidateDropTarget();
			_dropTarget = target;
			InvalidateDropTarget();
		}

		protected internal override void SetView(IDiagramView view)
		{
			if (View != null)
				View.TransformChanged -= ViewTransformChanged;
			base.SetView(view);
			if (View != null)
				View.TransformChanged += ViewTransformChanged;
			foreach (SelectionGraphic graphic in _graphics.Values)
				graphic.InvalidateBounds();
		}

		private void ViewTransformChanged(object sender, TransformChangeEventArgs e)
		{
			// The graphics are in view coordinates: they all move with the view.
			foreach (SelectionGraphic graphic in _graphics.Values)
				graphic.InvalidateBounds();
			Invalidate();
		}

		private void SelectionStyleChanged(object sender, StyleChangeEventArgs e)
		{
			foreach (SelectionGraphic graphic in _graphics.Values)
				graphic.InvalidateBounds();
			Invalidate();
		}

		private void SelectionServiceChanged(object sender, SelectionChangedEventArgs e)
		{
			foreach (GraphicObject obj in e.DeselectedObjects)
				RemoveGraphic(obj);
			foreach (GraphicObject obj in e.SelectedObjects)
				AddGraphic(obj);
			// The primary selection may have changed: the graphics show it.
			Invalidate();
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}

		private void AddGraphic(GraphicObject obj)
		{
			if (_graphics.ContainsKey(obj))
				return;
			SelectionGraphic graphic = null;
			try
			{
				graphic = SelectionGraphic.CreateDefaultSelectionGraphic(obj);
			}
			catch (InvalidCastException)
			{
			}
			CreateSelectionGraphicEventArgs args = new CreateSelectionGraphicEventArgs(obj, graphic);
			if (CreateSelectionGraphic != null)
				CreateSelectionGraphic(this, args);
			if (args.SelectionGraphic != graphic && graphic != null)
				graphic.Dispose();
			graphic = args.SelectionGraphic;
			_order.Add(obj);
			if (graphic == null)
				return;
			_graphics[obj] = graphic;
			graphic.Changing += GraphicChanging;
			graphic.Changed += GraphicChanged;
			graphic.SelectionLayer = this;
			InvalidateGraphic(graphic);
		}

		private void RemoveGraphic(GraphicObject obj)
		{
			_order.Remove(obj);
			SelectionGraphic graphic;
			if (!_graphics.TryGetValue(obj, out graphic))
				return;
			_graphics.Remove(obj);
			InvalidateGraphic(graphic);
			graphic.Changing -= GraphicChanging;
			graphic.Changed -= GraphicChanged;
			graphic.SelectionLayer = null;
			graphic.Dispose();
		}

		private void ClearGraphics()
		{
			foreach (GraphicObject obj in _order.ToArray())
				RemoveGraphic(obj);
		}

		private void GraphicChanging(object sender, GraphicChangeEventArgs e)
		{
			InvalidateGraphic((SelectionGraphic)sender);
		}

		private void GraphicChanged(object sender, GraphicChangeEventArgs e)
		{
			InvalidateGraphic((SelectionGraphic)sender);
		}

		private void InvalidateGraphic(SelectionGraphic graphic)
		{
			if (View == null || !Visible || graphic.SelectedObject.Parent == null)
				return;
			Rectangle2D bounds = graphic.GetRenderBounds(Transform.Identity);
			if (bounds.IsInvalid || bounds.IsEmpty)
				return;
			// Room for the antialiased edges of the handles.
			bounds.Inflate(2, 2);
			Invalidate(bounds);
		}

		private Rectangle2D GetDropTargetBounds()
		{
			if (_dropTarget == null || View == null || View.Content == null
				|| _dropTarget == View.Content || _dropTarget.Parent == null)
				return Rectangle2D.Invalid;
			return _dropTarget.GetRenderBounds(_dropTarget.Parent.GetTransformToView(View));
		}

		private void InvalidateDropTarget()
		{
			Rectangle2D bounds = GetDropTargetBounds();
			if (bounds.IsInvalid || bounds.IsEmpty)
				return;
			bounds.Inflate(_selectionStyle.HighlightSize + 2, _selectionStyle.HighlightSize + 2);
			Invalidate(bounds);
		}

		/// <summary>
		/// True when the graphic is shown: its object is in the content of the view and the
		/// graphic is visible in the view.
		/// </summary>
		private bool IsShown(SelectionGraphic graphic)
		{
			GraphicObject obj = graphic.SelectedObject;
			return View != null && View.Content != null && obj.Parent != null
				&& obj.IsDescendantOf(View.Content)
				&& graphic.IsVisible && graphic.IsVisibleInView(View);
		}

		public override void Paint(DrawingContext context)
		{
			if (View == null)
				return;
			Rectangle2D target = GetDropTargetBounds();
			if (!target.IsInvalid && !target.IsEmpty)
			{
				using (Pen pen = new Pen(_selectionStyle.HighlightColor, _selectionStyle.HighlightSize))
				{
					context.Graphics.DrawRectangle(pen, target.X, target.Y, target.Width, target.Height);
				}
			}
			foreach (GraphicObject obj in _order)
			{
				SelectionGraphic graphic;
				if (_graphics.TryGetValue(obj, out graphic) && IsShown(graphic))
					graphic.Paint(context);
			}
		}

		/// <summary>
		/// The topmost shown selection graphic at <paramref name="point"/> (in view
		/// coordinates).
		/// </summary>
		public override GraphicObject HitTest(Point2D point, DrawingContext context)
		{
			if (View == null)
				return null;
			for (int i = _order.Count - 1; i >= 0; i--)
			{
				SelectionGraphic graphic;
				if (_graphics.TryGetValue(_order[i], out graphic) && IsShown(graphic)
					&& graphic.IsHitTestableInView(View))
				{
					GraphicObject hit = graphic.HitTest(point, context);
					if (hit != null)
						return hit;
				}
			}
			return null;
		}

		public void Dispose()
		{
			Selection = null;
			_selectionStyle.Changed -= SelectionStyleChanged;
		}
	}

	/// <summary>
	/// The layer of a view drawn over all others, showing the tool objects of the view.
	/// </summary>
	internal class ToolLayer : GraphicLayer
	{
		public ToolLayer()
		{
			PaintContentOnly = false;
		}
	}

	/// <summary>
	/// The layers of a view, in paint order: the last one is drawn on top and hit first.
	/// </summary>
	internal class GraphicLayerCollection : List<GraphicLayer>, IDisposable
	{
		private IDiagramView _view;

		public GraphicLayerCollection(IDiagramView view)
		{
			_view = view;
		}

		public new void Add(GraphicLayer layer)
		{
			base.Add(layer);
			layer.SetView(_view);
		}

		/// <summary>
		/// True when every layer allows the view to scroll by copying its pixels.
		/// </summary>
		public bool AllowOptimizedScrolling
		{
			get
			{
				foreach (GraphicLayer layer in this)
				{
					if (layer.Visible && !layer.AllowOptimizedScrolling)
						return false;
				}
				return true;
			}
		}

		public void Paint(DrawingContext context)
		{
			foreach (GraphicLayer layer in this)
			{
				if (layer.Visible)
					layer.Paint(context);
			}
		}

		/// <summary>
		/// The object hit in the topmost active layer that has one at <paramref name="point"/>.
		/// </summary>
		public GraphicLayer.HitTestInfo HitTest(Point2D point, DrawingContext context)
		{
			for (int i = Count - 1; i >= 0; i--)
			{
				GraphicLayer layer = this[i];
				if (!layer.Visible || !layer.Active)
					continue;
				GraphicObject obj = layer.HitTest(point, context);
				if (obj != null)
					return new GraphicLayer.HitTestInfo(layer, obj);
			}
			return new GraphicLayer.HitTestInfo(null, null);
		}

		public void Dispose()
		{
			foreach (GraphicLayer layer in this)
			{
				IDisposable disposable = layer as IDisposable;
				if (disposable != null)
					disposable.Dispose();
				layer.SetView(null);
			}
		}
	}
}
