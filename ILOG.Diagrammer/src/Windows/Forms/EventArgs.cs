using System;
using System.Drawing;

namespace ILOG.Diagrammer.Windows.Forms
{
	/// <summary>
	/// Tells that an interactor is attached to another view.
	/// </summary>
	public class ViewChangedEventArgs : EventArgs
	{
		private DiagramView _oldView;
		private DiagramView _newView;

		public ViewChangedEventArgs(DiagramView oldView, DiagramView newView)
		{
			_oldView = oldView;
			_newView = newView;
		}

		public DiagramView OldView
		{
			get { return _oldView; }
		}

		public DiagramView NewView
		{
			get { return _newView; }
		}
	}

	/// <summary>
	/// Tells that the transform of a view changes; a TransformChanging handler may cancel the
	/// change or replace the transform.
	/// </summary>
	public class TransformChangeEventArgs : EventArgs
	{
		public TransformChangeEventArgs(Transform transform)
		{
			Transform = transform;
		}

		public Transform Transform { get; set; }

		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Lets a handler choose the object a link being drawn or reconnected connects to.
	/// </summary>
	public class QueryLinkTargetEventArgs : EventArgs
	{
		private ILink _link;
		private bool _isStart;

		public QueryLinkTargetEventArgs(GraphicObject target, Point location, ILink link, bool isStart)
		{
			LinkTarget = target;
			Location = location;
			_link = link;
			_isStart = isStart;
		}

		public GraphicObject LinkTarget { get; set; }

		/// <summary>
		/// The point, in view coordinates.
		/// </summary>
		public Point Location { get; set; }

		public ILink Link
		{
			get { return _link; }
		}

		/// <summary>
		/// True for the start of the link.
		/// </summary>
		public bool IsStart
		{
			get { return _isStart; }
		}
	}

	/// <summary>
	/// Tells that a link was drawn; a handler may cancel it.
	/// </summary>
	public class LinkCreatedEventArgs : EventArgs
	{
		private ILink _link;

		public LinkCreatedEventArgs(ILink link)
		{
			_link = link;
		}

		public ILink Link
		{
			get { return _link; }
		}

		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Tells that a link was reconnected; a handler may cancel it.
	/// </summary>
	public class LinkConnectedEventArgs : EventArgs
	{
		private ILink _link;
		private Anchor _oldStartAnchor;
		private Anchor _oldEndAnchor;

		public LinkConnectedEventArgs(ILink link, Anchor oldStartAnchor, Anchor oldEndAnchor)
		{
			_link = link;
			_oldStartAnchor = oldStartAnchor;
			_oldEndAnchor = oldEndAnchor;
		}

		public ILink Link
		{
			get { return _link; }
		}

		public Anchor OldStartAnchor
		{
			get { return _oldStartAnchor; }
		}

		public Anchor OldEndAnchor
		{
			get { return _oldEndAnchor; }
		}

		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Asks a handler to convert a ruler value to pixels (or back) for a unit the ruler does not
	/// know.
	/// </summary>
	public class ConvertRulerUnitEventArgs : EventArgs
	{
		private object _ruler;
		private bool _toPixels;
		private float _dpi;

		public ConvertRulerUnitEventArgs(object ruler, bool toPixels, double value, float dpi)
		{
			_ruler = ruler;
			_toPixels = toPixels;
			Value = value;
			_dpi = dpi;
		}

		public object Ruler
		{
			get { return _ruler; }
		}

		/// <summary>
		/// True when the value is converted to pixels, false when it is converted from pixels.
		/// </summary>
		public bool ToPixels
		{
			get { return _toPixels; }
		}

		public float Dpi
		{
			get { return _dpi; }
		}

		/// <summary>
		/// The value to convert; a handler sets the result here.
		/// </summary>
		public double Value { get; set; }
	}

	public delegate void ViewChangeEventHandler(object sender, ViewChangedEventArgs e);
	public delegate void TransformChangeEventHandler(object sender, TransformChangeEventArgs e);
	public delegate void QueryLinkTargetEventHandler(object sender, QueryLinkTargetEventArgs e);
	public delegate void LinkCreatedEventHandler(object sender, LinkCreatedEventArgs e);
	public delegate void LinkConnectedEventHandler(object sender, LinkConnectedEventArgs e);
	public delegate void ConvertRulerUnitEventHandler(object sender, ConvertRulerUnitEventArgs e);
	public delegate void ObjectMoveEventHandler(object sender, ObjectMoveEventArgs e);
	public delegate void ObjectReparentEventHandler(object sender, ObjectReparentEventArgs e);
	public delegate void ObjectCopyEventHandler(object sender, ObjectCopyEventArgs e);
	public delegate void ObjectResizeEventHandler(object sender, ObjectResizeEventArgs e);
	public delegate void QueryDropTargetEventHandler(object sender, QueryDropTargetEventArgs e);
	public delegate void QuerySelectedObjectEventHandler(object sender, QuerySelectedObjectEventArgs e);
}
