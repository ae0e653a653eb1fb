using System;
using System.Collections.Generic;
using System.Drawing;

namespace ILOG.Diagrammer
{
  /// <summary>
  /// Event arguments for the Diagram.FilterAnchors event.  
  /// </summary>
  public sealed class FilterAnchorsEventArgs : EventArgs
  {
    private GraphicObject _obj;
    private ILink _link;
    private Point _point;
    private bool _start;
    private ICollection<Anchor> _anchors;

    internal FilterAnchorsEventArgs(GraphicObject obj, ILink link, bool start, Point point, ICollection<Anchor> anchors)
    {
      _obj = obj;
      _link = link;
      _start = start;
      _point = point;
      _anchors = anchors;
    }

    /// <summary>
    /// Retrieves the graphic object whose anchors are filtered.
    /// </summary>
    /// <remarks>
    /// When this event is raised, the method can help the user choose the correct anchor.
    /// </remarks>
    public GraphicObject GraphicObject
    {
      get { return _obj; }
    }

    /// <summary>
    /// Retrieves the link whose connection to the <see cref="GraphicObject"/> property is equal to
    /// the <see cref="ConnectingLinkStart"/> property.
    /// </summary>
    /// <remarks>
    /// This property is null if the user is drawing a new link. In such a situation, 
    /// the event is raised, and the method can help the user choose the correct anchor.
    /// </remarks>
    public ILink Link
    {
      get { return _link; }
    }

    /// <summary>
    /// Retrieves whether the link is that connected to the <see cref="GraphicObject"/> property is
    /// connected to the start of the link or not.
    /// </summary>
    /// <remarks>
    /// This property returns true if the user is trying to connect a link to 
    /// the <see cref="GraphicObject"/> property's connector for the first time. 
    /// In that case, the <see cref="Link"/> property is null.
    /// This property returns true if the user is reconnecting one of the ends of the link. 
    /// In that case, the <see cref="Link"/> property is the link concerned and this property  
    /// returns true if it is reconnecting the start of the link or false if it is 
    /// reconnecting the end.
    /// </remarks>
    public bool ConnectingLinkStart
    {
      // When the link is null, a new link is being drawn from its start, so this is always true.
      get { return _link == null || _start; }
    }

    /// <summary>
    /// Retrieves the client point where the mouse is, in the coordinates system of the <see cref="Diagram"/>.
    /// </summary>
    /// <remarks>
    /// This property method can be useful for computing the distance between an anchor and the mouse 
    /// in order to select the right anchor.
    /// </remarks>
    public Point Point
    {
      get { return _point; }
    }

    /// <summary>
    /// Retrieves and/or sets the list of anchors on which to filter.
    /// </summary>
    /// <remarks>
    /// You can modify the anchors collection passed in to the event by removing items,
    /// or by adding items. If you want to add items, you should create a new collection
    /// and copy the user anchors into it.
    /// </remarks>
    public ICollection<Anchor> Anchors
    {
      get { return _anchors; }
      // Handlers may replace the collection. The raiser reads it back afterwards.
      set { _anchors = value; }
    }
  }

}
