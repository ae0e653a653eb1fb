using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.Diagrammer.Graphic;

namespace ILOG.Diagrammer.GraphLayout
{
	/// <summary>
	/// The graph of the children of a <see cref="GraphicContainer"/>, as the layouts see it:
	/// the links (the children that are <see cref="ILink"/>s) and the nodes (the other visible
	/// children). A link connects the children that hold the owners of its anchors. Geometry is
	/// given in the space of the children of the container.
	/// </summary>
	/// <remarks>
	/// The properties the layouts store on nodes and links are kept by the graphic objects
	/// themselves, so that they outlive the adapter.
	/// </remarks>
	public class GraphicContainerAdapter : IGraphModel
	{
		private static readonly object _layoutPropertiesKey = new object();
		private static readonly object _referenceViewKey = new object();
		private static readonly object _graphStateKey = new object();

		private GraphicContainer _container;
		private GraphicContainerAdapter _parent;
		private Dictionary<GraphicContainer, GraphicContainerAdapter> _subAdapters;
		private Dictionary<object, Dictionary<string, object>> _otherProperties;
		private bool _disposed;

		public GraphicContainerAdapter(GraphicContainer container)
			: this(container, null)
		{
		}

		internal GraphicContainerAdapter(GraphicContainer container, GraphicContainerAdapter parent)
		{
			if (container == null)
				throw new ArgumentNullException("container");
			_container = container;
			_parent = parent;
			_container.ChildrenHierarchyChanged += ContainerChildrenHierarchyChanged;
			_container.ChildChanged += ContainerChildChanged;
			_container.IsUpdatingChanged += ContainerIsUpdatingChanged;
		}

		/// <summary>
		/// The container whose children form the graph.
		/// </summary>
		public GraphicContainer GraphicContainer
		{
			get { return _container; }
		}

		public IGraphModel Parent
		{
			get { return _parent; }
		}

		public IGraphModel Root
		{
			get
			{
				if (_parent == null)
					return null;
				GraphicContainerAdapter a = _parent;
				while (a._parent != null)
					a = a._parent;
				return a;
			}
		}

		#region Nodes and links

		private IEnumerable<GraphicObject> GetChildren()
		{
			foreach (object o in _container.Children)
			{
				GraphicObject obj = o as GraphicObject;
				if (obj != null)
					yield return obj;
			}
		}

		public ICollection Nodes
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach (GraphicObject obj in GetChildren())
				{
					if (IsNode(obj))
						list.Add(obj);
				}
				return list;
			}
		}

		public ICollection Links
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach (GraphicObject obj in GetChildren())
				{
					if (IsLink(obj))
						list.Add(obj);
				}
				return list;
			}
		}

		public ICollection InterGraphLinks
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach (GraphicObject obj in GetChildren())
				{
					ILink link = obj as ILink;
					if (link != null && !obj.IsCollapsed && (GetEnd(link, true) == null || GetEnd(link, false) == null))
						list.Add(obj);
				}
				return list;
			}
		}

		public ICollection Subgraphs
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach (GraphicObject obj in GetChildren())
				{
					if (IsSubgraph(obj))
						list.Add(obj);
				}
				return list;
			}
		}

		private bool IsSubgraph(GraphicObject obj)
		{
			GraphicContainer c = obj as GraphicContainer;
			if (c == null || !IsNode(obj) || !c.SupportsGraphLayout())
				return false;
			INestedGraph nested = obj as INestedGraph;
			return nested == null || nested.NestedGraphMode == NestedGraphMode.Subgraph;
		}

		public bool IsNode(object obj)
		{
			GraphicObject g = obj as GraphicObject;
			return g != null && !(g is ILink) && g.Parent == _container && !g.IsCollapsed;
		}

		public bool IsLink(object obj)
		{
			GraphicObject g = obj as GraphicObject;
			ILink link = obj as ILink;
			return link != null && g.Parent == _container && !g.IsCollapsed
				&& GetEnd(link, true) != null && GetEnd(link, false) != null;
		}

		/// <summary>
		/// The child of the container that holds the owner of the anchor at one end of the link,
		/// or null.
		/// </summary>
		private GraphicObject GetEnd(ILink link, bool start)
		{
			Anchor anchor = start ? link.StartAnchor : link.EndAnchor;
			if (anchor == null)
				return null;
			GraphicObject obj = anchor.Owner;
			while (obj != null && obj.Parent != _container)
				obj = obj.Parent;
			if (obj == null || obj is ILink || obj.IsCollapsed)
				return null;
			return obj;
		}

		public object GetFrom(object link)
		{
			return GetEnd((ILink)link, true);
		}

		public object GetTo(object link)
		{
			return GetEnd((ILink)link, false);
		}

		public ICollection GetLinksFrom(object node)
		{
			ArrayList list = new ArrayList();
			foreach (object link in Links)
			{
				if (GetEnd((ILink)link, true) == node)
					list.Add(link);
			}
			return list;
		}

		public ICollection GetLinksTo(object node)
		{
			ArrayList list = new ArrayList();
			foreach (object link in Links)
			{
				if (GetEnd((ILink)link, false) == node)
					list.Add(link);
			}
			return list;
		}

		/// <summary>
		/// The model of a subgraph; subgraphs nested deeper are looked up through their
		/// parents.
		/// </summary>
		public IGraphModel GetGraphModel(object subgraph)
		{
			GraphicContainer c = subgraph as GraphicContainer;
			if (c == null)
				return null;
			if (c == _container)
				return this;
			if (c.Parent == _container)
			{
				if (!IsSubgraph(c))
					return null;
				if (_subAdapters == null)
					_subAdapters = new Dictionary<GraphicContainer, GraphicContainerAdapter>();
				GraphicContainerAdapter adapter;
				if (!_subAdapters.TryGetValue(c, out adapter))
				{
					adapter = new GraphicContainerAdapter(c, this);
					_subAdapters[c] = adapter;
				}
				return adapter;
			}
			if (c.Parent == null)
				return null;
			IGraphModel parentModel = GetGraphModel(c.Parent);
			return parentModel != null ? parentModel.GetGraphModel(c) : null;
		}

		#endregion

		#region Geometry

		public Rectangle2D BoundingBox(object nodeOrLink)
		{
			return ((GraphicObject)nodeOrLink).Bounds;
		}

		public void MoveNode(object node, float x, float y)
		{
			((GraphicObject)node).Move(new Point2D(x, y));
		}

		public Point2D[] GetLinkPoints(object link)
		{
			PolyPoints p = (PolyPoints)link;
			Point2D[] points = p.Points.ToArray();
			p.Transform.TransformPoints(points);
			return points;
		}

		/// <summary>
		/// Gives the link the bends <paramref name="points"/>[startIndex..startIndex+length-1];
		/// its ends stay where its anchors put them. A link whose shape type computes its own
		/// route (straight, orthogonal) keeps it.
		/// </summary>
		public void ReshapeLink(object link, ReshapeLinkStyle style, Point2D fromPoint, ReshapeLinkMode fromPointMode, Point2D[] points, int startIndex, int length, Point2D toPoint, ReshapeLinkMode toPointMode)
		{
			Link l = link as Link;
			PolyPoints p = (PolyPoints)link;
			if (l != null && l.ShapeType != LinkShapeType.Free)
				return;
			List<Point2D> list = new List<Point2D>(length + 2);
			list.Add(fromPoint);
			if (style != ReshapeLinkStyle.Straight && points != null)
			{
				for (int i = startIndex; i < startIndex + length; i++)
					list.Add(points[i]);
			}
			list.Add(toPoint);
			Point2D[] result = list.ToArray();
			if (!p.Transform.IsIdentity)
				p.Transform.Inverse().TransformPoints(result);
			p.SetPoints(result);
		}

		/// <summary>
		/// True when the end of the link is free to go anywhere on the border of its node (its
		/// anchor depends on where the other end is).
		/// </summary>
		public bool HasMoveableConnectionPoint(object link, bool origin)
		{
			ILink l = (ILink)link;
			Anchor anchor = origin ? l.StartAnchor : l.EndAnchor;
			return anchor == null || anchor.NeedsReferencePoint();
		}

		/// <summary>
		/// True when the end of the link is held at a given point of its node by its anchor.
		/// </summary>
		public bool HasPinnedConnectionPoint(object link, bool origin)
		{
			return !HasMoveableConnectionPoint(link, origin);
		}

		public float GetLinkWidth(object link)
		{
			Link l = link as Link;
			if (l != null && l.Stroke != null)
				return l.Stroke.Width;
			return 1f;
		}

		/// <summary>
		/// The area the view the graph is shown in shows of it, in the space of the children, or
		/// <see cref="Rectangle2D.Invalid"/> when there is no such view.
		/// </summary>
		internal Rectangle2D GetViewBounds()
		{
			GraphicContainer root = _container;
			while (root.Parent != null)
				root = root.Parent;
			IDiagramView view = GetReferenceView(root);
			if (view == null)
				return Rectangle2D.Invalid;
			Transform t = _container.GetTransformToView(view);
			if (!t.IsInvertible)
				return Rectangle2D.Invalid;
			return t.Inverse().TransformRectangle(new Rectangle2D(Point2D.Empty, view.ViewSize));
		}

		#endregion

		#region Properties

		private Dictionary<string, object> GetPropertyTable(object obj, bool create)
		{
			Dictionary<string, object> table = null;
			GraphicObject g = obj as GraphicObject;
			if (g != null)
			{
				table = g.Properties[_layoutPropertiesKey] as Dictionary<string, object>;
				if (table == null && create)
				{
					table = new Dictionary<string, object>();
					g.Properties[_layoutPropertiesKey] = table;
				}
				return table;
			}
			if (_otherProperties == null)
			{
				if (!create)
					return null;
				_otherProperties = new Dictionary<object, Dictionary<string, object>>();
			}
			if (!_otherProperties.TryGetValue(obj, out table) && create)
			{
				table = new Dictionary<string, object>();
				_otherProperties[obj] = table;
			}
			return table;
		}

		public void SetProperty(object nodeOrLink, string key, object val)
		{
			Dictionary<string, object> table = GetPropertyTable(nodeOrLink, val != null);
			if (table == null)
				return;
			if (val == null)
				table.Remove(key);
			else
				table[key] = val;
		}

		public object GetProperty(object nodeOrLink, string key)
		{
			Dictionary<string, object> table = GetPropertyTable(nodeOrLink, false);
			object val;
			if (table != null && table.TryGetValue(key, out val))
				return val;
			return null;
		}

		/// <summary>
		/// Stores a property of the graph itself (kept by the container).
		/// </summary>
		public void SetProperty(string key, object val)
		{
			SetProperty(_container, key, val);
		}

		public object GetProperty(string key)
		{
			return GetProperty(_container, key);
		}

		#endregion

		#region Reference view, graph state

		/// <summary>
		/// Sets the view a container is shown in, that the layouts of its graph refer to.
		/// </summary>
		public static void SetReferenceView(GraphicContainer container, IDiagramView view)
		{
			if (view != null)
				container.Properties[_referenceViewKey] = view;
			else
				container.Properties.Remove(_referenceViewKey);
		}

		public static IDiagramView GetReferenceView(GraphicContainer container)
		{
			return container.Properties[_referenceViewKey] as IDiagramView;
		}

		/// <summary>
		/// A number that changes each time the graph of the container changes.
		/// </summary>
		public static int GetGraphState(GraphicContainer container)
		{
			object o = container.Properties[_graphStateKey];
			return o != null ? (int)o : 0;
		}

		public static void SetGraphState(GraphicContainer container, int state)
		{
			container.Properties[_graphStateKey] = state;
		}

		#endregion

		#region Contents changes

		public event EventHandler<GraphModelContentsChangedEventArgs> ContentsChanged;

		private void OnContentsChanged(GraphModelContentsChangedEventAction action, object nodeOrLink)
		{
			EventHandler<GraphModelContentsChangedEventArgs> handler = ContentsChanged;
			if (handler != null)
				handler(this, new GraphModelContentsChangedEventArgs(this, action, nodeOrLink));
		}

		private void ContainerChildrenHierarchyChanged(object sender, ChildrenHierarchyChangeEventArgs e)
		{
			if (e.Parent != _container)
				return;
			SetGraphState(_container, GetGraphState(_container) + 1);
			GraphModelContentsChangedEventAction action = _container.IsUpdating ? GraphModelContentsChangedEventAction.Updating : 0;
			foreach (GraphicObject child in e.Children)
			{
				if (e.Action == ChildrenHierarchyChangeAction.Remove && _subAdapters != null)
				{
					GraphicContainer c = child as GraphicContainer;
					GraphicContainerAdapter sub;
					if (c != null && _subAdapters.TryGetValue(c, out sub))
					{
						_subAdapters.Remove(c);
						sub.Dispose();
					}
				}
				OnContentsChanged(action, child);
			}
		}

		private void ContainerChildChanged(object sender, GraphicChangeEventArgs e)
		{
			if (e.Source == null || e.Source.Parent != _container || !e.IsBoundsChangeEvent)
				return;
			OnContentsChanged(_container.IsUpdating ? GraphModelContentsChangedEventAction.Updating : 0, e.Source);
		}

		private void ContainerIsUpdatingChanged(object sender, EventArgs e)
		{
			OnContentsChanged(_container.IsUpdating ? GraphModelContentsChangedEventAction.BeginUpdate : GraphModelContentsChangedEventAction.EndUpdate, null);
		}

		#endregion

		public void Dispose()
		{
			if (_disposed)
				return;
			_disposed = true;
			_container.ChildrenHierarchyChanged -= ContainerChildrenHierarchyChanged;
			_container.ChildChanged -= ContainerChildChanged;
			_container.IsUpdatingChanged -= ContainerIsUpdatingChanged;
			if (_subAdapters != null)
			{
				foreach (GraphicContainerAdapter sub in _subAdapters.Values)
					sub.Dispose();
				_subAdapters = null;
			}
		}
	}
}
