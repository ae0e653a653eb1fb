/*
 * Abstract base for diagram objects that own children, sharing drop and reparent permissions,
 * transform walks, hit testing, intersection and painting, while concrete subclasses implement
 * PaintChildren, HitTestChildren and IntersectsChildren. Child changes and hierarchy changes
 * bubble up through each Parent, and container changes are pushed down only to children registered
 * in _childrenToNotify. Graph and link layouts go through one lazily created
 * RecursiveMultipleLayout per container, whose MultipleLayout objects come from the nested
 * LayoutProvider. Before the painting root draws its children, it runs UpdateLayouts to re-check
 * container layouts.
 */
namespace ILOG.Diagrammer
{
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.GraphLayout.Internal;
using ILOG.Diagrammer.Serialization;
using System.Windows.Forms;
using ILOG.Diagrammer.Util;
using System.Collections.ObjectModel;
	
	/// <summary>
	/// Provides the common functionality of graphic containers, 
	/// i.e. objects which can manage child objects.
	/// </summary>
    /// 
    [
    Anchor(typeof(ILOG.Diagrammer.DelegateAnchor)),
	Designer( "ILOG.Diagrammer.Design.GraphicContainerDesigner, ILOG.Diagrammer, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(IDesigner)),
    DesignerSerializer( typeof(ILOG.Diagrammer.Design.GraphicContainerXmlSerializer), typeof(ObjectXmlSerializerBase))
    ]
	public abstract partial class GraphicContainer : GraphicObject, IManageChildren, ISupportInitialize
	{
        /// <summary>
        /// Key of the LinkCrossings entry in Properties. The entry stays absent until the public
        /// getter or setter stores one, so a container that never uses link crossings keeps no
        /// object.
        /// </summary>
        private static readonly object _linkCrossingsProperty = new object();
		/// <summary>
		/// Children registered for parent-change notification. The set is kept null rather than
		/// empty: it is created on the first registration and reset to null when the last child
		/// leaves, because ShouldReceiveParentChangeNotifications treats any non-null set as a
		/// reason for the container itself to receive notifications.
		/// </summary>
		private HashSet _childrenToNotify;

		/// <summary>
		/// Bit masks packed into _flags. For example, a container that is being initialized and
		/// whose sublayouts are invalid holds 0x1 | 0x8 = 0x9. Clearing one bit with &amp; ~mask
		/// leaves the other bits untouched.
		/// </summary>
		private static readonly byte INITIALIZING = 0x1;
		private static readonly byte IN_PAINT_CONTENT = 0x2;
		private static readonly byte BLOCK_RECURSION = 0x4;
		private static readonly byte SUBLAYOUTS_INVALID = 0x8;

		/// <summary>
		/// Every per-instance boolean named by the masks above lives in this one byte. Each write
		/// casts back to byte because the bitwise operators yield int.
		/// </summary>
		private byte _flags = 0;

        /// <summary>
        /// Identity-only keys into the Events handler list. An event's add and remove accessors and
        /// its raiser must all use the same key object.
        /// </summary>
        private static readonly object EventChildInvalidated = new object();
        private static readonly object EventChildrenHierarchyChanged = new object();
        private static readonly object EventChildChanging = new object();
        private static readonly object EventChildChanged = new object();
        private static readonly object EventQueryCollapsedAnchor = new object();
        private static readonly object EventAllowDropChanged = new object();
        private static readonly object EventAllowReparentChanged = new object();
        private static readonly object EventGraphLayoutChanged = new object();
        private static readonly object EventLinkLayoutChanged = new object();
        private static readonly object EventLayoutRecursivelyChanged = new object();
        private static readonly object EventGraphLayoutActiveChanged = new object();
        private static readonly object EventLinkLayoutActiveChanged = new object();


        #region ISupportInitialize Members
        /// <summary>
        /// True between BeginInit and EndInit. While it is set, OnGraphicChanging and
        /// OnGraphicChanged return at once, so property assignments made during loading raise no
        /// change notifications and reach no children.
        /// </summary>
        [Browsable(false)]
        public bool IsInitializing
        {
            get { return (this._flags & GraphicContainer.INITIALIZING) != 0; }
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/BeginInit/*'/>
        public virtual void BeginInit()
        {
            // BeginUpdate runs before the flag is raised, and EndInit ends with EndUpdate, so
            // BeginInit and EndInit must be called in pairs for the update nesting to balance.
            this.BeginUpdate();
            this._flags = (byte)(this._flags | GraphicContainer.INITIALIZING);
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/EndInit/*'/>
        public virtual void EndInit()
        {
            // Uses the non-creating accessor, so a container loaded without link crossings still
            // gets none. An instance assigned during initialization is bound again to this
            // container.
            LinkCrossings linkCrossings = this.LinkCrossingsInternal;
			if (linkCrossings != null)
			{
				linkCrossings.Container = this;
			}
            // The flag is cleared before the geometry change is announced, because
            // OnGraphicChanged swallows every notification while IsInitializing is still true.
            this._flags = (byte)(this._flags & ~GraphicContainer.INITIALIZING);
            this.OnGraphicChanged(GraphicChange.GeometryBounds);
            this.EndUpdate();
        }
        #endregion

        #region AllowDrop
        /// <summary>
        /// Defaults to true. Both CanDropChild overloads read it.
        /// </summary>
        private bool _allowDrop = true;

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/AllowDrop/*'/>
		[
        DefaultValue(true),
		Localizable(true),
        LocalizedCategory("Behavior"),
        StyleProperty(true),
		LocalizedDescription("GraphicObject_AllowDropDescription")
        ]
		public bool AllowDrop
		{
			get { return this._allowDrop; }
			set 
			{ 
				// Setting an equal value does nothing. Otherwise the order is: changing
				// notification, store, the property-specific event, then the changed notification,
				// so handlers of the specific event already see the new value.
				bool oldValue = this._allowDrop;
				if (value != oldValue)
				{
					GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, "AllowDrop");
					this.OnGraphicChanging( args );
					this._allowDrop = value;
					this.OnAllowDropChanged( value, oldValue );
					this.OnGraphicChanged(args);
				}
			}
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnAllowDropChanged/*'/>
		protected virtual void OnAllowDropChanged(bool newValue, bool oldValue )
		{
            this.FireEvent(EventAllowDropChanged, EventArgs.Empty);
		}
        #endregion

        #region AllowReparent
        /// <summary>
        /// Defaults to true. CanReparentChild requires it together with the child's own
        /// CanReparent.
        /// </summary>
        private bool _allowReparent = true;

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/AllowReparent/*'/>
		[
        DefaultValue(true),
		LocalizedCategory("Behavior"),
		Localizable( true ),
        StyleProperty(true),
		LocalizedDescription("GraphicObject_AllowReparentDescription")
        ]
		public bool AllowReparent
		{
			get { return this._allowReparent; }
			set 
			{ 
				// Follows the same sequence as AllowDrop: an equal value is a no-op; otherwise
				// changing, store, specific event, changed.
				bool oldValue = this._allowReparent;
				if (value != oldValue)
				{
					GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, "AllowReparent");
					this.OnGraphicChanging( args );
					this._allowReparent = value;
					this.OnAllowReparentChanged( value, oldValue );
					this.OnGraphicChanged(args);
				}
			}
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnAllowReparentChanged/*'/>
		protected virtual void OnAllowReparentChanged(bool newValue, bool oldValue )
		{
            this.FireEvent(EventAllowReparentChanged, EventArgs.Empty);
		}
        #endregion

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/AllowDropChanged/*'/> 
		[
        LocalizedCategory("PropertyChanged"),
        LocalizedDescription("GraphicContainer_AllowDropChangedDescription")
        ]
		public event EventHandler AllowDropChanged
		{
			// Handlers are kept in the shared Events list under the static key, so no delegate
			// field is needed for each event. The public events below all follow this pattern.
			add
            {
                this.Events.AddHandler(EventAllowDropChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventAllowDropChanged, value);
            }
            
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/AllowReparentChanged/*'/> 
		[
        LocalizedCategory("PropertyChanged"),
        LocalizedDescription("GraphicContainer_AllowReparentChangedDescription")
        ]
		public event EventHandler AllowReparentChanged
		{
			add
            {
                this.Events.AddHandler(EventAllowReparentChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventAllowReparentChanged, value);
            }
            
		}
        
        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/ChildInvalidated/*'/>
        [Browsable(false)]
        public event GraphicObjectInvalidatedEventHandler ChildInvalidated
        {
            add
            {
                this.Events.AddHandler(EventChildInvalidated, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventChildInvalidated, value);
            }
        }
        
        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/ChildrenHierarchyChanged/*'/>
        [Browsable(false)]
        public event ChildrenHierarchyChangeEventHandler ChildrenHierarchyChanged
        {
            add
            {
                this.Events.AddHandler(EventChildrenHierarchyChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventChildrenHierarchyChanged, value);
            }
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/ChildChanged/*'/>
		[Browsable(false)]
		public event GraphicChangeEventHandler ChildChanged
		{
			add
            {
                this.Events.AddHandler(EventChildChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventChildChanged, value);
            }
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/ChildChanging/*'/>
		[Browsable(false)]
		public event GraphicChangeEventHandler ChildChanging
		{
			add
            {
                this.Events.AddHandler(EventChildChanging, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventChildChanging, value);
            }
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/QueryCollapsedAnchor/*'/>
		[
        LocalizedCategory("Behavior"),
        LocalizedDescription("GraphicContainer_QueryCollapsedAnchorDescription")
        ]
		public event QueryCollapsedAnchorEventHandler QueryCollapsedAnchor
		{
			add
            {
                this.Events.AddHandler(EventQueryCollapsedAnchor, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventQueryCollapsedAnchor, value);
            }
		}

        /// <include file='Doc.xml' path='docs/properties/LinkCrossings/*'/>
        [
        TypeConverter( typeof(ExpandableObjectConverter) ),
        Localizable( true ),
        AmbientValue( null ),
        LocalizedDescription("GraphicContainer_LinkCrossingsDescription"),
        MergableProperty( false ),
        LocalizedCategory("Behavior")
        ]
		public LinkCrossings LinkCrossings
		{
			get 
			{
				// Reading the property creates and stores a default LinkCrossings bound to this
				// container when none exists. The getter therefore never returns null, but it does
				// add an entry. ShouldSerializeLinkCrossings and LinkCrossingsInternal read
				// without creating one.
				LinkCrossings linkCrossings = this.Properties[GraphicContainer._linkCrossingsProperty] as LinkCrossings; 
				if (linkCrossings == null)
				{
					linkCrossings = new LinkCrossings();
					this.Properties[GraphicContainer._linkCrossingsProperty] = linkCrossings;
					linkCrossings.Container = this;
				}
				return linkCrossings;
			}
			set
			{
				// The previous instance is unbound even when it is the same object as the new
				// value. It is then bound again below, so assigning the current value leaves it
				// attached.
				LinkCrossings linkCrossings = this.Properties[GraphicContainer._linkCrossingsProperty] as LinkCrossings; 
				if (linkCrossings != null)
				{
					linkCrossings.Container = null;
				}
				if (value != null)
				{
					this.Properties[GraphicContainer._linkCrossingsProperty] = value;
				}
				else
				{
					// Assigning null removes the entry, so the next read through the getter
					// creates a fresh default instance.
					this.Properties.Remove( GraphicContainer._linkCrossingsProperty );
				}
				if (value != null)
				{
					value.Container = this;
				}
			}
		}

        private bool ShouldSerializeLinkCrossings()
		{
			LinkCrossings linkCrossings = this.Properties[GraphicContainer._linkCrossingsProperty] as LinkCrossings; 
			// The value is serialized only when an instance exists and differs from its defaults,
			// so a lazily created but untouched instance is not written.
			return linkCrossings != null && !linkCrossings.IsDefault();
		}

		internal LinkCrossings LinkCrossingsInternal
		{
			get 
			{
				// Returns null when nothing has been stored, and never creates an instance.
				return this.Properties[GraphicContainer._linkCrossingsProperty] as LinkCrossings; 
			}
		}

		// this method overrides default events dispatching (mouse events, keyboard events, etc.)
		// if it returns true, events will be dispatched to the actual child object;
		// if it returns false, events will only be dispatched to the container.
		internal virtual bool DispatchEventsToChildren
		{
			get { return true; }
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnQueryCollapsedAnchor/*'/>
        protected internal virtual void OnQueryCollapsedAnchor(Anchor originalAnchor, out Anchor containerAnchor)
        {
			// Every subscribed handler receives the same args object in turn. Whatever anchor is
			// left in e.ContainerAnchor after the last handler runs becomes the result.
			QueryCollapsedAnchorEventHandler handler = (QueryCollapsedAnchorEventHandler) this.Events[EventQueryCollapsedAnchor];
            if ( handler != null )
			{
				QueryCollapsedAnchorEventArgs e = new QueryCollapsedAnchorEventArgs(originalAnchor);
                handler(this, e);

				containerAnchor = e.ContainerAnchor;
			}
			else
			{
				// With no subscriber, the out value is null.
				containerAnchor = null;
			}
        }

		internal virtual bool SupportsCollapsedAnchor()
        {
            return true;
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/SupportsLinkReparenting/*'/>
        protected internal virtual bool SupportsLinkReparenting
        {
            get { return false; }
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/ChildTransform/*'/>
        [Browsable(false)]
        public virtual Transform ChildTransform
        {
            get
            {
                // Defaults to the identity, so children share the container's coordinate space
                // unless a subclass overrides ChildTransform.
                return Transform.Identity;
            }
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnChildTransformChanged/*'/>
        protected virtual void OnChildTransformChanged(Transform newvalue, Transform oldvalue)
        {
        }

        internal Transform GetLogicalTransformToView(IDiagramView view)
        {
            // Takes the full transform to the view, then prepends the inverse of ChildTransform
            // and then LogicalChildTransform. With the default LogicalChildTransform, which
            // returns ChildTransform, the two cancel and the result equals GetTransformToView.
            Transform t = GetTransformToView(view);
            t = ChildTransform.Inverse() * t;
            t = LogicalChildTransform * t;
            return t;
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/GetTransformToView/*'/>
        public Transform GetTransformToView( IDiagramView view )
        {
            // Composes the path from this container to the view's content container with the
            // view's own transform. It throws when view is null, and GetTransformToContainer
            // throws when the two containers share no hierarchy.
            if (view == null)
                throw new ArgumentNullException("view");

            Transform t = GetTransformToContainer(view.Content);
            t *= view.Transform;
            return t;
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/GetTransformToContainer/*'/>
        public Transform GetTransformToContainer(GraphicContainer container)
        {
            if (container == null)
                throw new ArgumentNullException("container");

            if (container == this)
            {
                return Transform.Identity;
            }

            GraphicContainer current = this;
            Transform t = Transform.Identity;
            // Climbs from this container, composing each level's ChildTransform and then its
            // Transform. It stops at the target or at the first container that is an ancestor of
            // the target, which is their nearest common ancestor. Example: this container sits
            // inside A inside root R, and the target is R. Then t collects this.ChildTransform,
            // this.Transform, A.ChildTransform and A.Transform, and the walk stops at R.
            while (current != null && current != container && !current.IsAncestorOf(container))
            {
                t *= current.ChildTransform;
                t *= current.Transform;
                current = current.Parent;
            }

            // Running past the root means the two containers share no ancestor.
            if (current == null)
            {
                throw new ArgumentException("object is not located in this hierarchy.");
            }
            else if (current == container)
            {
                return t;
            }

            // The target lies below the common ancestor. The same kind of product is built from
            // the target up to that ancestor, and its inverse is appended. Example: when the
            // target is a descendant of this container, the first walk never runs and t stays the
            // identity, so the result is just the inverse of the target's chain.
            Transform t1 = Transform.Identity;
            while (container != current)
            {
                t1 *= container.ChildTransform;
                t1 *= container.Transform;
                container = container.Parent;
            }
            t *= t1.Inverse();

            return t;

        }

		//
		// Children management
		//


        [Browsable(false)]
        public virtual bool SupportsChildAutoSizing { get { return false; } }

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/SupportsChildManagement/*'/>
        bool IManageChildren.SupportsChildManagement
		{
			// The explicit IManageChildren members here and below forward to protected virtual
			// members. Subclasses change behaviour by overriding those members rather than the
			// interface implementations.
			get { return this.SupportsChildManagement; }
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/SupportsChildManagement/*'/>
		[
        Browsable(false)
        ]
        protected internal virtual bool SupportsChildManagement
		{
			// Defaults: no child management, no child reparenting, and selection of single
			// children only.
			get { return false; }
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/SupportsChildReparenting/*'/>
        [Browsable(false)]
        protected internal virtual bool SupportsChildReparenting
		{
			get { return false; }
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/SupportsChildSelection/*'/>
        [Browsable(false)]
        protected internal virtual bool SupportsChildSelection
		{
			get { return true; }
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/SupportsMultipleChildSelection/*'/>
		[Browsable( false )]
        protected internal virtual bool SupportsMultipleChildSelection
		{
			get { return false; }
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/AddChild/*'/>
		internal void AddChild( GraphicObject child )
		{
            // Single-child helpers wrap the object in a one-element array and go through the batch
            // methods, so single and batch changes take the same path.
            this.AddChildren( new GraphicObject[]{ child } );
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/AddChildren/*'/>
		void IManageChildren.AddChildren( GraphicObject[] children )
        {
            this.AddChildren( children );
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/InsertChild/*'/>
		internal void InsertChild( int index, GraphicObject child )
		{
            this.InsertChildren( index, new GraphicObject[]{ child } );
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/InsertChildren/*'/>
		void IManageChildren.InsertChildren( int index, GraphicObject[] children )
        {
            this.InsertChildren( index, children );
        }

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/RemoveChild/*'/>
        internal void RemoveChild( GraphicObject child )
		{
            this.RemoveChildren( new GraphicObject[]{ child } );
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/RemoveChildren/*'/>
		void IManageChildren.RemoveChildren( GraphicObject[] children )
        {
            this.RemoveChildren( children );
        }

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/LogicalChildren/*'/>
		System.Collections.ICollection IManageChildren.LogicalChildren
		{
			get { return this.LogicalChildren; }
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/LogicalChildren/*'/>
		[Browsable(false)]
		protected internal virtual ICollection LogicalChildren
		{
			// Delegates to DiagramUtil.GetLogicalChildren, whose result may differ from Children.
			get { return DiagramUtil.GetLogicalChildren( this ); }
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/IsLogicalParent/*'/>
		protected internal virtual bool IsLogicalParent( GraphicObject obj )
		{
			// Compares the direct Parent, whereas IsALogicalChild compares LogicalParent, so the
			// two answers can differ for the same object.
			return obj.Parent == this;
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/Children/*'/>
		System.Collections.ICollection IManageChildren.Children
		{
			get { return this.Children; }
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/Children/*'/>
		[Browsable(false)]
		protected internal virtual ICollection Children
		{
			// The default returns a new empty array on every call. A container that does not
			// override Children therefore reports none to FindChild and
			// CheckLayoutAndChildLayouts.
			get { return new GraphicObject[0]; }
		}

		int IManageChildren.GetChildZOrder( GraphicObject child )
		{
            return this.GetChildZOrder( child );
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/GetChildZOrder/*'/>
		protected internal virtual int GetChildZOrder( GraphicObject child )
		{
			// The default z-order is 0 for every child.
			return 0;
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/SetChildZOrder/*'/>
		void IManageChildren.SetChildZOrder( GraphicObject child, int zorder )
		{
            this.SetChildZOrder( child, zorder );
		}

	 	//
		// Child transform
		//

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/LogicalChildTransform/*'/>
		Transform IManageChildren.LogicalChildTransform
		{
			get { return this.LogicalChildTransform; }
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/LogicalChildTransform/*'/>
		protected internal virtual Transform LogicalChildTransform
		{
			// Defaults to ChildTransform. GetIntersectObjects and GetLogicalTransformToView use
			// this value instead of ChildTransform.
			get { return this.ChildTransform; }
		}

        //
        // Other IManageChildren methods
        //

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/IsALogicalChild/*'/>
		public bool IsALogicalChild( GraphicObject obj )
		{
			if (obj == null)
				throw new ArgumentNullException( "obj" );

            // Throws on null; otherwise compares the object's LogicalParent with this container.
            return (obj.LogicalParent == this);
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/CanConnectChild/*'/>
        public virtual bool CanConnectChild(GraphicObject obj, ILink link, bool start)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            // Each CanXxxChild check throws on a null object and otherwise returns the object's
            // own matching flag. CanReparentChild and CanDropChild also consult this container's
            // permissions.
            return obj.CanConnect;
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/CanSelectChild/*'/>
        public virtual bool CanSelectChild(GraphicObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            return obj.CanSelect;
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/CanMoveChild/*'/>
        public virtual bool CanMoveChild(GraphicObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            return obj.CanMove;
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/CanReparentChild/*'/>
        public virtual bool CanReparentChild(GraphicObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            // Both the container's AllowReparent and the child's CanReparent must be true.
            return AllowReparent && obj.CanReparent;
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/CanDropChild/*'/>
        public virtual bool CanDropChild(GraphicObject obj)
		{
            if (obj == null)
                throw new ArgumentNullException("obj");

            // A drop needs AllowDrop, plus either an object with no logical parent yet or one
            // whose CanReparent is true. Example: with AllowDrop true, a child of another
            // container whose CanReparent is false gives false.
            return this.AllowDrop &&
                (obj.LogicalParent == null ||
                obj.CanReparent);
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/CanDropChild/*'/>
        public virtual bool CanDropChild(System.Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            // Any type assignable to GraphicObject qualifies while AllowDrop is true; every other
            // type gives false.
            return this.AllowDrop && 
                typeof(GraphicObject).IsAssignableFrom(type);
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/CanCopyChild/*'/>
        public virtual bool CanCopyChild(GraphicObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

			return obj.CanCopy;
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/CanResizeChild/*'/>
        public virtual bool CanResizeChild(GraphicObject obj, 
			Orientation orientation)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            return obj.CanResize;
        }

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/CanRotateChild/*'/>
		public virtual bool CanRotateChild(GraphicObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			return obj.CanRotate;
		}

		internal virtual bool ShouldStartMultipleChildrenSelection(GraphicObject child)
		{
			// By default the answer is SupportsMultipleChildSelection, whatever the child.
			return this.SupportsMultipleChildSelection;
		}

		internal void ChildTrackingOfParentChangesChanged( GraphicObject child )
		{
			// Called when a child's interest in parent notifications may have changed. The
			// container's own interest is sampled first. The child is then added to or removed
			// from _childrenToNotify, and an emptied set is dropped to null. The change is
			// reported further only if this flips the container's own
			// ShouldReceiveParentChangeNotifications. Example: a container whose base value is
			// false loses its only registered child, goes from true to false, and reports.
			bool shouldreceive = ShouldReceiveParentChangeNotifications;
			if (child.ShouldReceiveParentChangeNotifications)
			{
				if (_childrenToNotify == null)
				{
					_childrenToNotify = new HashSet();
				}
				_childrenToNotify.Add(child);
			}
			else
			{
				if (_childrenToNotify != null)
				{
					_childrenToNotify.Remove(child);
					if (_childrenToNotify.Count == 0)
					{
						_childrenToNotify = null;
					}
				}
			}
			if (ShouldReceiveParentChangeNotifications != shouldreceive)
			{
				OnShouldReceiveParentChangeNotificationsChanged();
			}
		}

		// overriden
		internal protected override bool ShouldReceiveParentChangeNotifications
		{
			// A non-null _childrenToNotify makes the container want parent notifications itself,
			// so it keeps receiving them and can pass them down to its registered children.
			get { return _childrenToNotify != null || base.ShouldReceiveParentChangeNotifications; }
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnChildrenAdding/*'/>
		protected internal virtual void OnChildrenAdding( IEnumerable<GraphicObject> children )
		{
			// Before they are added, only children that themselves ask for parent notifications
			// get OnParentChanging. The args name this container and carry the hierarchy bits.
			GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.HierarchyMask);
			foreach (GraphicObject child in children)
			{
				if (child.ShouldReceiveParentChangeNotifications)
                {
				    child.OnParentChanging(args);
                }
			}
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnChildrenAdded/*'/>
		protected internal virtual void OnChildrenAdded( IEnumerable<GraphicObject> children )
		{
			// Each child's parent is set before anything is announced, so handlers already see the
			// new parent. Children that want parent notifications are registered and collected
			// into lc, and any nested container among the children is remembered.
			bool shouldreceive = ShouldReceiveParentChangeNotifications;
			List<GraphicObject> lc = new List<GraphicObject>();
			bool hasContainer = false;
			foreach (GraphicObject child in children)
			{
				child.SetParent(this);
                if (child.ShouldReceiveParentChangeNotifications)
                {
                    if (_childrenToNotify == null)
                    {
                        _childrenToNotify = new HashSet();
                    }
                    _childrenToNotify.Add(child);
                    lc.Add(child);
                }
				if (child is GraphicContainer)
				{
					hasContainer = true;
				}
			}
			// Reported only when registering children flipped this container's own interest, as in
			// ChildTrackingOfParentChangesChanged.
			if (ShouldReceiveParentChangeNotifications != shouldreceive)
			{
				OnShouldReceiveParentChangeNotificationsChanged();
			}
			ChildrenHierarchyChangeEventArgs args = new
                ChildrenHierarchyChangeEventArgs(this,ChildrenHierarchyChangeAction.Add,children);
			// The hierarchy event reaches this container's handlers and then every ancestor before
			// any child is told its parent changed.
			OnChildrenHierarchyChanged(args);
			GraphicChangeEventArgs args2 = new GraphicChangeEventArgs(this, GraphicChange.HierarchyMask);
			foreach (GraphicObject child in lc)
			{
				// Only the children registered above get OnParentChanged.
				child.OnParentChanged(args2);
			}
			// Adding a nested container changes the subgraph structure, so this container and all
			// its ancestors mark their sublayouts for rebuilding.
			if (hasContainer )
			{
				InvalidateSubLayouts();
			}
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnChildrenRemoving/*'/>
		protected internal virtual void OnChildrenRemoving(IEnumerable<GraphicObject> children )
		{
			// Unlike OnChildrenAdding, children are notified only when this container already has
			// a registered set. A child that asks for notifications is then told before it leaves.
			GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.HierarchyMask );
			foreach (GraphicObject child in children)
			{
				if (_childrenToNotify != null)
				{
				    if (child.ShouldReceiveParentChangeNotifications)
                    {
				        child.OnParentChanging(args);
                    }
				}
			}
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnChildrenRemoved/*'/>
		protected internal virtual void OnChildrenRemoved(IEnumerable<GraphicObject> children )
		{
			// The hierarchy event is raised before the parents are cleared, so handlers here and
			// in ancestors still see the removed children attached to this container.
			bool shouldreceive = ShouldReceiveParentChangeNotifications;
			ChildrenHierarchyChangeEventArgs args = new
                ChildrenHierarchyChangeEventArgs(this,ChildrenHierarchyChangeAction.Remove, children );
			OnChildrenHierarchyChanged(args );
			List<GraphicObject> lc = new List<GraphicObject>();
			foreach (GraphicObject child in children)
			{
				// The parent is cleared for every removed child. Registered children are taken out
				// of the set and collected, so they get OnParentChanged after the set is updated.
				child.SetParent(null);
				if (_childrenToNotify != null)
				{
				    if (child.ShouldReceiveParentChangeNotifications)
                    {
                        _childrenToNotify.Remove(child);
                        lc.Add(child);
                    }
				}
			}
			// The set is dropped to null only when this removal emptied it. Only then can this
			// container's own interest flip and be reported.
			if (_childrenToNotify != null && _childrenToNotify.Count == 0)
			{
				_childrenToNotify = null;
				if (ShouldReceiveParentChangeNotifications != shouldreceive)
				{
					OnShouldReceiveParentChangeNotificationsChanged();
				}
			}
			GraphicChangeEventArgs args2 = new GraphicChangeEventArgs(this, GraphicChange.HierarchyMask);
			foreach (GraphicObject child in lc)
			{
				child.OnParentChanged(args2);
			}
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnChildZOrderChanging/*'/>
		protected internal virtual void OnChildZOrderChanging( GraphicObject child )
		{
            // A z-order change goes through the child-change path with only the z-order bits, so
            // ChildChanging and ChildChanged subscribers here and in ancestors see it.
            OnChildChanging( new GraphicChangeEventArgs( child, GraphicChange.ZOrderMask ) );
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnChildZOrderChanged/*'/>
		protected internal virtual void OnChildZOrderChanged( GraphicObject child )
		{
			OnChildChanged( new GraphicChangeEventArgs( child, GraphicChange.ZOrderMask ) );
		}

        // called when something changes which is not a GraphicChange
		// must not call OnGraphicChanging/Changed within this method
        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnChildrenHierarchyChanged/*'/>
		protected virtual void OnChildrenHierarchyChanged(ChildrenHierarchyChangeEventArgs args)
		{
			// Each level raises its own handlers and then calls its Parent, so a hierarchy change
			// is reported from the innermost container up to the root with the same args.
			ChildrenHierarchyChangeEventHandler handler = (ChildrenHierarchyChangeEventHandler) (this.Events[EventChildrenHierarchyChanged]);
			if (handler != null)
				handler(this, args );
			if (this.Parent != null)
				this.Parent.OnChildrenHierarchyChanged(args);
		}

        // called when this container itself changes
        // do not call OnGraphicChanging/Changed within OnParentChanging/Changed
		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnParentChanging/*'/>
		protected internal override void OnParentChanging(GraphicChangeEventArgs args)
		{
			// After the base handling, a change to this container's parent is passed on to the
			// children registered for notification.
			base.OnParentChanging(args);
			NotifyChildren( args, true );
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnParentChanged/*'/>
		protected internal override void OnParentChanged(GraphicChangeEventArgs args)
		{
			base.OnParentChanged(args);
			NotifyChildren( args, false );
		}

		// called when one of its children changes
		// must not call OnGraphicChanging/Changed within this method
		// must not change this object parent/children (otherwise the events will never be called)
		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnChildChanging/*'/>
		protected internal virtual void OnChildChanging(GraphicChangeEventArgs args)
		{
			// Child changes climb the Parent chain with the same args, so the root sees every
			// descendant change and the args still name the object that changed.
			GraphicChangeEventHandler handler = (GraphicChangeEventHandler) (this.Events[EventChildChanging]);
			if (handler != null)
				handler(this, args);

			// give an opportunity to the parent to work on it...
			if (this.Parent != null)
				this.Parent.OnChildChanging(args);
		}

        // called when one of its children changes
		// must not call OnGraphicChanging/Changed within this method
		// must not change this object parent/children (otherwise the events will never be called)
		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnChildChanged/*'/>
		protected internal virtual void OnChildChanged(GraphicChangeEventArgs args)
		{
			GraphicChangeEventHandler handler = (GraphicChangeEventHandler) (this.Events[EventChildChanged]);
			if (handler != null)
				handler(this, args);

			// give an opportunity to the parent to work on it...
			if (this.Parent != null)
				this.Parent.OnChildChanged(args);
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnGraphicChanging/*'/>
		protected override void OnGraphicChanging(GraphicChangeEventArgs args)
		{
            // Suppressed while initializing, which also keeps children from hearing about changes
            // during loading.
            if (this.IsInitializing)
            {
                return;
            }
			base.OnGraphicChanging( args );
			NotifyChildren( args, true );
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnGraphicChanged/*'/>
		protected override void OnGraphicChanged(GraphicChangeEventArgs args)
		{
            if (this.IsInitializing)
            {
                return;
            }
			base.OnGraphicChanged( args );
			NotifyChildren( args, false );
		}

		/// <summary>
		/// Pushes a change of this container down to registered children. Nothing is sent during an
		/// update batch, for a container without a parent, when no child is registered, or when the
		/// change carries no hierarchy bits. Example: a change whose flags share no bit with
		/// HierarchyMask returns before any child is touched.
		/// </summary>
		private void NotifyChildren( GraphicChangeEventArgs args, bool changing )
		{
			// notify children only if the container is displayed
			if (IsUpdating || Parent == null)
            {
                return;
            }

            if (_childrenToNotify == null)
            {
                return;
            }

            GraphicChange change = args.GraphicChange;
            if ((change & (GraphicChange.HierarchyMask)) == GraphicChange.None)
            {
                return;
            }

            // Iterates a snapshot array, so a child that registers or unregisters itself inside
            // its handler does not alter the collection being walked.
            GraphicObject[] objs = new GraphicObject[_childrenToNotify.Count];
            _childrenToNotify.CopyTo(objs, 0);
            foreach (GraphicObject child in objs)
            {
                if (changing)
                {
                    child.OnParentChanging(args);
                }
                else
                {
                    child.OnParentChanged(args);
                }
            }
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/GetIntersectObjects/*'/>
        public virtual ReadOnlyCollection<GraphicObject> GetIntersectObjects(Region region, DrawingContext context)
        {
            // Returns only the direct logical children whose shapes meet the region, not deeper
            // descendants. An empty list comes back when the container cannot be hit-tested or
            // when its own bounds miss the region's bounding box.
            List<GraphicObject> list = new List<GraphicObject>();
            if (!CanHitTest)
                return list.AsReadOnly();

            Rectangle2D boundingBox = GeometryUtil.GetRegionBounds( region, context.Graphics );

            if (!Intersects(boundingBox, context.Transform))
                return list.AsReadOnly();

            // The clone is mapped into child coordinates with the inverse of
            // LogicalChildTransform, and the same transform is pushed on the context, so region
            // and context agree while children are tested. The caller's region is left unchanged,
            // and the clone is disposed.
            Transform transform = LogicalChildTransform;

            using (Region r = region.Clone())
            {
                transform.Inverse().TransformRegion(r);

                context.PushTransform(transform);
                // The clip bounds are read after the push, so they are in child coordinates.
                // IsHitTestable uses them as a first filter before the exact Intersects test.
                Rectangle2D b = (Rectangle2D)context.Graphics.ClipBounds;
                try
                {
                    foreach (GraphicObject c in LogicalChildren)
                    {
                        if (context.IsHitTestable(c, b)
                            && c.Intersects(r, context))
                        {
                            list.Add(c);
                        }
                    }
                    return list.AsReadOnly();
                }
                finally
                {
                    // Popping in finally keeps the context's transform stack balanced even when a
                    // child test throws.
                    context.PopTransform();
                }
            }



        }

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/HitTestCore/*'/>
		protected override GraphicObject HitTestCore(Point2D point, DrawingContext context)
		{
			// The point is mapped into child coordinates by the inverse of ChildTransform, and the
			// transform is pushed, so HitTestContent works entirely in the children's space.
			Transform t = this.ChildTransform;

			GraphicObject gobj;
			context.PushTransform( t );
			try
			{
				point = t.Inverse().TransformPoint(point);
				gobj = this.HitTestContent(point, context);
			}
			finally
			{
				context.PopTransform();
			}
			return gobj;
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/HitTestContent/*'/>
		public GraphicObject HitTestContent(Point2D point, DrawingContext context)
		{
			// When no child is hit, the result is null. A hit returns the child itself only if
			// DispatchEventsToChildren is true; otherwise this container stands in for it.
			GraphicObject gobj = HitTestChildren( point, context );
			return gobj == null
                ? null
                : this.DispatchEventsToChildren ? gobj : this;
		}

        /// <include file='Doc.xml' path='docs/methods[@name="GraphicContainer"]/HitTestChildren/*'/>
        protected abstract GraphicObject HitTestChildren(Point2D point, DrawingContext context);

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/IntersectsCore/*'/>
		protected override bool IntersectsCore(Region region, DrawingContext context)
		{
			// With an identity ChildTransform the region is used directly and no clone is made.
			// Otherwise a cloned region is mapped into child coordinates and the transform is
			// pushed around the test, as in HitTestCore.
			Transform t = this.ChildTransform;
			if (t.IsIdentity)
			{
				return IntersectsContent( region, context );
			}

			using (Region r = region.Clone())
			{
				t.Inverse().TransformRegion(r);
				context.PushTransform( t );
				try
				{
					if (IntersectsContent(r, context))
					{
						return true;
					}
				}
				finally
				{
					context.PopTransform();
				}
			}
			return false;
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/IntersectsContent/*'/>
		public bool IntersectsContent(Region region, DrawingContext context)
		{
			return IntersectsChildren(region, context);
		}

        /// <include file='Doc.xml' path='docs/methods[@name="GraphicContainer"]/IntersectsChildren/*'/>
        protected abstract bool IntersectsChildren(Region region, DrawingContext context);

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/Invalidate/*'/>
		public override void Invalidate()
		{
			// notify container parents as well
			GraphicObjectInvalidatedEventHandler handler = (GraphicObjectInvalidatedEventHandler) (this.Events[EventChildInvalidated]);
			// ChildInvalidated args with a null child mark an invalidation of the container as a
			// whole. They are built only when someone has subscribed.
			if (handler != null)
			{
				GraphicObjectInvalidatedEventArgs args = 
					new GraphicObjectInvalidatedEventArgs( this, null );
				OnChildInvalidated( args );
			}
			base.Invalidate();
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/InvalidateChild/*'/>
		protected internal virtual void InvalidateChild( GraphicObject obj )
		{
			// Nothing is reported during an update batch or for an invisible child.
			if (IsUpdating || !obj.IsVisible)
				return;

			// notify container parents as well
			GraphicObjectInvalidatedEventHandler handler = (GraphicObjectInvalidatedEventHandler) (this.Events[EventChildInvalidated]);
			if (handler != null)
			{
				GraphicObjectInvalidatedEventArgs args = 
					new GraphicObjectInvalidatedEventArgs( this, obj );
				OnChildInvalidated( args );
			}

			// The request climbs to the parent only while each container on the way is visible. A
			// hidden container stops the chain, and its ancestors hear nothing.
			if (IsVisible && Parent != null)
				Parent.InvalidateChild(obj);
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnChildInvalidated/*'/>
		protected virtual void OnChildInvalidated( GraphicObjectInvalidatedEventArgs args )
		{
			GraphicObjectInvalidatedEventHandler handler = (GraphicObjectInvalidatedEventHandler) (this.Events[EventChildInvalidated]);
			if (handler != null)
				handler(this, args);
		}

        /// <summary>
        /// Finds the set installed by the nearest container, this one included, that is running
        /// UpdateLayouts; outside that call the result is null. The setter writes only on this
        /// container.
        /// </summary>
        private HashSet InvalidatedContainers
        {
            get
            {
                GraphicContainer container = this;
                while (container != null && !container.Properties.Contains(topLayoutKey))
                {
                    container = container.Parent;
                }
                return (container != null) ? container.Properties[topLayoutKey] as HashSet : null;
            }
            set
            {
                if (value != null)
                {
                    Properties.Add(topLayoutKey, value);
                }
                else
                {
                    Properties.Remove(topLayoutKey);
                }
            }
        }
        /// <summary>
        /// Key of the pending set that UpdateLayouts installs.
        /// </summary>
        static private object topLayoutKey = new object();

        /// <summary>
        /// Registers this container for another check only while an enclosing UpdateLayouts is
        /// running; at any other time it does nothing.
        /// </summary>
        internal void InvalidateCheckLayout()
        {
            if (InvalidatedContainers != null)
            {
                InvalidatedContainers.Add(this);
            }
        }

        /// <summary>
        /// Takes this container out of the pending set, so it is not checked again in the next
        /// round.
        /// </summary>
        internal void ValidateCheckLayout()
        {
            if (InvalidatedContainers != null)
            {
                InvalidatedContainers.Remove(this);
            }
        }

        /// <summary>
        /// Installs a fresh pending set on this container and checks every non-collapsed container
        /// in the subtree once. It then re-checks only the containers that asked for it during the
        /// previous round. With MaxLoop 100 and the pre-increment, at most 99 extra rounds run. The
        /// set is removed in finally, so InvalidateCheckLayout becomes a no-op again.
        /// </summary>
        internal void UpdateLayouts()
        {
            const int MaxLoop = 100;
            int count = 0;

            HashSet set = new HashSet();
            InvalidatedContainers = set;
            try
            {
                CheckLayoutAndChildLayouts();
                // Checking may add containers to set, so a copy is taken and the set cleared
                // first. Containers added while the copy is being checked go into the next round.
                while (set.Count > 0 && ++count < MaxLoop)
                {
                    // dups set
                    HashSet current = set.Clone() as HashSet;
                    set.Clear();
                    CheckLayouts(current);
                }
            }
            finally
            {
                InvalidatedContainers = null;
            }
        }

        /// <summary>
        /// Depth-first over Children, not LogicalChildren, checking a container before its
        /// children. A collapsed container skips itself and its whole subtree.
        /// </summary>
        private void CheckLayoutAndChildLayouts()
        {
            if (IsCollapsed)
                return;
            CheckLayout();
            foreach (GraphicObject child in this.Children)
            {
                GraphicContainer container = child as GraphicContainer;
                if (container != null)
                    container.CheckLayoutAndChildLayouts();
            }
        }

        /// <summary>
        /// Entries that are not containers are skipped.
        /// </summary>
        private void CheckLayouts(ICollection containers)
        {
            foreach (GraphicObject child in containers)
            {
                GraphicContainer container = child as GraphicContainer;
                if (container != null)
                    container.CheckLayout();
            }
        }

        /// <summary>
        /// The default does nothing. UpdateLayouts calls this method in its first pass and again
        /// for each container in later rounds.
        /// </summary>
        internal virtual void CheckLayout()
        {
        }

        /// <summary>
        /// Raised before PaintChildren with empty args. PaintContent pairs it with OnPainted.
        /// </summary>
        internal virtual void OnPainting()
        {
            if (_painting != null)
            {
                _painting(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Kept in a delegate field rather than the Events list, because the add accessor below
        /// reorders handlers.
        /// </summary>
        private EventHandler _painting;

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/Painting/*'/>
		[Browsable( false )]
        internal event EventHandler Painting
        {
            add
            {
                if (_painting == null)
                {
                    _painting = value;
                }
                else
                {
                    // A handler whose method carries PaintingEventPriorityAttribute with Before
                    // set goes ahead of the existing chain; any other handler is appended.
                    // Example: with A subscribed, adding B marked Before gives the call order B,
                    // A, and then adding C unmarked gives B, A, C. The first subscriber is stored
                    // as is.
                    PaintingEventPriorityAttribute priorityAttribute = (PaintingEventPriorityAttribute)Attribute.GetCustomAttribute(value.Method, typeof(PaintingEventPriorityAttribute));
                    if (priorityAttribute != null && priorityAttribute.Before)
                    {
                        _painting = (EventHandler)Delegate.Combine(value, _painting);
                    }
                    else
                    {
                        _painting += value;
                    }
                }
            }
            remove
            {
                _painting -= value;
            }
        }

        internal virtual void OnPainted()
        {
            if (_painted != null)
            {
                _painted(this, EventArgs.Empty);
            }
        }

        [Browsable(false)]
        internal event EventHandler Painted
        {
            add
            {
                if (_painted == null)
                {
                    _painted = value;
                }
                else
                {
                    // Uses the same ordering rule as Painting.
                    PaintingEventPriorityAttribute priorityAttribute = (PaintingEventPriorityAttribute)Attribute.GetCustomAttribute(value.Method, typeof(PaintingEventPriorityAttribute));
                    if (priorityAttribute != null && priorityAttribute.Before)
                    {
                        _painted = (EventHandler)Delegate.Combine(value, _painted);
                    }
                    else
                    {
                        _painted += value;
                    }
                }
            }
            remove
            {
                _painted -= value;
            }
        }

        private EventHandler _painted;

        /// <summary>
        /// True while the Painting handlers, the children and the Painted handlers of this
        /// container run. LayoutPropertyChanged ignores layout notifications during that time.
        /// </summary>
        internal bool InPaintContent
        {
            get { return (this._flags & GraphicContainer.IN_PAINT_CONTENT) != 0; }
        }

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/PaintCore/*'/>
		protected override void PaintCore(DrawingContext context)
		{
            // Nothing is drawn when the visible clip is empty. Otherwise the content is painted
            // with ChildTransform pushed, and the transform is popped in finally.
            if (context.Graphics.IsVisibleClipEmpty)
                return;

			context.PushTransform(ChildTransform);
			try
			{
				PaintContent(context);
			}
			finally
			{
				context.PopTransform();
			}

		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/PaintContent/*'/>
		public void PaintContent(DrawingContext context)
		{       
            if (context.Graphics.IsVisibleClipEmpty)
                return;

			// Only the container acting as the painting root brings layouts up to date, once per
			// paint and before any child is drawn. Nested containers painted in the same pass skip
			// this step.
			if (context.Root == this)
			{
				UpdateLayouts();
			}
            // The flag is set and Painting raised before the try. Painted and the flag reset run
            // in finally, so Painted fires even when PaintChildren throws.
            this._flags = (byte)(this._flags | GraphicContainer.IN_PAINT_CONTENT);
            OnPainting();
			try
			{
				PaintChildren(context);
			}
			finally
			{
                OnPainted();
                this._flags = (byte)(this._flags & ~GraphicContainer.IN_PAINT_CONTENT);
			}
		}
		
        /// <include file='Doc.xml' path='docs/methods[@name="GraphicContainer"]/PaintChildren/*'/>
		protected abstract void PaintChildren(DrawingContext context);

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/FindChild/*'/>
		public GraphicObject FindChild(string name)
		{
			return FindChild( name, false, false );
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/FindChild/*'/>
		public GraphicObject FindChild(string name, bool recursively)
		{
			return FindChild( name, recursively, false );
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/FindLogicalChild/*'/>
		public GraphicObject FindLogicalChild(string name)
		{
            return FindChild(name, false, true);
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/FindLogicalChild/*'/>
		public GraphicObject FindLogicalChild(string name, bool recursively)
		{
            return FindChild(name, recursively, true);
		}

		/// <summary>
		/// Depth-first search over Children or LogicalChildren. Each object's name is compared with
		/// == before its descendants are searched, and the first match in that order wins. Example:
		/// searching children A and B recursively for "x", where A holds a child named "x" and B is
		/// also named "x", returns A's child. Returns null when nothing matches.
		/// </summary>
		private GraphicObject FindChild(string name, bool recursively, bool logicalChildren)
		{
			ICollection coll = logicalChildren ? this.LogicalChildren : this.Children;
			foreach (GraphicObject obj in coll)
			{
				if (obj.Name == name)
					return obj;
				if (recursively)
				{
					GraphicContainer container = obj as GraphicContainer;
					if (container != null)
					{
						GraphicObject child = container.FindChild( name, recursively, logicalChildren);
						if (child != null)
							return child;
					}
				}
			}
			return null;
		}

        /// <include file='Doc.xml' path='docs/methods[@name="GraphicContainer"]/IsAncestorOf/*'/>
        public bool IsAncestorOf(GraphicObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj", "object should not be null" );

            // The walk starts at the object's parent, so a container is never its own ancestor. It
            // follows Parent links up to the root.
            GraphicContainer parent = obj.Parent;
            while (parent != null && parent != this)
            {
                parent = parent.Parent;
            }
            return parent != null;
        }

        #region GraphLayout

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/GraphLayout/*'/>
		[
        DefaultValue((string)null),
        TypeConverter( typeof(ILOG.Diagrammer.Design.GraphLayoutConverter)),
        Editor("ILOG.Diagrammer.Design.GraphLayoutEditor, "+ AssemblyRef.ILOGDiagrammerDesign , typeof(UITypeEditor)),
        Localizable( true ),
        LocalizedCategory("GraphicContainer_GraphLayoutCategory"),
        LocalizedDescription("GraphicContainer_GraphLayoutDescription"),
        MergableProperty( false )
		]
        public ILOG.Diagrammer.GraphLayout.GraphLayout GraphLayout
        {
            // Stored in Properties; null means no graph layout.
            get { return Properties[_graphLayoutProperty] as ILOG.Diagrammer.GraphLayout.GraphLayout; }
            set
            {
                ILOG.Diagrammer.GraphLayout.GraphLayout oldvalue = this.GraphLayout;
                // An equal value returns before the support check, so assigning the current value
                // never throws.
                if ( value != oldvalue )
                {
                    if (!SupportsGraphLayout())
                        throw new ArgumentException("This graphic container does not support graph layout.");

                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.PropertyMask, "GraphLayout");
                    this.OnGraphicChanging(args);

                    // The new value is stored before Detach runs. When one layout replaces
                    // another, Detach therefore sees GraphLayout non-null and keeps the shared
                    // RecursiveMultipleLayout; that object is torn down only when both GraphLayout
                    // and LinkLayout end up null. Attach then rebuilds it if needed and places the
                    // new layout in the first slot.
                    if (value != null)
                        Properties[_graphLayoutProperty] = value;
                    else
                        Properties.Remove(_graphLayoutProperty);

                    Detach(oldvalue, true);
                    Attach(value, true);
                    InvalidateSubLayouts();

                    OnGraphLayoutChanged(oldvalue, value);

                    OnGraphicChanged(args);
                }
            }
        }
       
        /// <summary>
        /// Key for the GraphLayout entry in Properties.
        /// </summary>
        private object _graphLayoutProperty = new object();

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnGraphLayoutChanged/*'/>
		protected virtual void OnGraphLayoutChanged(ILOG.Diagrammer.GraphLayout.GraphLayout oldValue, ILOG.Diagrammer.GraphLayout.GraphLayout newValue)
        {
            FireEvent(GraphicContainer.EventGraphLayoutChanged, System.EventArgs.Empty);
        }

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/GraphLayoutChanged/*'/>
		[
		LocalizedCategory("PropertyChanged"),
		LocalizedDescription("GraphicContainer_GraphLayoutChangedDescription")
		]
		public event EventHandler GraphLayoutChanged
		{
			add
			{
				this.Events.AddHandler(EventGraphLayoutChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(EventGraphLayoutChanged, value);
			}
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/LinkLayout/*'/>
		[
        DefaultValue((string)null),
        TypeConverter( typeof(ILOG.Diagrammer.Design.GraphLayoutConverter)),
		Editor("ILOG.Diagrammer.Design.LinkLayoutEditor, "+ AssemblyRef.ILOGDiagrammerDesign , typeof(UITypeEditor)),
        Localizable( true ),
        LocalizedCategory("GraphicContainer_GraphLayoutCategory"),
        LocalizedDescription("GraphicContainer_LinkLayoutDescription"),
		MergableProperty( false )
		]
        public ILOG.Diagrammer.GraphLayout.GraphLayout LinkLayout
        {
            // Mirrors GraphLayout, but the layout goes into the second slot of this container's
            // MultipleLayout and its activity comes from LinkLayoutActive.
            get { return Properties[_linkLayoutProperty] as ILOG.Diagrammer.GraphLayout.GraphLayout; }
            set
            {
                ILOG.Diagrammer.GraphLayout.GraphLayout oldvalue = this.LinkLayout;
                if ( value != oldvalue )
                {
                    if ( !SupportsGraphLayout() )
                        throw new ArgumentException("This graphic container does not support graph layout.");

                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.PropertyMask, "LinkLayout");
                    this.OnGraphicChanging(args);

                    if (value != null)
                        Properties[_linkLayoutProperty] = value;
                    else
                        Properties.Remove(_linkLayoutProperty);

                    Detach(oldvalue, false);
                    Attach(value, false);
                    InvalidateSubLayouts();

                    OnLinkLayoutChanged(oldvalue, value);

                    OnGraphicChanged(args);
                }
            }
        }
        private object _linkLayoutProperty = new object();

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnLinkLayoutChanged/*'/>
		protected virtual void OnLinkLayoutChanged(ILOG.Diagrammer.GraphLayout.GraphLayout oldValue, ILOG.Diagrammer.GraphLayout.GraphLayout newValue)
        {
            FireEvent(EventLinkLayoutChanged, System.EventArgs.Empty);
        }

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/LinkLayoutChanged/*'/>
		[
		LocalizedCategory("PropertyChanged"),
		LocalizedDescription("GraphicContainer_LinkLayoutChangedDescription")
		]
		public event EventHandler LinkLayoutChanged
		{
			add
			{
				this.Events.AddHandler(EventLinkLayoutChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(EventLinkLayoutChanged, value);
			}
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/LayoutRecursively/*'/>
		[
        DefaultValue(true),
        Localizable( true ),
        LocalizedCategory("GraphicContainer_GraphLayoutCategory"),
        LocalizedDescription("GraphicContainer_LayoutRecursivelyDescription")
        ]
        public bool LayoutRecursively
        {
            get
            {
                object obj = Properties[_layoutRecursivelyProperty];
                // Defaults to true: only a false value is stored, and true is kept as absence of
                // the entry. GraphLayoutActive and LinkLayoutActive use the same encoding.
                return (obj == null || (bool)obj);
            }
            set
            {
                bool oldvalue = this.LayoutRecursively;
                if (value != oldvalue)
                {
                    if (!SupportsGraphLayout())
                        throw new ArgumentException("This graphic container does not support graph layout.");

                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.PropertyMask, "LayoutRecursively");

                    if (value)
                        Properties.Remove(_layoutRecursivelyProperty);
                    else
                        Properties[_layoutRecursivelyProperty] = value;

                    OnLayoutRecursivelyChanged(oldvalue, value);
                }
            }
        }
        private object _layoutRecursivelyProperty = new object();

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnLayoutRecursivelyChanged/*'/>
		protected virtual void OnLayoutRecursivelyChanged( bool oldValue, bool newValue )
        {
            FireEvent(EventLayoutRecursivelyChanged, EventArgs.Empty);
        }


		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/LayoutRecursivelyChanged/*'/>
		[
		LocalizedCategory("PropertyChanged"),
		LocalizedDescription("GraphicContainer_LayoutRecursivelyChangedDescription")
		]
		public event EventHandler LayoutRecursivelyChanged
		{
			add
			{
				this.Events.AddHandler(EventLayoutRecursivelyChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(EventLayoutRecursivelyChanged, value);
			}
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/GraphLayoutActive/*'/>
		[
        DefaultValue(true),
        Localizable( true ),
        LocalizedCategory("GraphicContainer_GraphLayoutCategory"),
        LocalizedDescription("GraphicContainer_GraphLayoutActiveDescription")
        ]
        public bool GraphLayoutActive
        {
            get
            {
                object obj = Properties[_graphLayoutActiveProperty];
                return (obj == null || (bool)obj);
            }
            set
            {
                bool oldvalue = this.GraphLayoutActive;
                if (value != oldvalue)
                {
                    if (!SupportsGraphLayout())
                        throw new ArgumentException("This graphic container does not support graph layout.");

                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.PropertyMask, "GraphLayoutActive");

                    if (value)
                        Properties.Remove(_graphLayoutActiveProperty);
                    else
                        Properties[_graphLayoutActiveProperty] = value;

                    // The new activity is pushed into this container's MultipleLayout at once.
                    // Sublayouts are then marked for rebuilding and the auto-layout settings
                    // recomputed, so the flag also governs automatic runs.
                    RecursiveMultipleLayout rml = RML;
                    if (rml != null)
                    {
                        MultipleLayout ml = (MultipleLayout)rml.GetLayout(this);
                        ml.FirstGraphLayoutActive = value;
                    }

                    InvalidateSubLayouts();
                    UpdateAutoLayout();
                    OnGraphLayoutActiveChanged(oldvalue, value);
                }
            }
        }
        private object _graphLayoutActiveProperty = new object();

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnGraphLayoutActiveChanged/*'/>
		protected virtual void OnGraphLayoutActiveChanged(bool oldValue, bool newValue )
        {
            FireEvent(EventGraphLayoutActiveChanged, EventArgs.Empty);
        }

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/GraphLayoutActiveChanged/*'/>
		[
		LocalizedCategory("PropertyChanged"),
		LocalizedDescription("GraphicContainer_GraphLayoutActiveChangedDescription")
		]
		public event EventHandler GraphLayoutActiveChanged
		{
			add
			{
				this.Events.AddHandler(EventGraphLayoutActiveChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(EventGraphLayoutActiveChanged, value);
			}
		}

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/LinkLayoutActive/*'/>
		[
        DefaultValue(true),
        Localizable( true ),
        LocalizedCategory("GraphicContainer_GraphLayoutCategory"),
        LocalizedDescription("GraphicContainer_LinkLayoutActiveDescription")
        ]
        public bool LinkLayoutActive
        {
            get
            {
                object obj = Properties[_linkLayoutActiveProperty];
                return (obj == null || (bool)obj);
            }
            set
            {
                bool oldvalue = this.LinkLayoutActive;
                if (value != oldvalue)
                {
                    if (!SupportsGraphLayout())
                        throw new ArgumentException("This graphic container does not support graph layout.");

                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.PropertyMask, "LinkLayoutActive");

                    if (value)
                        Properties.Remove(_linkLayoutActiveProperty);
                    else
                        Properties[_linkLayoutActiveProperty] = value;

                    // Same steps as GraphLayoutActive, applied to the second slot.
                    RecursiveMultipleLayout rml = RML;
                    if (rml != null)
                    {
                        MultipleLayout ml = (MultipleLayout)rml.GetLayout(this);
                        ml.SecondGraphLayoutActive = value;
                    }

                    InvalidateSubLayouts();
                    UpdateAutoLayout();
                    OnLinkLayoutActiveChanged(oldvalue, value);
                }
            }
        }
        private object _linkLayoutActiveProperty = new object();

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/OnLinkLayoutActiveChanged/*'/>
		protected virtual void OnLinkLayoutActiveChanged(bool oldValue, bool newValue )
        {
            FireEvent(EventLinkLayoutActiveChanged, EventArgs.Empty);
        }

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/LinkLayoutActiveChanged/*'/>
		[
		LocalizedCategory("PropertyChanged"),
		LocalizedDescription("GraphicContainer_LinkLayoutActiveChangedDescription")
		]
		public event EventHandler LinkLayoutActiveChanged
		{
			add
			{
				this.Events.AddHandler(EventLinkLayoutActiveChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(EventLinkLayoutActiveChanged, value);
			}
		}

		/// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/PerformGraphLayout/*'/>
        public void PerformGraphLayout()
        {
            // Returns at once when neither layout is set. Otherwise layouts are checked and
            // sublayouts rebuilt first. Then either the whole recursive layout or only this
            // container's MultipleLayout runs, depending on LayoutRecursively.
            if (!CanPerformGraphLayout())
                return;

			UpdateLayouts();
            RefreshSubLayouts();
			ILOG.Diagrammer.GraphLayout.GraphLayout layout = null;

            RecursiveMultipleLayout rml = RML;
            if (rml != null)
            {
                if (LayoutRecursively)
                {
                    layout = rml;
                }
                else
                {
                    layout = rml.GetLayout(this);
                }
            }

            if (layout != null)
            {
                // avoid triggering the AutoLayout event when doing a manual layout
                bool oldrunning = LayoutRunning;
                // LayoutRunning is restored to its earlier value rather than cleared, so a nested
                // call does not end the running state of an outer one. SubgraphCorrection reads it
                // to tell manual runs from automatic ones.
                try
                {
                    LayoutRunning = true;
                    layout.PerformLayout(true);
                }
                finally
                {
                    LayoutRunning = oldrunning;
                }
            }
        }

        private RecursiveMultipleLayout RML
        {
            // Created by Attach and removed by Detach once no layout is left.
            get { return Properties[_rmlProperty] as RecursiveMultipleLayout;  }
            set
            {
                if (value != null)
                    Properties[_rmlProperty] = value;
                else
                    Properties.Remove(_rmlProperty);
            }
        }
        private static readonly object _rmlProperty = new object();

        private bool LayoutRunning
        {
            // Presence of the entry means a manual layout is running.
            get { return Properties[_layoutRunning] != null; }
            set
            {
                if (value)
                    Properties[_layoutRunning] = true;
                else
                    Properties.Remove(_layoutRunning);
            }
        }
        private static readonly object _layoutRunning = new object();

        internal bool IsTopLayout(ILOG.Diagrammer.GraphLayout.GraphLayout layout)
        {
            // With LayoutRecursively on, only the recursive layout itself counts as the top
            // layout; otherwise only this container's MultipleLayout does.
            RecursiveMultipleLayout rml = RML;
            if (LayoutRecursively)
                return layout == rml;

            return (rml != null && layout == rml.GetLayout(this));
        }

        private void Attach(ILOG.Diagrammer.GraphLayout.GraphLayout layout, bool first)
        {
            if (layout != null)
            {
                RecursiveMultipleLayout rml = RML;
                if (rml == null)
                {
                    // Created on the first attach, with the layout provider and the subgraph
                    // correction both bound to this container.
                    rml = new RecursiveMultipleLayout(new LayoutProvider(this));
                    rml.SubgraphCorrectionInterface = new SubgraphCorrection(this);
                    // required by hierarchical layout
                    rml.FirstGraphLayoutActive = RecursiveMultipleLayoutActivation.Mixed;
                    rml.SecondGraphLayoutActive = RecursiveMultipleLayoutActivation.Mixed;
                    // recursive candidate too
                    rml.Attach(this);
                    RML = rml;
                }
                
                // The layout goes into the first or second slot of this container's
                // MultipleLayout, and the slot's activity is copied from the matching property.
                MultipleLayout ml = (MultipleLayout)rml.GetLayout(this);
                if (first)
                {
                    ml.FirstGraphLayout = layout;
                    ml.FirstGraphLayoutActive = this.GraphLayoutActive;
                }
                else
                {
                    ml.SecondGraphLayout = layout;
                    ml.SecondGraphLayoutActive = this.LinkLayoutActive;
                }

                // Auto-layout settings are recomputed before the layout is attached. The layout's
                // property changes are then watched through LayoutPropertyChanged.
                UpdateAutoLayout();
                layout.Attach(this);

                layout.PropertyChanged += LayoutPropertyChanged;
            }
        }

        private void Detach(ILOG.Diagrammer.GraphLayout.GraphLayout layout, bool first)
        {
            if (layout != null)
            {
                // The layout is detached and its slot cleared. The caller has already updated the
                // property, and the both-null test below relies on that.
                layout.Detach();

                RecursiveMultipleLayout rml = RML;
                if (rml != null)
                {
                    MultipleLayout ml = (MultipleLayout)rml.GetLayout(this);
                    if (first)
                    {
                        ml.FirstGraphLayout = null;
                    }
                    else
                    {
                        ml.SecondGraphLayout = null;
                    }
                }

                if (this.GraphLayout == null && this.LinkLayout == null && rml != null)
                {
                    rml.Detach();
                    RML = null;
                }

                layout.PropertyChanged -= LayoutPropertyChanged;

                UpdateAutoLayout();
            }
        }

        private void InvalidateSubLayouts()
        {
            // Marks this container and every ancestor, so a PerformGraphLayout started at any of
            // them rebuilds sublayouts.
            for (GraphicContainer container = this; container != null; container = container.Parent)
            {
                container._flags = (byte)(container._flags | GraphicContainer.SUBLAYOUTS_INVALID);
            }
        }

        private void RefreshSubLayouts()
        {
            // The flag is cleared before the work. Afterwards the parent is refreshed as well, and
            // it returns early unless its own flag is set.
            if ((_flags & GraphicContainer.SUBLAYOUTS_INVALID) == 0)
                return;

            _flags = (byte)(_flags & ~GraphicContainer.SUBLAYOUTS_INVALID);

            RecursiveMultipleLayout rml = RML;
            if (rml != null)
            {
                // Walks the subgraph tree of the recursive layout's top graph model and rebuilds
                // the layout of each nested container.
                IGraphModel topmodel = rml.GetGraphModel();
                RefreshSubLayouts((LayoutProvider)rml.GetLayoutProvider(), topmodel, topmodel);
            }
            
            GraphicContainer cont = Parent;
            if (cont != null)
                cont.RefreshSubLayouts();
        }

        private void RefreshSubLayouts(LayoutProvider provider, IGraphModel topmodel, IGraphModel model)
        {
            // Subgraphs are visited depth-first, and each entry is cast to GraphicContainer.
            foreach (GraphicContainer c in model.Subgraphs)
            {
                IGraphModel submodel = topmodel.GetGraphModel(c);
                // just for the invalidate layout mechanism, don't build a whole hierarchy
                provider.SetPreferredLayout(submodel, null);
                // Clearing the cached preferred layout first makes LayoutProvider.GetGraphLayout
                // build a new MultipleLayout from the current container properties.
                provider.GetGraphLayout(submodel);
                RefreshSubLayouts(provider, topmodel, submodel);
            }
        }

        private void LayoutPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignored while a previous notification is being handled and while content is painted.
            // The recursion bit is reset in finally.
            if ((_flags & (GraphicContainer.BLOCK_RECURSION | GraphicContainer.IN_PAINT_CONTENT)) != 0)
            {
                return;
            }

            _flags = (byte)(_flags | GraphicContainer.BLOCK_RECURSION);
            try
            {
                RecursiveMultipleLayout rml = RML;
                // Changes raised while a layout is running, at the recursive level or at this
                // container's level, are ignored.
                if (rml != null && !rml.IsLayoutRunning())
                {
                    MultipleLayout ml = (MultipleLayout)rml.GetLayout(this);
                    if (ml != null && !ml.IsLayoutRunning())
                    {
                        // An AutoLayout change recomputes the auto-layout settings. Any other
                        // property except ParametersUpToDate marks sublayouts for rebuilding.
                        if (e.PropertyName == "AutoLayout")
                        {
                            UpdateAutoLayout();
                        }
                        else if (e.PropertyName != "ParametersUpToDate")
                        {
                            InvalidateSubLayouts();
                        }
                    }
                }
            }
            finally
            {
                _flags = (byte)(_flags & ~GraphicContainer.BLOCK_RECURSION);
            }
        }

        private void UpdateAutoLayout()
        {
            RecursiveMultipleLayout rml = RML;
            if (rml != null)
            {
                // A slot counts as automatic only when its layout exists, its AutoLayout is on and
                // the matching active flag is true. The handler is installed whenever AutoLayout
                // is on, even for an inactive slot. Example: a GraphLayout with AutoLayout on,
                // GraphLayoutActive false and no LinkLayout leaves gl and ll false, so automatic
                // layout is switched off.
                bool gl = this.GraphLayout != null && this.GraphLayout.AutoLayout;
                bool ll = this.LinkLayout != null && this.LinkLayout.AutoLayout;

                if (gl)
                {
                    if (!(this.GraphLayout.AutoLayoutHandler is AutoLayoutHandler))
                    {
                        this.GraphLayout.AutoLayoutHandler = new AutoLayoutHandler();
                    }
                    gl = gl && this.GraphLayoutActive;
                }
                if (ll)
                {
                    if (!(this.LinkLayout.AutoLayoutHandler is AutoLayoutHandler))
                    {
                        this.LinkLayout.AutoLayoutHandler = new AutoLayoutHandler();
                    }
                    ll = ll && this.LinkLayoutActive;
                }

                // Automatic layout is on when either slot qualifies. Each slot is marked Active or
                // Inactive for automatic runs on its own.
                if (gl || ll)
                {
                    rml.AutoLayout = true;
                    rml.FirstGraphLayoutActiveDuringAutoLayout = gl ? RecursiveMultipleLayoutActivation.Active : RecursiveMultipleLayoutActivation.Inactive;
                    rml.SecondGraphLayoutActiveDuringAutoLayout = ll ? RecursiveMultipleLayoutActivation.Active : RecursiveMultipleLayoutActivation.Inactive;
                }
                else
                {
                    rml.AutoLayout = false;
                    rml.FirstGraphLayoutActiveDuringAutoLayout = RecursiveMultipleLayoutActivation.Inactive;
                    rml.SecondGraphLayoutActiveDuringAutoLayout = RecursiveMultipleLayoutActivation.Inactive;
                }
            }
        }

        internal bool CanPerformGraphLayout()
        {
            // True when at least one layout is set; otherwise PerformGraphLayout returns early.
            return this.GraphLayout != null || this.LinkLayout != null;
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/SupportsGraphLayout/*'/>
		public virtual bool SupportsGraphLayout()
        {
            // Defaults to false, so the layout setters throw unless a subclass overrides this.
            return false;
        }

        /// <include file='Doc.xml' path='docs/members[@name="GraphicContainer"]/Dispose/*'/>
        protected override void Dispose(bool disposing)
        {
            // Each layout is first removed through its setter, which detaches it and may drop the
            // recursive layout. Only then is the layout disposed.
            base.Dispose(disposing);
            if (disposing)
            {
                ILOG.Diagrammer.GraphLayout.GraphLayout layout = this.GraphLayout;
                if (layout != null)
                {
                    this.GraphLayout = null;
                    layout.Dispose();
                }
                layout = this.LinkLayout;
                if (layout != null)
                {
                    this.LinkLayout = null;
                    layout.Dispose();
                }
            }
        }

        /// <summary>
        /// Supplies the MultipleLayout for each graph model of the recursive layout. It combines
        /// the graph and link layouts of a container and its ancestors, up to the owning container.
        /// </summary>
        private class LayoutProvider : DefaultLayoutProvider
        {
            private GraphicContainer _container;

            internal LayoutProvider(GraphicContainer container)
            {
                _container = container;
            }

            public override ILOG.Diagrammer.GraphLayout.GraphLayout GetGraphLayout(IGraphModel graphModel)
            {
                // A layout already cached for the model is reused. RefreshSubLayouts clears this
                // cache to force a rebuild.
                MultipleLayout ml = GetPreferredLayout(graphModel) as MultipleLayout;
                if (ml != null)
                    return ml;

                ILOG.Diagrammer.GraphLayout.GraphLayout layout = null;
                ILOG.Diagrammer.GraphLayout.GraphLayout linkLayout = null;
                bool active = true;
                bool linkactive = true;

                GraphicContainerAdapter adapter = graphModel as GraphicContainerAdapter;
                // Walks from the model's container up through parent adapters to the owning
                // container. Any inactive level makes the result inactive, and the nearest
                // non-null GraphLayout and LinkLayout are taken. Example: owner P has GraphLayout
                // L, and nested S has none and GraphLayoutActive false. For S's model, active
                // becomes false and layout becomes L.
                while (adapter != null)
                {
                    GraphicContainer container = adapter.GraphicContainer;
                    if (!container.GraphLayoutActive)
                    {
                        active = false;
                    }
                    if (!container.LinkLayoutActive)
                    {
                        linkactive = false;
                    }
                    if (layout == null && container.GraphLayout != null)
                    {
                        layout = container.GraphLayout;
                    }
                    if (linkLayout == null && container.LinkLayout != null)
                    {
                        linkLayout = container.LinkLayout;
                    }
                    if (container == _container)
                        break;
                    adapter = adapter.Parent as GraphicContainerAdapter;
                }

                adapter = graphModel as GraphicContainerAdapter;
                // Only the owning container's own model uses its layout objects directly; every
                // other model gets copies, so nested subgraphs do not share one layout instance.
                // In the example above, S gets a copy of L, marked inactive.
                bool clone = adapter == null || adapter.GraphicContainer != _container;
                if (clone)
                {
                    layout = Copy(layout);
                    linkLayout = Copy(linkLayout);
                }

                ml = new MultipleLayout(layout, linkLayout);
                // Graph model checking is switched off while the layout is attached and cached,
                // then switched back on.
                GraphModelData.Get(graphModel).InternalGraphModelChecking = false;
                ml.Attach(graphModel);
                SetPreferredLayout(graphModel, ml);
                GraphModelData.Get(graphModel).InternalGraphModelChecking = true;
                // The activity flags are applied after attaching.
                ml.FirstGraphLayoutActive = active;
                ml.SecondGraphLayoutActive = linkactive;
                return ml;
            }
        }

        /// <summary>
        /// Applies the first-slot layout of a MultipleLayout to a nested subgraph when that slot is
        /// in effect for the current run.
        /// </summary>
        private class SubgraphCorrection : ILOG.Diagrammer.GraphLayout.ISubgraphCorrection
        {
            private GraphicContainer _container;

            internal SubgraphCorrection(GraphicContainer container)
            {
                _container = container;
            }

            public void Correct(object subgraph, ILOG.Diagrammer.GraphLayout.GraphLayout layout, Rectangle2D oldBounds)
            {
                RecursiveMultipleLayout rml = _container.RML;
                MultipleLayout ml = layout as MultipleLayout;
                // Nothing happens without a recursive layout, a MultipleLayout and a first-slot
                // layout.
                if (rml != null && ml != null && ml.FirstGraphLayout != null)
                {
                    bool active = false;
                    // During a manual PerformGraphLayout, the slot's own activity decides.
                    // Otherwise the automatic-run settings decide: auto-layout must be on and the
                    // first slot marked Active.
                    if (_container.LayoutRunning)
                    {
                        active = ml.FirstGraphLayoutActive;
                    }
                    else
                    {
                        active = rml.AutoLayout &&
                            rml.FirstGraphLayoutActiveDuringAutoLayout == RecursiveMultipleLayoutActivation.Active;
                    }
                    if (active)
                    {
                        // Only subgraphs that implement INestedGraph are corrected.
                        INestedGraph b = subgraph as INestedGraph;
                        if (b != null)
                        {
                            // secondary layouts
                            b.CorrectSubgraph(ml.FirstGraphLayout);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// UpdateAutoLayout installs this handler on each automatic layout of this container. Its
        /// PerformAutoLayout has an empty body, so calls to it do nothing.
        /// </summary>
        internal class AutoLayoutHandler : IAutoLayoutHandler
        {
            #region IAutoLayoutHandler Members
            public void PerformAutoLayout(object layout, System.Collections.ArrayList objects)
            {
            }

            #endregion
        }
        #endregion
    }
}
