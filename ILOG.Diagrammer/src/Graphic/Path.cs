using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Util;
using System.Collections.Generic;

namespace ILOG.Diagrammer.Graphic {
    /// <summary>
    /// A <see cref="Path"/> is a <see cref="Shape"/> whose outline can be modified:
    /// point can be added or removed, and the shape of the lines themselves can be
    /// modified.
    /// </summary>
    /// <seealso cref="Polyline"/>
    [LocalizedDescription("PathDescription")]
    [System.ComponentModel.Designer("ILOG.Diagrammer.Design.PathDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(IDesigner))]
    [SelectionGraphicAttribute(typeof(PathSelectionGraphic))]
    public class Path : Shape, IPathDataShape {

        private PathData _pathData;
        private FillMode _fillMode;
        private Rectangle2D _boundsOrig;
        private bool _boundsOrigValid;
        private bool _resizing;
        private Transform _boundsTransformOrig;
        private Transform _dataTransformOrig;

        /// <summary>
        /// Creates an instance of <see cref="Path"/>. 
        /// </summary>
        public Path()
            : this(new PathData()) {
        }

        /// <summary>
        /// Creates a new instance of <see cref="Path"/> initialized with a <see cref="PathData"/>.
        /// </summary>
        /// <param name="data">the data for this <see cref="Path"/></param>
        public Path(PathData data) {
            // A null argument is rejected before anything is cloned, so the path never holds a
            // null data object.
            if (data == null)
                throw new ArgumentException("data should not be null");
            // The data is cloned, so later edits to the caller's PathData never reach this shape,
            // and edits through Data never reach the caller's copy.
            _pathData = (PathData)data.Clone();
            // Both handlers are hooked on the private clone only. Every edit made through Data
            // therefore raises a graphic change on this shape.
            _pathData.Changing += new EventHandler(PathDataIsChanging);
            _pathData.Changed += new EventHandler(PathDataHasChanged);
        }

        /// <summary>
        /// Disposes this object.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Removing a freshly created delegate works because delegates built from the same
                // instance method on the same target compare equal.
                _pathData.Changing -= new EventHandler(PathDataIsChanging);
                _pathData.Changed -= new EventHandler(PathDataHasChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Computes the default anchors. If the <see cref="PathData"/> ends with
        /// a <see cref="CloseSegment"/> point, then an extra <see cref="ShapeAnchor"/> is added
        /// at the center of the default anchors.
        /// </summary>
        /// <returns>A collection of anchors.</returns>
        public override ICollection<Anchor> GetDefaultAnchors() {
            ICollection<Anchor> anchors = base.GetDefaultAnchors();
            // add at the end in case Data.Segments increases        
            if (Data.Segments.Count > 0 && Data.Segments[Data.Segments.Count - 1] is CloseSegment) {
                anchors.Add(new ShapeAnchor());
            }
            return anchors;
        }

        /// <summary>
        /// Gets or sets whether the path of this <see cref="Path"/> can be edited.
        /// </summary>
        [System.ComponentModel.Localizable(true)]
        [LocalizedDescription("Path_CanEditPathDescription")]
        [LocalizedCategory("Behavior")]
        public virtual bool CanEditPath {
            get {
                // Editable is the default and is stored as the absence of a key, so a path that
                // was never locked adds no entry to Properties.
                return !Properties.Contains(_cannotEditPathKey);
            }
            set {
                bool old = this.CanEditPath;
                // Events are raised only on a real change: setting the current value again raises
                // nothing.
                if ( value != old ) {
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, "CanEditPath");
                    OnGraphicChanging(args);
                    if (value) {
                        Properties.Remove(_cannotEditPathKey);
                    } else {
                        // Only the presence of the key matters to the getter; the stored true is
                        // never read.
                        Properties[_cannotEditPathKey] = true;
                    }
                    OnGraphicChanged(args);
                    OnCanEditPathChanged(value, old);
                }
            }
        }

        /// <summary>
        /// The property is serialized only when it is false, which keeps the default of true out of
        /// the designer output.
        /// </summary>
        private bool ShouldSerializeCanEditPath() {
            return !CanEditPath;
        }

        private void ResetCanEditPath() {
            CanEditPath = true;
        }

        /// <summary>
        /// Called after <see cref="Path.CanEditPath"/> has changed.
        /// </summary>
        /// <param name="newvalue">The new value of <see cref="Path.CanEditPath"/>.</param>
        /// <param name="oldvalue">The previous value of <see cref="Path.CanEditPath"/>.</param>
        protected virtual void OnCanEditPathChanged(bool newvalue, bool oldvalue) {
            FireEvent(EventCanEditPathChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when <see cref="CanEditPath"/> changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("Path_CanEditPathChangedDescription")]
        public event EventHandler CanEditPathChanged {
            add {
                Events.AddHandler(EventCanEditPathChanged, value);
            }
            remove {
                Events.RemoveHandler(EventCanEditPathChanged, value);
            }
        }

        /// <summary>
        /// Gets the <see cref="PathData"/> that defines the outline
        /// of this <see cref="Path"/>.
        /// </summary>
        [LocalizedCategory("Geometry")]
        [MergableProperty(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedDescription("Path_DataDescription")]
        [System.ComponentModel.Localizable(true)]
        public PathData Data {
            get {
                return _pathData;
            }
        }

        /// <summary>
        /// Called before the path data changes: marks an empty shape and signals a
        /// graphic change of <see cref="GraphicObject.GeometryBounds"/>. This gives
        /// the right semantics when the <see cref="Shape"/> has no anchor points.
        /// </summary>
        private void PathDataIsChanging(object sender, EventArgs e) {
            // The empty state is recorded before the edit. If the edit adds the first segment, the
            // changed handler can still tell that the shape started out empty.
            if (_pathData.Segments.Count == 0) {
                Properties[_emptyShapeDataKey] = true;
            }
            // The change notification is sent before the data moves, so listeners can still read
            // the old bounds.
            this.OnGraphicChanging(ILOG.Diagrammer.GraphicChange.GeometryBounds);
        }

        /// <summary>
        /// Called after the path data has changed to propagate the change. This gives
        /// the right semantics when the <see cref="Shape"/> has no anchor points.
        /// </summary>
        private void PathDataHasChanged(object sender, EventArgs e) {
            // The bounds have changed:
            OnDataChanged();
            // A path that is empty, or was empty before this edit, reports Geometry and Property
            // together instead of only GeometryBounds, because its visibility and collapsed state
            // may have flipped. The marker is cleared here so it applies to one change only.
            if (_pathData.Segments.Count == 0 || Properties.Contains(_emptyShapeDataKey)) {
                Properties.Remove(_emptyShapeDataKey);
                this.OnGraphicChanged(GraphicChange.Geometry | ILOG.Diagrammer.GraphicChange.Property);
            } else {
                this.OnGraphicChanged(ILOG.Diagrammer.GraphicChange.GeometryBounds);
            }
        }

        /// <summary>
        /// Called after the <see cref="Path.Data">path data</see> has changed.
        /// </summary>
        protected virtual void OnDataChanged() {
            // During an internal resize the cached original bounds must survive, otherwise each
            // drag step would scale from the last result instead of the starting bounds. Only the
            // rendered path is invalidated in that case.
            if (!_resizing) {
                _boundsOrigValid = false;
                InvalidateBounds();
                this.InvalidatePathAndCache();
            } else {
                this.InvalidatePathAndCache();
            }
            FireEvent(EventDataChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the path data has changed.
        /// </summary>
        [LocalizedDescription("Path_DataChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler DataChanged {
            add {
                Events.AddHandler(EventDataChanged, value);
            }
            remove {
                Events.RemoveHandler(EventDataChanged, value);
            }
        }

        /// <summary>
        /// Adds the outline of this Shape to the given GraphicsPath.
        /// </summary>
        /// <param name="path">A GraphicsPath.</param>
        protected override void UpdateGraphicsPath(GraphicsPath path) {
            _pathData.AddToGraphicsPath(path);
            // The fill mode is reapplied every time the GraphicsPath is rebuilt, so a cached path
            // never keeps an outdated mode.
            path.FillMode = FillMode;
        }

        /// <summary>
        /// Gets/Sets the fill style for this <see cref="Path"/>.
        /// </summary>
        /// <seealso cref="ILOG.Diagrammer.Graphic.Path.FillModeChanged"/>
        [StyleProperty(true)]
        [System.ComponentModel.Localizable(true)]
        [LocalizedDescription("Path_FillModeDescription")]
        [System.ComponentModel.DefaultValue(FillMode.Alternate)]
        [LocalizedCategory("Appearance")]
        public FillMode FillMode {
            get {
                return _fillMode;
            }
            set {
                if (value != _fillMode) {
                    FillMode old = _fillMode;
                    // FillMode changes the fill result rather than the bounds, so the change is
                    // reported as Geometry.
                    GraphicChangeEventArgs changedEvent = new GraphicChangeEventArgs(this, GraphicChange.Geometry, "FillMode");
                    OnGraphicChanging(changedEvent);
                    // The field is assigned between Changing and Changed, so listeners see the old
                    // value in one event and the new value in the other.
                    _fillMode = value;
                    OnFillModeChanged(value, old);
                    OnGraphicChanged(changedEvent);
                }
            }
        }

        /// <summary>
        /// Called after the <see cref="Path.FillMode">fill mode</see> has changed.
        /// </summary>
        protected virtual void OnFillModeChanged(FillMode newvalue, FillMode oldvalue) {
            InvalidatePathAndCache();
            FireEvent(EventFillModeChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the fill mode changes.
        /// </summary>
        [LocalizedDescription("Path_FillModeChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler FillModeChanged {
            add {
                Events.AddHandler(EventFillModeChanged, value);
            }
            remove {
                Events.RemoveHandler(EventFillModeChanged, value);
            }
        }

        private void InvalidateBounds() {
            _pathData.InvalidateBounds();
        }

        /// <summary>
        /// Overridden to preserve the relative sizes of the elements in the
        /// <see cref="PathData"/>.
        /// </summary>
        protected override void OnTransformChanged(Transform newvalue, Transform oldvalue) {
            // A transform change from outside a resize makes the cached original bounds stale,
            // unless the cache was taken under the identity transform (or not taken yet).
            if (!_resizing && _boundsTransformOrig != null && !_boundsTransformOrig.IsIdentity) {
                _boundsOrigValid = false;
            }
            // if the transformation is a scale, we're changing the scale of points inside pathdata
            // those modification does not affect the bounds of path data
            // but it affects the result of boundsprovider in a non linear way so we have to recompute the bounds
            if (!Transform.IsAScale(newvalue, oldvalue)) {
                InvalidateBounds();
            }
            base.OnTransformChanged(newvalue, oldvalue);
        }

        /// <summary>
        /// Gets a boolean indicating that this <see cref="Path"/> is visible and that it is
        /// not an empty polygon unless it has some @see  GraphicFilter with bounds.
        /// </summary>
        public override bool IsVisible {
            get {
                // An empty path is hidden unless a filter with bounds gives it an extent.
                // IsCollapsed below applies the same rule.
                if (this._pathData.Segments.Count == 0 && !HasAFilterWithBounds)
                    return false;
                else
                    return this.Visibility == Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets a boolean that indicates if this <see cref="Path"/> is collapsed
        /// or if it is an empty shape.
        /// </summary>
        public override bool IsCollapsed {
            get {
                if (this._pathData.Segments.Count == 0 && !HasAFilterWithBounds)
                    return true;
                else
                    return this.Visibility == Visibility.Collapsed;
            }
        }

        private void CheckPointsCache(Transform t, Rectangle2D oldBounds, Transform dataTransform) {
            // The snapshot is taken once per resize gesture, keyed by the transform. Repeated
            // calls with the same transform keep scaling from the first bounds and data transform,
            // which avoids compounding rounding errors.
            if (!_boundsOrigValid || _boundsTransformOrig != t) {
                _dataTransformOrig = dataTransform;
                _boundsOrig = oldBounds;
                _boundsOrigValid = true;
                _boundsTransformOrig = t;
            }
        }

        /// <summary>
        /// Returns the bounds of the <see cref="Path"/> in a transfromation
        /// of this <see cref="Path"/> object.
        /// </summary>
        /// <param name="t">The transformation to apply.</param>
        /// <returns>The bounds of this <see cref="Path"/> in the
        /// transformation.</returns>
        public override Rectangle2D GetBounds(Transform t) {
            // The data's own transform is applied first, then t, so the bounds include any scaling
            // left by earlier resizes.
            return _pathData.GetBounds(_pathData.Transform * t);
        }

        /// <summary>
        /// Overridden to return the <see cref="PathData"/> bounds.
        /// </summary>
        /// <returns>Bounds.</returns>
        protected override Rectangle2D GetGeometryBounds() {
            return _pathData.GetBounds(_pathData.Transform);
        }
        
        /// <summary>
        /// Overridden to resize the <see cref="PathData"/> of this <see cref="Path"/>.
        /// </summary>
        protected override void SetGeometryBounds(Rectangle2D rect) {
            // Geometry bounds use no outer transform, so the identity transform is passed.
            SetBoundsWithDataTransform(Transform.Identity,GeometryBounds,rect);
        }

        /// <summary>
        /// Sets the bounds of the <see cref="Path"/> in the parent coordinate system
        /// (keeps the aspect ratio according to <see cref="Shape.Transform"/>.
        /// The bounds does not include the outline outset.
        /// </summary>
        /// <param name="t">The transformation to apply.</param>
        /// <param name="rect">The new bounds</param>
        public override void SetBounds(Transform t, Rectangle2D rect) {
            Rectangle2D oldbounds = GetBounds(t);
            // Equal bounds return early, so no change events are raised and the cached data
            // transform is left alone.
            if (oldbounds == rect) {
                return;
            }
            // Zoom mode resizes through the shape transform. Every other mode rescales the point
            // data itself.
            if (ResizeMode == ILOG.Diagrammer.ResizeMode.Zoom) {
                SetBoundsWithTransform(t, oldbounds, rect);
            } else {
                SetBoundsWithDataTransform(t, oldbounds, rect);
            }
        }


        private void SetBoundsWithDataTransform(Transform t, Rectangle2D oldBounds, Rectangle2D newBounds) {
            CheckPointsCache(t, oldBounds, Data.Transform);
            // scaleTransform = scale to adapt to new bounds ; take ResizeMode into account
            Transform scaleTransform = GeometryUtil.ComputeNonNullTransform(_boundsOrig, newBounds);
            // express new tranform in parent space
            scaleTransform = t * scaleTransform;
            // apply data transform
            scaleTransform = _dataTransformOrig * scaleTransform;
            // express in predataspace
            scaleTransform = scaleTransform * t.Inverse();
            // The flag keeps OnDataChanged from throwing away the snapshot that this resize relies
            // on.
            _resizing = true;
            _pathData.Transform = scaleTransform;
            _resizing = false;
        }

        #region IPathDataShape implementation

        PathData IPathDataShape.PathData {
            get { return Data; }
        }

        #endregion

        private static readonly object _emptyShapeDataKey = new object();
        private static readonly object _cannotEditPathKey = new object();
        private static readonly object EventDataChanged = new object();
        private static readonly object EventFillModeChanged = new object();
        private static readonly object EventCanEditPathChanged = new object();

    }
}
