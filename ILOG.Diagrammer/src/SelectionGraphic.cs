using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer
{
    /// <summary>
    /// A <see cref="SelectionGraphic"/> draws the selection outline for a given
    /// <see cref="GraphicObject"/> when it is selected. This is an abstract base class.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class SelectionGraphic : GraphicObject {

        internal SelectionLayer _selectionLayer;
        private GraphicObject _object;
        internal Rectangle2D _renderBounds = Rectangle2D.Invalid;

        /// <summary>
        /// Creates a new instance of <see cref="SelectionGraphic"/> for a
        /// selected <see cref="GraphicObject"/>.
        /// </summary>
        /// <param name="obj">the selected <see cref="GraphicObject"/></param>
        protected SelectionGraphic(GraphicObject obj) {
            // The type check runs in the base constructor, so a subclass's override of
            // IsTypeSupported is used but cannot rely on its own fields being set yet.
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (!IsTypeSupported(obj.GetType()))
                throw new InvalidCastException("Bad object type for selection graphic.");
            _object = obj;
            // Subscribing keeps the overlay in step with the object. It also means the object
            // holds a reference to this graphic until Dispose unsubscribes.
            _object.Changed += new GraphicChangeEventHandler(SelectedObjectChanged);
            _object.ParentChanged += new GraphicChangeEventHandler(ParentSelectedObjectChanged);
        }

        /// <summary>
        /// Disposes this object.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                _object.Changed -= new GraphicChangeEventHandler(SelectedObjectChanged);
                _object.ParentChanged -= new GraphicChangeEventHandler(ParentSelectedObjectChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns whether the given argument is a supported type.
        /// </summary>
        /// <param name="type">the supported <see cref="Type"/></param>
        /// <returns></returns>
        protected virtual bool IsTypeSupported(Type type) {
            // By default any GraphicObject is accepted. Subclasses narrow this to reject unrelated
            // object types at construction.
            return typeof(GraphicObject).IsAssignableFrom(type);
        }

        /// <summary>
        /// Returns whether the given argument is a supported type for a ghost
        /// <see cref="GraphicObject"/>.
        /// </summary>
        /// <param name="type">the supported <see cref="Type"/></param>
        /// <returns></returns>
        protected virtual bool IsGhostTypeSupported(Type type) {
            return IsTypeSupported(type);
        }

        internal SelectionService Selection {
            get {
                if (this._selectionLayer == null)
                    return null;
                else
                    return this._selectionLayer.Selection;
            }
        }

        internal SelectionLayer SelectionLayer {
            get {
                return _selectionLayer;
            }
            set {
                _selectionLayer = value;
                // Attaching or detaching a layer changes the view content that visibility is
                // measured against, so visibility is recomputed.
                UpdateVisibility();
            }
        }

        internal GraphicContainer ViewContent {
            get {
                if (View == null)
                    return null;
                else
                    return View.Content;
            }
        }

        internal ILOG.Diagrammer.Windows.Forms.DiagramView DiagramView {
            get {
                // This is null when the view is not a Windows Forms DiagramView.
                return this.View as ILOG.Diagrammer.Windows.Forms.DiagramView;
            }
        }
        /// <summary>
        /// Gets the <see cref="IDiagramView"/> this graphic object is attached to, if any.
        /// </summary>
        public IDiagramView View {
            get {
                if (this._selectionLayer == null)
                    return null;
                else
                    return this._selectionLayer.View;
            }
        }

        /// <summary>
        /// Gets the <see cref="GraphicObject"/> this <see cref="SelectionGraphic"/>
        /// shows a selection for.
        /// </summary>
        public GraphicObject SelectedObject {
            get {
                return _object;
            }
        }

        /// <summary>
        /// Gets whether this <see cref="GraphicObject"/> is the selection service
        /// primary selection.
        /// </summary>
        public bool IsPrimarySelection {
            get {
                return this.Selection != null && this.Selection.PrimarySelection==this.SelectedObject;
            }
        }

        private IDiagrammerEditorService GetDiagrammerEditorService() {
            if ((this.SelectedObject != null) && (this.SelectedObject.Site != null))
                return this.SelectedObject.Site.GetService(typeof(IDiagrammerEditorService)) as IDiagrammerEditorService;
            else
                return null;
        }

        internal void SetStatusBarText(string text) {
            IDiagrammerEditorService ies = GetDiagrammerEditorService();
            if (ies != null) {
                if (text != null) {
                    ies.SetStatusBarText(text);
                } else {
                    // A null text resets the status bar to the idle message instead of clearing
                    // it.
                    ies.SetStatusBarText("Ready");
                }
            }
        }

        internal Transform SelectedObjectParentToViewTransform {
            get {
                // This assumes the selected object has a parent and that a view is attached.
                return SelectedObject.Parent.GetTransformToView(View);
            }
        }

        /// <summary>
        /// Gets the transform from the selected object geometry space to the view.
        /// </summary>
        /// <returns></returns>
        public virtual Transform GetSelectedObjectToViewTransform() {
            return SelectedObject.GetGeometryToViewTransform(View);
        }

        /// <summary>
        /// Gets the transform from the view to the selected object.
        /// </summary>
        /// <returns></returns>
        public Transform GetViewToSelectedObjectTransform () {
            // The inverse is computed on every call with no caching, so batch calls should go
            // through the point-list overloads.
            return GetSelectedObjectToViewTransform().Inverse();
        }

        /// <summary>
        /// Transforms an array of points from the selected object geometry to the view coordinate systems.
        /// </summary>
        /// <param name="pts"></param>
        /// <returns></returns>
        public void TransformSelectedObjectToViewPoints(IList<Point2D> pts) {
            GetSelectedObjectToViewTransform().TransformPoints(pts);
        }

        /// <summary>
        /// Transforms a point from the selected object geometry to the view coordinate systems.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public Point2D TransformSelectedObjectToViewPoint(Point2D point) {
            return GetSelectedObjectToViewTransform().TransformPoint(point);
        }

        /// <summary>
        /// Transforms an array of points from the view to the selected object geometry coordinate systems.
        /// </summary>
        /// <param name="pts"></param>
        /// <returns></returns>
        public void TransformViewToSelectedObjectPoints(IList<Point2D> pts) {
            GetViewToSelectedObjectTransform().TransformPoints(pts);
        }

        /// <summary>
        /// Transforms a point from the view to the selected object geometry coordinate systems.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public Point2D TransformViewToSelectedObjectPoint(Point2D point) {
            return GetViewToSelectedObjectTransform().TransformPoint(point);
        }

        /// <summary>
        /// Overridden to not do anything as a <see cref="SelectionGraphic"/> cannot be resized.
        /// </summary>
        protected override void SetGeometryBounds(Rectangle2D rect) {
            // do not allow resizing
        }

        /// <summary>
        /// Overridden to not do anything as a <see cref="SelectionGraphic"/> cannot be resized.
        /// </summary>
        public override void SetBounds(Transform t, Rectangle2D rect) {
            // do not allow resizing
        }

        /// <summary>
        /// Overridden to make this implementation cache rendering infos
        /// between calls to the base method.
        /// </summary>
        public override Rectangle2D GetStyledBounds(Transform t) {
            // Styled bounds are computed once and then reused until InvalidateBounds resets them.
            // The transform passed on later calls is ignored until then.
            if (_renderBounds.IsInvalid) {
                _renderBounds = base.GetStyledBounds(t);
            }
            return _renderBounds;
        }

        /// <summary>
        /// Overridden to not do anything as a <see cref="SelectionGraphic"/> cannot be intersected.
        /// </summary>
        protected override bool IntersectsCore(Region region, DrawingContext context) {
            // Returning false keeps selection overlays out of hit testing, so clicks reach the
            // objects underneath.
            return false;
        }

        internal void ObjectReselectedInternal(GraphicObject obj) {
            this.ObjectReselected(obj);
        }

        /// <summary>
        /// Called by <see cref="SelectionService.PrimarySelection"/> when the selected object was already part of the selected set
        /// prior to a new selection. This is used to represent the alternate state of the selection indicator.
        /// </summary>
        /// <param name="obj">the selected <see cref="GraphicObject"/></param>
        protected virtual void ObjectReselected(GraphicObject obj) {
        }

        private void ParentSelectedObjectChanged(object sender, GraphicChangeEventArgs arg) {
            // Visibility changes are handled before transform changes. An event that carries both
            // only updates visibility, which invalidates the geometry anyway.
            if ((arg.GraphicChange & GraphicChange.VisibilityMask) != 0) {
                UpdateVisibility();
            } else if ((arg.GraphicChange & GraphicChange.TransformMask) != 0) {
                GraphicContainer g = SelectedObject.Parent;
                GraphicContainer content = ViewContent;
                // The walk up the ancestors stops at the view content. A transform change on any
                // ancestor between the object and the content moves the overlay, while changes
                // above the content do not.
                while (g != null && g != content) {
                    if (g == arg.Source as GraphicContainer) {
                        // Transform changed: need to retransform
                        this.InvalidateGeometry();
                        break;
                    }
                    g = g.Parent;
                }
            }
        }

        private void SelectedObjectChanged(object sender, GraphicChangeEventArgs args) {

            // A visibility change takes priority. The overlay is rechecked up the whole parent
            // chain instead of only being redrawn.
            if ((args.GraphicChange & GraphicChange.VisibilityMask) != 0) {
                // Visibility changed, need to retick the visibility flag and
                // invalidate shape bounds
                UpdateVisibility();
            } else if ((args.GraphicChange & (GraphicChange.StyledBoundsMask)) != 0
                        || ((args.GraphicChange & (GraphicChange.PropertyMask)) != 0)) {
                InvalidateGeometry();
            }
            // Subclasses are notified for every change, including changes that did not invalidate
            // the overlay.
            OnSelectedObjectChanged(args);
        }

        /// <summary>
        /// Called when the <see cref="SelectedObject"/> has changed. Clients can compare
        /// <see cref="GraphicChangeEventArgs.GraphicChange"/> and
        /// <see cref="GraphicChangeEventArgs.PropertyName"/>, which are taken from the
        /// source event.
        /// </summary>
        /// <param name="args">The event data.</param>
        protected virtual void OnSelectedObjectChanged(GraphicChangeEventArgs args) {}

        private void UpdateVisibility() {
            GraphicContainer content = ViewContent;
            GraphicObject o = this._object;
            // The walk stops at the first collapsed ancestor or at the view content. The overlay
            // is visible only if no collapsed object lies between the selected object and the
            // content. If no layer is attached, content is null and the walk runs to the root.
            while (o != null && o != content && !o.IsCollapsed) {
                o = o.Parent;
            }
            Visibility newvis = (o == null || o == content)? Visibility.Visible:Visibility.Collapsed;
            // Visibility is assigned only when it differs, to avoid a redundant change event. The
            // geometry is invalidated anyway, so cached bounds are refreshed.
            if (this.Visibility!=newvis) {
                this.Visibility = newvis;
            }
            InvalidateGeometry();
        }

        internal void InvalidateBounds() {
            _renderBounds = Rectangle2D.Invalid;
        }

        internal void GeometryChanging() {
            this.OnGraphicChanging(GraphicChange.GeometryBounds);
        }

        internal void GeometryChanged() {
            this.OnGraphicChanged(GraphicChange.GeometryBounds);
        }

        internal void InvalidateGeometry() {
            // Changing is raised before Changed. Their pairing lets the old area be repainted
            // before the new one.
            GeometryChanging();
            GeometryChanged();
        }

        /// <summary>
        /// Overridden to invalidate the styled bounds of this <see cref="SelectionGraphic"/>
        /// when one of the <see cref="GraphicChange.GeometryBounds"/> or <see cref="GraphicChange.Style"/>
        /// bit is contained in the <see cref="GraphicChange"/> of the <see cref="GraphicChangeEventArgs"/>
        /// passed as argument.
        /// </summary>
        protected override void OnGraphicChanged(GraphicChangeEventArgs args) {
            // The cached render bounds are cleared before the base raises the event, so listeners
            // that query bounds get fresh values.
            if ((args.GraphicChange & GraphicChange.StyledBoundsMask) != 0 ) {
                InvalidateBounds();
            }
            base.OnGraphicChanged(args);
        }

        #region Selection resource registration

        /// <summary>
        /// Helper method to set the selection attributes
        /// </summary>
        /// <param name="type"></param>
        /// <param name="selectionType"></param>
        public static void RegisterSelectionGraphicType(Type type, Type selectionType) {
            // A registered mapping overrides the type's attribute, because the cache lookup checks
            // this dictionary first. The dictionary is static and unsynchronized.
            _selectionTypes[type] = selectionType;
        }

        private static Type GetSelectionObjectType(Type type) {
            SelectionGraphicAttribute selShapeAtt = (SelectionGraphicAttribute)Attribute.GetCustomAttribute(type, typeof(SelectionGraphicAttribute));
            Type selShapeType;
            if (selShapeAtt != null) {
                try {
                    // Type.GetType returns null when the type cannot be found, so a missing type
                    // usually yields null rather than the exception below.
                    selShapeType = Type.GetType(selShapeAtt.SelectionGraphicType);
                } catch (Exception) {
                    throw new ArgumentException("Cannot find type for selection graphic object : " + selShapeAtt.SelectionGraphicType);
                }
            } else {
                return null;
            }
            return selShapeType;
        }

        private static Type GetCachedSelectionObjectType(Type type) {
            Type t = null;
            // A cached null entry is treated as absent, so a registration with a null type falls
            // back to the attribute.
            if (_selectionTypes.TryGetValue(type, out t) && t!=null)
                return t;
            t = GetSelectionObjectType(type);
            if (t!=null) {
                // Only successful lookups are cached. Types with no attribute are looked up again
                // by reflection each time.
                _selectionTypes[type] = t;
            }
            return t;
        }

        /// <summary>
        /// Creates the <see cref="SelectionGraphic"/> associated with the given
        /// <see cref="GraphicObject"/>, using the type of the <see cref="GraphicObject"/>.
        /// Return null if no <see cref="SelectionGraphic"/> could be found.
        /// </summary>
        /// <param name="obj">a selected <see cref="GraphicObject"/></param>
        public static SelectionGraphic CreateDefaultSelectionGraphic(GraphicObject obj) {
            if (obj == null) {
                throw new ArgumentNullException("obj");
            }

            SelectionGraphic sg = null;
            Type t = GetCachedSelectionObjectType(obj.GetType());
            if (t != null) {
                // The selection graphic type must have a public constructor taking the object. The
                // as cast returns null if the created type is not a SelectionGraphic.
                sg = Activator.CreateInstance(t, new object[] { obj }) as SelectionGraphic;
            }
            return sg;
        }

        internal static bool ReflectShouldDispatchEvent(GraphicObject target,GraphicObject selectable) {
            Type t = selectable.GetType();
            SelectionGraphicAttribute selShapeAtt = (SelectionGraphicAttribute)Attribute.GetCustomAttribute(t, typeof(SelectionGraphicAttribute));
            if (selShapeAtt == null)
                return false;
            Type selShapeType = null;
            try {
                selShapeType = Type.GetType(selShapeAtt.SelectionGraphicType);
            } catch (Exception) {
                throw new ArgumentException("Cannot find type for selection graphic object : " + selShapeAtt.SelectionGraphicType);
            }
            if (selShapeType == null)
                return false;

            try {
                // The optional static hook is found by exact signature (GraphicObject,
                // GraphicObject). If it is absent, events are not dispatched.
                MethodInfo methodInfo = selShapeType.GetMethod("ShouldDispatchEvents", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(GraphicObject), typeof(GraphicObject) }, null);
                if (methodInfo != null) {
                    object result = methodInfo.Invoke(null, new object[] { target, selectable });
                    return (bool)result;
                }

            } catch (Exception e) { e.ToString(); }
            return false;
        }

        private static Dictionary<Type, Type> _selectionTypes = new Dictionary<Type, Type>();

        #endregion
    }
}
