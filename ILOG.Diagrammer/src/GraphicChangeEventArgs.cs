using System;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// Describes a change of a graphic object: what it affects (see <see cref="GraphicChange"/>)
	/// and, for a property change, the name of the property.
	/// </summary>
	public class GraphicChangeEventArgs : EventArgs
	{
		private GraphicObject _source;
		private GraphicChange _change;
		private string _propertyName;

		public GraphicChangeEventArgs(GraphicObject source, GraphicChange change)
			: this(source, change, null)
		{
		}

		public GraphicChangeEventArgs(GraphicObject source, GraphicChange change, string propertyName)
		{
			_source = source;
			_change = change;
			_propertyName = propertyName;
		}

		/// <summary>
		/// A change of the property <paramref name="propertyName"/> that affects nothing else.
		/// </summary>
		public GraphicChangeEventArgs(GraphicObject source, string propertyName)
			: this(source, GraphicChange.Property, propertyName)
		{
		}

		/// <summary>
		/// The object that changed.
		/// </summary>
		public GraphicObject Source
		{
			get { return _source; }
		}

		public GraphicChange GraphicChange
		{
			get { return _change; }
			set { _change = value; }
		}

		/// <summary>
		/// The name of the changed property, or null.
		/// </summary>
		public string PropertyName
		{
			get { return _propertyName; }
		}

		/// <summary>
		/// True when the geometry bounds of the source change.
		/// </summary>
		public bool IsBoundsChangeEvent
		{
			get { return (_change & GraphicChange.BoundsMask) != 0; }
		}

		/// <summary>
		/// True when the styled bounds of the source change.
		/// </summary>
		public bool IsStyledBoundsChangeEvent
		{
			get { return (_change & GraphicChange.StyledBoundsMask) != 0; }
		}
	}

	/// <summary>
	/// An event sent to a graphic object by a view: the target, the layer it is in, the object
	/// the event is being delivered to, and whether a handler consumed it.
	/// </summary>
	public class ObjectEventArgs : EventArgs
	{
		private GraphicObject _target;
		private GraphicLayer _layer;

		internal ObjectEventArgs(GraphicObject target, GraphicLayer layer)
		{
			_target = target;
			_layer = layer;
		}

		/// <summary>
		/// The object the event was sent to.
		/// </summary>
		public GraphicObject Target
		{
			get { return _target; }
		}

		/// <summary>
		/// The object that receives the event now (the target or one of its ancestors).
		/// </summary>
		public GraphicObject CurrentTarget { get; internal set; }

		/// <summary>
		/// Set by a handler to stop the event.
		/// </summary>
		public bool Consumed { get; set; }

		internal GraphicLayer Layer
		{
			get { return _layer; }
		}
	}

	/// <summary>
	/// A mouse event sent to a graphic object; the location is in view coordinates.
	/// </summary>
	public class ObjectMouseEventArgs : ObjectEventArgs
	{
		private System.Windows.Forms.MouseButtons _button;
		private Point2D _location;
		private int _clicks;

		internal ObjectMouseEventArgs(GraphicObject target, GraphicLayer layer, System.Windows.Forms.MouseButtons button, Point2D location, int clicks)
			: base(target, layer)
		{
			_button = button;
			_location = location;
			_clicks = clicks;
		}

		public System.Windows.Forms.MouseButtons Button
		{
			get { return _button; }
		}

		public Point2D Location
		{
			get { return _location; }
		}

		public float X
		{
			get { return _location.X; }
		}

		public float Y
		{
			get { return _location.Y; }
		}

		public int Clicks
		{
			get { return _clicks; }
		}

		/// <summary>
		/// Set by a handler that changed the cursor of the view, so that the view keeps it.
		/// </summary>
		public bool CursorChanged { get; set; }
	}

	public class ObjectKeyEventArgs : ObjectEventArgs
	{
		private System.Windows.Forms.Keys _keyCode;
		private System.Windows.Forms.Keys _keyData;
		private System.Windows.Forms.Keys _modifiers;

		internal ObjectKeyEventArgs(GraphicObject target, GraphicLayer layer, System.Windows.Forms.Keys keyCode, System.Windows.Forms.Keys keyData, System.Windows.Forms.Keys modifiers)
			: base(target, layer)
		{
			_keyCode = keyCode;
			_keyData = keyData;
			_modifiers = modifiers;
		}

		public System.Windows.Forms.Keys KeyCode
		{
			get { return _keyCode; }
		}

		public System.Windows.Forms.Keys KeyData
		{
			get { return _keyData; }
		}

		public System.Windows.Forms.Keys Modifiers
		{
			get { return _modifiers; }
		}
	}

	public class ObjectKeyPressEventArgs : ObjectEventArgs
	{
		private char _keyChar;

		internal ObjectKeyPressEventArgs(GraphicObject target, GraphicLayer layer, char keyChar)
			: base(target, layer)
		{
			_keyChar = keyChar;
		}

		public char KeyChar
		{
			get { return _keyChar; }
		}
	}

	/// <summary>
	/// Tells that a container, or one of its children, must be repainted.
	/// </summary>
	public class GraphicObjectInvalidatedEventArgs : EventArgs
	{
		private GraphicContainer _container;
		private GraphicObject _object;

		public GraphicObjectInvalidatedEventArgs(GraphicContainer container, GraphicObject obj)
		{
			_container = container;
			_object = obj;
		}

		public GraphicContainer Container
		{
			get { return _container; }
		}

		/// <summary>
		/// The invalidated child, or null when the container itself is invalidated.
		/// </summary>
		public GraphicObject GraphicObject
		{
			get { return _object; }
		}

		/// <summary>
		/// Returns the area to repaint in the view space of <paramref name="layer"/>, grown by a
		/// pixel on each side for antialiasing.
		/// </summary>
		internal Rectangle2D GetInvalidatedBounds(GraphicLayer layer)
		{
			GraphicObject obj = _object != null ? _object : _container;
			Rectangle2D r = layer.GetRenderBounds(obj);
			if (r.IsInvalid)
				return Rectangle2D.Empty;
			r.Inflate(1f, 1f);
			return r;
		}
	}

	/// <summary>
	/// Tells that the content shown by a layer or a view changed.
	/// </summary>
	public class ContentChangeEventArgs : EventArgs
	{
		private GraphicContainer _oldContent;
		private GraphicContainer _newContent;

		public ContentChangeEventArgs(GraphicContainer oldContent, GraphicContainer newContent)
		{
			_oldContent = oldContent;
			_newContent = newContent;
		}

		public GraphicContainer OldContent
		{
			get { return _oldContent; }
		}

		public GraphicContainer NewContent
		{
			get { return _newContent; }
		}
	}

	/// <summary>
	/// Tells that the selection of a view changed.
	/// </summary>
	public class SelectionChangedEventArgs : EventArgs
	{
		private GraphicObject[] _selected;
		private GraphicObject[] _deselected;

		internal SelectionChangedEventArgs(GraphicObject[] selected, GraphicObject[] deselected)
		{
			_selected = selected;
			_deselected = deselected;
		}

		/// <summary>
		/// The objects that became selected.
		/// </summary>
		public GraphicObject[] SelectedObjects
		{
			get { return _selected; }
		}

		/// <summary>
		/// The objects that are no longer selected.
		/// </summary>
		public GraphicObject[] DeselectedObjects
		{
			get { return _deselected; }
		}
	}

	/// <summary>
	/// Asks for the selection graphic of a newly selected object; a handler may set one.
	/// </summary>
	public class CreateSelectionGraphicEventArgs : EventArgs
	{
		private GraphicObject _object;

		internal CreateSelectionGraphicEventArgs(GraphicObject obj, SelectionGraphic selectionGraphic)
		{
			_object = obj;
			SelectionGraphic = selectionGraphic;
		}

		public GraphicObject GraphicObject
		{
			get { return _object; }
		}

		public SelectionGraphic SelectionGraphic { get; set; }
	}

	public delegate void GraphicChangeEventHandler(object sender, GraphicChangeEventArgs e);
	public delegate void StyleChangeEventHandler(object sender, StyleChangeEventArgs e);
	public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
	public delegate void ObjectMouseEventHandler(object sender, ObjectMouseEventArgs e);
	public delegate void ObjectKeyEventHandler(object sender, ObjectKeyEventArgs e);
	public delegate void ObjectKeyPressEventHandler(object sender, ObjectKeyPressEventArgs e);
	public delegate void GraphicObjectInvalidatedEventHandler(object sender, GraphicObjectInvalidatedEventArgs e);
	public delegate void ContentChangeEventHandler(object sender, ContentChangeEventArgs e);
	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
	public delegate void CreateSelectionGraphicEventHandler(object sender, CreateSelectionGraphicEventArgs e);
	public delegate void AnchorChangeEventHandler(object sender, AnchorChangeEventArgs e);
	public delegate void ChildrenHierarchyChangeEventHandler(object sender, ChildrenHierarchyChangeEventArgs e);
	public delegate void QueryCollapsedAnchorEventHandler(object sender, QueryCollapsedAnchorEventArgs e);
	public delegate void FilterAnchorsEventHandler(object sender, FilterAnchorsEventArgs e);

	/// <summary>
	/// Tells whether an object is to be painted (or hit-tested) in a drawing context.
	/// </summary>
	public delegate bool IsObjectVisible(GraphicObject obj);
}
