/*
 * Draws one GraphicContainer into a diagram view under the view's transform and forwards the
 * container's invalidations to the view as rectangles. Setting Content moves the ChildInvalidated
 * and Disposed handlers from the old container to the new one and raises ContentChanged; disposal
 * of the container clears Content the same way. Paint and HitTest do nothing until both a view
 * (given through SetView) and content are set. PaintContentOnly chooses between the container's
 * content-only and full paint and hit-test routines.
 */
using System;
using System.ComponentModel;

namespace ILOG.Diagrammer
{
internal class GraphicLayer
{
  public GraphicLayer()
  {
    PaintContentOnly = true;
  }

  protected virtual void OnContentChanged(ContentChangeEventArgs args)
      {
            if (ContentChanged != null)
      {
                  ContentChanged(this, args);
      }
  }
  protected internal virtual void SetView(IDiagramView view)
  {
    _view = view;
  }

  [Browsable(false)]
  public IDiagramView View
  {
    get
    {
      return _view;
    }
  }

  [DefaultValue(true)]
  public virtual bool Active { get { return _active; } set { _active = value; } }

  [DefaultValue(true)]
  public virtual bool Visible
  {
    get { return _visible; }
    set
    {
      if(_visible!=value)
      {
        _visible = value;
        Invalidate();
      }
    }
  }

  [DefaultValue(true)]
  public virtual bool AllowOptimizedScrolling
  {
    get
    {
      return _optimizedScrolling;
    }
    set
    {
      if(_optimizedScrolling!=value)
      {
        _optimizedScrolling = value;
      }
    }
  }

  public virtual void Paint(DrawingContext context)
  {
        if (_content == null || View == null)
            return;

    // The view transform is pushed around the paint and popped in finally, so a paint that throws
    // still leaves the context's transform stack balanced.
    context.PushTransform(View.Transform);
    try
    {
          if (PaintContentOnly)
                _content.PaintContent(context);
          else
                _content.Paint(context);
    }
    finally
    {
      context.PopTransform();
    }
  }

  public virtual GraphicObject HitTest(Point2D point, DrawingContext context)
  {
        if (_content == null || View == null)
            return null;

        // get object
        GraphicObject obj;
        Transform invtransform = View.Transform;
        // The incoming point is mapped through the inverse view transform before the container
        // tests it, so the container receives it in content coordinates.
        point = invtransform.Inverse().TransformPoint(point);
        context.PushTransform(View.Transform);
        try
        {
            obj = PaintContentOnly ? _content.HitTestContent(point, context) : _content.HitTest(point, context);
        }
    finally
    {
      context.PopTransform();
    }
        return obj;
  }
  public virtual Transform GetTransformToView(GraphicContainer container)
  {
        if(_view==null || _content==null || container==null)
            throw new NullReferenceException("Cannot compute Transform to View");
        // Chains the container-to-content transform with the view transform, giving the mapping
        // from the container's coordinates to the view.
        Transform t = container.GetTransformToContainer(_content);
        t = t * _view.Transform;
        return t;
  }

  public Rectangle2D GetRenderBounds(GraphicObject obj)
  {
    // A null object, or one with no parent, gets the whole view area from the origin to ViewSize.
    if(obj==null || obj.Parent==null)
      return new Rectangle2D(new Point2D(),View.ViewSize);
    else
      return obj.GetRenderBounds(GetTransformToView(obj.Parent));
  }

  #region fields

  /// <summary>
  /// The constructor sets this to true. When false, Paint and HitTest call the container's full
  /// Paint and HitTest instead of the content-only variants.
  /// </summary>
  public bool PaintContentOnly { get; set; }

  /// <summary>
  /// Pairs a hit object with the layer it was found in; both fields are set by the constructor.
  /// </summary>
  internal struct HitTestInfo
  {
    internal HitTestInfo(GraphicLayer layer,GraphicObject obj)
    {
      _layer = layer;
      _object = obj;
    }

    public GraphicLayer GraphicLayer
    {
      get { return _layer; }
    }

    public GraphicObject GraphicObject
    {
      get { return _object; }
    }

    internal GraphicObject _object;
    internal GraphicLayer _layer;
  }

  public event ContentChangeEventHandler ContentChanged;

  public GraphicContainer Content
  {
    get { return _content; }
        set
        {
      // Reassigning the same container does nothing, so no duplicate handlers are added and no
      // ContentChanged is raised.
      if(_content!=value)
      {
        GraphicContainer oldCont = _content;
        if(_content!=null)
        {
          _content.ChildInvalidated-=new GraphicObjectInvalidatedEventHandler(_contents_RegionInvalidated);
          _content.Disposed -= new EventHandler(_contents_Disposed);
        }
        _content = value;
        if(_content!=null)
        {
          _content.ChildInvalidated+=new GraphicObjectInvalidatedEventHandler(_contents_RegionInvalidated);
          _content.Disposed += new EventHandler(_contents_Disposed);
        }
        // ContentChanged receives both the old and the new container and is raised even when the
        // layer is hidden; only the repaint is skipped then.
        OnContentChanged(new ContentChangeEventArgs(oldCont,_content));
        if(Visible)
          Invalidate();
      }
    }
  }

  private void _contents_Disposed(object source,EventArgs args)
  {
    GraphicContainer oldCont = _content;
    // The disposed container is dropped as the old value, with null as the new one, and
    // ContentChanged is raised before any repaint.
    _content = null;
    OnContentChanged(new ContentChangeEventArgs(oldCont,_content));
    if(!Visible || View==null)
      return;
        Invalidate();
  }
  private void _contents_RegionInvalidated(object source,GraphicObjectInvalidatedEventArgs args)
  {
    if(!Visible || View==null)
      return;
    // The event args compute the invalidated bounds for this layer; an empty rectangle is ignored.
    Rectangle2D r = args.GetInvalidatedBounds(this);
    if(r.IsEmpty)
      return;
      Invalidate(r);
  }

  protected void Invalidate()
  {
    if(_view==null)
      return;
    // Covers the whole view area, from the origin to ViewSize; with no view set, nothing happens.
    Invalidate(new Rectangle2D(Point2D.Empty,View.ViewSize));
  }
  protected virtual void Invalidate(Rectangle2D rect)
  {
        if (_view == null || rect.IsEmpty) {
            return;
        }
        View.Invalidate(rect);
  }

  bool _active=true,_visible=true,_optimizedScrolling=true;
  IDiagramView _view;
  GraphicContainer _content;
  #endregion
}
}
