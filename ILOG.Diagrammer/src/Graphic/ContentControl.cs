using System;
using System.Xml.Serialization;
using System.Reflection.Emit;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using System.Collections;
using System.Security.Permissions;
using System.Collections.Generic;
using System.Configuration.Assemblies;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using ILOG.Diagrammer;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.Serialization;
namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
    /// A control that can host one graphic object as its "Content".
    /// </summary>
    /// <remarks>
    /// <para>
    /// The obvious subclass is the <see cref="Group"/> class, but any subclass
    /// of ContentControl can host any other graphic object, it suffices to
    /// reparent it (see <see cref="GraphicObject.Parent"/>).
    /// </para>
    /// </remarks>
    /// <exclude/>
    [Designer("ILOG.Diagrammer.Design.ContentControlDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340",
               typeof(IDesigner))]
    public abstract class ContentControl : Control
    {
        // Events
        static readonly object EventContentChanged = new object();
        static readonly object EventContentMarginsChanged = new object();

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected ContentControl()
        {
        }

        /// <summary>
        /// Disposes of the object.
        /// </summary>
        /// <param name="disposing"><c>true</c> if called from Dispose();
        /// <c>false</c> if called from the finalizer.</param>
        protected override void Dispose(bool disposing)
        {
            // The content is detached and disposed only on an explicit Dispose; from the finalizer
            // it may already be collected, so it is left alone.
            try
            {
                if (disposing && _content != null)
                {
                    // Unhooking first keeps _content_Disposed from re-entering the Content setter
                    // while this object is being torn down.
                    _content.Disposed -= _content_Disposed;
                    // Clearing the parent before disposing the child stops it from reporting back
                    // to a parent that is going away.
                    _content.SetParent(null);
                    _content.Dispose();
                    _content = null;
                }
            }
            finally
            {
                // Runs even if disposing the content throws, so the base control is always
                // released.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Paints the child of the object.
        /// </summary>
        /// <remarks>
        /// <para>
        /// <strong>For internal use only.</strong>
        /// </para>
        /// </remarks>
        protected override void PaintChildren(DrawingContext context)
        {
            // The content is painted only when the context reports it visible, skipping off-screen
            // work.
            if (Content != null && context.IsVisible(Content))
            {
                Content.Paint(context);
            }
        }

        /// <summary>
        /// Performs hit-testing on the children of this object.
        /// </summary>
        /// <remarks>
        /// <para>
        /// <strong>For internal use only.</strong>
        /// </para>
        /// </remarks>
        protected override GraphicObject HitTestChildren(Point2D point,
                                                         DrawingContext context)
        {
            // Hit-testing goes no further than the single content object; a null result means the
            // point missed every child.
            if (Content != null && context.IsHitTestable(Content))
            {
                GraphicObject result = Content.HitTest(point, context);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Tests the children of this object for intersection with the
        /// given region.
        /// </summary>
        /// <remarks>
        /// <para>
        /// <strong>For internal use only.</strong>
        /// </para>
        /// </remarks>
        protected override bool IntersectsChildren(Region region,
                                                   DrawingContext context)
        {
            if (Content != null && context.IsHitTestable(Content))
            {
                bool result = Content.Intersects(region, context);
                if (result)
                    return result;
            }
            return false;
        }

        // --------------------------------------------------------------
        // Content
        // --------------------------------------------------------------
        GraphicObject _content;

        /// <summary>
        /// Gets or sets the graphic object that is the content of this object.
        /// </summary>
        [Browsable(false)]
        public GraphicObject Content
        {
            get { return _content; }
            set
            {
                // Assigning the same object again is a no-op and raises no events.
                if (_content != value)
                {
                    // Layout is suspended so the remove, add and change notifications below
                    // trigger one layout pass on ResumeLayout.
                    SuspendLayout();
                    try
                    {
                        // The new content is first detached from its current parent, so one object
                        // is never hosted in two places.
                        if (value != null)
                            value.RemoveFromParent();
                        GraphicObject old = _content;
                        // With AutoSize on, swapping the content can change this control's size,
                        // so rendering bounds are reported as well as geometry.
                        GraphicChangeEventArgs args =
                            new GraphicChangeEventArgs(this,
                             (GraphicChange.GeometryBounds |
                             (AutoSize ? GraphicChange.RenderingBounds : 0)),
                             "Content");
                        // The changing notification goes out before the field is written, so
                        // handlers still see the old content.
                        OnGraphicChanging(args);
                        _content = value;
                        if (old != null)
                        {
                            // The old content no longer belongs to this control, and its later
                            // disposal must not clear the new content.
                            old.Disposed -= _content_Disposed;
                            OnChildrenRemoved(new GraphicObject[] { old });
                        }
                        if (_content != null)
                        {
                            // Need to be notified of Disposed event on
                            // content, to reset content to null
                            _content.Disposed += _content_Disposed;
                            OnChildrenAdded(new GraphicObject[] { value });
                        }
                        // API change events are raised after the child add and remove
                        // notifications and before OnGraphicChanged closes the change.
                        OnContentChanged(value, old);
                        OnGraphicChanged(args);
                    }
                    finally
                    {
                        ResumeLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Disposing the content elsewhere clears it here through the setter, with all of the usual
        /// notifications.
        /// </summary>
        private void _content_Disposed(object sender, EventArgs args)
        {
            // our Content was disposed, so we set Content to null instead
            Content = null;
        }

        bool ShouldSerializeContent()
        {
            return (Content != null);
        }

        /// <summary>
        /// Called when the content of the object changes.
        /// </summary>
        /// <param name="newvalue">The new content.</param>
        /// <param name="oldvalue">The old content.</param>
        protected virtual void OnContentChanged(GraphicObject newvalue,
                                                GraphicObject oldvalue)
        {
            FireEvent(EventContentChanged, EventArgs.Empty);
            // Any content change, including a change to null, invalidates layout because the
            // preferred size depends on the content.
            InvalidateLayout();
        }

        /// <summary>
        /// An event that is raised when the value of the Content property
        /// changes.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The order in which the property values are changed is the following:
        /// </para>
        /// <list type="number">
        /// <item><description>
        /// All the graphic change events are fired, allowing the UI to
        /// refresh. When the graphic change events are fired, other graphic
        /// objects may have already been changed by event handlers.
        /// </description></item>
        /// <item><description>
        /// All API change events are fired sequentially: the event corresponding to the property
        /// that has just been changed is fired according to the order in which the properties have been set
        /// on this object.
        /// (If several properties have been changed, the events will be coalesced so that
        /// each API event is fired only once, in the order in which the property was last changed.
        /// </description></item>
        /// </list>
        /// <para>
        /// A common style of programming in client code or in derived classes is to use the
        /// API change events to perform simple adjustments to properties.
        /// </para>
        /// </remarks>
        [ILOG.Diagrammer.Design.LocalizedCategory("PropertyChanged")]
        [ILOG.Diagrammer.Design.LocalizedDescription("ContentControl_ContentChangedDescription")]
        public event EventHandler ContentChanged
        {
            add { Events.AddHandler(EventContentChanged, value); }
            remove { Events.RemoveHandler(EventContentChanged, value); }
        }

        // --------------------------------------------------------------
        // ContentMargins
        // --------------------------------------------------------------
        Margins _contentMargins;

        /// <summary>
        /// Gets and sets the content margins.
        /// </summary>
        [Localizable(true)]
        [ILOG.Diagrammer.Design.LocalizedCategory("Appearance")]
        [DefaultValue(typeof(Margins), "0")]
        [ILOG.Diagrammer.Design.LocalizedDescription("ContentControl_ContentMarginsDescription")]
        public Margins ContentMargins
        {
            get { return _contentMargins; }
            set
            {
                // Margins compare by value, so assigning equal margins raises no events.
                if ( _contentMargins != value )
                {
                    Margins old = _contentMargins;
                    GraphicChangeEventArgs args =
                        new GraphicChangeEventArgs( this, GraphicChange.GeometryBounds,
                                                    "ContentMargins" );
                    OnGraphicChanging( args );
                    _contentMargins = value;
                    OnContentMarginsChanged( value, old );
                    OnGraphicChanged( args );
                }
            }
        }

        /// <summary>
        /// Called when the content margins change.
        /// </summary>
        /// <param name="newvalue">The new value.</param>
        /// <param name="oldvalue">The old value.</param>
        protected virtual void OnContentMarginsChanged( Margins newvalue,
                                                        Margins oldvalue )
        {
            FireEvent(EventContentMarginsChanged, EventArgs.Empty);
            // Margins affect only the size derived from visible content, so with no content or
            // collapsed content layout is left as it is.
            if (Content != null && !Content.IsCollapsed)
            {
                InvalidateLayout();
            }
        }

        /// <summary>
        /// An event that is raised when the value of the ContentMargins property
        /// changes.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The order in which the property values are changed is the following:
        /// </para>
        /// <list type="number">
        /// <item><description>
        /// All the graphic change events are fired, allowing the UI to
        /// refresh. When the graphic change events are fired, other graphic
        /// objects may have already been changed by event handlers.
        /// </description></item>
        /// <item><description>
        /// All API change events are fired sequentially: the event corresponding to the property
        /// that has just been changed is fired according to the order in which the properties have been set
        /// on this object.
        /// (If several properties have been changed, the events will be coalesced so that
        /// each API event is fired only once, in the order in which the property was last changed.
        /// </description></item>
        /// </list>
        /// <para>
        /// A common style of programming in client code or in derived classes is to use the
        /// API change events to perform simple adjustments to properties.
        /// </para>
        /// </remarks>
        [ILOG.Diagrammer.Design.LocalizedDescription("ContentControl_ContentMarginsChangedDescription")]
        [ILOG.Diagrammer.Design.LocalizedCategory("PropertyChanged")]
        public event EventHandler ContentMarginsChanged
        {
            add { Events.AddHandler(EventContentMarginsChanged, value); }
            remove { Events.RemoveHandler(EventContentMarginsChanged, value); }
        }

        /// <summary>
        /// Returns <c>false</c>: ContentControl cannot move its child.
        /// </summary>
        public override bool CanMoveChild(GraphicObject obj)
        {
            return false;
        }

        public override bool CanRotateChild(GraphicObject obj)
        {
            return false;
        }

        public override bool CanResizeChild(GraphicObject obj,
                                            Orientation orientation)
        {
            // A child is resizable only if the base allows it, it has no rotation, and it has no
            // preferred size along that axis.
            if (!base.CanResizeChild(obj, orientation))
                return false;

            bool notRotated = ILOG.Diagrammer.Util.GeometryUtil.IsNotARotation(obj.Transform);
            if (!notRotated)
                return false;
            // Anything but Horizontal is treated as vertical and checked against the preferred
            // height.
            if (orientation != Orientation.Horizontal)
                return !obj.HasPreferredHeight;
            return !obj.HasPreferredWidth;
        }

        /// <summary>true if ContentControl can give a preferred height for its child</summary>
        public override bool HasPreferredHeight
        {
            get
            {
                // HasPreferredHeight and HasPreferredWidth hold only when AutoSize is on and
                // visible content exists to measure.
                if (!AutoSize)
                    return false;
                if (Content == null || Content.IsCollapsed)
                    return false;
                return true;
            }
        }

        /// <summary>true if ContentControl can give a preferred width for its child</summary>
        public override bool HasPreferredWidth
        {
            get
            {
                if (!AutoSize)
                    return false;
                if (Content == null || Content.IsCollapsed)
                    return false;
                return true;
            }
        }

        /// <summary>returns the preferred size</summary>
        protected override Size2D GetPreferredSizeCore(Size2D proposedSize)
        {
            proposedSize = CheckProposedSize(proposedSize);
            Size2D result;
            // With no visible content the size comes from the text; otherwise it is the content's
            // auto size plus the margins.
            if (Content == null || Content.IsCollapsed)
            {
                result = GetPreferredSizeCoreFromText(proposedSize);
            }
            else
            {
                result = Content.GetAutoSize();
                result = ContentMargins.Inflate(result);
            }
            return CheckSize(result);
        }

        protected internal override ICollection Children
        {
            get 
            {
                // A fresh array is returned on every call, so callers never share or change the
                // child list.
                if (Content == null)
                    return new object[0];
                return new object[] { Content };
            }
        }

        protected override void DoLayout(Rectangle2D rect)
        {
            if (Content != null && !Content.IsCollapsed)
            {
                // Layout only resizes the content to its preferred size; the rect argument is not
                // used.
                Content.ResizeToPreferredSize();
            }
        }

        protected internal override bool SupportsChildManagement
        {
            get { return true; }
        }

        protected internal override bool SupportsChildReparenting
        {
            get
            {
                return true;
            }
        }

        public override bool CanDropChild(GraphicObject obj)
        {
            // Null and the current content are always droppable; any ancestor of this
            // control is refused, which prevents cycles.
            return obj == null
                || obj == Content
                || !(obj is GraphicContainer && IsDescendantOf((GraphicContainer)obj));
        }

        /// <summary>
        /// Only the first child is kept, so extra children in the array are ignored, and an empty
        /// array changes nothing.
        /// </summary>
        protected internal override void AddChildren(GraphicObject[] children)
        {
            if (children.Length != 0)
            {
                // In design mode the old content is removed through DiagramUtil before being
                // replaced.
                if (DesignMode && _content != null)
                {
                    Util.DiagramUtil.RemoveGraphicObject(this, _content);
                }
                Content = children[0];
            }
        }

        protected internal override void InsertChildren(int index,
                                                        GraphicObject[] children)
        {
            // The index is ignored because there is a single slot: inserting is the same as
            // adding.
            AddChildren(children);
        }

        protected internal override void RemoveChildren(GraphicObject[] children)
        {
            // Removal happens only when the first element is the current content; other objects
            // passed in are ignored.
            if (children.Length != 0 && children[0] == Content)
            {
                Content = null; 
            }
        }

        /// <summary>
        /// With one child the z-order is always 0, and setting it does nothing.
        /// </summary>
        protected internal override int GetChildZOrder(GraphicObject obj)
        {
            return 0;
        }

        protected internal override void SetChildZOrder(GraphicObject obj,
                                                        int zorder)
        {
        }
    }
}
