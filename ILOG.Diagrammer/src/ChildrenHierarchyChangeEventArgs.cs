using System;
using System.Collections.Generic;

namespace ILOG.Diagrammer {
    /// <summary>
    /// Event arguments used for any action on GraphicContainer.Children collection.
    /// </summary>
  public class ChildrenHierarchyChangeEventArgs : EventArgs {
    private ChildrenHierarchyChangeAction _action;
    private GraphicContainer _parent;
    private IEnumerable<GraphicObject> _children;

    /// <summary>
    /// The children sequence is kept as passed, not copied. A lazy sequence is enumerated when a
    /// handler reads it.
    /// </summary>
    internal ChildrenHierarchyChangeEventArgs(GraphicContainer parent, ChildrenHierarchyChangeAction action, IEnumerable<GraphicObject> children) {
      _parent = parent;
      _action = action;
      _children = children;
    }

    /// <summary>
    /// Gets the parent container.
    /// </summary>
    public GraphicContainer Parent {
      get { return _parent; }
    }

    /// <summary>
    /// Gets the performed action.
    /// </summary>
    public ChildrenHierarchyChangeAction Action {
      get { return _action; }
    }

    /// <summary>
    /// Gets the changed children.
    /// </summary>
    public IEnumerable<GraphicObject> Children {
      get { return _children; }
    }
  }
}
