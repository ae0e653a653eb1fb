using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Collections.ObjectModel;
using System.Security;
using System.Reflection;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Serialization;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// Represents an anchor on a <see cref="GraphicObject"/>.
	/// </summary>
	/// <remarks>
	/// <para>
	/// An anchor defines a point on a graphic object to which links can attach.
	/// </para>
	/// </remarks>
	[Designer("ILOG.Diagrammer.Design.AnchorDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(IDesigner))]
	[TypeConverter(typeof(AnchorConverter))]
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	public abstract class Anchor : IDisposable, IComponent
	{
		#region Constructors and Disposer

		/// <summary>
		/// Initializes a new instance of the <see cref="Anchor"/> class.
		/// </summary>
		protected Anchor()
		{
			_connectionType = AnchorConnectionType.InputOutput;
			// -1 is the only value read as "no limit". Accepts compares Links.Count against any
			// other negative value, so that test always fails and every link is refused.
			_connectionsLimit = -1;
		}

		/// <summary>
		/// Releases the resources used by this <see cref="Anchor"/>.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This method removes the anchor from its owner's anchor list.
		/// </para>
		/// </remarks>
		public void Dispose()
		{
			// This must run before Dispose(true), because Dispose(true) clears _owner and the
			// anchor could no longer find the list to leave.
			if (_owner != null)
				_owner.Anchors.Remove (this);

			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases all resources used by this instance. 
		/// </summary>
		~Anchor()
		{
			// Dispose(bool) acts only when disposing is true, so the finalizer path does nothing.
			Dispose(false);
		}

		private EventHandler disposedEvent;

		/// <summary>
		/// Occurs when this instance is disposed.
		/// </summary>
		[LocalizedCategory("Behavior"), LocalizedDescription("Anchor_DisposedDescription")]
		public event EventHandler Disposed
		{
			add
			{
				// The lock keeps concurrent add and remove calls from losing handlers when the
				// delegate is recombined.
				lock (this)
				{
					disposedEvent += value;
				}
			}
			remove
			{
				lock (this)
				{
					disposedEvent -= value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ISite"/> associated with this component.
		/// </summary>
		[DefaultValue(null), Browsable (false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public ISite Site
		{
			get
			{
				return _site;
			}
			set
			{
				_site = value;
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="Anchor"/> and optionally
		/// releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// Indicates whether or not the managed resources should be disposed.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// DISPOSING blocks re-entry while this call runs, for example from a Disposed
				// handler. The flag is cleared in the finally block, so a later Dispose runs
				// again; by then _owner and _collapsedAnchor are already null.
				if ((_flags & DISPOSING) != 0)
					return;

				try
				{
					_flags |= DISPOSING;

					if (Site != null && Site.Container != null)
						Site.Container.Remove (this);

					if (_owner != null)
					{
						// These four unsubscriptions mirror the subscriptions in SetOwner. Without
						// them the owner would keep calling into this anchor and keep it
						// reachable.
						_owner.Changing -= OwnerChanging;
						_owner.Changed -= OwnerChanged;
						_owner.ParentChanging -= OwnerChanging;
						_owner.ParentChanged -= OwnerChanged;
						_owner = null;
					}

					if (_collapsedAnchor != null)
					{
						_collapsedAnchor.Changing -= CollapsedAnchorChanging;
						_collapsedAnchor.Changed -= CollapsedAnchorChanged;
						_collapsedAnchor = null;
					}
					if (disposedEvent != null)
						disposedEvent(this, EventArgs.Empty);
				}
				finally
				{
					// Clearing the flag in finally means an exception in a handler does not leave
					// the anchor marked as disposing.
					_flags &= unchecked((byte)~DISPOSING);
				}
			}
		}

		#endregion

		/// <summary>
		/// The size to which the smaller side of the owner bounds is scaled when
		/// computing connection points.
		/// </summary>
		internal const float MINIMUM_BOUNDS_SIZE = 500;

		#region Properties

		/// <summary>
		/// Gets or sets the name of this <see cref="Anchor"/>.
		/// </summary>
		/// <value>
		/// When no name has been set, the name of the site is returned, or an empty
		/// string if there is no site name.
		/// </value>
		[LocalizedDescription("Anchor_NameDescription")]
		[Browsable(false)]
		public string Name
		{
			get
			{
				string name = _name;
				// The site name is used only when the anchor's own name is null or empty. The
				// getter never returns null.
				if (string.IsNullOrEmpty (name) && Site != null)
					name = Site.Name;
				return name ?? "";
			}
			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of connections that can be attached to this <see cref="Anchor"/>.
		/// </summary>
		/// <value>
		/// The default value is -1, which means that there is no limit to the number
		/// of connections that can be attached to this anchor.
		/// </value>
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("Anchor_ConnectionsLimitDescription")]
		[Localizable (true)]
		[DefaultValue (-1)]
		public int ConnectionsLimit
		{
			get
			{
				return _connectionsLimit;
			}
			set
			{
				// Events are raised only on a real change. Changing fires before the field is
				// written, so handlers see the old value. OnAnchorChanged then invalidates the
				// cached points.
				if (_connectionsLimit != value)
				{
					OnAnchorChanging ();
					_connectionsLimit = value;
					OnAnchorChanged ();
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of connection of this <see cref="Anchor"/>.
		/// </summary>
		/// <value>
		/// The default is <see cref="AnchorConnectionType.InputOutput"/>, which means that
		/// this anchor can act both as an input anchor or an output anchor.
		/// </value>
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("Anchor_ConnectionTypeDescription")]
		[Localizable (true)]
		[DefaultValue (AnchorConnectionType.InputOutput)]
		public AnchorConnectionType ConnectionType
		{
			get
			{
				return _connectionType;
			}
			set
			{
				if (_connectionType != value)
				{
					OnAnchorChanging ();
					_connectionType = value;
					OnAnchorChanged ();
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="GraphicObject"/> that owns this <see cref="Anchor"/>.
		/// </summary>
		[Browsable (false)]
		public GraphicObject Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Gets a collection of <see cref="ILink"/> attached to this instance.
		/// </summary>
		[Browsable (false)]
		public ReadOnlyCollection<ILink> Links
		{
			get
			{
				// Never null. With no links connected, this wraps a shared empty list.
				return _links != null ? _links.AsReadOnly () : _emptyLinkList.AsReadOnly();
			}
		}

		/// <summary>
		/// Indicates whether this anchor is auto-generated.
		/// </summary>
		internal bool IsDefault
		{
			get
			{
				return (_flags & DEFAULT) != 0;
			}
			set
			{
				if (value)
					_flags |= DEFAULT;
				else
					_flags &= unchecked((byte)~DEFAULT);
			}
		}

		/// <summary>
		/// Indicates whether this anchor is a duplicate of another and should be removed
		/// before serialization or when replicating.
		/// </summary>
		[DefaultValue (false)]
		[Browsable (false)]
		public bool IsDuplicated
		{
			get
			{
				return (_flags & DUPLICATED) != 0;
			}
			set
			{
				if (value)
					_flags |= DUPLICATED;
				else
					_flags &= unchecked((byte)~DUPLICATED);
			}
		}

		/// <summary>
		/// Indicates whether this anchor can be dragged interactively.
		/// </summary>
		protected virtual bool SupportsMove ()
		{
			return false;
		}

		/// <summary>
		/// Determines whether this instance can be dragged interactively.
		/// </summary>
		public bool CanBeMoved ()
		{
			return SupportsMove () && CanMove && GetCollapsedAnchor () == null;
		}

		/// <summary>
		/// Determines whether this instance can be dragged interactively.
		/// </summary>
		[Localizable(true), LocalizedDescription("Anchor_CanMoveDescription")]
		[LocalizedCategory ("Behavior")]
		[DefaultValue (true)]
		public bool CanMove
		{
			get
			{
				// The bit stores the inverse, so that all-clear flags mean movable, which matches
				// DefaultValue(true).
				return (_flags & CANNOT_MOVE) == 0;
			}
			set
			{
				if (value)
					_flags &= unchecked((byte)~CANNOT_MOVE);
				else
					_flags |= CANNOT_MOVE;
			}
		}

		#endregion
		
		#region Notifications

		/// <summary>
		/// Occurs after an anchor has changed.
		/// </summary>
		[LocalizedCategory ("PropertyChanged")]
		[LocalizedDescription("Anchor_ChangedDescription")]
		public event AnchorChangeEventHandler Changed
		{
			add
			{
				lock (this)
				{
					changedEvent += value;
				}
			}
			remove
			{
				lock (this)
				{
					changedEvent -= value;
				}
			}
		}

		/// <summary>
		/// Occurs before an anchor changes.
		/// </summary>
		[LocalizedCategory("PropertyChanged")]
		[LocalizedDescription("Anchor_ChangingDescription")]
		public event AnchorChangeEventHandler Changing
		{
			add
			{
				lock (this)
				{
					changingEvent += value;
				}
			}
			remove
			{
				lock (this)
				{
					changingEvent -= value;
				}
			}
		}

		/// <summary>
		/// This method is called after a change is detected in the graphic object this instance
		/// is attached to.
		/// </summary>
		/// <param name="args">
		/// Parameter that describes the change in the owner graphic.
		/// </param>
		/// <remarks>
		/// <para>
		/// By default, this method causes the <see cref="OnChanged(AnchorChangeEventArgs)"/> method
		/// to be called.
		/// </para>
		/// </remarks>
		protected virtual void OnGraphicChanged (GraphicChangeEventArgs args)
		{
			OnChanged (new AnchorChangeEventArgs (args));
		}

		/// <summary>
		/// This method is called after this anchor has changed.
		/// </summary>
		/// <remarks>
		/// <para>
		/// By default, this method causes the <see cref="OnChanged(AnchorChangeEventArgs)"/> method
		/// to be called.
		/// </para>
		/// </remarks>
		protected virtual void OnAnchorChanged ()
		{
			OnChanged (new AnchorChangeEventArgs ());
		}

		/// <summary>
		/// This method is called after this instance has changed.
		/// </summary>
		/// <param name="args">
		/// Parameter that define the change.
		/// </param>
		/// <remarks>
		/// <para>
		/// The default implementation invalidates the cached connection points
		/// and raises the <see cref="Changed"/> event.
		/// </para>
		/// </remarks>
		protected virtual void OnChanged (AnchorChangeEventArgs args)
		{
			// The cache is invalidated before Changed is raised. Handlers that call
			// GetRelativePoint therefore recompute instead of reading stale points.
			_flags &= unchecked ((byte)~CACHE_VALID);
			if (changedEvent != null)
				changedEvent (this, args);
		}

		/// <summary>
		/// This method is called before a graphic object has changed.
		/// </summary>
		/// <param name="args">
		/// Parameter that defines the change in the owner graphic.
		/// </param>
		/// <remarks>
		/// <para>
		/// by default, this method causes the <see cref="OnChanging(AnchorChangeEventArgs)"/> method
		/// to be called.
		/// </para>
		/// </remarks>
		protected virtual void OnGraphicChanging (GraphicChangeEventArgs args)
		{
			OnChanging (new AnchorChangeEventArgs (args));
		}

		/// <summary>
		/// This method is called before this anchor changes.
		/// </summary>
		/// <remarks>
		/// <para>
		/// By default, this method causes the <see cref="OnChanging(AnchorChangeEventArgs)"/> method
		/// to be called.
		/// </para>
		/// </remarks>
		protected virtual void OnAnchorChanging ()
		{
			OnChanging (new AnchorChangeEventArgs ());
		}

		/// <summary>
		/// This method is called before a change is made to this anchor.
		/// </summary>
		/// <param name="args">
		/// Parameter that defines the changes to be made.
		/// </param>
		/// <remarks>
		/// <para>
		/// By default, this method raises the <see cref="Changing"/> event.
		/// </para>
		/// </remarks>
		protected virtual void OnChanging (AnchorChangeEventArgs args)
		{
			if (changingEvent != null)
				changingEvent (this, args);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets a an existing anchor given its name.
		/// </summary>
		/// <param name="obj">
		/// The graphic object in which you want to search the anchor.
		/// </param>
		/// <param name="name">
		/// The name of the anchor to search.
		/// </param>
		/// <param name="recursively">
		/// If set to <see langword="true"/>, checks the children of the graphic also.
		/// </param>
		/// <returns>
		/// The anchor or <see langword="null" /> if it is not found.
		/// </returns>
		public static Anchor FindAnchor (GraphicObject obj, string name, bool recursively)
		{
			// The owner's own anchors are searched first, then the children depth-first. The first
			// name match wins, so with duplicate names the earliest one found is returned. Name
			// includes the site-name fallback. obj must not be null.
			foreach (Anchor a in obj.Anchors)
			{
				if (a.Name == name)
					return a;
			}

			GraphicContainer cont = obj as GraphicContainer;
			if (cont != null && recursively)
			{
				foreach (GraphicObject g in cont.Children)
				{
					Anchor a = FindAnchor(g, name, recursively);
					if (a != null)
						return a;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the connection point and origin point for a reference point, in the
		/// coordinate space of the owner geometry.
		/// </summary>
		/// <param name="referencePoint">
		/// The reference point.
		/// </param>
		/// <param name="connectionPoint">
		/// Contains the connection point when this function returns.
		/// </param>
		/// <param name="originPoint">
		/// Contains the origin point when this function returns.
		/// </param>
		public abstract void GetPoint (Point2D referencePoint, out Point2D connectionPoint, out Point2D originPoint);

		/// <summary>
		/// Gets the connection point and origin point for a reference point.
		/// </summary>
		/// <param name="parent">
		/// The container of the anchor in which the coordinates are to be returned.
		/// </param>
		/// <param name="referencePoint">
		/// The reference point, i.e., the point to which a link would be attached.
		/// </param>
		/// <param name="connectionPoint">
		/// Contains the connection point when this function returns.
		/// </param>
		/// <param name="originPoint">
		/// Contains the origin point when this function returns.
		/// </param>
		public void GetRelativePoint (GraphicContainer parent, Point2D referencePoint,
			out Point2D connectionPoint, out Point2D originPoint)
		{
			Anchor anchor = GetCollapsedAnchor ();
			if (anchor != null)
				anchor.GetRelativePoint (parent, referencePoint, out connectionPoint, out originPoint);
			else
			{
				Transform t = Owner.GetGeometryToContainerTransform (parent);
				// Only one result is cached. It is recomputed when it was invalidated, when the
				// geometry-to-container transform differs, or, for reference-dependent anchors,
				// when the reference point differs. Alternating between two parents recomputes
				// every time.
				if ((_flags & CACHE_VALID) == 0 ||
					!_cachedTransform.Equals (t) ||
					NeedsReferencePoint () && referencePoint != _cachedReferencePoint)
				{
					if (NeedsReferencePoint ())
						referencePoint = t.Inverse ().TransformPoint (referencePoint);
					Point2D connection, origin;
					GetPoint (referencePoint, out connection, out origin);
					_cachedConnectionPoint = t.TransformPoint(connection);
					_cachedOriginPoint = t.TransformPoint (origin);
					_cachedReferencePoint = referencePoint;
					_cachedTransform = t;
					_flags |= CACHE_VALID;
				}
				connectionPoint = _cachedConnectionPoint;
				originPoint = _cachedOriginPoint;
			}
		}

		/// <summary>
		/// Gets the connection point from which links are directed.
		/// </summary>
		/// <param name="parent">
		/// The container of the anchor in which the coordinates are to be returned.
		/// </param>
		/// <param name="referencePoint">
		/// The reference point, i.e, the point to which a link would be attached.
		/// </param>
		/// <returns>
		/// The coordinates of the connection point. 
		/// </returns>
		public Point2D GetRelativePoint (GraphicContainer parent, Point2D referencePoint)
		{
			Point2D connectionPoint, originPoint;
			GetRelativePoint (parent, referencePoint, out connectionPoint, out originPoint);
			return connectionPoint;
		}

		/// <summary>
		/// Returns the connection bounds of this anchor in the coordinate space of the owner geometry.
		/// </summary>
		/// <remarks>
		/// <para>
		/// By default, this returns the display bounds of the owner.
		/// See also <see cref="GetRelativeConnectionBounds" />.
		/// </para>
		/// </remarks>
		public virtual Rectangle2D GetConnectionBounds ()
		{
			// Owner must be set; callers reaching this without an owner get an exception from the
			// owner access.
			return Owner.GetDisplayBounds ();
		}

		/// <summary>
		/// Returns the connection bounds of the anchor in any container's coordinate space.
		/// </summary>
		/// <param name="parent">
		/// The container in which the connection bounds are to be returned.
		/// Must either be a container of the anchor or a container in the parenting chain of that container. 
		/// </param>
		/// <returns>
		/// The connection bounds of this anchor in the coordinate space of its container.
		/// </returns>
		public Rectangle2D GetRelativeConnectionBounds (GraphicContainer parent)
		{
			// Without an owner, or while the owner is being disposed, the result is
			// Rectangle2D.Empty.
			if (Owner == null || Owner.IsDisposing)
				return Rectangle2D.Empty;

			Anchor anchor = GetCollapsedAnchor ();
			if (anchor != null)
				return anchor.GetRelativeConnectionBounds (parent);

			Rectangle2D bounds = GetConnectionBounds ();
			// Empty bounds are returned as they are, without transforming.
			if (!bounds.IsEmpty)
				bounds = Owner.GetGeometryToContainerTransform (parent).TransformRectangle (bounds);
			return bounds;
		}

		/// <summary>
		/// Indicates whether this anchor needs a reference point to get its point.
		/// </summary>
		[Browsable (false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public bool IsReferencePointNeeded
		{
			get
			{
				Anchor anchor = GetCollapsedAnchor ();
				return anchor != null ? anchor.NeedsReferencePoint () : NeedsReferencePoint ();
			}
		}

		/// <summary>
		/// Returns <see langword="true"/> if the anchor needs a reference point to compute
		/// its point.
		/// </summary>
		public abstract bool NeedsReferencePoint ();

		/// <summary>
		/// This method is invoked when a link is connected to this anchor.
		/// </summary>
		/// <param name="link">
		/// The link that has been connected to the anchor.
		/// </param>
		internal virtual void Connect (ILink link)
		{
			// The list is created on first connection. No duplicate or ConnectionsLimit check
			// happens here, so the same link added twice is listed twice.
			if (_links == null)
				_links = new List<ILink>();
			_links.Add (link);
			if (_owner != null)
				_owner.OnLinkConnected (new ReadOnlyCollection<ILink> (new ILink[] { link } ));
		}

		internal virtual void Disconnect (ILink link)
		{
			// Removing a link that is not in the list changes nothing, but the owner is still
			// notified.
			if (_links != null)
				_links.Remove (link);
			if (_owner != null)
				_owner.OnLinkDisconnected (new ReadOnlyCollection<ILink>(new ILink[] { link }));
		}

		/// <summary>
		/// Determines whether the anchor is valid for the specified graphic object.
		/// </summary>
		/// <param name="obj">
		/// A graphic object.
		/// </param>
		/// <returns>
		/// <see langword="true" /> if an anchor's <see cref="Anchor.Owner"/> property 
		/// can be set to <paramref name="obj"/>; <see langword="false" />otherwise.
		/// </returns>
		public virtual bool ValidFor (GraphicObject obj)
		{
			return true;
		}

		/// <summary>
		/// Determines whether this anchor accepts links.
		/// </summary>
		/// <param name="link">
		/// The link that will be attached or detached.
		/// </param>
		/// <param name="start">
		/// Determines whether the link is input or output.
		/// </param>
		/// <returns>
		/// <see langword="true" /> if the link can be attached to this anchor or detached from it;
		/// otherwise, <see langword="false" />.
		/// </returns>
		public virtual bool Accepts (ILink link, bool start)
		{
			// Example: with a limit of 2 and 2 links attached, nothing more is accepted. The Input
			// bit admits link ends (start false) and the Output bit admits link starts.
			// InputOutput admits both, and a type with neither bit admits nothing.
			if (ConnectionsLimit == -1 || Links.Count < ConnectionsLimit)
			{
				if ((ConnectionType & AnchorConnectionType.Input) != 0 && !start)
					return true;
				if ((ConnectionType & AnchorConnectionType.Output) != 0)
					return start;
			}
			return false;
		}

		#endregion

		#region Interactive move

		/// <summary>
		/// Moves this instance's connection point as specified in geometry coordinate space.
		/// </summary>
		/// <param name="offset">
		/// The offset in which the anchor must be moved.
		/// </param>
		public virtual void Move (Point2D offset)
		{
		}

		/// <summary>
		/// Moves this instance so that the connection point reaches the specified location.
		/// </summary>
		/// <param name="newConnectionPoint">
		/// The new connection point, in <paramref name="container"/> coordinate space.
		/// </param>
		/// <param name="referencePoint">
		/// The reference point used to calculate the connection point.
		/// </param>
		/// <param name="container">
		/// The container in which <paramref name="newConnectionPoint"/> is defined.
		/// </param>
		public void MoveTo (Point2D newConnectionPoint, Point2D referencePoint, GraphicContainer container)
		{
			// The old point is computed in container space, then both points are mapped into
			// geometry space, so Move receives a geometry-space delta. Example: old (10,10), new
			// (15,10) gives Move(5,0).
			Point2D oldConnectionPoint = GetRelativePoint (container, referencePoint);
			Transform t = Owner.GetGeometryToContainerTransform (container);
			t = t.Inverse ();
			oldConnectionPoint = t.TransformPoint (oldConnectionPoint);
			newConnectionPoint = t.TransformPoint (newConnectionPoint);
			Move (new Point2D (newConnectionPoint.X - oldConnectionPoint.X, newConnectionPoint.Y - oldConnectionPoint.Y));
		}

		#endregion

		#region Internal

		/// <summary>
		/// Indicates whether this anchor and the specified anchor can share the same link slot.
		/// </summary>
		/// <param name="anchor">
		/// Another anchor with which a comparison is to be made of the link slot. 
		/// </param>
		public virtual bool IsSame (Anchor anchor)
		{
			// anchor must not be null. Any anchor flagged as duplicated never matches, not even
			// itself.
			return (anchor.GetType () == GetType ()) &&
				!anchor.IsDuplicated &&
				!IsDuplicated;
		}

		/// <summary>
		/// Sets the new owner that this anchor is owned by.
		/// </summary>
		/// <param name="owner">
		/// The new owner.
		/// </param>
		internal void SetOwner (GraphicObject owner)
		{
			// Validation happens before any event or unsubscription, so a rejected owner leaves
			// the anchor unchanged.
			if (owner != null && !ValidFor (owner))
				throw new ArgumentException ("Anchor of type " + GetType ().Name + " cannot be used with graphic object " + owner.GetType ().Name);
			OnAnchorChanging ();
			if (_owner != null)
			{
				_owner.Changing -= OwnerChanging;
				_owner.Changed -= OwnerChanged;
				_owner.ParentChanging -= OwnerChanging;
				_owner.ParentChanged -= OwnerChanged;
				// The links follow the anchor: the old owner is told they disconnected and the new
				// owner is told they connected.
				_owner.OnLinkDisconnected (Links);
			}
			_owner = owner;
			if (_owner != null)
			{
				_owner.Changing += OwnerChanging;
				_owner.Changed += OwnerChanged;
				_owner.ParentChanging += OwnerChanging;
				_owner.ParentChanged += OwnerChanged;
				_owner.OnLinkConnected (Links);
			}
			OnAnchorChanged ();
		}

		#endregion

		#region Reflection

		/// <summary>
		/// Gets the anchor types for the specified graphic object type or anchor type.
		/// </summary>
		internal static List<Type> GetAnchorTypes(Type type)
		{
			List<Type> types = new List<Type>();
			// An invalid attribute excludes its anchor type name even when another attribute lists
			// the same name as valid, whatever the order. Type.GetType returns null for a name it
			// cannot resolve, so the list may contain null.
			Attribute[] attributes = Attribute.GetCustomAttributes(type, typeof(AnchorAttribute));
			List<string> exclude = new List<string>();
			foreach (AnchorAttribute attribute in attributes)
			{
				if (!attribute.Valid)
					exclude.Add(attribute.AnchorType);
			}
			foreach (AnchorAttribute attribute in attributes)
			{
				if (attribute.Valid && !exclude.Contains (attribute.AnchorType))
					types.Add (Type.GetType (attribute.AnchorType));
			}
			return types;
		}

		#endregion

		#region Private

		/// <summary>
		/// Each flag is a distinct bit in the single _flags byte. Seven of the eight bits are used.
		/// </summary>
		private static readonly byte CACHE_VALID = 1;
		private static readonly byte DISPOSING = 2;
		private static readonly byte COLLAPSED = 4;
		private static readonly byte DEFAULT = 8;
		private static readonly byte DUPLICATED = 16;
		private static readonly byte CANNOT_MOVE = 32;
		private static readonly byte NO_LOOP = 64;

		private void OwnerChanging (object sender, GraphicChangeEventArgs args)
		{
			// Changes reported from other objects, such as a parent, always pass. Changes from the
			// owner itself pass only for position, size or rotation, which can move the connection
			// point.
			bool notify = args.Source != _owner || (args.GraphicChange & (GraphicChange.Position | GraphicChange.Size | GraphicChange.Rotation)) != 0;
			if (notify)
				OnGraphicChanging (args);
		}

		private void OwnerChanged (object sender, GraphicChangeEventArgs args)
		{
			bool notify = args.Source != _owner || (args.GraphicChange & (GraphicChange.Position | GraphicChange.Size | GraphicChange.Rotation)) != 0;
			if (notify)
				OnGraphicChanged (args);
		}

		private Anchor GetCollapsedAnchor ()
		{
			if (Owner != null)
			{
				bool isCollapsed = Owner.IsCollapsed;
				for (GraphicContainer g = Owner.Parent; g != null; g = g.Parent)
				{
					if (isCollapsed)
					{
						if (g.SupportsCollapsedAnchor () && !g.IsCollapsed && g.LogicalParent != null)
						{
							if (_collapsedAnchor != null && _collapsedAnchor.Owner == g)
								return _collapsedAnchor;
							Anchor anchor;
							g.OnQueryCollapsedAnchor (this, out anchor);
							if (anchor == null)
								anchor = new BoundsAnchor (AnchorPosition.Automatic);
							// Only anchors this code attached itself get COLLAPSED. An anchor the
							// container returns with its own owner is left with that owner.
							if (anchor.Owner == null)
							{
								anchor.SetOwner (g);
								anchor._flags |= COLLAPSED;
							}
							CollapsedAnchor = anchor;
							return anchor;
						}
					}
					else if (g.IsCollapsed)
						isCollapsed = true;
				}
			}
			if (_collapsedAnchor != null)
				CollapsedAnchor = null;
			return null;
		}

		private Anchor CollapsedAnchor
		{
			get
			{
				return _collapsedAnchor;
			}
			set
			{
				if (value != _collapsedAnchor)
				{
					if (_collapsedAnchor != null)
					{
						if ((_collapsedAnchor._flags & COLLAPSED) != 0)
							_collapsedAnchor.SetOwner (null);
						_collapsedAnchor.Changing -= CollapsedAnchorChanging;
						_collapsedAnchor.Changed -= CollapsedAnchorChanged;
					}
					_collapsedAnchor = value;
					if (_collapsedAnchor != null)
					{
						_collapsedAnchor.Changing += CollapsedAnchorChanging;
						_collapsedAnchor.Changed += CollapsedAnchorChanged;
					}
				}
			}
		}

		private void CollapsedAnchorChanging (object sender, AnchorChangeEventArgs args)
		{
			if ((_flags & NO_LOOP) == 0)
			{
				try
				{
					_flags |= NO_LOOP;
					OnAnchorChanging ();
				}
				finally
				{
					_flags &= unchecked ((byte) ~NO_LOOP);
				}
			}
		}

		private void CollapsedAnchorChanged (object sender, AnchorChangeEventArgs args)
		{
			if ((_flags & NO_LOOP) == 0)
			{
				try
				{
					_flags |= NO_LOOP;
					OnAnchorChanged ();
				}
				finally
				{
					_flags &= unchecked ((byte) ~NO_LOOP);
				}
			}
		}

		#endregion

		#region Cloning

		/// <summary>
		/// Clones this anchor.
		/// </summary>
		/// <returns>
		/// The cloned anchor.
		/// </returns>
		public Anchor Clone ()
		{
			// The copy is a serializer round trip, so only serialized state is carried over. Site
			// and Name are reset afterwards, so the copy's Name reads as empty.
			using (MemoryStream memory = new MemoryStream (4096))
			{
				DiagramXmlSerializer s = new DiagramXmlSerializer ();
				s.Serialize(this, memory);
				memory.Position = 0;
				Anchor anchor = (Anchor) s.Deserialize (memory);
				anchor.Site = null;
				anchor.Name = null;
				return anchor;
			}
		}

		#endregion

		#region Fields

		private ISite _site;
		private string _name;
		private GraphicObject _owner;
		private List<ILink> _links;
		private AnchorConnectionType _connectionType;
		private int _connectionsLimit;
		private AnchorChangeEventHandler changedEvent;
		private AnchorChangeEventHandler changingEvent;
		private byte _flags;
		private Point2D _cachedConnectionPoint, _cachedOriginPoint;
		private Transform _cachedTransform;
		private Point2D _cachedReferencePoint;
		private Anchor _collapsedAnchor;
		private static readonly List<ILink> _emptyLinkList = new List<ILink> ();

		#endregion
	}

	/// <summary>
	/// Defines the arguments sent to a <see cref="Anchor.Changing"/> or <see cref="Anchor.Changed"/> event.
	/// </summary>
	public class AnchorChangeEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AnchorChangeEventArgs"/> class.
		/// </summary>
		public AnchorChangeEventArgs ()
		{
			_type = AnchorChange.Anchor;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AnchorChangeEventArgs"/> class.
		/// </summary>
		public AnchorChangeEventArgs (GraphicChangeEventArgs args)
		{
			_type = AnchorChange.Graphic;
			_graphicChangeEventArgs = args;
		}

		/// <summary>
		/// Gets the change that occurred.
		/// </summary>
		public AnchorChange AnchorChange
		{
			get
			{
				return _type;
			}
		}

		/// <summary>
		/// Gets the graphic change that occurred.
		/// </summary>
		public GraphicChange GraphicChange
		{
			get
			{
				// Anchor-only changes carry no graphic arguments, so they report
				// GraphicChange.None and a null GraphicObject.
				return _graphicChangeEventArgs != null ? _graphicChangeEventArgs.GraphicChange : GraphicChange.None;
			}
		}

		/// <summary>
		/// Gets the source graphic object of the change.
		/// </summary>
		public GraphicObject GraphicObject
		{
			get
			{
				return _graphicChangeEventArgs != null ? _graphicChangeEventArgs.Source : null;
			}
		}

		private AnchorChange _type;
		private GraphicChangeEventArgs _graphicChangeEventArgs;
	}
}
