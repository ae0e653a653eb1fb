using System;
using System.Collections;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Util;
using Graphics = System.Drawing.Graphics;
using Pen = System.Drawing.Pen;
using PointF = System.Drawing.PointF;
using Region = System.Drawing.Region;


namespace ILOG.Diagrammer
{
    /// <summary>
    /// A DrawingContext groups all the parameters needed to render a set of graphic objects.
    /// </summary>
    /// <remarks>
    /// This object is used with the <see cref="ILOG.Diagrammer.GraphicObject.Draw">GraphicObject.Draw</see> method.
    /// In fact, every call to <see cref="ILOG.Diagrammer.GraphicObject.Draw">GraphicObject.Draw</see>
    /// is preceded by a call to <see cref="ILOG.Diagrammer.GraphicObject.HitTest">GraphicObject.HitTest</see>
    /// with a visibility/clip test to verify that the object is selected for rendering.
    /// <para>
    /// This object also maintains a list of transformations and clipping paths.
    /// </para>
    /// </remarks>
    /// <threadsafety static="false" instance="false"/>
    public sealed class DrawingContext: IDisposable
    {
        private System.Drawing.Graphics _graphics;
        /// <summary>
        /// The stacks are created lazily on the first push. Popping before any push throws a
        /// NullReferenceException.
        /// </summary>
        private System.Collections.Stack _transformStack;
        private System.Collections.Stack _clipStack;
        /// <summary>
        /// True when an enclosing container's render bounds lie wholly inside the clip, so
        /// descendants skip the intersection test.
        /// </summary>
        private bool _clipContainsBounds = false;
        private bool _ownsGraphics = false;
        private Stack _clipContainsBoundsStack;
        private GraphicContainer _root;
        private Transform _transform;
        // Override the default visibility/hit-testability behavior
        private IsObjectVisible _visibilityDelegate;
        private IsObjectVisible _hitTestableDelegate;
        // Disable use of clear-type for text
        private bool _cannotUseClearType;
        private Region _clip = null;
        private bool _printing;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object associated to this context.</param>
        /// <param name="root">A graphic container that groups zero, one or many graphic objects.</param>
        public DrawingContext(Graphics g, GraphicContainer root)
        {
            // Starts in sync with whatever transform and clip the caller already set on the
            // Graphics.
            _graphics = g;
            _root = root;
            _transform = new Transform(_graphics.Transform);
            _clip = _graphics.Clip;
            UseClip = true;
        }

        /// <summary>
        /// Turn off clipping test as a performance improvement.
        /// </summary>
        /// <example>
        /// <code source="examples/language/csharp/InteractionsSnippets.cs" region="DisableClipping" title="[C#] Turn off clipping test as a performance improvement" lang="C#"></code>
        /// </example>
        /// <example>
        /// <code source="examples/language/vb/InteractionsSnippets.vb" region="DisableClipping" title="[VB] Turn off clipping test as a performance improvement" lang="VB"></code>
        /// </example>
        internal bool UseClip
        {
            get;
            set;
        }

        internal bool IsPrinting
        {
            get { return _printing; }
            set { _printing = value; }
        }

        // True if this context has exclusive ownership of the System.Drawing.Graphics object.
        internal bool OwnGraphics
        {
            get { return _ownsGraphics; }
            set { _ownsGraphics = value; }
        }

        /// <summary>
        /// Root stays null here and can be set later through the internal Root setter.
        /// </summary>
        internal DrawingContext(Graphics g)
        {
            _graphics = g;
            _transform = new Transform(_graphics.Transform);
            _clip = _graphics.Clip;
            UseClip = true;
        }

        /// <summary>
        /// The delegate replaces the object's own IsVisible check in every later IsVisible call.
        /// Null restores the default.
        /// </summary>
        internal void SetVisibilityDelegate(IsObjectVisible visibilityDelegate)
        {
            _visibilityDelegate = visibilityDelegate;
        }

        internal void SetHitTestableDelegate(IsObjectVisible hitTestableDelegate)
        {
            _hitTestableDelegate = hitTestableDelegate;
        }

        /// <summary>
        /// Gets or sets the text rendering hint.
        /// </summary>
        internal TextRenderingHint TextRenderingHint
        {
            get
            {
                return _graphics.TextRenderingHint;
            }
            set
            {
                // When ClearType is disallowed, any hint that would end up as ClearType is
                // downgraded to AntiAlias. This includes SystemDefault when DrawUtil.HasClearType
                // is true. Other hints pass through unchanged.
                if (! CanUseClearType  && IsUsingClearType(value))
                {
                    value = TextRenderingHint.AntiAlias;
                }
                _graphics.TextRenderingHint = value;
            }
        }

        private static bool IsUsingClearType(TextRenderingHint hint)
        {
            if (hint == TextRenderingHint.ClearTypeGridFit
                || (hint == TextRenderingHint.SystemDefault && DrawUtil.HasClearType))
            {
                return true;
            }
            return false;
        }

        internal bool CanUseClearType
        {
            get
            {
                return ! _cannotUseClearType;
            }
            set
            {
                _cannotUseClearType = ! value;
            }
        }

        /// <summary>
        /// Gets the current transform.
        /// </summary>
        public Transform Transform
        {
            get
            {
                return _transform;
            }
        }

        /// <summary>
        /// Gets the current clipping region.
        /// </summary>
        internal Region Clip
        {
            get
            {
                return _clip;
            }
        }

        /// <summary>
        /// Gets the root graphic container.
        /// </summary>
        /// <value>The root.</value>
        public GraphicContainer Root
        {
            get
            {
                return _root;
            }
            internal set
            {
                _root = value;
            }
        }

        /// <summary>
        /// Gets the System.Drawing.Graphics object associated to this context.
        /// </summary>
        public System.Drawing.Graphics Graphics
        {
            get
            {
                return _graphics;
            }
        }

        /// <summary>
        /// Determines if an object is visible for this context.
        /// </summary>
        /// <param name="graphic">The object to test.</param>
        /// <returns>True if the graphic object is visible, false otherwise.</returns>
        public bool IsVisible(GraphicObject graphic)
        {
            // ClipBounds is in current world coordinates, that is, after the transforms pushed so
            // far.
            Rectangle2D clip = (Rectangle2D)_graphics.ClipBounds;
            return IsVisible(graphic, clip);
        }

        /// <summary>
        /// Determines if an object is visible for this context.
        /// </summary>
        /// <param name="graphic">The object to test.</param>
        /// <param name="clip">The clipping.</param>
        /// <returns>True if the graphic object is visible, false otherwise.</returns>
        public bool IsVisible(GraphicObject graphic, Rectangle2D clip)
        {
            bool visible;
            // A delegate, when set, fully replaces the object's IsVisible property rather than
            // being combined with it.
            if (_visibilityDelegate != null)
            {
                visible = _visibilityDelegate.Invoke(graphic);
            }
            else
            {
                // Check object's visible property.
                visible = graphic.IsVisible;
            }
            // Hidden objects are rejected first. Visible ones skip the geometry test when clipping
            // is off or an enclosing container already lies inside the clip.
            if (! visible)
            {
                return false;
            }
            else if (!UseClip || _clipContainsBounds)
            {
                return true;
            }
            return graphic.Intersects(clip, Transform);
        }

        /// <summary>
        /// Determines if an object is selected for hit testing in this context.
        /// </summary>
        /// <param name="graphic">The object to test.</param>
        /// <returns>True if the graphic object is selected for hit testing, false otherwise.</returns>
        public bool IsHitTestable(GraphicObject graphic)
        {
            Rectangle2D clip = (Rectangle2D)_graphics.ClipBounds;
            return IsHitTestable(graphic, clip);
        }

        /// <summary>
        /// Determines if an object is selected for hit testing in this context.
        /// </summary>
        /// <param name="graphic">The object to test.</param>
        /// <param name="clip">The clipping</param>
        /// <returns>True if the graphic object is selected for hit testing, false otherwise.</returns>
        public bool IsHitTestable(GraphicObject graphic, Rectangle2D clip)
        {
            bool hitTestOK;
            if (_hitTestableDelegate != null)
            {
                hitTestOK =  _hitTestableDelegate.Invoke(graphic);
            }
            else
            {
                // Check object's CanHitTest property.
                hitTestOK =  graphic.CanHitTest;
            }
            // Hit testing also requires visibility, so a hidden object is never hit-testable even
            // if the hit-test delegate accepts it.
            return hitTestOK ? IsVisible(graphic, clip) : false;
        }

        /// <summary>
        /// Must be paired with PopGraphicObject. A null entry is pushed for an object without a
        /// clip, so PopClip leaves the Graphics clip unchanged.
        /// </summary>
        internal void PushGraphicObject(GraphicObject graphic)
        {
            ClipPath clip = graphic.Clip;
            if (_clipStack == null)
            {
                _clipStack = new Stack();
            }
            if (clip != null)
            {
                // Saved before PushTransform, so the region is captured in the parent's
                // coordinates.
                _clipStack.Push(_graphics.Clip);
            }
            else
            {
                _clipStack.Push(null);
            }
            // The transform goes first because IntersectClip reads the region in current world
            // coordinates. This makes the clip path relative to the object itself.
            PushTransform(graphic.Transform);
            if (clip != null)
            {
                using (Region clipRegion = clip.GetClipRegion())
                {
                    _graphics.IntersectClip(clipRegion);
                }
            }
            _clip = _graphics.Clip;
            // Only containers can raise the flag. OR-ing with the parent's value keeps it true for
            // the whole subtree once set, while leaves simply inherit the parent's value.
            if (graphic is GraphicContainer)
            {
                // Try to mark this container as 'clip contains bounds' if this is not already the case
                bool containsBounds = _clipContainsBounds || _graphics.ClipBounds.Contains(graphic.GetRenderBounds(Transform));
                PushClipContainsBounds(containsBounds);
            }
            else
            {
                PushClipContainsBounds(_clipContainsBounds);
            }
        }

        internal void PopGraphicObject()
        {
            // The transform is popped before the clip, so the saved region is reapplied under the
            // same coordinates it was captured in.
            PopTransform();
            PopClipContainsBounds();
            PopClip();
        }

        internal bool ClipContainsBounds
        {
            get
            {
                return _clipContainsBounds;
            }
            set
            {
                _clipContainsBounds = value;
            }
        }

        /// <summary>
        /// Saves the previous flag so that nested pushes unwind in order.
        /// </summary>
        internal void PushClipContainsBounds(bool value)
        {
            if (_clipContainsBoundsStack == null)
            {
                _clipContainsBoundsStack = new Stack();
            }
            _clipContainsBoundsStack.Push(_clipContainsBounds);
            _clipContainsBounds = value;
        }

        internal void PopClipContainsBounds()
        {
            bool oldvalue = (bool) _clipContainsBoundsStack.Pop();
            _clipContainsBounds = oldvalue;
        }

        /// <summary>
        /// Pushes onto the stack of clipping regions in this context.
        /// </summary>
        /// <param name="path">The shape making up the new clipping region.</param>
        /// <example>
        /// <code source="examples/language/csharp/InteractionsSnippets.cs" region="InteractionsPushClip" title="[C#] Example for PushClip" lang="C#"></code>
        /// </example>
        /// <example>
        /// <code source="examples/language/vb/InteractionsSnippets.vb" region="InteractionsPushClip" title="[VB] Example for PushClip" lang="VB"></code>
        /// </example>
        public void PushClip(GraphicsPath path)
        {
            // Unlike PushGraphicObject, a real region is always pushed here. A null path saves the
            // current clip without narrowing it.
            if (_clipStack == null)
            {
                _clipStack = new Stack();
            }
            _clipStack.Push(_graphics.Clip);
            
            if (path != null)
            {
                using (Region region = new Region(path))
                {
                    _graphics.IntersectClip(region);    
                }
                
            }
            _clip = _graphics.Clip;
        }

        /// <summary>
        /// Pushes onto the stack of clipping regions in this context.
        /// </summary>
        /// <param name="rect">The rectangular area defining the new clipping region.</param>
        public void PushClip(Rectangle2D rect)
        {
            if (_clipStack == null)
            {
                _clipStack = new Stack();
            }
            _clipStack.Push(_graphics.Clip);
            // IntersectClip combines with the existing clip, so a pushed rectangle can only narrow
            // it, never widen it.
            _graphics.IntersectClip((System.Drawing.RectangleF)rect);
            _clip = _graphics.Clip;
        }

        /// <summary>
        /// Pops the current clipping regions off the stack in this context and makes the previous one active.
        /// </summary>
        /// <example>
        /// <code source="examples/language/csharp/InteractionsSnippets.cs" region="InteractionsPushClip" title="[C#] Example for PopClip" lang="C#"></code>
        /// </example>
        /// <example>
        /// <code source="examples/language/vb/InteractionsSnippets.vb" region="InteractionsPushClip" title="[VB] Example for PopClip" lang="VB"></code>
        /// </example>
        public void PopClip()
        {
            // Graphics.Clip hands out a new Region on each read, so the stack owns its entries and
            // the popped one is disposed after being applied. A null entry leaves the clip state
            // unchanged.
            Region region = (Region)_clipStack.Pop();
            if (region != null)
            {
                _graphics.Clip = region;
                _clip = _graphics.Clip;
                region.Dispose();
            }
        }

        /// <summary>
        /// Pushes onto the stack of transformations in this context.
        /// </summary>
        /// <param name="t">New transform.</param>
        /// <example>
        /// <code source="examples/language/csharp/InteractionsSnippets.cs" region="InteractionsPushPopTransform" title="[C#] Example for PushTransform" lang="C#"></code>
        /// </example>
        /// <example>
        /// <code source="examples/language/vb/InteractionsSnippets.vb" region="InteractionsPushPopTransform" title="[C#] Example for PushTransform" lang="VB"></code>
        /// </example>
        public void PushTransform(Transform t)
        {
            if (_transformStack == null)
            {
                _transformStack = new Stack();
            }
            // Checked before anything is pushed, so a rejected transform leaves the stack
            // untouched and must not be followed by PopTransform.
            if (!t.IsInvertible)
            {
                throw new ArgumentException("Cannot invert transformer !");
            }
            // The previous transform is pushed even for an identity, which keeps pushes and pops
            // paired.
            _transformStack.Push(_transform);
            // An identity push leaves _transform as the same object, so PopTransform sees no
            // difference and skips resetting the Graphics matrix.
            if (! t.IsIdentity)
            {
                using (Matrix matrix = t.ToMatrix())
                {
                    _graphics.MultiplyTransform(matrix);
                }
                // Kept in step with the Graphics matrix, which MultiplyTransform changes by
                // prepending by default.
                _transform = t * _transform;
            }
        }

        /// <summary>
        /// Pops the current transformations off the stack in this context and makes the previous one active.
        /// </summary>
        /// <example>
        /// <code source="examples/language/csharp/InteractionsSnippets.cs" region="InteractionsPushPopTransform" title="[C#] Example for PopTransform" lang="C#"></code>
        /// </example>
        /// <example>
        /// <code source="examples/language/vb/InteractionsSnippets.vb" region="InteractionsPushPopTransform" title="[VB] Example for PopTransform" lang="VB"></code>
        /// </example>
        public void PopTransform()
        {
            // Must follow a PushTransform, because an empty or never-created stack throws.
            Transform t = (Transform)_transformStack.Pop();
            if (t != _transform)
            {
                using (Matrix matrix = t.ToMatrix())
                {
                    _graphics.Transform = matrix;
                }
                _transform = t;
            }
        }

        internal System.Drawing.Brush GetBrush(Fill fill, Rectangle2D bounds, GraphicsPath path)
        {
#pragma warning disable 612,618
            return fill.GetBrush(bounds, path);
#pragma warning restore 612,618
        }

        internal System.Drawing.Pen GetPen(Stroke stroke, Rectangle2D bounds, GraphicsPath path)
        {
#pragma warning disable 612,618
            Pen p = stroke.GetPen(bounds, path, Transform);
#pragma warning restore 612,618
            DrawingContext.FixArrowCapsSize(p, Transform);
            return p;
        }

        /// <summary>
        /// Changes the pen's own caps. Example: pen width 0.5 at zoom 2 draws 1 unit wide, which
        /// gives factor 0.5 and halves both caps. At 2 units or more the caps are untouched, and a
        /// zero-width pen shrinks them to zero.
        /// </summary>
        internal static void FixArrowCapsSize(Pen pen, Transform transform)
        {
            // Scale arrow caps down proportionally for thin pens
            try
            {
                AdjustableArrowCap startArrow = pen.StartCap == LineCap.Custom ? pen.CustomStartCap as AdjustableArrowCap : null;
                AdjustableArrowCap endArrow = pen.EndCap == LineCap.Custom ? pen.CustomEndCap as AdjustableArrowCap : null;

                if (startArrow != null || endArrow != null)
                {
                    float zoomX = GeometryUtil.GetZoomFactor(transform);
                    float penWidth = pen.Width * zoomX;
                    if (penWidth < 2f)
                    {
                        const float threshold = 2f;
                        float growFactor = penWidth / threshold;

                        // The modified cap is assigned back so that the pen takes the new size.
                        if (startArrow != null)
                        {
                            startArrow.Width *= growFactor;
                            startArrow.Height *= growFactor;
                            pen.CustomStartCap = startArrow;
                        }

                        if (endArrow != null)
                        {
                            endArrow.Width *= growFactor;
                            endArrow.Height *= growFactor;
                            pen.CustomEndCap = endArrow;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Transform may not be invertible
            }
        }

        /// <summary>
        /// Releases resources
        /// </summary>
        public void Dispose()
        {
            // Dispose of the resources, suppress any finalizations
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~DrawingContext()
        {
            // Dispose of the resources
            Dispose(false);
        }

        /// <summary>
        /// Graphics state is touched only on explicit disposal. The finalizer path just drops
        /// references.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Restore state of the graphics object.
                if (_transformStack != null && _transformStack.Count != 0)
                {
                    object[] transformElements = new object[_transformStack.Count];
                    // Stack.CopyTo writes entries in pop order, so element 0 is the most recently
                    // pushed entry.
                    _transformStack.CopyTo(transformElements, 0);
                    Transform t = (Transform)transformElements[transformElements.Length - 1];
                    if (t.IsIdentity)
                    {
                        _graphics.ResetTransform();
                    }
                    else
                    {
                        using (Matrix m = t.ToMatrix())
                        {
                            _graphics.Transform = m;
                        }
                    }
                }
                if (_clipStack != null && _clipStack.Count != 0)
                {
                    object[] clipElements = new object[_clipStack.Count];
                    _clipStack.CopyTo(clipElements, 0);
                    // A null entry comes from an object without a clip and is skipped; when every
                    // entry is null the Graphics clip is reset.
                    int i = clipElements.Length - 1;
                    while (i > 0 && clipElements[i] == null)
                        i--;
                    if (clipElements[i] is Region)
                        _graphics.Clip = (Region) clipElements[i];
                    else
                        _graphics.ResetClip();
                }
                // The Graphics is disposed only when OwnGraphics was set; otherwise it stays with
                // the caller.
                if (_ownsGraphics && _graphics != null)
                {
                    _graphics.Dispose();
                }
            }
            _graphics = null;
            _transformStack = null;
            _clipStack = null;
        }
    }
}
