/*
 * Gives graphic containers their design-time behaviour: a designer, smart-tag action lists, an XML
 * serializer that leaves out one synthetic property, and two type converters for filters. The
 * designer listens for component removals once it is initialized. A removal of one of its
 * container's direct children, or of one of its container's layouts, is wrapped in a changing
 * notification before the removal and a changed notification after it. The fields pendingRemove,
 * pendingRemoveGL and pendingRemoveIsLinkLayout carry what the Removing handler saw to the Removed
 * handler. The property filters swap the GraphLayout and LinkLayout descriptors for private
 * designer properties, which keep layouts registered with the design container. A counter raised
 * by SuspendChangingEvents and lowered by ResumeChangingEvents mutes the children notifications,
 * so calls to the two must be paired.
 */
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.GraphLayout.Internal;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.Serialization;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Windows.Forms;
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;

namespace ILOG.Diagrammer.Design
{
    /// <include file='DocCommentXml/GraphicContainerDesigner.cs.xml' path="GraphicContainerDesigner_GraphicContainerDesigner/doc[@for='GraphicContainerDesigner']/*"  />
    public class GraphicContainerDesigner : GraphicObjectDesigner
    {
        /// <include file='DocCommentXml/GraphicContainerDesigner.cs.xml' path="GraphicContainerDesigner_GraphicContainerDesigner/doc[@for='GraphicContainerDesigner.GraphicContainerDesigner']/*"  />
        public GraphicContainerDesigner()
            : base()
        {
        }

        /// <summary>
        /// Initializes the designer with the specified component.
        /// </summary>
        /// <param name="component">
        /// The <see cref="System.ComponentModel.IComponent"/> to associate with the designer or Null if no component should be associated with the designer.
        /// </param>
        public override void Initialize(IComponent component)
        {
            // Base initialization runs first. The handlers are then attached so that removals
            // elsewhere in the design surface can be turned into change notifications for this
            // container.
            base.Initialize(component);
            IComponentChangeService changeService = ComponentChangeService;
            // Without a change service no handlers are attached, and removals go through without
            // the children or layout notifications.
            if (changeService != null)
            {
                changeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
                changeService.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
            }
        }

        /// <summary>
        /// Called to dispose of the designer's resources.
        /// </summary>
        /// <param name="disposing">true if the designer's resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Detaching works with fresh delegate instances because delegate removal matches on
            // target and method, not on object identity.
            base.Dispose(disposing);
            if (disposing)
            {
                // The service is fetched directly here rather than through the
                // ComponentChangeService property used in Initialize.
                IComponentChangeService ccService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                if (ccService != null)
                {
                    ccService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
                    ccService.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);
                }
            }
        }

        /// <summary>
        /// Adjusts the set of properties the component exposes through a TypeDescriptor.
        /// </summary>
        /// <param name="properties">An IDictionary containing the properties for the class of the component.</param>
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);
            // The descriptors are only replaced, and GraphState only added, when the container
            // supports graph layout. A container without that support keeps its original layout
            // descriptors, and PostFilterProperties then removes them.
            if (((GraphicContainer)GraphicObject).SupportsGraphLayout())
            {
                PropertyDescriptor pdesc = (PropertyDescriptor)properties["GraphLayout"];
                if (pdesc != null)
                {
                    // A descriptor created against the designer type shadows the component
                    // property, so property-grid edits go through the private GraphLayout property
                    // below. That property adds the new layout to the design container and removes
                    // the old one.
                    properties["GraphLayout"] =
                        TypeDescriptor.CreateProperty(typeof(GraphicContainerDesigner), pdesc,
                                                        new Attribute[0]);
                }

                // LinkLayout is shadowed in the same way and routed through the private LinkLayout
                // property.
                pdesc = (PropertyDescriptor)properties["LinkLayout"];
                if (pdesc != null)
                {
                    properties["LinkLayout"] =
                        TypeDescriptor.CreateProperty(typeof(GraphicContainerDesigner), pdesc,
                                                        new Attribute[0]);
                }

                // GraphState property
                properties["GraphState"] =
                    TypeDescriptor.CreateProperty(typeof(GraphicContainerDesigner), "GraphState",
                                                    typeof(int), new Attribute[0]);
            }
        }

        /// <summary>
        /// Adjusts the set of properties the component exposes through a TypeDescriptor.
        /// </summary>
        /// <param name="properties">An IDictionary containing the properties for the class of the component.</param>
        protected override void PostFilterProperties(IDictionary properties)
        {
            base.PostFilterProperties(properties);
            // LinkCrossings stays only on Group and Canvas; every other container loses it.
            if (!(GraphicObject is Group) && !(GraphicObject is Canvas))
            {
                properties.Remove("LinkCrossings");
            }
            // All six layout properties are removed when layout is unsupported. They are also
            // removed for a nested graph whose NestedGraphMode is not Subgraph, unless this
            // designer is the root designer. For example, such a nested graph edited by a non-root
            // designer loses GraphLayout, LinkLayout and the four flags, even though it supports
            // layout.
            if (!((GraphicContainer)GraphicObject).SupportsGraphLayout() ||
                (!(this is IRootDesigner) &&
                 GraphicObject is INestedGraph &&
                 ((INestedGraph)GraphicObject).NestedGraphMode != NestedGraphMode.Subgraph))
            {
                properties.Remove("GraphLayout");
                properties.Remove("LinkLayout");
                properties.Remove("GraphLayoutActive");
                properties.Remove("LinkLayoutActive");
                properties.Remove("ForceLayout");
                properties.Remove("LayoutRecursively");
            }
            // Data binding properties are shown only for containers that manage their own
            // children.
            if (!((GraphicContainer)GraphicObject).SupportsChildManagement)
            {
                properties.Remove("DataSource");
                properties.Remove("DataMembers");
            }
        }

        /// <summary>
        /// Number of outstanding suspensions; any value above zero mutes RaiseChildrenChanging and
        /// RaiseChildrenChanged. Two Suspend calls followed by one Resume leave the count at 1, so
        /// events stay muted. An extra Resume drives it below zero, and the events are then raised
        /// again.
        /// </summary>
        private int _suspendChanging;
        internal void SuspendChangingEvents()
        {
            ++_suspendChanging;
        }

        internal void ResumeChangingEvents()
        {
            --_suspendChanging;
        }

        /// <summary>
        /// Raises a ComponentChanging event for the graph container,that
        /// event blongs to the ComponentChangeService. Normally used when
        /// you are changing the children of a graph container. This method
        /// does nothing if <see cref="SuspendChangingEvents"/> is called.
        /// </summary>
        public virtual void RaiseChildrenChanging()
        {
            // Muted while a suspension is pending, so a batch of child edits can be reported by
            // the caller as a single change.
            if (_suspendChanging <= 0)
            {
                // Nothing is raised when the component has no children property under the expected
                // name.
                PropertyDescriptor desc = GetChildrenPropertyDescriptor();
                if (desc != null)
                {
                    ComponentChangeService.OnComponentChanging(Component, desc);
                }
            }
        }

        /// <summary>
        /// Returns a property descriptor for the property containing the
        /// children of the associated component.
        /// </summary>
        /// <returns>
        /// The children's property descriptor of null if not present.
        /// </returns>
        protected virtual PropertyDescriptor GetChildrenPropertyDescriptor()
        {
            // Looks up the descriptor by the name "Objects"; containers that expose their children
            // under another property must override this.
            return TypeDescriptor.GetProperties(Component)["Objects"];
        }

        /// <summary>
        /// Raises a ComponentChanged event for the graph container, that
        /// event belongs to the ComponentChangeService. Normally used after you
        /// have changed the children of a graph container. This method does
        /// nothing if <see cref="SuspendChangingEvents"/> is called.
        /// </summary>
        public virtual void RaiseChildrenChanged()
        {
            if (_suspendChanging <= 0)
            {
                PropertyDescriptor desc = GetChildrenPropertyDescriptor();
                if (desc != null)
                {
                    ComponentChangeService.OnComponentChanged(Component, desc,
                                                        null, null);
                }
            }
        }

        /// <summary>
        /// Every container designer receives removals for the whole design surface, so each branch
        /// first checks that the removed component belongs to this designer's container.
        /// </summary>
        private void OnComponentRemoving(object sender,
                                         ComponentEventArgs args)
        {
            if (args.Component is GraphicObject)
            {
                GraphicObject item = (GraphicObject)args.Component;
                GraphicContainer parent = item.Parent;
                // Only direct children count. A grandchild is handled by the designer of its own
                // parent.
                if (parent != null && parent == GraphicObject)
                {
                    RaiseChildrenChanging();
                    // Remembered so that OnComponentRemoved raises the matching changed event for
                    // this item and not for any other.
                    pendingRemove = item;
                }
            }
            else if (args.Component is GraphLayout.GraphLayout)
            {
                GraphLayout.GraphLayout gl = (GraphLayout.GraphLayout)
                                                args.Component;
                GraphicContainer gc = gl.GetGraphicContainer();
                if (gc != null && gc == GraphicObject && HasGraphLayout(gc))
                {
                    // Compares the removed layout against the LinkLayout slot to learn which
                    // property is changing. The flag carries that choice to OnComponentRemoved,
                    // where the layout may no longer be attached to its slot.
                    if (gl == gc.LinkLayout)
                    {
                        DiagramUtil.RaiseComponentChanging(gc, "LinkLayout");
                        pendingRemoveIsLinkLayout = true;
                    }
                    else
                    {
                        DiagramUtil.RaiseComponentChanging(gc, "GraphLayout");
                        pendingRemoveIsLinkLayout = false;
                    }
                    pendingRemoveGL = gl;
                }
            }
        }

        /// <summary>
        /// True only when layout is supported and the container still exposes a GraphLayout
        /// property after filtering. A nested graph whose layout properties were stripped therefore
        /// gets no layout change events.
        /// </summary>
        internal static bool HasGraphLayout(GraphicContainer container)
        {
            return container.SupportsGraphLayout() &&
                TypeDescriptor.GetProperties(container)["GraphLayout"] != null;
        }

        private GraphicObject pendingRemove;
        private GraphLayout.GraphLayout pendingRemoveGL;
        private bool pendingRemoveIsLinkLayout;
        /// <summary>
        /// Completes the pairing begun in OnComponentRemoving, using the fields that handler set.
        /// </summary>
        private void OnComponentRemoved(object sender,
                                        ComponentEventArgs args)
        {
            // The removal of this designer's own component is ignored; it is not a child change.
            if (args.Component == Component)
            {
                return;
            }
            if (args.Component is GraphicObject)
            {
                GraphicObject item = (GraphicObject)args.Component;
                // Only the item recorded during Removing triggers the changed event. A removal
                // that was not announced to this designer is skipped.
                if (item == pendingRemove)
                {
                    // The changed event is raised only while the item still reports a parent.
                    GraphicContainer parent = item.Parent;
                    if (parent != null)
                    {
                        RaiseChildrenChanged();
                    }
                }
            }
            else if (args.Component is GraphLayout.GraphLayout)
            {
                GraphLayout.GraphLayout gl = (GraphLayout.GraphLayout)
                                                args.Component;
                if (gl == pendingRemoveGL)
                {
                    // The container is taken from the layout itself here, rather than compared
                    // with GraphicObject as in the Removing handler.
                    GraphicContainer gc = gl.GetGraphicContainer();
                    if (gc != null && HasGraphLayout(gc))
                    {
                        // The Removing handler decided which property this is, and the same
                        // property name is reported in the changed event.
                        if (pendingRemoveIsLinkLayout)
                        {
                            DiagramUtil.RaiseComponentChanged(gc,
                                                                "LinkLayout");
                        }
                        else
                        {
                            DiagramUtil.RaiseComponentChanged(gc,
                                                                "GraphLayout");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the collection of components associated with the component
        /// managed by this designer.
        /// </summary>
        /// <value>
        /// A collection of components that are related to this designer's
        /// <see cref="ILOG.Diagrammer.GraphicObject"/> or
        /// <see cref="System.ComponentModel.IComponent"/>.
        /// </value>
        /// <example>
        /// When a class has interacting subcomponents, you can return a collection
        /// of these subcomponents through this property. If any subcomponent is
        /// deleted, all associated subcomponents are deleted with it.
        /// </example>
        public override ICollection AssociatedComponents
        {
            get
            {
                // Starts from the base associations and adds sited logical children and sited
                // layouts. Deleting the container in the designer then deletes these with it.
                ArrayList arrayList = new ArrayList(base.AssociatedComponents);
                GraphicContainer container = Component as GraphicContainer;
                foreach (GraphicObject child in container.LogicalChildren)
                {
                    // Children without a site are not components of the design container, so they
                    // are left out.
                    if (child.Site != null)
                    {
                        arrayList.Add(child);
                    }
                }
                // Layouts are added only when the container supports them and they are sited, that
                // is, registered with the design container.
                if (container.SupportsGraphLayout())
                {
                    if (container.GraphLayout != null &&
                        container.GraphLayout.Site != null)
                    {
                        arrayList.Add(container.GraphLayout);
                    }
                    if (container.LinkLayout != null &&
                        container.LinkLayout.Site != null)
                    {
                        arrayList.Add(container.LinkLayout);
                    }
                }
                return arrayList;
            }
        }

        /// <summary>
        /// Creates the pen to paint the drop highlights.
        /// </summary>
        /// <returns>A pen to draw the lines hightlighting the drop targets.</returns>
        protected virtual Pen CreateDropHighlightPen()
        {
            // The pen paints a small checkerboard of the highlight colour and black, with the
            // highlight size as its width. The caller owns it and must dispose it, as
            // OnPaintDropHightlight does.
            SelectionStyle selectionStyle = View.SelectionStyle;
            return new Pen(new HatchBrush(HatchStyle.SmallCheckerBoard,
                                            selectionStyle.HighlightColor,
                                            Color.Black),
                            selectionStyle.HighlightSize);
        }

        /// <summary>
        /// Gets a rectangle representing the drop highlight area.
        /// </summary>
        /// <returns>
        /// A <see cref="ILOG.Diagrammer.Rectangle2D"/> representing the render
        /// bounds for the object in view. The center of the rectangle is in the
        /// center of the graphic object geometry bounds.
        /// </returns>
        protected internal virtual Rectangle2D GetDropHighlightBounds()
        {
            // Render bounds are computed in the parent's coordinate space, so the transform starts
            // from the parent. A container without a parent cannot supply one.
            Transform t =
                GraphicObject.Parent.GetTransformToView(View);
            Rectangle2D rect =
                    GraphicObject.GetRenderBounds(t);
            // The rectangle is moved up and left by the highlight size, then enlarged by twice
            // that size plus one. This makes it enclose the pen stroke drawn around the container.
            float inflate = View.SelectionStyle.HighlightSize;
            rect.Offset(-inflate, -inflate);
            rect.Inflate(2 * inflate + 1f, 2 * inflate + 1f);
            return rect;
        }

        /// <summary>
        /// Paints over the component.
        /// </summary>
        /// <param name="g">The graphics surface to draw on.</param>
        protected internal virtual void
                OnPaintDropHightlight(Graphics g)
        {
            // An override that returns null turns off the drop highlight altogether.
            Pen p = CreateDropHighlightPen();
            if (p == null)
            {
                return;
            }
            DiagramView view = View;
            // The four corners of the geometry bounds are mapped through the geometry-to-view
            // transform and drawn as a polygon. The outline therefore follows rotation or skew,
            // which an axis-aligned rectangle would not.
            Transform transform =
                GraphicObject.GetGeometryToViewTransform(view);
            Point2D[] points =
                GeometryUtil.GetPointsFromRectangle(
                                GraphicObject.GeometryBounds);
            PointF[] pointsf = GeometryUtil.ConvertToPointF(points, transform);

            // Only the pen is disposed here; the hatch brush it was built from is not released by
            // this method.
            using (p)
            {
                g.DrawPolygon(p, pointsf);
            }
        }

        /// <summary>
        /// Target of the descriptor created in PreFilterProperties, so property-grid edits of
        /// GraphLayout land here instead of on the container directly.
        /// </summary>
        private GraphLayout.GraphLayout GraphLayout
        {
            get
            {
                return ((GraphicContainer)GraphicObject).GraphLayout;
            }
            set
            {
                GraphLayout.GraphLayout oldLayout = GraphLayout;
                PropertyDescriptor desc =
                    TypeDescriptor.GetProperties(Component)["GraphLayout"];
                // A new layout that is not yet sited is added to the design container first, so it
                // becomes a component that is sited and serialized.
                if (value != oldLayout && value != null && value.Site == null)
                {
                    DesignerHost.Container.Add(value);
                }
                // The assignment is bracketed by changing and changed events carrying the old and
                // new values. When the same layout is assigned again, the events still fire but
                // nothing is added or removed.
                RaiseComponentChanging(desc);
                ((GraphicContainer)GraphicObject).GraphLayout = value;
                RaiseComponentChanged(desc, oldLayout, value);
                // The old layout is removed from the design container only after the swap, and
                // only if it was sited. Its removal then passes through OnComponentRemoving and
                // OnComponentRemoved.
                if (value != oldLayout && oldLayout != null &&
                    oldLayout.Site != null)
                {
                    DesignerHost.Container.Remove(oldLayout);
                }
            }
        }

        /// <summary>
        /// Follows the same add, notify, assign, notify, remove sequence as GraphLayout, applied to
        /// the LinkLayout slot.
        /// </summary>
        private GraphLayout.GraphLayout LinkLayout
        {
            get
            {
                return ((GraphicContainer)GraphicObject).LinkLayout;
            }
            set
            {
                GraphLayout.GraphLayout oldLayout = LinkLayout;
                PropertyDescriptor desc =
                    TypeDescriptor.GetProperties(Component)["LinkLayout"];
                if (value != oldLayout && value != null && value.Site == null)
                {
                    DesignerHost.Container.Add(value);
                }
                RaiseComponentChanging(desc);
                ((GraphicContainer)GraphicObject).LinkLayout = value;
                RaiseComponentChanged(desc, oldLayout, value);
                if (value != oldLayout && oldLayout != null &&
                    oldLayout.Site != null)
                {
                    DesignerHost.Container.Remove(oldLayout);
                }
            }
        }

        /// <summary>
        /// Hidden from the grid and design-only. It exposes the container's graph state as an
        /// integer through the adapter, and GraphicContainerXmlSerializer skips it when writing
        /// XML.
        /// </summary>
        [Browsable(false), DesignOnly(true)]
        public int GraphState
        {
            get
            {
                return GraphicContainerAdapter.GetGraphState(
                                            (GraphicContainer)GraphicObject);
            }
            set
            {
                GraphicContainerAdapter.SetGraphState(
                                            (GraphicContainer)GraphicObject,
                                            value);
            }
        }

        /// <summary>
        /// Gets the designer action list collection associated with the
        /// Graphical object.
        /// </summary>
        /// <returns>
        /// The specific action list collection.
        /// </returns>
        protected internal override DesignerActionList CreateActionList()
        {
            // Container designers get the layout actions on top of the common graphic-object
            // actions.
            return new GraphicContainerActionList(this, Component);
        }
    }

    /// <summary>
    /// Builds the smart-tag panel for a graphic object. Each entry appears only if the matching
    /// property exists and is browsable after the designer's property filtering.
    /// </summary>
    internal class GraphicObjectActionList : DesignerActionList
    {
        private GraphicObject _object;
        private IDesignerHost _host;
        private GraphicObjectDesigner _designer;

        public GraphicObjectActionList(GraphicObjectDesigner designer, IComponent component) 
            : base(component)
        {
            _designer = designer;
            _object = component as GraphicObject;
            // The host may be null when no IDesignerHost service is available; the Text setter
            // passes it on as is.
            _host = GetService(typeof(IDesignerHost)) as IDesignerHost;
        }

        /// <summary>
        /// A property that filtering has removed counts as not browsable, so its action is hidden
        /// rather than failing.
        /// </summary>
        protected virtual bool IsPropertyBrowsable(string property)
        {
            PropertyDescriptor pdesc = TypeDescriptor.GetProperties(Component)[property];
            if (pdesc == null)
            {
                return false;
            }
            return pdesc.IsBrowsable;
        }

        protected GraphicObjectDesigner Designer
        {
            get { return _designer; }
        }

        protected IDesignerHost Host
        {
            get { return _host; }
        }

        protected GraphicObject GraphicObject
        {
            get { return (GraphicObject)Component; }
        }

        /// <summary>
        /// The smart-tag Text item is bound to this property by name. Its setter sets the object's
        /// Text through the designer's SetProperty helper instead of assigning it directly.
        /// </summary>
        public string Text
        {
            get { return _object.Text; }
            set 
            {
                GraphicObjectDesigner.SetProperty(_host, _object, value, "Text", 
                    ILOG.Diagrammer.Properties.Resources.GraphicObjectDesigner_Text_Description); 
            }
        }

        /// <summary>
        /// Opens the editor registered for the Anchors property of the component.
        /// </summary>
        public void EditAnchors()
        {
            EditorService.EditValue(Component.Site, Component, "Anchors");
        }

        public void EditFilters()
        {
            EditorService.EditValue(Component.Site, Component, "Filter");
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection col = new DesignerActionItemCollection();
            // Items are added in a fixed order: Text, Edit Filters, then Edit Anchors. Method
            // items are bound by name through reflection on this list, so renaming EditFilters or
            // EditAnchors breaks them. The final true also shows each method as a designer verb.
            if (IsPropertyBrowsable("Text"))
            {
                col.Add(new DesignerActionPropertyItem("Text",
                    ILOG.Diagrammer.Properties.Resources.GraphicObjectDesigner_Text_PropertyItem,
                    ILOG.Diagrammer.Properties.Resources.GraphicObjectDesigner_AppearanceCategory,
                    ILOG.Diagrammer.Properties.Resources.GraphicObjectDesigner_Text_Description));
            }
            if (IsPropertyBrowsable("Filter"))
            {
                col.Add(new DesignerActionMethodItem(this, "EditFilters", 
                    ILOG.Diagrammer.Properties.Resources.GraphicObjectDesigner_EditFilters_MethodItem,
                    ILOG.Diagrammer.Properties.Resources.GraphicObjectDesigner_AppearanceCategory,
                    ILOG.Diagrammer.Properties.Resources.GraphicObjectDesigner_EditFilters_Description,
                    true));
            }
            if (IsPropertyBrowsable("Anchors"))
            {
                col.Add(new DesignerActionMethodItem(this, "EditAnchors",
                    ILOG.Diagrammer.Properties.Resources.GraphicObjectDesigner_EditAnchors_MethodItem,
                    ILOG.Diagrammer.Properties.Resources.GraphicObjectDesigner_BehaviorCategory,
                    ILOG.Diagrammer.Properties.Resources.GraphicObjectDesigner_EditAnchors_Description,
                    true));
            }
            return col;
        }
    }

    internal class GraphicContainerActionList : GraphicObjectActionList
    {
        internal GraphicContainerActionList(GraphicObjectDesigner designer, IComponent component) 
            : base(designer, component)
        {
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection col = base.GetSortedActionItems();
            // The layout actions depend on GraphLayout being browsable, so containers whose layout
            // properties were stripped by PostFilterProperties get no layout entries.
            if (IsPropertyBrowsable("GraphLayout"))
            {
                col.Add(new DesignerActionMethodItem(this, "PerformGraphLayout",
                    ILOG.Diagrammer.Properties.Resources.GraphicContainerDesigner_PerformGraphLayout_MethodItem,
                    ILOG.Diagrammer.Properties.Resources.GraphicContainerDesigner_GraphLayoutCategory,
                    ILOG.Diagrammer.Properties.Resources.GraphicContainerDesigner_PerformGraphLayout_Description,
                    true));
                col.Add(new DesignerActionMethodItem(this, "ConfigureGraphLayout",
                    ILOG.Diagrammer.Properties.Resources.GraphicContainerDesigner_ConfigureGraphLayout_MethodItem,
                    ILOG.Diagrammer.Properties.Resources.GraphicContainerDesigner_GraphLayoutCategory,
                    ILOG.Diagrammer.Properties.Resources.GraphicContainerDesigner_ConfigureGraphLayout_Description,
                    true));
            }
            return col;
        }

        /// <summary>
        /// Called by name from the smart-tag item; it runs the container's layout immediately.
        /// </summary>
        public void PerformGraphLayout()
        {
            ((GraphicContainer)Component).PerformGraphLayout();
        }

        public void ConfigureGraphLayout()
        {
            GraphLayoutConfigurationDialog dialog = new GraphLayoutConfigurationDialog();
            dialog.GraphicContainer = (GraphicContainer)Component;
            // The IDE's UI service is preferred for showing the dialog. When that service is
            // missing, the dialog is shown modally on its own.
            IUIService uiService = (IUIService)Designer.DesignerHost.GetService(typeof(IUIService));
            if (uiService != null)
            {
                uiService.ShowDialog(dialog);
            }
            else
            {
                dialog.ShowDialog();
            }
        }
    }

    /// <summary>
    /// Writes container XML as the base serializer does, except for the GraphState property.
    /// </summary>
    internal class GraphicContainerXmlSerializer : ObjectXmlSerializer
    {
        protected override void SerializeProperty(XmlSerializationManager manager, object instance,
                                                  XmlDocument document, XmlElement parent,
                                                  PropertyDescriptor pdesc)
        {
            // Never serialize GraphState, because it is synthetic.
            if (pdesc.Name == "GraphState") return;
            // Every other property is written by the base serializer unchanged.
            base.SerializeProperty(manager, instance, document, parent, pdesc);
        }
    }

    /// <summary>
    /// Makes filter effects serializable as code through their parameterless constructor. Passing
    /// false for isComplete tells the serializer that the instance's properties must still be
    /// written after construction.
    /// </summary>
    internal class FilterEffectConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, 
                                         System.Globalization.CultureInfo culture,
                                         object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                // The constructor is looked up on the runtime type of the value, so each effect
                // subclass is recreated as itself.
                System.Reflection.ConstructorInfo constructorInfo =
                    value.GetType().GetConstructor(new Type[]{});
                return new InstanceDescriptor(constructorInfo, null, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Shows a filter in the property grid as "(none)" or "(Filter)". For code serialization it
    /// always describes a parameterless Filter constructor.
    /// </summary>
    internal class FilterConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            else if (destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, 
                                         System.Globalization.CultureInfo culture,
                                         object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                // Unlike FilterEffectConverter, this uses the Filter type itself and not the
                // value's runtime type. Any further state is left to property serialization, since
                // isComplete is false.
                System.Reflection.ConstructorInfo constructorInfo =
                            typeof(Filter).GetConstructor(new Type[]{});
                return new InstanceDescriptor(constructorInfo, null, false);
            }
            else if (destinationType == typeof(string))
            {
                // A null filter displays as "(none)". Any non-null filter displays as "(Filter)",
                // whatever its contents.
                if (value == null)
                {
                    return "(none)";
                }
                return "(Filter)";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
