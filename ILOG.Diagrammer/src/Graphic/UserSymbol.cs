using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Graphic
{
    /// <summary>
    /// Constructs used to represent shapes.
    /// <para>A <c>UserSymbol</c> may contain a hierarchy of
    /// <see cref="GraphicObject"/>s that are transformed together as a unit.
    /// A <c>UserSymbol</c> itself is transformable
    /// (like all <see cref="GraphicObject"/>s)
    /// and exposes 
    /// geometry bounds capturing the extent of graphics it contains.
    /// <c>UserSymbol</c>s have a variety of properties to control how their
    /// contents are transformed.
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>Typically, the <see cref="GraphicObject.ResizeMode"/> of a <c>UserSymbol</c> 
    /// will be equal to <c>Arbitrary</c>. This allows each child graphic object to receive the 
    /// <see cref="GraphicObject.SetBounds"/> method call reporting its updated 
    /// bounds expressed in the parent coordinate system after any (logical or actual) size 
    /// change. Additionally, by default, each child is resized independent of 
    /// the other children.
    /// <c>UserSymbol</c> sizes all its children to match its own size bounds, 
    /// possibly after it applies aspect ratio and minimum/maximum size constraints.
    /// </para>
    /// </remarks>
    [ToolboxBitmap(typeof(UserSymbol))]
    [ToolboxItemFilter("System.Windows.Forms", ToolboxItemFilterType.Prevent)]
    [DesignerCategory("Component")]
    [SelectionGraphic(typeof(UserSymbolSelectionGraphic))]
    [LocalizedDescription("UserSymbolDescription")]
    [Designer("ILOG.Diagrammer.Design.UserSymbolDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(IDesigner))]
    public class UserSymbol : Composite, IRectangularShape
    {
        /// <summary>
        /// Layout information is valid
        /// </summary>
        private bool _validLayout;
        /// <summary>
        /// Layout in process
        /// </summary>
        private bool _inLayout;
        /// <summary>
        /// Whether layout has been suspended
        /// </summary>
        private int _suspendLayout;
        /// <summary>
        /// Whether the children are being resized with the symbol
        /// </summary>
        private bool _resizing;

        /// <summary>
        /// Default size on creation in edit mode
        /// </summary>
        private Size2D _defaultSize = Size2D.Empty;

        /// <summary>
        /// Minimum size of logical graphic object in parent coordinate system.
        /// Default value is <c>Size2D.Empty</c>
        /// </summary>    
        private Size2D _minimumSize = Size2D.Empty;

        /// <summary>
        /// Maximum size of logical graphic object in parent coordinate system.
        /// Default value is <c>Size2D.Empty</c> which is interpreted as maximum value.
        /// </summary>
        private Size2D _maximumSize = Size2D.Empty;

        /// <summary>
        /// Option to keep aspect ratio while resizing the object.
        /// Default value is true.
        /// </summary>
        private bool _keepAspectRatio = true;

        /// <summary>
        /// Option to control how children are resized.
        /// Default value is <c>Zoom</c>.
        /// </summary>
        private ResizeMode _childResizeMode = ResizeMode.Zoom;

        /// <summary>
        /// Child coordinate transformation.
        /// </summary>
        private Transform _childTransform = Transform.Identity;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UserSymbol()
            : base()
        {
        }

        #region Properties

        #region KeepAspectRatio

        /// <summary>
        /// Determines whether aspect ratio is preserved when resizing.
        /// </summary>
        /// <remarks>
        /// If <see cref="UserSymbol.KeepAspectRatio"/> is set to 
        /// true, user is not allowed to resize the symbol to an 
        /// inappropriate aspect ratio.
        /// If <see cref="UserSymbol.KeepAspectRatio"/> is changed,
        /// rectange bounds of the symbol 
        /// is recalculated to satisfy the aspect ratio constraint.
        /// </remarks>
        [LocalizedDescription("UserSymbol_KeepAspectRatioDescription")]
        [LocalizedCategory("Behavior")]
        [StyleProperty(true)]
        [Localizable(true)]
        public bool KeepAspectRatio
        {
            get { return _keepAspectRatio; }
            set
            {
                bool oldvalue = this._keepAspectRatio;
                if (oldvalue != value)
                {
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, 
                        GraphicChange.GeometryBounds, "KeepAspectRatio");
                    OnGraphicChanging(args);
                    this._keepAspectRatio = value;
                    // UpdateRectangle runs between the changing and changed notifications, so
                    // listeners see the new bounds together with the new flag.
                    UpdateRectangle();
                    OnKeepAspectRatioChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }
    
        private bool ShouldSerializeKeepAspectRatio()
        {
            // Only false is serialized, because true is the default.
            return !_keepAspectRatio;
        }
        
        private void ResetKeepAspectRatio()
        {
            KeepAspectRatio = true;
        }
     
        /// <summary>
        /// Raise <see cref="KeepAspectRatioChanged"/> event.
        /// </summary>
        /// <param name="newvalue">New KeepAspectRatio value.</param>
        /// <param name="oldvalue">Previous KeepAspectRatio value.</param>
        protected virtual void OnKeepAspectRatioChanged(bool newvalue,
                                                       bool oldvalue)
        {
            FireEvent(EventKeepAspectRatioChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <c>KeepAspectRatio</c> property changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("UserSymbol_KeepAspectRatioChangedDescription")]
        public event EventHandler KeepAspectRatioChanged
        {
            add { Events.AddHandler(EventKeepAspectRatioChanged, value); }
            remove { Events.RemoveHandler(EventKeepAspectRatioChanged, value); }
        }
        #endregion

        #region ChildResizeMode

        /// <summary>
        /// How children are resized.
        /// </summary>
        /// <remarks>
        /// <para> 
        /// <b>Zoom</b>
        /// </para>
        /// <para>
        /// Uniform resizing of children: a child transformation mapping the
        /// children bounds to the new bounds is computed and saved in the
        /// child transformation matrix.
        /// </para>                            
        /// <para><b>Other modes</b>
        /// </para>
        /// <para>
        /// When the size changes, the new rectangle is mapped back through the
        /// child transformation and the children are laid out in it.
        /// </para>
        /// </remarks>
        [LocalizedDescription("UserSymbol_ChildResizeModeDescription")]
        [LocalizedCategory("Behavior")]
        [StyleProperty(true)]
        [Localizable(true)]
        public ResizeMode ChildResizeMode
        {
            get { return _childResizeMode; }
            set
            {
                ResizeMode oldvalue = ChildResizeMode;
                if (value != oldvalue)
                {
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, "ChildResizeMode");
                    OnGraphicChanging(args);
                    _childResizeMode = value;
                    OnChildResizeModeChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeChildResizeMode()
        {
            // Only modes other than Zoom are serialized, because Zoom is the default.
            return  !_childResizeMode.Equals(Diagrammer.ResizeMode.Zoom);
        }

        private void ResetChildResizeMode()
        {
            ChildResizeMode = Diagrammer.ResizeMode.Zoom;
        }
        /// <summary>
        /// Raise <see cref="ChildResizeModeChanged"/> event.
        /// </summary>
        /// <param name="newvalue">New <c>ChildResizeMode</c> value.</param>
        /// <param name="oldvalue">Previous <c>ChildResizeMode</c> value.</param>
        protected virtual void OnChildResizeModeChanged(ResizeMode newvalue, ResizeMode oldvalue)
        {
            FireEvent(EventChildResizeModeChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <c>ChildResizeMode</c> property changes.
        /// </summary>
        [LocalizedDescription("UserSymbol_ChildResizeModeChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler ChildResizeModeChanged
        {
            add { Events.AddHandler(EventChildResizeModeChanged, value); }
            remove { Events.RemoveHandler(EventChildResizeModeChanged, value); }
        }

        #endregion

        #region ChildTransform

        /// <summary>
        /// Transformation applied to object's logical child objects when resizing that object.
        /// </summary>
        /// <remarks>
        /// Property may be used by design time tools and event handlers.
        /// </remarks>
        [Browsable(false)]
        public override Transform ChildTransform
        {
            get { return _childTransform; }
        }

        /// <summary>
        /// Set child transform matrix. 
        /// </summary>
        /// <param name="t">New child transform. Must be invertible.</param>
        private void SetChildTransform(Transform t)
        {
            // Non-invertible transforms are rejected because the non-Zoom resize path and callers
            // map rectangles back through the inverse of this transform.
            if (!t.IsInvertible)
                throw new ArgumentException("Invalid Transformation.");

            // Setting an equal transform raises no change events.
            if (_childTransform != t)
            {
                Transform oldSxF = _childTransform;
                GraphicChangeEventArgs args = new GraphicChangeEventArgs(this,
                                                                         GraphicChange.LogicalChildTransform |
                                                                         GraphicChange.StyledChildrenBounds |
                                                                         GraphicChange.ActualGeometryBounds);
                OnGraphicChanging(args);
                _childTransform = t;
                OnChildTransformChanged(t, oldSxF);
                OnGraphicChanged(args);
            }
        }

        #endregion

        #region MinimumSize

        /// <summary>
        /// Minimum size of object.
        /// </summary>
        [LocalizedDescription("UserSymbol_MinimumSizeDescription")]
        [LocalizedCategory("Geometry")]
        [RefreshProperties(RefreshProperties.All)]
        [Localizable(true)]
        public Size2D MinimumSize
        {
            get { return this._minimumSize; }
            set
            {
                if (this._minimumSize != value)
                {
                    Size2D oldvalue = this._minimumSize;
                    // The styled-bounds change is reported only with AutoSize, because only then
                    // can a new minimum change the preferred size. Otherwise no change kind is
                    // reported.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, 
                        AutoSize ? GraphicChange.StyledBounds : 0, "MinimumSize");
                    OnGraphicChanging(args);
                    this._minimumSize = value;
                    UpdateRectangle();
                    OnMinimumSizeChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }
        private bool ShouldSerializeMinimumSize()
        {
            // An empty size is the default, meaning no constraint, so it is not written out.
            return !MinimumSize.IsEmpty;
        }

        private void ResetMinimumsize()
        {
            MinimumSize = Size2D.Empty;
        }

        /// <summary>
        /// Raise <see cref="MinimumSizeChanged"/> event.
        /// </summary>
        /// <param name="newvalue">New MinimumSize value.</param>
        /// <param name="oldvalue">Previous MinimumSize value.</param>
        protected virtual void OnMinimumSizeChanged(Size2D newvalue, Size2D oldvalue)
        {
            FireEvent(EventMinimumSizeChanged, EventArgs.Empty);
        }
        /// <summary>
        /// Occurs when the <c>MinimumSize</c> property changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("UserSymbol_MinimumSizeChangedDescription")]
        public event System.EventHandler MinimumSizeChanged
        {
            add { Events.AddHandler(EventMinimumSizeChanged, value); }
            remove { Events.RemoveHandler(EventMinimumSizeChanged, value); }
        }

        #endregion

        #region  MaximumSize

        /// <summary>
        /// Maximum size of resizing the object.
        /// </summary>
        [LocalizedCategory("Geometry")]
        [LocalizedDescription("UserSymbol_MaximumSizeDescription")]
        [RefreshProperties(RefreshProperties.All)]
        [Localizable(true)]
        public Size2D MaximumSize
        {
            get { return this._maximumSize; }
            set
            {
                if (this._maximumSize != value)
                {
                    Size2D oldvalue = this._maximumSize;
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, AutoSize ? 
                        GraphicChange.StyledBounds : 0, "MaximumSize");
                    OnGraphicChanging(args);
                    this._maximumSize = value;
                    UpdateRectangle();
                    OnMaximumSizeChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeMaximumSize()
        {
            return !MaximumSize.IsEmpty;
        }

        private void ResetMaximumsize()
        {
            MaximumSize = Size2D.Empty;
        }

        /// <summary>
        /// Raise <see cref="MaximumSizeChanged"/> event.
        /// </summary>
        /// <param name="newvalue">New MaximumSize value.</param>
        /// <param name="oldvalue">Previous MaximumSize value.</param>
        protected virtual void OnMaximumSizeChanged(Size2D newvalue,
                                                   Size2D oldvalue)
        {
            FireEvent(EventMaximumSizeChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <c>MaximumSize</c> property changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("UserSymbol_MaximumSizeChangedDescription")]
        public event EventHandler MaximumSizeChanged
        {
            add { Events.AddHandler(EventMaximumSizeChanged, value); }
            remove { Events.RemoveHandler(EventMaximumSizeChanged, value); }
        }
        #endregion

        #region Rectangle
        private static readonly Object _rectangleProperty = new Object();

        /// <summary>
        /// Logical bounds. Returns <c>GeometryBounds</c>, or during
        /// initialization the value set since initialization began.
        /// </summary>
        [LocalizedDescription("UserSymbol_RectangleDescription")]
        [LocalizedCategory("Geometry")]
        [Localizable(true)]
        public Rectangle2D Rectangle
        {
            get
            {
                // While initializing, a Rectangle assigned earlier is kept in Properties and
                // returned as it is. The real geometry is only changed in EndInit, after all other
                // properties have been applied.
                if (IsInitializing)
                {
                    Object obj = Properties[_rectangleProperty];
                    if (obj == null)
                    {
                        return GetGeometryBounds();
                    }
                    else
                    {
                        return (Rectangle2D)obj;
                    }
                }
                else
                {
                    return GetGeometryBounds();
                }
            }
            set
            {
                // During initialization the value is only stored, so MinimumSize, MaximumSize and
                // KeepAspectRatio set later in the same init block still constrain it when EndInit
                // applies it.
                if (!IsInitializing)
                {
                    SetGeometryBounds(value);
                }
                else
                {
                    Properties[_rectangleProperty] = value;
                }
            }
        }

        private void ResetRectangle()
        {
            Rectangle = new Rectangle2D(Rectangle.Location, DefaultSize);
        }

        /// <summary>
        /// Raise <see cref="RectangleChanged"/> event.
        /// </summary>
        /// <param name="newvalue">New Rectangle value.</param>
        /// <param name="oldvalue">Previous Rectangle value.</param>
        protected virtual void OnRectangleChanged(Rectangle2D newvalue,
                                                 Rectangle2D oldvalue)
        {
            FireEvent(EventRectangleChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <c>Rectangle</c> property changes.
        /// </summary>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescription("UserSymbol_RectangleChangedDescription")]
        public event EventHandler RectangleChanged
        {
            add { Events.AddHandler(EventRectangleChanged, value); }
            remove { Events.RemoveHandler(EventRectangleChanged, value); }
        }
        #endregion

        #region DefaultSize
        /// <summary>
        /// Default size. Can be set to non-zero values at creation time.
        /// </summary>
        /// <remarks>
        /// It is used as the reference aspect ratio and as the base of the preferred size.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size2D DefaultSize
        {
            get { return _defaultSize; }
            set
            {
                if (_defaultSize != value)
                {
                    Size2D oldvalue = _defaultSize;
                    _defaultSize = value;
                    OnDefaultSizeChanged(value, oldvalue);
                    OnGraphicChanged("DefaultSize");
                }
            }
        }

        /// <summary>
        /// Raise <see cref="DefaultSizeChanged"/> event.
        /// </summary>
        /// <param name="newvalue">New DefaultSize value.</param>
        /// <param name="oldvalue">Previous DefaultSize value.</param>
        protected virtual void OnDefaultSizeChanged(Size2D newvalue,
                                                   Size2D oldvalue)
        {
            FireEvent(EventDefaultSizeChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <c>DefaultSize</c> property changes.
        /// </summary>
        [Browsable(false)]
        public event EventHandler DefaultSizeChanged
        {
            add { Events.AddHandler(EventDefaultSizeChanged, value); }
            remove { Events.RemoveHandler(EventDefaultSizeChanged, value); }
        }
        #endregion
        #endregion

        /// <summary>
        /// Update GeomeryBounds to the current Rectangle.
        /// </summary>
        private void UpdateRectangle()
        {
            // Geometry is reapplied through SetGeometryBounds so that a changed constraint or
            // aspect flag takes effect at once. During initialization this is skipped and the
            // constraints are applied by EndInit instead.
            if (!IsInitializing)
            {
                SetGeometryBounds(GetGeometryBounds());
            }
        }

        /// <summary>
        /// Check Size according to MinimumSize and MaximumSize constraints.
        /// </summary>
        /// <param name="rect">Prospective change.</param>
        /// <returns>Changed Rectangle.</returns>
        private Rectangle2D CheckRectangle(Rectangle2D rect)
        {
            // Adjust relative constraint sizes if KeepAspectRatio is true
            Size2D minSize = _minimumSize;
            // Local copies are made so the aspect adjustment below never writes back into the
            // stored MinimumSize and MaximumSize.
            Size2D maxSize = _maximumSize;
            if (KeepAspectRatio &&
                _defaultSize.Width != 0 && _defaultSize.Height != 0)
            {
                // Ratio of width to height taken from DefaultSize, so the aspect kept is the
                // default shape's aspect, not the current one. For example, a 200 x 100 default
                // gives a ratio of 2.
                float ratio = _defaultSize.Width / _defaultSize.Height;
                // A minimum with a zero side is left as it is. Otherwise the minimum is grown
                // along one side until it matches the ratio, so it never becomes smaller than the
                // value that was asked for. With ratio 2, a minimum of 50 x 50 becomes 100 x 50.
                if (minSize.Width != 0 && minSize.Height != 0)
                {
                    if (minSize.Width > ratio * minSize.Height)
                    {
                        minSize.Height = minSize.Width / ratio;
                    }
                    else
                    {
                        minSize.Width = ratio * minSize.Height;
                    }
                }
                if (maxSize.Width != 0 && maxSize.Height != 0)
                {
                    // This comparison is the reverse of the minimum case. The maximum is shrunk
                    // along one side to fit the ratio, so it never exceeds what was asked for.
                    // With ratio 2, a maximum of 300 x 300 becomes 300 x 150.
                    if (maxSize.Width < ratio * maxSize.Height)
                    {
                        maxSize.Height = maxSize.Width / ratio;
                    }
                    else
                    {
                        maxSize.Width = ratio * maxSize.Height;
                    }
                }
                // Constrain given Rectangle to keep aspect ratio
                if (rect.Width > ratio * rect.Height)
                {
                    float width = ratio * rect.Height;
                    rect.X += (rect.Width - width) / 2.0f;
                    rect.Width = width;
                }
                else
                {
                    float height = rect.Width / ratio;
                    rect.Y += (rect.Height - height) / 2.0f;
                    rect.Height = height;
                }
            }
            // Apply constraints
            if (maxSize.Width == 0)
            {
                maxSize.Width = float.MaxValue;
            }
            else if (maxSize.Width < minSize.Width)
            {
                maxSize.Width = minSize.Width;
            }
            if (maxSize.Height == 0)
            {
                maxSize.Height = float.MaxValue;
            }
            else if (maxSize.Height < minSize.Height)
            {
                maxSize.Height = minSize.Height;
            }
            // The min/max clamp runs after the aspect correction and only changes size, never X or
            // Y. The result can therefore leave the ratio when only one side hits a limit.
            rect.Width = Math.Min(Math.Max(rect.Width, minSize.Width),
                                  maxSize.Width);
            rect.Height = Math.Min(Math.Max(rect.Height, minSize.Height),
                                   maxSize.Height);
            return rect;
        }
        /// <summary>
        ///  Gets the geometry bounds encompassing all the graphics within list of children graphic objects.
        /// </summary>
        /// <remarks>
        /// Geometry bounds rectangle of all children.
        /// </remarks>
        /// <returns>A <see cref="Rectangle2D"/> representing the bounding box for geometry including
        /// all the children.
        /// </returns>
        protected override Rectangle2D GetGeometryBounds()
        {
            return base.GetGeometryBounds();
        }

        public override Rectangle2D GetBounds(Transform t)
        {
            return base.GetBounds(t);
        }
        
        public override Rectangle2D GetStyledBounds(Transform t)
        {
            return base.GetStyledBounds(t);
        }

        /// <summary>
        /// Set rectangle for the children using the provided transformation matrix.
        /// </summary>
        /// <param name="t">The transformation through which the actual bounds 
        /// of all the children are related to the rectangle passed.</param>
        /// <param name="rect">The bounding box of all the children transformed 
        /// by the given matrix.</param>
        public override void SetBounds(Transform t, Rectangle2D rect)
        {
            Rectangle2D current = GetBounds(t);
            // An unchanged rectangle returns early, so no constraint check or layout runs for it.
            if (current.Equals(rect))
            {
                return;
            }
            // Uniform scale resizing 
            if (ResizeMode == ResizeMode.Arbitrary && t.IsScale)
            {
                SetGeometryBounds(t.Inverse().TransformRectangle(rect));               
                return;
            }
            // General case
            SetBoundsWithTransform(t, current, rect);
        }

        /// <summary>
        /// Set geometry bounds for the children using the provided rectangle.
        /// Preserve the original rectangle format according to ChildResizeMode.
        /// </summary>
        /// <param name="rect">The rectangle to use for layout.</param>
        protected override void SetGeometryBounds(Rectangle2D rect)
        {
            // Check proposed bounds according to given constraints
            rect = CheckRectangle(rect);

            // compute GeometryBounds for the current child transform.
            Rectangle2D oldrect = GetGeometryBounds();           

            // Do not perform layout if nothing new is requested.
            if (rect == oldrect)
            {
                return;
            }

            // The previous _resizing value is saved and restored rather than cleared. This keeps
            // the flag set when a nested SetGeometryBounds call returns inside an outer resize.
            bool oldChangingSize = _resizing;
            _resizing = true;
            try
            {
                // Perform children resize
                if (oldrect.Size == rect.Size || ChildResizeMode == Diagrammer.ResizeMode.Zoom)
                {

                    //Compute a transformation that ends up mapping
                    // children's geometry bounds to the given new bounds.
                    Transform t = GeometryUtil.ComputeNonNullTransform(GetChildrenBounds(), rect);

                    SetChildTransform(t);
                }
                else //if growing/shrinking
                {
                    // Layout stays suspended while the children are resized, so their change
                    // notifications do not trigger a second layout pass. ResumeLayout() without an
                    // argument only invalidates the layout.
                    SuspendLayout();
                    try
                    {
                        Transform currentChildTransform = ChildTransform;
                        // In the other modes the target rectangle is mapped back into child
                        // coordinates, so the existing child transform stays as it is.
                        // LayoutChildren receives coordinates in the children's space.
                        rect = currentChildTransform.Inverse().TransformRectangle(rect);
                        LayoutChildren(rect);
                    }
                    finally
                    {
                        ResumeLayout();
                    }
                }
            }

            finally
            {
                _resizing = oldChangingSize;
            }
            
            OnRectangleChanged(Rectangle, oldrect);
        }

        /// <summary>
        /// Layout children using the given rectangle.
        /// subclasses override this method to change the
        /// layout of children
        /// </summary>
        /// <param name="rect">The rectangle to layout children in.</param>
        protected virtual void LayoutChildren(Rectangle2D rect)
        {
            ResizeChildren(rect);
        }

        /// <summary>
        /// Signals the start of initialization and suspends layout.
        /// </summary>
        public override void BeginInit()
        {
            base.BeginInit();
            // Layout is suspended for the whole init block and resumed in EndInit. Each BeginInit
            // must be matched by an EndInit, or ResumeLayout will throw.
            SuspendLayout();
        }

        /// <summary>
        /// <para>Called to signal user symbol creation/initialization is complete. This
        /// has the effect of triggering any pending adjustment which
        /// will configure the user symbol according to its current
        /// property values. </para>
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();

            // Preserve serialized/deserialized value
            Object obj = Properties[_rectangleProperty];
            if (obj != null)
            {
                Rectangle2D rect = (Rectangle2D)obj;
                Properties.Remove(_rectangleProperty);
                if (!rect.IsInvalid)
                {
                    Rectangle = rect;
                }
            }
            // This balances the SuspendLayout in BeginInit. Passing true lays the symbol out once
            // with the final property values.
            ResumeLayout(true);
        }
        #region Parent/Child Event handling

        internal protected override void OnChildrenAdded(IEnumerable<GraphicObject> children)
        {
            base.OnChildrenAdded(children);
            // No redraw is requested. The layout is only marked stale and runs at the next
            // CheckLayout or paint.
            InvalidateLayout(false);
        }

        internal protected override void OnChildrenRemoved(IEnumerable<GraphicObject> children)
        {
            base.OnChildrenRemoved(children);
            InvalidateLayout(false);
        }

        /// <summary>
        /// Called by <see cref="UserSymbol.OnChildChanged"/>.
        /// Unless this symbol is being designed or is in layout,
        /// calls <see cref="OnChildGeometryChanged"/>.
        /// </summary>
        private void ChildGeometryChanged(GraphicChangeEventArgs args)
        {
            // Designer edits and changes made during layout are ignored. _inLayout is then set
            // around the handler, so that child changes caused by it do not re-enter.
            if (IsBeingDesigned) return;
            if (IsInLayout) return;
            _inLayout = true;
            try
            {
                OnChildGeometryChanged(args);
            }
            finally
            {
                _inLayout = false;
            }
        }

        /// <summary>
        ///  If the changed object is a direct child, the layout is invalidated.
        /// </summary>
        protected virtual void OnChildGeometryChanged(GraphicChangeEventArgs args)
        {
           // Only direct children invalidate the layout. Changes in deeper descendants are ignored
           // here.
           if (args.Source.Parent == this)  InvalidateLayout(false);
        }

        /// <summary>
        /// called when child has changed.
        /// </summary>
        /// <remarks> If the child's styled bounds have changed and no layout is in progress,
        /// ChildGeometryChanged is called.
        /// </remarks>
        internal protected override void OnChildChanged(GraphicChangeEventArgs args)
        {
            // Only styled-bounds changes can affect the layout, so other child changes only go to
            // the base handler.
            if (args.IsStyledBoundsChangeEvent && !IsInLayout)
            {
                ChildGeometryChanged(args);
            }
            base.OnChildChanged(args);
        }
        #endregion

        /// <summary>
        /// Returns false, child graphic objects are not serialized into the constructor
        /// </summary>
        protected override bool ShouldSerializeObjects()
        {
            // Children are not serialized, because the symbol's own code is expected to build its
            // contents.
            return false;
        }

        /// <summary>
        /// Returns true if auto size is true and children have been added.
        /// </summary>
        public override bool HasPreferredHeight
        {
            get
            {
                return (AutoSize && Objects.Count > 0);
            }
        }

        /// <summary>
        /// Returns true if auto size is true and children have been added.
        /// </summary>
        public override bool HasPreferredWidth
        {
            get
            {
                return (AutoSize && Objects.Count > 0);
            }
        }

        internal Size2D CheckProposedSize(Size2D proposedSize)
        {
            // A positive proposed side is clamped between the minimum and the maximum, where a
            // zero maximum means unbounded. A zero or negative side means unconstrained: it is
            // replaced by the maximum when one is set, and left as it is otherwise.
            if (proposedSize.Width > 0)
            {
                proposedSize.Width = Math.Max(proposedSize.Width, MinimumSize.Width);
                Size2D maximumSize = MaximumSize;
                if (maximumSize.Width != 0)
                {
                    proposedSize.Width = Math.Min(proposedSize.Width, MaximumSize.Width);
                }
            }
            else
            {
                Size2D maximumSize = MaximumSize;
                if (maximumSize.Width != 0)
                {
                    Size2D size = MaximumSize;
                    proposedSize.Width = size.Width;
                }
            }
            if (proposedSize.Height > 0)
            {
                proposedSize.Height = Math.Max(proposedSize.Height, MinimumSize.Height);
                Size2D maximumSize = MaximumSize;
                if (maximumSize.Height != 0)
                {
                    proposedSize.Height = Math.Min(proposedSize.Height, MaximumSize.Height);
                }
            }
            else
            {
                Size2D maximumSize = MaximumSize;
                if (maximumSize.Height != 0)
                {
                    proposedSize.Height = MaximumSize.Height;
                }
            }

            return proposedSize;
        }

        /// <summary>
        /// <para>
        /// Computes the preferred size from the proposed size. Zero values
        /// are interpreted as unconstrained.
        /// </para>
        /// <para>
        /// If the proposed width is 0, the preferred width is derived from the proposed height;
        /// otherwise the preferred height is derived from the proposed width.
        /// The result is then constrained by the minimum and maximum sizes.
        /// </para>
        /// </summary>
        /// <returns>The preferred size of UserSymbol.</returns>
        protected override Size2D GetPreferredSizeCore(Size2D proposedSize)
        {
            proposedSize = CheckProposedSize(proposedSize);
            // Without an explicit DefaultSize, the current geometry size serves as the reference
            // shape for the aspect ratio.
            Size2D defaultSize = _defaultSize.IsEmpty ? GeometryBounds.Size : _defaultSize;
            // Width 0 with a nonzero height derives the width from the height. When both are 0,
            // the reference size is returned as it is, subject only to the clamps below.
            if (proposedSize.Width == 0)
            {
                if (proposedSize.Height != 0)
                {
                    // Use keepAspectRatio and defaultsize to determine proposedwidth
                    // Apply resize algorithm to determine the new size.
                    Rectangle2D defaultRect = new Rectangle2D(Point2D.Empty, defaultSize);
                    Rectangle2D heightRect = new Rectangle2D(0.0f, 0.0f,
                    defaultSize.Width, proposedSize.Height);
                    // doGrow tells the transform whether the reference is being enlarged or
                    // reduced to reach the proposed side. KeepAspectRatio selects Center alignment
                    // instead of Stretch, so the other side follows the proposed one
                    // proportionally.
                    bool doGrow = proposedSize.Height >= defaultSize.Height;
                    Transform resizeHeightTransform = new Transform(defaultRect, heightRect,
                        KeepAspectRatio ? AspectRatioAlignment.Center : AspectRatioAlignment.Stretch, doGrow);
                    defaultRect = resizeHeightTransform.TransformRectangle(defaultRect);
                    defaultSize.Width = defaultRect.Width;
                    // The proposed height is kept exactly, and only the derived width comes from
                    // the transform.
                    defaultSize.Height = proposedSize.Height;
                }
            }
            else
            {
                // Use keepAspectRatio and defaultsize to determine proposedheight
                // Apply resize algorithm to determine the new size.              
                Rectangle2D defaultRect = new Rectangle2D(Point2D.Empty, defaultSize);
                Rectangle2D widthRect = new Rectangle2D(0.0f, 0.0f,
                    proposedSize.Width, defaultSize.Height);
                bool doGrow = proposedSize.Width >= defaultSize.Width;
                Transform resizeHeightTransform = new Transform(defaultRect, widthRect,
                    KeepAspectRatio ?  AspectRatioAlignment.Center : AspectRatioAlignment.Stretch, doGrow);
                defaultRect = resizeHeightTransform.TransformRectangle(defaultRect);

                defaultSize.Height = defaultRect.Height;
                // The proposed width is kept exactly, and only the derived height comes from the
                // transform.
                defaultSize.Width = proposedSize.Width;
            }
            // Adjust against specified Width and Height constraints
            defaultSize.Width = Math.Max(_minimumSize.Width, defaultSize.Width);
            defaultSize.Height = Math.Max(_minimumSize.Height, defaultSize.Height);
            if (_maximumSize.Width != 0 && defaultSize.Width > _maximumSize.Width)
            {
                defaultSize.Width = _maximumSize.Width;
            }
            if (_maximumSize.Height != 0 && defaultSize.Height > _maximumSize.Height)
            {
                defaultSize.Height = _maximumSize.Height;
            }
            return defaultSize;
        }

        /// <summary>
        /// Gets the default anchors list defined by the container.
        /// </summary>
        public override System.Collections.Generic.ICollection<Anchor> GetDefaultAnchors()
        {
            var anchors = new List<Anchor>();
            CreateDefaultAnchors(this, anchors);
            // When no child has anchors, the symbol falls back to the base default anchors.
            if (anchors.Count == 0) return base.GetDefaultAnchors();
            return anchors;
        }

        private void CreateDefaultAnchors(GraphicContainer container, ICollection<Anchor> anchors)
        {
            foreach (GraphicObject obj in container.Children)
            {
                // Logical children are skipped. Their anchors, and those of nested containers, are
                // exposed through DelegateAnchor wrappers, recursing through every level.
                if (!IsALogicalChild(obj))
                {
                    var subanchors = obj.Anchors;
                    int index = 0;
                    foreach (var a in subanchors)
                    {
                        if (string.IsNullOrEmpty(a.Name))
                        {
                            // Unnamed child anchors are given a name built from the current tick
                            // count plus a per-child counter. The counter makes names unique among
                            // the anchors of one child, which the tick alone does not.
                            a.Name = DateTime.Now.Ticks.ToString() + index++;
                        }
                        anchors.Add(new DelegateAnchor(a));
                    }
                    var childContainer = obj as GraphicContainer;
                    if (childContainer != null)
                    {
                        CreateDefaultAnchors(childContainer, anchors);
                    }
                }
            }
        }

        #region Child selection
        /// <summary>
        /// Returns <c>true</c> if the child can be selected.
        /// </summary>
        /// <param name="obj">A child.</param>
        /// <returns><c>True</c> if the child can be selected.</returns>
        /// <remarks>
        /// The <see cref="Container.Selection"/> property
        /// uses this to check for individual
        /// child selection.
        /// </remarks>
        public override bool CanSelectChild(GraphicObject obj)
        {
            // Permission checks go to the inner container when a subclass supplies one. Otherwise
            // the base Composite rules apply. The same pattern is used by the members below.
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                return base.CanSelectChild(obj);
            else
                return cnt.CanSelectChild(obj);
        }

        /// <summary>
        /// Returns <c>true</c> if the child can be rotated using a <see cref="RotateInteractor"/>.
        /// </summary>
        /// <param name="obj">A child.</param>
        /// <returns><c>True</c> if the child can be rotated  using a <see cref="RotateInteractor"/>.></returns>        
        /// <remarks>
        /// The <see cref="RotateInteractor"/> uses this to check for individual
        /// child rotation.
        /// </remarks>
        public override bool CanRotateChild(GraphicObject obj)
        {
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                return base.CanRotateChild(obj);
            else
                return cnt.CanRotateChild(obj);
        }

        /// <summary>
        /// Returns <c>true</c> if the child can be resized.
        /// </summary>
        /// <param name="obj">A child.</param>
        /// <returns><c>True</c> if the child can be resized.</returns>        
        /// <remarks>
        /// The <see cref="ResizeInteractor"/> uses this to check for individual
        /// child resizing.
        /// </remarks>
        public override bool CanResizeChild(GraphicObject obj, Orientation orientation)
        {
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                return base.CanResizeChild(obj, orientation);
            else
                return cnt.CanResizeChild(obj, orientation);
        }

        /// <summary>
        /// Returns <c>true</c> if the child can be moved.
        /// </summary>
        /// <param name="obj">A child.</param>
        /// <returns><c>True</c> if the child can be moved.</returns>        
        /// <remarks>
        /// Interactors use this to check for individual
        /// child moving.
        /// </remarks>
        public override bool CanMoveChild(GraphicObject obj)
        {
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                return base.CanMoveChild(obj);
            else
                return cnt.CanMoveChild(obj);
        }

        /// <summary>
        /// Returns <c>true</c> if the child can be reparented, 
        /// i.e. moved from this container to another one.
        /// </summary>
        /// <param name="obj">A child.</param>
        /// <returns><c>True</c> if the child can be reparented.</returns>
        /// <remarks>
        /// Interactors use this to check for individual
        /// child reparenting.
        /// </remarks>
        public override bool CanReparentChild(GraphicObject obj)
        {
            // AllowReparent is checked first and overrides any answer from the inner container.
            if (!this.AllowReparent) return false;
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                return base.CanReparentChild(obj);
            else
                return cnt.CanReparentChild(obj);
        }

        /// <summary>
        /// Returns <c>true</c> if the child can be copied.
        /// </summary>
        /// <param name="obj">A child.</param>
        /// <returns><c>True</c> if the child can be copied.</returns>        
        /// <remarks>
        /// Commands use this to check for individual
        /// child copying.
        /// </remarks>
        public override bool CanCopyChild(GraphicObject obj)
        {
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                return base.CanCopyChild(obj);
            else
                return cnt.CanCopyChild(obj);
        }

        /// <summary>
        /// Returns <c>true</c> if an object of the type can be added to the container.
        /// </summary>
        /// <param name="obj">An object to check for drop acceptance. Must be non <c>null</c>.</param>
        /// <returns><c>True</c> if the object can be added to the container.</returns>        
        /// <remarks>
        /// The <see cref="Diagram.AddChild(GraphicObject)"/> and <see cref="Container.InsertChild(int,GraphicObject)"/> method require that
        /// this method returns <c>true</c> when adding a child.
        /// </remarks>
        public override bool CanDropChild(GraphicObject obj)
        {
            // AllowDrop is checked first, so the inner container is never asked when dropping is
            // disabled.
            if (!AllowDrop)
                return false;
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                return base.CanDropChild(obj);
            else
                return cnt.CanDropChild(obj);
        }

        /// <summary>
        /// Returns <c>true</c> if an object of the type can be added to the container.
        /// </summary>
        /// <param name="type">The type to check for drop acceptance.</param>
        /// <returns><c>True</c> if the object can be added to the container.</returns>        
        /// <remarks>
        /// The <see cref="Diagram.AddChild(GraphicObject)"/> and <see cref="Container.InsertChild(int,GraphicObject)"/> method require that
        /// this method returns <c>true</c> when adding a child.
        /// </remarks>
        public override bool CanDropChild(Type type)
        {
            if (!AllowDrop)
                return false;
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                return base.CanDropChild(type);
            else
                return cnt.CanDropChild(type);
        }

        /// <summary>
        /// Returns <c>true</c> is an object can connect to a link either as the start or end.
        /// </summary>
        /// <param name="obj">An object to check for drop acceptance. Must be non <c>null</c>.</param>
        /// <param name="link">The link to be connected.</param>
        /// <param name="start">
        /// <c>True</c> if we are checking for the start of the link.
        /// In this case the link's existing end location had the value
        /// <see cref="LinkLocation.Default"/>. Otherwise the link's start location had
        /// the value <see cref="LinkLocation.Default"/>.
        /// </param>
        /// <returns><c>True</c> if the object can connect the link.</returns>
        /// <remarks>
        /// Link interactors use this to check whether a link can connect to an object being dropped.
        /// </remarks>
        public override bool CanConnectChild(GraphicObject obj, ILink link, bool start)
        {
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                return base.CanConnectChild(obj, link, start);
            else
                return cnt.CanConnectChild(obj, link, start);
        }

        #endregion

        /// <summary>
        /// Returns container which is used for selecting, moving, resizing and 
        /// rotatating itself and container. Subclasses may override this method.
        /// Default implementation returns null.
        /// </summary>
        protected virtual GraphicContainer GetContainerForLogicalChildren()
        {
            return null;
        }

        #region Child selection

        /// <summary>
        /// Returns <c>true</c> if the container supports selecting
        /// separate children.
        /// </summary>
        /// <remarks>
        /// If the container supports member selection then interactors
        /// rely on the returned value from <see cref="CanSelectChild"/>
        /// to use or not.
        /// </remarks>
        protected internal override bool SupportsChildSelection
        {
            get {
                // At design time every child can be selected, whatever the inner container says.
                if (IsBeingDesigned)
                    return true;
                else
                {
                    GraphicContainer cnt = GetContainerForLogicalChildren();
                    if (cnt == null)
                        return base.SupportsChildSelection;
                    else
                        return cnt.SupportsChildSelection;                
                }
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the container supports reparenting of its children.
        /// </summary>
        protected internal override bool SupportsChildReparenting
        {
            get
            {
                if (IsBeingDesigned)
                    return true;
                else
                {
                    GraphicContainer cnt = GetContainerForLogicalChildren();
                    if (cnt == null)
                        return base.SupportsChildReparenting;
                    else
                        return cnt.SupportsChildReparenting;
                }
            }
        }

               
        /// <summary>
        /// Returns <c>true</c> if the container supports reparenting of its children and links.
        /// </summary>
        protected internal override bool SupportsLinkReparenting
        {
            get
            {
                if (IsBeingDesigned)
                    return true;
                else
                {
                    GraphicContainer cnt = GetContainerForLogicalChildren();
                    if (cnt == null)
                        return base.SupportsLinkReparenting;
                    else
                        return cnt.SupportsLinkReparenting;
                }
            }
        }
        #endregion


        /// <summary>
        /// Returns <c>true</c> if the container is a logical parent of the candidate object.
        /// </summary>
        /// <param name="obj">A candidate object.</param>
        /// <returns><c>True</c> is it is a logical parent.</returns>
        /// <remarks>
        /// This is used mainly to check for logical ownership of indicators and selections.
        /// </remarks>
        protected internal override bool IsLogicalParent(GraphicObject obj)
        {
            // Outside the designer, only direct children of the inner container count as logical
            // children. With no inner container, nothing is a logical child.
            if (IsBeingDesigned)
            {
                return base.IsLogicalParent(obj);
            }
            else
            {
                GraphicContainer cnt = GetContainerForLogicalChildren();
                return (cnt != null && obj.Parent == cnt);
            }
        }

        /// <summary>
        /// Returns a collection of logical children graphic objects.
        /// </summary>
        /// <remarks>
        /// This method is intended for internal use and is visible
        /// for scripting access.
        /// </remarks>
        protected internal override ICollection LogicalChildren
        {
            get
            {
                if (IsBeingDesigned)
                {
                    return base.LogicalChildren;
                }
                else
                {
                    GraphicContainer cnt = GetContainerForLogicalChildren();
                    if (cnt == null)
                        return new GraphicObject[] { };
                    else
                        return cnt.Children;
                }                
            }
        }

        /// <summary>
        /// Adds children to the container for logical children, or to this symbol
        /// if there is none.
        /// </summary>
        /// <param name="children">Objects to add.</param>
        protected internal override void AddChildren(GraphicObject[] children)
        {
            // Children added, removed or inserted go into the inner container when there is one,
            // so index and z-order refer to that container's list.
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                base.AddChildren(children);
            else
                cnt.AddChildren(children);
        }

        protected internal override void RemoveChildren(GraphicObject[] children)
        {
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                base.RemoveChildren(children);
            else
                cnt.RemoveChildren(children);
        }

        protected internal override void InsertChildren(int index, GraphicObject[] children)
        {
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                base.InsertChildren(index, children);
            else
                cnt.InsertChildren(index, children);
        }

        /// <summary>
        /// Set z-order for a child.
        /// </summary>
        /// <param name="obj">Child.</param>
        /// <param name="zorder">Z-order to be set for child. This should be between 0 and Items.Count.</param>
        protected internal override void SetChildZOrder(GraphicObject obj, int zorder)
        {
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt == null)
                base.SetChildZOrder(obj, zorder);
            else
                cnt.SetChildZOrder(obj, zorder);                
        }

        /// <summary>
        /// Retrieves the z-order of the child.
        /// </summary>
        /// <param name="obj">A child.</param>
        /// <returns>Logical child z-order.</returns>
        /// <remarks>
        /// Owned objects of the child are skipped in calculating the z-order.
        /// </remarks>
        protected internal override int GetChildZOrder(GraphicObject obj)
        {
            GraphicContainer cnt = GetContainerForLogicalChildren();
            if (cnt != null)
                return cnt.GetChildZOrder(obj);
            else
                return base.GetChildZOrder(obj);
        }

        /// <summary>
        /// Returns transformation from logical children coordinate system to container.
        /// </summary>
        protected internal override Transform LogicalChildTransform
        {
            get {

                GraphicContainer cnt = GetContainerForLogicalChildren();
                if (cnt != null)
                {
                    // The inner container's transform to this symbol is combined with
                    // ChildTransform, so zooming applies to logical children too.
                    return cnt.GetTransformToContainer(this) * ChildTransform;
                }
                else
                    return base.LogicalChildTransform;
            }
        }


        #region Layout Suspend/Resume
        /// <summary>
        /// Prevent repeated syncing of children and parent symbol.
        /// </summary>
        public void SuspendLayout()
        {
            // Suspension is counted, so nested Suspend/Resume pairs are allowed. Layout resumes
            // only when the outermost pair ends.
            _suspendLayout++;
        }

        /// <summary>
        /// Resumes reacting to property changes and performs any pending layout.
        /// </summary>
        /// <remarks>
        /// Layout is not performed.
        /// </remarks>
        public void ResumeLayout()
        {
            ResumeLayout(false);
        }

        /// <summary>
        /// Resumes reacting to property changes and performs any pending layout.
        /// </summary>
        /// <param name="performLayout"><c>True</c> if layout is to be performed and redraw initiated.</param>
        public void ResumeLayout(bool performLayout)
        {
            // Calling ResumeLayout more times than SuspendLayout throws instead of letting the
            // count go negative.
            if (_suspendLayout == 0)
                throw new InvalidOperationException("UserSymbol not in a Suspend/Resume layout cycle.");
            _suspendLayout--;
            if (_suspendLayout == 0)
            {
                // The layout is always invalidated when the last suspension ends, because changes
                // made meanwhile did not lay the symbol out.
                InvalidateLayout(false);
                if (performLayout)
                    PerformLayout();
            }
        }

        /// <summary>
        /// <c>True</c> is returned if layout is suspended.
        /// </summary>
        [Browsable(false)]
        public bool IsLayoutSuspended
        {
            get { return _suspendLayout > 0; }
        }

        /// <summary>
        /// Whether currently performing a layout.
        /// </summary>
        [Browsable(false)]
        internal bool IsInLayout
        {
            get { return _inLayout; }
        }

        /// <summary>
        /// Invalidate user symbol's layout and redraw.
        /// </summary>
        protected void InvalidateLayout()
        {
            InvalidateLayout(true);
        }

        /// <summary>
        /// Invalidate container layout and redraw if requested.
        /// </summary>
        /// <param name="redraw">True is redraw called for.</param>
        protected void InvalidateLayout(bool redraw)
        {
            // Invalidation is ignored during initialization. EndInit resumes and invalidates once
            // at the end.
            if (IsInitializing) return;

            InvalidateCheckLayout();
            _validLayout = false;
            if (redraw && !IsLayoutSuspended)
            {
                // With AutoSize, the symbol's own size may change, so styled bounds are reported.
                // Otherwise only the children changed.
                GraphicChange change = AutoSize ?
                    GraphicChange.StyledBounds : GraphicChange.ChildrenChange;
                OnGraphicChanged(change);
            }
        }


        /// <summary>
        /// Performs layout unless it is suspended.
        /// </summary>
        internal override void CheckLayout()
        {
            if (!IsLayoutSuspended)
            {
                PerformLayout();
            }
        }

        /// <summary>
        /// Layout if needed.
        /// </summary>
        internal override void OnPainting()
        {
            base.OnPainting();
            // Layout also happens just before painting, so a stale layout is brought up to date
            // before it is drawn.
            if (!IsLayoutSuspended)
            {
                PerformLayout();
            }
        }

        /// <summary>
        /// Forces a layout of the children.
        /// </summary>        
        public void PerformLayout()
        {
            // Layout does not run when it is already running, when it is still valid, or when the
            // symbol is empty. Because of the _inLayout check, a DoLayout that changes children
            // cannot recurse.
            if (_inLayout || _validLayout || Objects.Count == 0) return;
            
            ValidateCheckLayout();

            _inLayout = true;

            try
            {
                DoLayout();
                // The layout is marked valid only if DoLayout does not throw. After a failure it
                // is retried at the next check.
                _validLayout = true;
                OnLayout(EventArgs.Empty);
            }
            finally
            {
                _inLayout = false;
            }
        }

        /// <summary>
        /// Fire the <see cref="Layout"/> event.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected virtual void OnLayout(EventArgs args)
        {
            FireEvent(EventLayout, args);
        }

        /// <summary>
        /// Occurs when the children are being arranged.
        /// </summary>   
        [LocalizedDescription("UserSymbol_LayoutDescription")]
        [LocalizedCategory("Layout")]
        public event EventHandler Layout
        {
            add { Events.AddHandler(EventLayout, value); }
            remove { Events.RemoveHandler(EventLayout, value); }
        }

        /// <summary>
        /// Overridden in subclasses to size and locate each children within user symbol.
        /// </summary>        
        /// <remarks>
        /// The default implementation by <see cref="UserSymbol"/> does nothing.
        /// </remarks>
        protected virtual void DoLayout()
        {

        }
        #endregion

        private static readonly Object EventLayout = new Object();
        private static readonly Object EventRectangleChanged = new Object();
        private static readonly Object EventMinimumSizeChanged = new Object();
        private static readonly Object EventMaximumSizeChanged = new Object();
        private static readonly Object EventKeepAspectRatioChanged = new Object();
        private static readonly Object EventChildResizeModeChanged = new Object();
        private static readonly Object EventDefaultSizeChanged = new Object();

        /// <summary>
        /// Return customized symbol glyph or bitmap
        /// </summary>
        private System.Drawing.Bitmap GetToolboxItemBitmap()
        {
            //Get custom glyph attribute from descendants/defined in application developer;
            //and return corresponding custom glyph.
            Bitmap bm = null;
            ToolboxBitmapAttribute toolboxAtt = TypeDescriptor.GetAttributes(this)[typeof(ToolboxBitmapAttribute)] as ToolboxBitmapAttribute;
            if (toolboxAtt != null)
            {
                //"Dull" logic to determine if there is a custom bitmap:
                //1) we derive the customized symbol from UserSymbol with attribute [ToolboxBitmap(typeof(MyClass))]
                //2) that attribute is inherited by the derived class. The question is whether the customized symbol
                //has specified the attribute.
                // Compare to check whether the ToolboxItemAttribute attribute can be derived from UserSymbol:
                ToolboxBitmapAttribute logicalResult = TypeDescriptor.GetAttributes(typeof(UserSymbol))
                    [typeof(ToolboxBitmapAttribute)] as ToolboxBitmapAttribute;
                //if not derived from UserSymbol, we can come to the conclusion that the attribute is defined in derived class.
                if (logicalResult != null && !logicalResult.Equals(toolboxAtt))
                {
                    bm = toolboxAtt.GetImage(this) as Bitmap;
                    if (bm != null)
                       return bm;
                }
            }

            // Without a custom attribute image, a bitmap from resources is used. Failing that, one
            // is rendered from the symbol itself.
            bm = DiagramUtil.GetToolboxItemBitmapFromResources(GetType());

            if (bm == null)
            {
                return DiagramUtil.CreateToolboxBitmapFromGraphicObject(this);
            }

            return bm;
        }
    }
}
