/*
 * Static helpers that let diagram editing code change graphic objects while keeping a design-time
 * host informed. Insert, remove and reparent operations wrap their work in a designer transaction.
 * They bracket each change with changing and changed notifications, routed through the object's
 * designer or the component change service. They also add or remove objects, anchors and graph
 * layouts from the design IContainer recursively. Query helpers climb the Parent or LogicalParent
 * chain to decide what can be selected, dropped on, connected to, moved, resized or copied, and to
 * find sites, hosts and views. Cloning round-trips objects through the XML serializer, and
 * translation filters nested selections and orders links before other objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.Serialization;
using ILOG.Diagrammer.Windows.Forms;

using ILOG.Diagrammer.Properties;

namespace ILOG.Diagrammer.Util
{
    internal class DiagramUtil
    {
        /// <summary>
        /// Renders obj into a 16x16 toolbox image on a white background. The object's render
        /// bounds, measured with the fresh context's transform, are mapped onto the square at (1,1)
        /// with side 14, which leaves a one-pixel margin on each side. For a 30x60 object the
        /// transform is built from (x,y,30,60) to (1,1,14,14). Returns null when the bounds are
        /// invalid, so callers must handle a missing image.
        /// </summary>
        internal static Bitmap CreateToolboxBitmapFromGraphicObject(GraphicObject obj)
        {
            int size = 16;
            Bitmap bitmap = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                using (DrawingContext context = new DrawingContext(g))
                {
                    Rectangle2D rb = obj.GetRenderBounds(context.Transform);
                    if (rb.IsInvalid)
                        return null;
                    Rectangle2D r = new Rectangle2D(1, 1, size - 2, size - 2);
                    context.PushTransform(new Transform(rb, r, true));
                    obj.Paint(context);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Looks up an embedded bitmap named after the type; a type Widget yields the resource name
        /// Widget.bmp.
        /// </summary>
        internal static Bitmap GetToolboxItemBitmapFromResources(Type type)
        {
            return GetToolboxItemBitmapFromResources(type, type.Name + ".bmp");
        }

        internal static Bitmap GetToolboxItemBitmapFromResources(Type type, string resourceName)
        {
            try
            {
                // GetManifestResourceStream(Type, string) prefixes the name with the type's
                // namespace, so Widget in namespace N is found as N.Widget.bmp. A missing resource
                // gives a null stream and so a null bitmap. Any exception while opening or
                // decoding is swallowed and also yields null.
                Stream s = type.Module.Assembly.GetManifestResourceStream(type, resourceName);
                return s != null ? new Bitmap(s) : null;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Adds obj as a child of container at index, as a single undoable designer step whose
        /// description is built from the object's type name. Indices from 0 to
        /// LogicalChildren.Count inclusive insert at that position; with 3 children, index 3
        /// appends at the end. Anything else, such as the -1 used by AddGraphicObject or 5, falls
        /// back to AddChild.
        /// </summary>
        internal static void InsertGraphicObject(GraphicContainer container, GraphicObject obj, int index)
        {
            string desc = string.Format(Resources.ViewInteractor_CreateObjectTransactionDescription, obj.GetType().Name);
            // onlyIfNeeded is true, so when the host already has an open transaction t is null and
            // the change becomes part of the outer one; hence the null check before Commit. If an
            // exception escapes before Commit, disposing the uncommitted transaction cancels it.
            using (DesignerTransaction t = CreateTransaction(container.Site, desc, true))
            {
                RaiseChildrenChanging(container);
                // The design container comes from the target container's own site or from its
                // nearest sited Parent. obj, with its anchors, layouts and descendants, is sited
                // there before being inserted. With no sited ancestor the object is inserted
                // unsited.
                IContainer c = FindContainer(container);
                if (c != null)
                    SiteGraphicObject(obj, c);
                if (index >= 0 && index <= container.LogicalChildren.Count)
                    container.InsertChild(index, obj);
                else
                    container.AddChild(obj);
                RaiseChildrenChanged(container);
                if (t != null)
                    t.Commit();
            }

        }
        internal static void AddGraphicObject(GraphicContainer container, GraphicObject obj)
        {
            InsertGraphicObject(container, obj, -1);
        }

        internal static void RemoveGraphicObject(GraphicContainer container, GraphicObject obj)
        {
            // Mirror of InsertGraphicObject: the child is detached first, then it and everything
            // it carries are removed from the design container, all inside one transaction unless
            // one is already open.
            string desc = string.Format(Resources.ViewInteractor_RemoveObjectTransactionDescription, obj.GetType().Name);
            using (DesignerTransaction t = CreateTransaction(container.Site, desc, true))
            {
                RaiseChildrenChanging(container);
                container.RemoveChild(obj);
                // FindContainer checks obj's own Site first, so a sited child still resolves its
                // design container after RemoveChild. Otherwise it climbs obj's Parent chain, and
                // when no site is found nothing is unsited.
                IContainer c = FindContainer(obj);
                if (c != null)
                    UnSiteGraphicObject(obj, c);
                RaiseChildrenChanged(container);
                if (t != null)
                    t.Commit();
            }
        }

        /// <summary>
        /// Appends each anchor not already in obj.Anchors, so an anchor passed twice or already
        /// present is added once. It then sites any unsited anchor of obj when obj lives in a
        /// design container. The Anchors property change is announced before and after so the
        /// designer can record it.
        /// </summary>
        internal static void AddAnchors(GraphicObject obj, params Anchor[] anchors)
        {
            RaiseComponentChanging(obj, "Anchors");
            foreach (Anchor a in anchors)
            {
                if (!obj.Anchors.Contains(a))
                    obj.Anchors.Add(a);
            }
            SiteGraphicObjectAnchors(obj);
            RaiseComponentChanged(obj, "Anchors");
        }

        /// <summary>
        /// Removes each given anchor from obj.Anchors when present. When obj is sited, it also
        /// removes each given anchor that has a site from obj's design container, even if the
        /// anchor was not in the list. Notifications bracket the whole batch rather than each
        /// anchor.
        /// </summary>
        internal static void RemoveAnchors(GraphicObject obj, params Anchor[] anchors)
        {
            RaiseComponentChanging(obj, "Anchors");

            IContainer container = (obj != null && obj.Site != null) ? obj.Site.Container : null;
            foreach (Anchor a in anchors)
            {
                if (obj.Anchors.Contains(a))
                    obj.Anchors.Remove(a);
                if (container != null && a.Site != null)
                    container.Remove(a);
            }
            RaiseComponentChanged(obj, "Anchors");
        }

        /// <summary>
        /// Adds every unsited anchor of obj to the container of obj's own site, and does nothing
        /// when obj is unsited. Unlike AddAnchors it raises no change notifications.
        /// </summary>
        internal static void SiteGraphicObjectAnchors(GraphicObject obj)
        {
            if (obj.Site == null || obj.Site.Container == null)
                return;
            foreach (Anchor a in obj.Anchors)
            {
                if (a.Site == null)
                    obj.Site.Container.Add(a);
            }
        }

        /// <summary>
        /// Adds layout to the design container only when it is not yet sited and obj reports
        /// SupportsGraphLayout; any null argument makes it a no-op. linkLayout selects which
        /// property, LinkLayout or GraphLayout, is reported as changed. That name must be a
        /// property of obj, or RaiseComponentChanging throws when a change service exists.
        /// </summary>
        internal static void SiteGraphLayout(GraphicContainer obj, GraphLayout.GraphLayout layout, bool linkLayout, IContainer container)
        {
            if (layout != null && layout.Site == null && obj != null && container != null && obj.SupportsGraphLayout())
            {
                RaiseComponentChanging(obj, linkLayout ? "LinkLayout" : "GraphLayout");
                container.Add(layout);
                RaiseComponentChanged(obj, linkLayout ? "LinkLayout" : "GraphLayout");
            }
        }

        /// <summary>
        /// Inverse of SiteGraphLayout: removes a sited layout from the design container under the
        /// same conditions and with the same notifications.
        /// </summary>
        internal static void UnsiteGraphLayout(GraphicContainer obj, GraphLayout.GraphLayout layout, bool linkLayout, IContainer container)
        {
            if (layout != null && layout.Site != null && obj != null && container != null && obj.SupportsGraphLayout())
            {
                RaiseComponentChanging(obj, linkLayout ? "LinkLayout" : "GraphLayout");
                container.Remove(layout);
                RaiseComponentChanged(obj, linkLayout ? "LinkLayout" : "GraphLayout");
            }
        }

        /// <summary>
        /// Convenience overload that uses obj's own site container; an unsited obj is ignored.
        /// </summary>
        internal static void SiteGraphLayout(GraphicContainer obj, GraphLayout.GraphLayout layout, bool linkLayout)
        {
            if (obj != null && obj.Site != null)
            {
                SiteGraphLayout(obj, layout, linkLayout, obj.Site.Container);
            }
        }
        
        /// <summary>
        /// Lets the object's designer apply defaultValues as for a newly created component; objects
        /// without a designer are left unchanged.
        /// </summary>
        internal static void InitializeNewGraphicObject(GraphicObject obj, IDictionary defaultValues)
        {
            GraphicObjectDesigner designer = GraphicObjectDesigner.GetDesigner(obj);
            if (designer != null)
                designer.InitializeNewComponent(defaultValues);
        }

        /// <summary>
        /// Sites a single object, not its children, in container, and leaves an object that already
        /// has a site as it is. A non-empty Name is tried first. If adding under that name throws,
        /// for example because the name is taken, the object is added without a name.
        /// </summary>
        private static void AddGraphicObjectToIContainer(GraphicObject obj, IContainer container)
        {
            if (obj.Site != null)
                return;
            if (!string.IsNullOrEmpty(obj.Name))
            {
                try
                {
                    container.Add(obj, obj.Name);
                }
                catch (Exception)
                {
                    // we might have a problem with the name (i.e. already used in the IContainer)
                    container.Add(obj);
                }
            }
            else
                container.Add(obj);
            obj.Name = null;
        }

        /// <summary>
        /// Sites obj and everything it owns, depth first: its unsited anchors, then its GraphLayout
        /// and LinkLayout, then each logical child recursively, and finally obj itself. A container
        /// therefore reaches the design container only after all of its descendants. The finally
        /// block makes sure the children-changed notification follows even if siting a child
        /// throws.
        /// </summary>
        internal static void SiteGraphicObject(GraphicObject obj, IContainer container)
        {
            if (obj.Anchors.Count > 0)
            {
                RaiseComponentChanging(obj, "Anchors");
                foreach (Anchor anchor in obj.Anchors)
                {
                    if (anchor.Site == null)
                        container.Add(anchor);
                }
                RaiseComponentChanged(obj, "Anchors");
            }

            GraphicContainer gc = obj as GraphicContainer;
            if (gc != null)
            {
                SiteGraphLayout(gc, gc.GraphLayout, false, container);
                SiteGraphLayout(gc, gc.LinkLayout, true, container);

                RaiseChildrenChanging(gc);
                try
                {
                    foreach (GraphicObject child in gc.LogicalChildren)
                        SiteGraphicObject(child, container);
                }
                finally
                {
                    RaiseChildrenChanged(gc);
                }
            }
            AddGraphicObjectToIContainer(obj, container);
        }

        /// <summary>
        /// Reverses SiteGraphicObject in the opposite order: obj is removed first, then its sited
        /// anchors, its layouts and, recursively, its logical children. The Anchors notifications
        /// are raised even when obj has no anchors.
        /// </summary>
        internal static void UnSiteGraphicObject(GraphicObject obj, IContainer container)
        {
            if (obj.Site != null)
                container.Remove(obj);

            RaiseComponentChanging(obj, "Anchors");
            foreach (Anchor anchor in obj.Anchors)
            {
                if (anchor.Site != null)
                    container.Remove(anchor);
            }
            RaiseComponentChanged(obj, "Anchors");

            if (obj is GraphicContainer)
            {
                GraphicContainer gc = (GraphicContainer)obj;
                
                UnsiteGraphLayout(gc, gc.GraphLayout, false, container);
                UnsiteGraphLayout(gc, gc.LinkLayout, true, container);

                RaiseChildrenChanging(gc);
                try
                {
                    foreach (GraphicObject child in gc.LogicalChildren)
                    {
                        // Each child is removed here and then passed to the recursive call, whose
                        // own Site check skips the removal if the site was already cleared.
                        if (child.Site != null)
                            container.Remove(child);
                        UnSiteGraphicObject(child, container);
                    }
                }
                finally
                {                    
                    RaiseChildrenChanged(gc);
                }
            }
        }

        /// <summary>
        /// Removes many objects with one update per parent. Objects are grouped by Parent; those
        /// with no parent, or whose parent does not support child management, are skipped and
        /// neither removed nor disposed. For a and b in container P and c in Q, P gets
        /// RemoveChildren([a, b]) inside one BeginUpdate/EndUpdate pair and Q gets [c]. With
        /// dispose set, each removed object is disposed after RemoveChildren and before EndUpdate.
        /// This method opens no designer transaction itself.
        /// </summary>
        internal static void RemoveObjects(IEnumerable<GraphicObject> objects, bool dispose)
        {
            Dictionary<GraphicContainer, List<GraphicObject>> containers = new Dictionary<GraphicContainer, List<GraphicObject>>();
            foreach (GraphicObject obj in objects)
            {
                GraphicContainer container = obj.Parent;
                if (container != null && container.SupportsChildManagement)
                {
                    List<GraphicObject> cobjs;
                    if (!containers.TryGetValue(container, out cobjs))
                    {
                        cobjs = new List<GraphicObject>();
                        containers[container] = cobjs;
                    }
                    cobjs.Add(obj);
                }
            }
            foreach (KeyValuePair<GraphicContainer, List<GraphicObject>> e in containers)
            {
                GraphicContainer container = e.Key;
                GraphicObject[] cobjs = e.Value.ToArray();
                container.BeginUpdate();
                container.RemoveChildren(cobjs);
                if (dispose)
                {
                    foreach (GraphicObject obj in cobjs)
                        obj.Dispose();
                }
                container.EndUpdate();
            }
        }

        /// <summary>
        /// Returns deep copies of objs by serializing them to XML in memory and reading them back.
        /// First, a link whose anchor owner lies outside the set gets DontSerializeStartAnchor or
        /// DontSerializeEndAnchor set for that end. The finally block clears those flags on the
        /// originals whether or not serialization succeeds. Results come in deserialized order, and
        /// a deserialized item that is not a GraphicObject makes ToArray throw.
        /// </summary>
        internal static IList<GraphicObject> CloneGraphicObjects(IList<GraphicObject> objs)
        {
            DiagramUtil.PrepareLinksForDuplication((ICollection)objs);
            try
            {
                using (MemoryStream stream = new MemoryStream(4096))
                {
                    DiagramXmlSerializer serializer = new DiagramXmlSerializer();
                    ArrayList list = new ArrayList((ICollection)objs);
                    serializer.Serialize(list, stream);
                    // The stream must be rewound before reading back what was just written.
                    stream.Position = 0;
                    list = (ArrayList)serializer.Deserialize(stream);
                    return new List<GraphicObject>((GraphicObject[])list.ToArray(typeof(GraphicObject)));
                }
            }
            finally
            {
                DiagramUtil.CleanupDuplicatedLinks((ICollection)objs);
            }
        }


        /// <summary>
        /// Places obj in target at a point given in view coordinates. The point goes through the
        /// inverse of target's logical-to-view transform. If the view shows target scaled by 2 and
        /// shifted by (10,10), view point (30,50) becomes (10,20). Names on obj, its anchors and
        /// its logical descendants are cleared first. Throws for a null target or one that does not
        /// manage children; an InvalidOperationException from the insertion is swallowed.
        /// </summary>
        internal static void AddGraphicObject(IDiagramView view, Point2D location, GraphicObject obj, GraphicContainer target)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            
            if (!target.SupportsChildManagement)
                throw new System.NotSupportedException("Cannot add a graphic object to this container !");
            
            Transform t = target.GetLogicalTransformToView(view);
            t = t.Inverse();
            location = t.TransformPoint(location);
            obj.Location = location;

            CleanNames(obj);

            try
            {
                DiagramUtil.AddGraphicObject(target, obj);
            }
            catch (InvalidOperationException)
            {
                // might happen
            }
        }

        /// <summary>
        /// Moves objToReparent into target at a view point, converted as in AddGraphicObject, then
        /// reparents the links affected by the move. Each container whose children change is
        /// recorded in changing when its changing notification is raised. At the end all of them
        /// receive the changed notification, in that order. When the current logical parent already
        /// is target, the object is only relocated and no link is touched.
        /// </summary>
        internal static void Reparent(IDiagramView view, Point2D location, GraphicObject objToReparent, GraphicContainer target)
        {
            if (target == null)
                throw new ArgumentNullException("target");

            if (!target.SupportsChildManagement)
                throw new System.NotSupportedException("Cannot reparent a graphic object into this container !");

            
            Transform t = target.GetLogicalTransformToView(view);
            t = t.Inverse();
            location = t.TransformPoint(location);

            // A current parent that does not support child management is treated as null, so the
            // object is not removed from it. target has already passed that check, so
            // destinationParent is target.
            GraphicContainer originalParent = (objToReparent.LogicalParent != null && objToReparent.LogicalParent.SupportsChildManagement) ? objToReparent.LogicalParent : null;
            GraphicContainer destinationParent = (target != null && target.SupportsChildManagement) ? target : null;

            try
            {
                List<GraphicContainer> changing = new List<GraphicContainer>();
                // removing object from origin
                if (originalParent != null && !ReferenceEquals(originalParent, destinationParent))
                {
                    changing.Add(originalParent);
                    RaiseChildrenChanging(originalParent);
                    originalParent.RemoveChild(objToReparent);
                }
                
                // setting the new location
                RaiseLocationChanging(objToReparent);
                objToReparent.Location = location;
                RaiseLocationChanged(objToReparent);

                if (destinationParent != null && !ReferenceEquals(originalParent, destinationParent))
                {
                    changing.Add(destinationParent);
                    RaiseChildrenChanging(destinationParent);
                    // adding to new parent
                    destinationParent.AddChild(objToReparent);
                }

                // Links ending on the moved object, and for a container links ending on any
                // logical descendant, may now have a different lowest common ancestor. Each goes
                // to ReparentLink with the shared changing list, so no container gets a second
                // changing notification.
                if (!ReferenceEquals(originalParent, destinationParent))
                {
                    // reparenting connected links
                    ReadOnlyCollection<ILink> links = objToReparent.GetLinks(LinkType.StartingOrEnding);
                    GraphicContainer container = objToReparent as GraphicContainer;
                    foreach (ILink l in links)
                    {
                        ReparentLink(view, changing, l);
                    }
                    // reparenting intra graph links
                    if (container != null)
                    {
                        ReparentIntergraphLinks(view, container, changing);
                    }
                }

                foreach (GraphicContainer gc in changing)
                    RaiseChildrenChanged(gc);
            }
            catch (InvalidOperationException)
            {
                // might happen
            }
        }

        /// <summary>
        /// Walks every logical descendant of c depth first and reparents each link that starts or
        /// ends on one of them.
        /// </summary>
        private static void ReparentIntergraphLinks(IDiagramView view, GraphicContainer c, List<GraphicContainer> changing)
        {
            ReadOnlyCollection<ILink> links;
            GraphicContainer container;
            foreach (GraphicObject child in c.LogicalChildren)
            {
                links = child.GetLinks(LinkType.StartingOrEnding);
                foreach (ILink l in links)
                {
                    ReparentLink(view, changing, l);
                }
                container = child as GraphicContainer;
                if (container != null)
                {
                    ReparentIntergraphLinks(view, container, changing);
                }
            }
        }

        /// <summary>
        /// Entry point for a single link: after ReparentLink, raises the changed notification for
        /// each container it touched.
        /// </summary>
        internal static void ReparentLink(IDiagramView view, ILink ilink)
        {
            List<GraphicContainer> changing = new List<GraphicContainer>();
            ReparentLink(view, changing, ilink);
            foreach (GraphicContainer container in changing)
                RaiseChildrenChanged(container);
        }

        /// <summary>
        /// Moves a link into the container that should own it, or raises it above its ends. The
        /// target is the lowest common logical ancestor of the owners of the start and end anchors,
        /// where an unanchored end counts as the link itself. That ancestor is climbed until a
        /// container supporting link reparenting is found. Nothing happens unless both the current
        /// and the target parent support child management and link reparenting. A container gets
        /// its changing notification only the first time it is added to changing.
        /// </summary>
        private static void ReparentLink(IDiagramView view, List<GraphicContainer> changing, ILink ilink)
        {
            GraphicObject obj = (GraphicObject)ilink;
            GraphicContainer originalParent = obj.LogicalParent;
            if (originalParent == null || !originalParent.SupportsChildManagement || !originalParent.SupportsLinkReparenting)
                return;

            GraphicObject source = (ilink.StartAnchor != null) ? ilink.StartAnchor.Owner : null;
            GraphicObject destination = (ilink.EndAnchor != null) ? ilink.EndAnchor.Owner : null;
            GraphicContainer destinationParent = null;
            if (source == null)
                source = obj;
            if (destination == null)
                destination = obj;
            
            if (source != null && destination != null)
            {
                destinationParent = GetLowestCommonAncestor(destination, source);
                while (destinationParent != null && !destinationParent.SupportsLinkReparenting)
                    destinationParent = destinationParent.LogicalParent;
            }
            
            if (destinationParent == null || !destinationParent.SupportsChildManagement || !destinationParent.SupportsLinkReparenting)
                return;

            if (!ReferenceEquals(destinationParent, originalParent))
            {
                // reparent
                ILOG.Diagrammer.Graphic.Link link = obj as ILOG.Diagrammer.Graphic.Link;
                bool needTransform = false;
                Transform t = Transform.Identity;
                // Only a Link with free points has its points converted, using the transform from
                // obj.Parent to destinationParent. When that transform is identity the points stay
                // as they are and no Points notification is raised. A translation by (20,0) turns
                // (5,5) into (25,5).
                if (link != null && link.HasFreePoints)
                {
                    t = obj.Parent.GetTransformToContainer(destinationParent);
                    if (!t.IsIdentity)
                    {
                        needTransform = true;
                        RaiseComponentChanging(link, "Points");
                    }
                }
                
                if (!changing.Contains(originalParent))
                {
                    changing.Add(originalParent);
                    RaiseChildrenChanging(originalParent);
                }
                originalParent.RemoveChild(obj);

                if (needTransform)
                {
                    // Points are copied out, transformed in place and written back, so the list
                    // ends up holding only converted values.
                    Point2D[] points = link.Points.ToArray();
                    t.TransformPoints(points);
                    link.Points.Clear();
                    link.Points.AddRange(points);
                    RaiseComponentChanged(link, "Points");
                }
                
                if (!changing.Contains(destinationParent))
                {
                    changing.Add(destinationParent);
                    RaiseChildrenChanging(destinationParent);
                }
                destinationParent.AddChild(obj);
                
            }
            else if ((source != null && source.LogicalParent != null && !ReferenceEquals(source.LogicalParent, destinationParent))
                || (destination != null && destination.LogicalParent != null && !ReferenceEquals(destination.LogicalParent, destinationParent)))
            {
                // upgrade Z order if needed
                int maxOrder = -1;
                // Here the link already has the right parent, but an end sits below it in the
                // hierarchy. For each end, the code climbs to the ancestor that is a direct
                // logical child of destinationParent and keeps the larger z-order. A link below
                // that order is removed and reinserted at it: with the source branch at 3, the
                // destination branch at 5 and the link at 2, maxOrder is 5 and the link is
                // reinserted at 5. maxOrder stays -1 if neither end reaches destinationParent, and
                // then nothing moves.
                GraphicObject c;
                if (source != null)
                {
                    c = source;
                    while (c != null && !(ReferenceEquals(c.LogicalParent, destinationParent)))
                        c = c.LogicalParent;
                    if (c != null)
                        maxOrder = destinationParent.GetChildZOrder(c);
                }
                if (destination != null)
                {
                    c = destination;
                    while (c != null && !(ReferenceEquals(c.LogicalParent, destinationParent)))
                        c = c.LogicalParent;
                    if (c != null)
                        maxOrder = Math.Max(maxOrder, destinationParent.GetChildZOrder(c));
                }
                if (maxOrder > destinationParent.GetChildZOrder(obj))
                {
                    if (!changing.Contains(destinationParent))
                    {
                        changing.Add(destinationParent);
                        RaiseChildrenChanging(destinationParent);
                    }
                    destinationParent.RemoveChild(obj);
                    destinationParent.InsertChild(maxOrder, obj);
                }
            }
        }

        /// <summary>
        /// Each Raise helper forwards to the object's designer when it has one and is a silent
        /// no-op otherwise; the children variants need a GraphicContainerDesigner. On the normal
        /// path, every Changing call in this class is followed by the matching Changed.
        /// </summary>
        internal static void RaiseChildrenChanging(GraphicContainer obj)
        {
            GraphicContainerDesigner designer = GraphicObjectDesigner.GetDesigner(obj) as GraphicContainerDesigner;
            if (designer != null)
                designer.RaiseChildrenChanging();
        }

        internal static void RaiseChildrenChanged(GraphicContainer obj)
        {
            GraphicContainerDesigner designer = GraphicObjectDesigner.GetDesigner(obj) as GraphicContainerDesigner;
            if (designer != null)
                designer.RaiseChildrenChanged();
        }

        /// <summary>
        /// TranslateObjects and Reparent bracket each location or bounds change of an object with
        /// this pair.
        /// </summary>
        internal static void RaiseLocationChanging(GraphicObject obj)
        {
            GraphicObjectDesigner designer = GraphicObjectDesigner.GetDesigner(obj);
            if (designer != null) 
                designer.RaiseLocationChanging();
        }

        internal static void RaiseLocationChanged(GraphicObject obj)
        {
            GraphicObjectDesigner designer = GraphicObjectDesigner.GetDesigner(obj);
            if (designer != null) 
                designer.RaiseLocationChanged();
        }

        /// <summary>
        /// Same forwarding pattern, for geometry changes.
        /// </summary>
        internal static void RaiseGeometryChanging(GraphicObject obj)
        {
            GraphicObjectDesigner designer = GraphicObjectDesigner.GetDesigner(obj);
            if (designer != null)
                designer.RaiseGeometryChanging();
        }

        internal static void RaiseGeometryChanged(GraphicObject obj)
        {
            GraphicObjectDesigner designer = GraphicObjectDesigner.GetDesigner(obj);
            if (designer != null)
                designer.RaiseGeometryChanged();
        }

        internal static void RaiseBoundsChanging(GraphicObject obj)
        {
            GraphicObjectDesigner designer = GraphicObjectDesigner.GetDesigner(obj);
            if (designer != null)
                designer.RaiseBoundsChanging();
        }

        internal static void RaiseBoundsChanged(GraphicObject obj)
        {
            GraphicObjectDesigner designer = GraphicObjectDesigner.GetDesigner(obj);
            if (designer != null)
                designer.RaiseBoundsChanged();
        }

        /// <summary>
        /// Returns null when the component is null, unsited, or its site offers no
        /// IComponentChangeService; the Raise methods below then do nothing.
        /// </summary>
        internal static IComponentChangeService GetComponentChangeService(IComponent component)
        {
            if (component == null)
                return null;

            ISite site = component.Site;
            if (site == null)
                return null;

            return (site.GetService(typeof(IComponentChangeService)) as IComponentChangeService);
        }

        /// <summary>
        /// Announces an upcoming change to propertyName, or to the whole component when
        /// propertyName is null. A name that is not a property of the component throws
        /// MissingMemberException. That happens only when a change service exists, so an unsited
        /// component never throws here.
        /// </summary>
        internal static void RaiseComponentChanging(IComponent component, string propertyName)
        {
            IComponentChangeService cs = GetComponentChangeService(component);
            if (cs == null)
                return;

            PropertyDescriptor memberDescriptor;
            if (propertyName != null)
            {
                memberDescriptor = TypeDescriptor.GetProperties(component)[propertyName];
                if (memberDescriptor == null)
                    throw new MissingMemberException(component.GetType().Name, propertyName);
            }
            else
                memberDescriptor = null;

            cs.OnComponentChanging(component, memberDescriptor);
        }

        /// <summary>
        /// Matching announcement after the change. Old and new values are passed as null, so
        /// listeners learn which property changed but not its values.
        /// </summary>
        internal static void RaiseComponentChanged(IComponent component, string propertyName)
        {
            IComponentChangeService cs = GetComponentChangeService(component);
            if (cs == null)
                return;

            PropertyDescriptor memberDescriptor = null;
            if (propertyName != null)
            {
                memberDescriptor = TypeDescriptor.GetProperties(component)[propertyName];
                if (memberDescriptor == null)
                    throw new MissingMemberException(component.GetType().Name, propertyName);
            }
            cs.OnComponentChanged(component, memberDescriptor, null, null);
        }

        /// <summary>
        /// Returns true as soon as one child intersects region. Children are tested from the end of
        /// the list backward, and only those the context deems hit-testable within the current clip
        /// bounds are asked.
        /// </summary>
        internal static bool IntersectsContent(IList<GraphicObject> list, Region region, DrawingContext context)
        {
            int n = list.Count;
            Rectangle2D b = (Rectangle2D)context.Graphics.ClipBounds;
            for (int k = n - 1; k >= 0; k--)
            {
                GraphicObject child = list[k];
                if (context.IsHitTestable(child, b))
                {
                    bool intersects = child.Intersects(region, context);
                    if (intersects)
                        return intersects;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first object hit by point, checking children from last to first, so a later
        /// entry wins over an earlier overlapping one. The result is whatever the child's HitTest
        /// returns, which need not be the child itself; null when nothing is hit.
        /// </summary>
        internal static GraphicObject HitTestContent(IList<GraphicObject> list, Point2D point, DrawingContext context)
        {
            int n = list.Count;
            Rectangle2D b = (Rectangle2D)context.Graphics.ClipBounds;
            for (int k = n - 1; k >= 0; k--)
            {
                GraphicObject child = list[k];
                if (context.IsHitTestable(child, b))
                {
                    GraphicObject target = child.HitTest(point, context);
                    if (target != null)
                        return target;
                }
            }
            return null;
        }

        /// <summary>
        /// Find the lowest common ancestor between two objects in the graph hierarchy.
        /// </summary>
        internal static GraphicContainer GetLowestCommonAncestor(GraphicObject obj, GraphicObject obj2, bool logical)
        {
            // Throws for a null argument and returns null if either object has no parent. If the
            // two parents are equal, or one contains the other, that parent is returned; otherwise
            // the search repeats with obj's parent in place of obj. Example: a in C1 and b in C2,
            // both children of P. C1 and C2 differ and neither contains the other, so the call
            // becomes (C1, b), whose parents are P and C2, and P is returned. The recursive call
            // uses the two-argument overload, so from the second level on logical parents are
            // compared.
            if (obj == null || obj2 == null)
                throw new ArgumentException("wrong parameters for GetLowestCommonAncestor");

            GraphicContainer c1 = logical ? obj.LogicalParent : obj.Parent;
            GraphicContainer c2 = logical ? obj2.LogicalParent : obj2.Parent;

            if (c1 == null || c2 == null)
                return null;

            if (ReferenceEquals(c1, c2))
                return c1;

            if (c1.IsAncestorOf(c2))
                return c1;

            if (c2.IsAncestorOf(c1))
                return c2;

            return GetLowestCommonAncestor(c1, obj2);
        }

        internal static GraphicContainer GetLowestCommonAncestor(GraphicObject obj, GraphicObject obj2)
        {
            return GetLowestCommonAncestor(obj, obj2, true);
        }

        /// <summary>
        /// Climbs container's logical parents until one reports obj as a descendant via
        /// IsAncestorOf; returns null after passing the top without a match.
        /// </summary>
        internal static GraphicContainer GetCommonAncestor(GraphicContainer container, GraphicObject obj)
        {
            if (container.IsAncestorOf(obj))
                return container;

            GraphicContainer parent = container.LogicalParent;
            if (parent == null)
                return null; // even if top gc is not supposed to be null

            return GetCommonAncestor(parent, obj);
        }

        /// <summary>
        /// Returns a live, filtered view of container.Children rather than a copy.
        /// </summary>
        internal static ICollection GetLogicalChildren(GraphicContainer container)
        {
            return new LogicalChildrenCollection(container);
        }

        /// <summary>
        /// Read-only ICollection over the container's Children that exposes only entries the
        /// container reports as logical children. Enumeration and CopyTo apply the filter on each
        /// pass.
        /// </summary>
        internal class LogicalChildrenCollection : ICollection
        {
            public LogicalChildrenCollection(GraphicContainer container)
            {
                _container = container;
            }

            public bool IsValid(GraphicObject obj)
            {
                return _container.IsALogicalChild(obj);
            }

            public ICollection Children
            {
                get { return _container.Children; }
            }

            #region ICollection

            /// <summary>
            /// Writes the valid children one after another from index and skips the rest, so the
            /// array needs room for Count entries, not for all Children.
            /// </summary>
            public void CopyTo(Array array, int index)
            {
                foreach (GraphicObject obj in this.Children)
                {
                    if (IsValid(obj))
                    {
                        array.SetValue(obj, index++);
                    }
                }
            }

            /// <summary>
            /// Computed by scanning Children on the first read and kept in _count for the life of
            /// this instance.
            /// </summary>
            public int Count
            {
                get
                {
                    if (_count == -1)
                    {
                        _count = 0;
                        foreach (GraphicObject obj in this.Children)
                        {
                            if (IsValid(obj))
                                _count++;
                        }
                    }
                    return _count;
                }
            }

            public bool IsSynchronized
            {
                get { return _container.Children.IsSynchronized; }
            }

            public object SyncRoot
            {
                get { return _container.Children.SyncRoot; }
            }

            #endregion // ICollection

            #region IEnumerable

            public IEnumerator GetEnumerator()
            {
                return new Enumerator(this);
            }

            private class Enumerator : IEnumerator
            {
                public Enumerator(LogicalChildrenCollection collection)
                {
                    _collection = collection;
                    _enumerator = collection.Children.GetEnumerator();
                }

                public object Current
                {
                    get { return _enumerator.Current; }
                }

                /// <summary>
                /// Advances the underlying enumerator past entries that are not logical children;
                /// Current then returns the accepted entry unchanged.
                /// </summary>
                public bool MoveNext()
                {
                    while (_enumerator.MoveNext())
                    {
                        GraphicObject obj = _enumerator.Current as GraphicObject;
                        if (_collection.IsValid(obj))
                            return true;
                    }
                    return false;
                }

                public void Reset()
                {
                    _enumerator.Reset();
                }

                private LogicalChildrenCollection _collection;
                private IEnumerator _enumerator;
            }

            #endregion // IEnumerable

            private GraphicContainer _container;
            /// <summary>
            /// -1 marks that Count has not been computed yet.
            /// </summary>
            private int _count = -1;
        }

        /// <summary>
        /// Maps a hit object to what a click should select. Starting at target, it climbs the
        /// Parent chain until an object passes CanSelectObject or the view content is reached.
        /// Returns null when target or the content is null, when target is outside the content, or
        /// when the result fails the content's IsAncestorOf check.
        /// </summary>
        internal static GraphicObject GetSelectableObject(GraphicObject target, IDiagramView view)
        {
            GraphicContainer gc = view.Content;
            
            if (target == null || gc == null || !target.IsDescendantOf(gc))
                return null;
            
            for (; target != null && !ReferenceEquals(target, gc) && !CanSelectObject(target, view); target = target.Parent);
            
            if (target == null || !gc.IsAncestorOf(target))
                return null;
            return target;
        }

        /// <summary>
        /// obj is selectable when its logical parent allows selecting it and each logical ancestor,
        /// from that parent up to but excluding the view content, supports child selection. With
        /// content V holding group G holding shape S, S needs G.CanSelectChild(S) and
        /// G.SupportsChildSelection. A false anywhere stops the climb before V, and the check
        /// fails.
        /// </summary>
        private static bool CanSelectObject(GraphicObject obj, IDiagramView view)
        {
            GraphicContainer container = obj.LogicalParent;
            if (container == null || !container.CanSelectChild(obj))
                return false;
            for (; container != null && !ReferenceEquals(container, view.Content) && container.SupportsChildSelection; container = container.LogicalParent);
            if (!ReferenceEquals(container, view.Content))
                return false;
            return true;
        }

        /// <summary>
        /// Finds the container that should receive a dropped object of type. It starts from target
        /// if that is a container, otherwise from its Parent, or from the view content when target
        /// is null. It then climbs Parent until CanDropObject accepts. The result must be the
        /// content or lie inside it, otherwise null is returned.
        /// </summary>
        internal static GraphicContainer GetDropTarget(GraphicObject target, IDiagramView view, Type type)
        {
            GraphicContainer gc = view.Content;
            if (gc == null)
                return null;
            if (target == null)
                target = gc;
            GraphicContainer cont = target as GraphicContainer;
            if (cont == null && target != null)
                cont = target.Parent;
            for (; cont != null && !CanDropObject(cont, type, view); cont = cont.Parent)
                ;
            if (cont == null || (gc != cont && !gc.IsAncestorOf(cont)))
                return null;
            return cont;
        }

        /// <summary>
        /// Same search as the type overload, but each container is asked about the concrete object
        /// being dropped.
        /// </summary>
        internal static GraphicContainer GetDropTarget(GraphicObject target, IDiagramView view, GraphicObject obj)
        {
            GraphicContainer gc = view.Content;
            if (gc == null)
                return null;
            if (target == null)
                target = gc;
            GraphicContainer cont = target as GraphicContainer;
            if (cont == null && target != null)
                cont = target.Parent;
            for (; cont != null && !CanDropObject(cont, obj, view); cont = cont.Parent)
                ;
            if (cont == null || (gc != cont && !gc.IsAncestorOf(cont)))
                return null;
            return cont;
        }

        /// <summary>
        /// Finds the object a link end should attach to, with start selecting the start or end of
        /// the link. It climbs Parent from the hit target until CanConnectObject accepts. Null when
        /// no such object lies inside the view content.
        /// </summary>
        internal static GraphicObject GetLinkTarget(GraphicObject target, ILink link, bool start, IDiagramView view)
        {
            GraphicContainer gc = view.Content;
            if (gc == null || target == null || !target.IsDescendantOf(gc))
                return null;
            for (; target != null && !ReferenceEquals(target, gc) && !CanConnectObject(target, link, start, view); target = target.Parent);
            if (target == null || !gc.IsAncestorOf(target))
                return null;
            return target;
        }

        /// <summary>
        /// Checks each level from obj upward: every logical parent must accept connecting its
        /// child, and the climb stops once the view content has been checked. Reaching an object
        /// with no logical parent before the content fails. S in group G in content V needs
        /// G.CanConnectChild(S) and V.CanConnectChild(G). Finally obj itself must offer anchors for
        /// this link end.
        /// </summary>
        private static bool CanConnectObject(GraphicObject obj, ILink link, bool start, IDiagramView view)
        {
            for (GraphicObject obj2 = obj; obj2 != null; obj2 = obj2.LogicalParent)
            {
                GraphicContainer container = obj2.LogicalParent;
                if (container == null || !container.CanConnectChild(obj2, link, start))
                    return false;
                if (ReferenceEquals(container, view.Content))
                    break;
            }
            return obj.HasPossibleAnchors(link, start);
        }

        /// <summary>
        /// Resizing, moving, copying and rotating are each decided by the logical parent; an object
        /// without one can do none of them.
        /// </summary>
        internal static bool CanChangeSize(GraphicObject obj, Orientation orientation)
        {
            GraphicContainer container = obj.LogicalParent;
            if (container == null)
                return false;
            return container.CanResizeChild(obj, orientation);
        }

        /// <summary>
        /// A container accepts drops only if it manages and reparents children and is either the
        /// view content or attached to a logical parent. A null type skips the type check and tests
        /// only those conditions.
        /// </summary>
        internal static bool CanDropObject(GraphicContainer container, Type type, IDiagramView view)
        {
            return container.SupportsChildManagement
                && container.SupportsChildReparenting
                && (ReferenceEquals(container, view.Content) || container.LogicalParent != null)
                && (type == null || container.CanDropChild(type));

        }

        internal static bool CanDropObject(GraphicContainer container, GraphicObject obj, IDiagramView view)
        {
            return container.SupportsChildManagement
                && container.SupportsChildReparenting
                && (ReferenceEquals(container, view.Content) || container.LogicalParent != null)
                && (obj == null || container.CanDropChild(obj));

        }

        /// <summary>
        /// Reparenting requires a logical parent that manages children, allows reparenting in
        /// general and allows it for this object.
        /// </summary>
        internal static bool CanChangeParent(GraphicObject obj)
        {
            GraphicContainer parent = obj.LogicalParent;
            if (parent == null)
                return false;
            return parent.SupportsChildManagement
                && parent.SupportsChildReparenting
                && parent.CanReparentChild(obj);
        }


        internal static bool CanChangeLocation(GraphicObject obj)
        {
            GraphicContainer parent = obj.LogicalParent;
            if (parent == null)
                return false;
            return parent.CanMoveChild(obj);
        }

        internal static bool CanCopyObject(GraphicObject obj)
        {
            GraphicContainer parent = obj.LogicalParent;
            if (parent == null)
                return false;
            return parent.CanCopyChild(obj);
        }

        internal static bool CanRotateChild(GraphicObject obj)
        {
            GraphicContainer parent = obj.LogicalParent;
            if (parent == null)
                return false;
            return parent.CanRotateChild(obj);
        }

        /// <summary>
        /// For each Link in objects, flags an anchored end not to be serialized when neither the
        /// anchor's owner nor any Parent of that owner is in the collection. Copying a link and its
        /// start node but not its end node sets only DontSerializeEndAnchor. Must be followed by
        /// CleanupDuplicatedLinks, as CloneGraphicObjects does in its finally block.
        /// </summary>
        internal static void PrepareLinksForDuplication(ICollection objects)
        {
            foreach (object obj in objects)
            {
                ILOG.Diagrammer.Graphic.Link l = obj as ILOG.Diagrammer.Graphic.Link;
                if (l != null)
                {
                    if (l.StartAnchor != null && !CollectionContains(objects, l.StartAnchor.Owner))
                    {
                        l.DontSerializeStartAnchor = true;
                    }
                    if (l.EndAnchor != null && !CollectionContains(objects, l.EndAnchor.Owner))
                    {
                        l.DontSerializeEndAnchor = true;
                    }
                }
            }
        }

        /// <summary>
        /// Resets both flags on every link in objects, including flags that
        /// PrepareLinksForDuplication did not set.
        /// </summary>
        internal static void CleanupDuplicatedLinks(ICollection objects)
        {
            foreach (object obj in objects)
            {
                ILOG.Diagrammer.Graphic.Link l = obj as ILOG.Diagrammer.Graphic.Link;
                if (l != null)
                {
                    l.DontSerializeStartAnchor = false;
                    l.DontSerializeEndAnchor = false;
                }
            }
        }

        /// <summary>
        /// True when obj or one of its Parent ancestors is an element of objects by reference. The
        /// collection is scanned once per level, so the cost grows with depth times size.
        /// </summary>
        private static bool CollectionContains(ICollection objects, GraphicObject obj)
        {
            for (GraphicObject o = obj; o != null; o = o.Parent)
            {
                foreach (object o2 in objects)
                {
                    if (o2 == o)
                        return true;
                }
            }
            return false;
        }

        internal static void TranslateObjects(IDiagramView view, IEnumerable<GraphicObject> selection, float dx, float dy)
        {
            TranslateObjects(view, selection, dx, dy, true);
        }

        /// <summary>
        /// Moves the selection by (dx, dy) in view coordinates. Objects that a selected container
        /// contains are dropped from the list, and links are placed before other objects. Each
        /// remaining object moves only if IsMovable allows it, given the set of all objects moving
        /// in this call. With notify set, each bounds change is bracketed by location
        /// notifications.
        /// </summary>
        internal static void TranslateObjects(IDiagramView view, IEnumerable<GraphicObject> selection, float dx, float dy, bool notify)
        {
            List<GraphicObject> filter = FilterNestedObjects(selection);
            filter = SortObjectsToTranslate(filter);
            Dictionary<GraphicObject, bool> movingNodes = new Dictionary<GraphicObject, bool>();
            foreach (GraphicObject obj in filter)
            {
                movingNodes.Add(obj, true);
            }
            foreach (GraphicObject obj in filter)
            {
                bool test = DiagramUtil.IsMovable(obj, movingNodes);
                if (test)
                {
                    // When no view is passed, the view of the first movable object is found and
                    // reused for the rest.
                    if (view == null)
                        view = DiagramUtil.GetView(obj);
                    // Bounds are read in view coordinates through the geometry-to-view transform,
                    // offset there and written back through the same transform, so dx and dy are
                    // view units. At zoom 2, dx = 10 moves the object 5 logical units.
                    Transform t = obj.GetGeometryToViewTransform(view);
                    Rectangle2D rect = obj.GetBounds(t);
                    rect.Offset(dx, dy);
                    if (notify)
                        DiagramUtil.RaiseLocationChanging(obj);
                    obj.SetBounds(t, rect);
                    if (notify)
                        DiagramUtil.RaiseLocationChanged(obj);
                }
            }
        }

        /// <summary>
        /// Same rule as IsMovable, applied to reparenting. An object whose parent forbids
        /// reparenting still qualifies if it is a link with at least one anchored end, and the
        /// owner of every anchored end is in movingNodes and may itself be reparented.
        /// </summary>
        internal static bool IsReparentable(GraphicObject obj, IDictionary<GraphicObject, bool> movingNodes)
        {
            if (!CanChangeParent(obj))
            {
                if (movingNodes == null)
                    return false;
                ILink l = obj as ILink;
                if (l == null)
                    return false;
                Anchor a1 = l.StartAnchor;
                Anchor a2 = l.EndAnchor;
                bool anchored1 = (a1 != null && a1.Owner != null);
                bool anchored2 = (a2 != null && a2.Owner != null);
                if (!anchored1 && !anchored2)
                    return false;
                bool test1 = (!anchored1 || (movingNodes.ContainsKey(a1.Owner) && CanChangeParent(a1.Owner)));
                bool test2 = (!anchored2 || (movingNodes.ContainsKey(a2.Owner) && CanChangeParent(a2.Owner)));
                if (!test1 || !test2)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// An object whose parent allows moving it is movable. Otherwise only a link can move, and
        /// only when at least one end is anchored and the owner of each anchored end is also moving
        /// and may be moved. A fixed link between moving, movable nodes A and B moves; if B is not
        /// in movingNodes it stays. A null movingNodes disables this exception.
        /// </summary>
        internal static bool IsMovable(GraphicObject obj, IDictionary<GraphicObject, bool> movingNodes)
        {
            if (!CanChangeLocation(obj))
            {
                if (movingNodes == null)
                    return false;
                ILink l = obj as ILink;
                if (l == null)
                    return false;
                Anchor a1 = l.StartAnchor;
                Anchor a2 = l.EndAnchor;
                bool anchored1 = (a1 != null && a1.Owner != null);
                bool anchored2 = (a2 != null && a2.Owner != null);
                if (!anchored1 && !anchored2)
                    return false;
                bool test1 = (!anchored1 || (movingNodes.ContainsKey(a1.Owner) && CanChangeLocation(a1.Owner)));
                bool test2 = (!anchored2 || (movingNodes.ContainsKey(a2.Owner) && CanChangeLocation(a2.Owner)));
                if (!test1 || !test2)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Identity when obj has no view through its designer.
        /// </summary>
        internal static Transform GetTransformToView(GraphicObject obj)
        {
            DiagramView view = GetView(obj);
            if (view == null)
                return Transform.Identity;
            else
                return view.GetObjectToViewTransform(obj);
        }

        /// <summary>
        /// Returns links first and the other objects after them, keeping the relative order within
        /// each group: [n1, l1, n2, l2] becomes [l1, l2, n1, n2]. When there is no link, the input
        /// list itself is returned, not a copy.
        /// </summary>
        internal static List<GraphicObject> SortObjectsToTranslate(List<GraphicObject> objs)
        {
            List<GraphicObject> links = null;
            foreach (GraphicObject obj in objs)
            {
                if (obj is ILink)
                {
                    if (links == null)
                        links = new List<GraphicObject>();
                    links.Add(obj);
                }
            }
            if (links == null)
                return objs;
            foreach (GraphicObject obj in objs)
            {
                if (!(obj is ILink))
                    links.Add(obj);
            }
            return links;
        }

        /// <summary>
        /// Returns obj's own site or the nearest sited Parent; null if none is sited.
        /// </summary>
        internal static ISite FindSite(GraphicObject obj)
        {
            if (obj == null)
                return null;
            if (obj.Site != null)
                return obj.Site;
            return FindSite(obj.Parent);
        }

        /// <summary>
        /// Design container of the nearest sited object in the Parent chain.
        /// </summary>
        internal static IContainer FindContainer(GraphicObject obj)
        {
            ISite site = FindSite(obj);
            if (site == null)
                return null;
            return site.Container;
        }

        /// <summary>
        /// Designer host of the nearest sited object in the Parent chain.
        /// </summary>
        internal static IDesignerHost FindDesignerHost(GraphicObject obj)
        {
            ISite site = FindSite(obj);
            if (site == null)
                return null;
            return site.GetService(typeof(IDesignerHost)) as IDesignerHost;
        }

        /// <summary>
        /// Only the first sited component is used; later ones are not consulted even if that site
        /// offers no designer host. Each element must be an IComponent for the loop's cast to
        /// succeed.
        /// </summary>
        internal static IDesignerHost FindDesignerHost(IEnumerable components)
        {
            foreach (IComponent comp in components)
            {
                if (comp.Site != null)
                    return comp.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            }
            return null;
        }

        /// <summary>
        /// View of the designer that FindDesigner returns for obj; null without one.
        /// </summary>
        public static DiagramView GetView(GraphicObject obj)
        {
            GraphicObjectDesigner designer = GraphicObjectDesigner.FindDesigner(obj);
            if (designer == null)
                return null;
            return designer.View;
        }

        internal static DesignerTransaction CreateTransaction(IServiceProvider serviceProvider, string description)
        {
            return CreateTransaction(serviceProvider, description, false);
        }

        /// <summary>
        /// Returns null when there is no service provider or designer host. It also returns null
        /// when onlyIfNeeded is set and the host is already in a transaction, and then the caller's
        /// change joins the open one. Callers must check for null before Commit.
        /// </summary>
        internal static DesignerTransaction CreateTransaction(IServiceProvider serviceProvider, string description, bool onlyIfNeeded)
        {
            if (serviceProvider == null)
                return null;
            IDesignerHost dh = serviceProvider.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (dh == null || (onlyIfNeeded && dh.InTransaction))
                return null;
            return dh.CreateTransaction(description);
        }

        /// <summary>
        /// Builds a translucent copy of obj. Below opacity 1, the copy gets that opacity, and a
        /// shape with a solid fill gets the same color with adjusted luminance. Values above 0.5
        /// are halved, others doubled up to 1, and 0 is treated as 1. So 0.8 becomes 0.4, 0.3
        /// becomes 0.6, 0 becomes 0.5 and exactly 0.5 becomes 1. An auto-sized source yields a copy
        /// with AutoSize off and the source's GeometryBounds, so the copy keeps the current size.
        /// </summary>
        internal static GraphicObject CreateGhost(GraphicObject obj, float opacity)
        {
            GraphicObject o = obj.Clone();
            if (opacity < 1)
            {
                if (o is ILOG.Diagrammer.Graphic.Shape)
                {
                    ILOG.Diagrammer.Graphic.Shape shape = (ILOG.Diagrammer.Graphic.Shape)o;
                    if (shape.Fill is SolidFill)
                    {
                        Color color = ((SolidFill)shape.Fill).Color;
                        GenericColor gc = GenericColor.FromColor(color);
                        float l = gc.GetColorComponent(ColorComponentType.Luminance);
                        if (l == 0)
                            l = 1;
                        gc = gc.SetColorComponent(ColorComponentType.Luminance, (l > 0.5) ? (l * 0.5f) : ((float)Math.Min(l * 2f, 1)));
                        shape.Fill = new SolidFill(gc.ToColor());
                    }
                }
                o.Opacity = opacity;
            }
            if (obj.AutoSize)
            {
                o.AutoSize = false;
                o.GeometryBounds = obj.GeometryBounds;
            }
            return o;
        }

        /// <summary>
        /// Keeps the objects of collection that no container in the same collection reports, via
        /// IsAncestorOf, as its descendant: selecting group G and shape S inside G drops S. With no
        /// container in the collection, a plain copy is returned. The collection is enumerated more
        /// than once, so it must be re-enumerable. Each object is checked against every container,
        /// so the cost grows with their product.
        /// </summary>
        internal static List<GraphicObject> FilterNestedObjects(
            IEnumerable<GraphicObject> collection)
        {
            List<GraphicContainer> containers = new List<GraphicContainer>(1024);
            foreach (GraphicObject obj in collection)
            {
                if (obj is GraphicContainer)
                {
                    containers.Add((GraphicContainer)obj);
                }
            }
            if (containers.Count == 0)
            {
                return new List<GraphicObject>(collection);
            }
            else
            {
                List<GraphicObject> elements = new List<GraphicObject>(1024);
                foreach (GraphicObject obj in collection)
                {
                    bool discard = false;
                    foreach (GraphicContainer container in containers)
                    {
                        if (container.IsAncestorOf(obj))
                        {
                            discard = true;
                            break;
                        }
                    }
                    if (!discard)
                    {
                        elements.Add(obj);
                    }
                }
                return elements;
            }
        }

        /// <summary>
        /// Clears the names of obj, its anchors and all its logical descendants, so that each
        /// object is later added to the design container through the unnamed path of
        /// AddGraphicObjectToIContainer.
        /// </summary>
        internal static void CleanNames(GraphicObject obj)
        {
            obj.Name = null;
            foreach (Anchor a in obj.Anchors)
                a.Name = null;
            GraphicContainer gc = obj as GraphicContainer;
            if (gc != null)
            {
                foreach (GraphicObject child in gc.LogicalChildren)
                    CleanNames(child);
            }
        }
    }
}
