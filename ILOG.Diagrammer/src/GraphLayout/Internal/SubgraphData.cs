/*
 * Builds a flat, linked copy of a nested graph model for link layout. CollectData walks the model
 * and every subgraph model beneath it and wraps each node and link in a NodeData or LinkData
 * record. Each record remembers the original object, its owning model, the enclosing subgraph
 * record and a bounding box, converted out of view coordinates when the top model works in another
 * coordinate mode. Layout code queries the copy through the graph-model overrides. Property
 * access, reshaping and connection-point queries are forwarded to the model each record came from.
 * Collection results are cached only once CollectData has finished, and moving nodes is refused.
 */
namespace ILOG.Diagrammer.GraphLayout.Internal {
  using ILOG.Diagrammer.GraphLayout;
  using Graphics;

  using System;
  using System.Collections;
  using System.ComponentModel;

  //////////////////////////////////////////////////////////////////////
  // Class SubgraphData
  //////////////////////////////////////////////////////////////////////

  internal sealed class
  SubgraphData : InternalFlatBaseGraphModel {

    /// <summary>
    /// Caches for the Nodes and Links getters. They are filled only while collectModelDone is true.
    /// </summary>
    private ArrayList nodesCache;
    private ArrayList linksCache;
    /// <summary>
    /// Stays false during collection so that getters called mid-collection rebuild their lists
    /// instead of caching partial results.
    /// </summary>
    private bool collectModelDone = false;
    
    /// <summary>
    /// The model passed to CollectData. Graph-level properties and non-record queries go to it, and
    /// IsFixedLink compares against it.
    /// </summary>
    private IGraphModel graphModel;
    /// <summary>
    /// Used to look up the model of each subgraph object. It is the model itself when the model has
    /// no Root.
    /// </summary>
    private IGraphModel rootModel;
    /// <summary>
    /// Record standing for the top-level graph. It is the parent of top-level nodes, is never
    /// wrapped around an original object, and is skipped by the Nodes getter.
    /// </summary>
    private NodeData             root;
    /// <summary>
    /// While true, every link that is not an inter-graph link counts as fixed in IsFixedLink.
    /// </summary>
    private bool normalLinksAreFixed = true;
    /// <summary>
    /// Head of the chain of all node records, linked through next with the newest first. The root
    /// record ends up at its tail.
    /// </summary>
    private NodeData             nodes;
    /// <summary>
    /// Head of the chain of all link records through next, newest first.
    /// </summary>
    private LinkData             links;

    /// <summary>
    /// Changed only when the model given to CollectData is a GraphicContainerAdapter. Any other
    /// mode turns on the conversions below.
    /// </summary>
    private CoordinatesMode coordMode = CoordinatesMode.ViewCoordinates;
    /// <summary>
    /// Both transforms are set only when the top model is an adapter. They are read only when
    /// coordMode is not view coordinates, which can happen only in that same case.
    /// </summary>
    private Transform referenceTransformer;
    private Transform inverseReferenceTransformer;

    // Construction
    public
    SubgraphData () : base ()
    {
      root = new NodeData ();
      nodes = root;
    }

    //////////////////////////////////////////////////////////////////////
    // class NodeOrLinkData
    //////////////////////////////////////////////////////////////////////

    private class
    NodeOrLinkData {
      /// <summary>
      /// parent is the record of the enclosing subgraph (root for top-level objects), obj the
      /// original node or link, and model the model that owns obj.
      /// </summary>
      internal NodeData      parent;
      internal object        obj;
      internal IGraphModel   model;
      internal Rectangle2D   bbox;

    }

    //////////////////////////////////////////////////////////////////////
    // class NodeData
    //////////////////////////////////////////////////////////////////////

    private sealed class
    NodeData : NodeOrLinkData {
      /// <summary>
      /// next threads the global node chain. children and nextSibling form each subgraph's child
      /// list, newest first.
      /// </summary>
      internal NodeData      next;
      
      internal NodeData      children;
      internal NodeData      nextSibling;

      /// <summary>
      /// Heads of this node's outgoing and incoming link lists, threaded through
      /// LinkData.nextOutgoing and nextIncoming.
      /// </summary>
      internal LinkData      outgoing;
      internal LinkData      incoming;

      /// <summary>
      /// Per-node caches used by GetChildren, GetLinksTo and GetLinksFrom after collection.
      /// </summary>
      internal ArrayList     childrenCache;
      internal ArrayList     incomingCache;
      internal ArrayList     outgoingCache;
    }

    //////////////////////////////////////////////////////////////////////
    // class LinkData
    //////////////////////////////////////////////////////////////////////

    private sealed class
    LinkData : NodeOrLinkData {

      internal LinkData      next;
      
      /// <summary>
      /// Links on the same from node and on the same to node, respectively. A self-loop is on both
      /// lists of one node.
      /// </summary>
      internal LinkData      nextOutgoing;
      internal LinkData      nextIncoming;
        
      internal NodeData      from;
      internal NodeData      to;
      
      /// <summary>
      /// Link points, converted in place by AfterCreation when the coordinate mode is not view
      /// coordinates.
      /// </summary>
      internal Point2D[]     points;
      internal float         width;
      
      /// <summary>
      /// True for links taken from a model's InterGraphLinks rather than its Links.
      /// </summary>
      internal bool          isInterGraphLink;
    }

    // ------------------------------------------------------------

    public void
    SetNormalLinksFixed (bool f)
    {
      // Changes which links IsFixedLink reports, so it must be set before the layout asks.
      normalLinksAreFixed = f;
    }

    /// <summary>
    /// Returns the model last passed to CollectData, or null before collection and after Dispose.
    /// </summary>
    public IGraphModel GetOriginalModel()
    {
      return graphModel;
    }

    // ------------------------------------------------------------
    public void
    Clean ()
    {
    }
    
    // ------------------------------------------------------------

    public void
    CollectData (IGraphModel model)
    {
      // Only the top model's coordinate mode matters; subgraph models do not change coordMode.
      if (model is GraphicContainerAdapter) {
        coordMode = ((GraphicContainerAdapter)model).CoordinatesMode;
      }

      collectModelDone = false;
      graphModel = model;
      rootModel = model.Root;
      if (rootModel == null) {
        rootModel = model;
      }
      
      // Maps original node objects to their records across all subgraph levels, so a link can
      // reach an endpoint collected from another subgraph.
      Hashtable nodeTable = new Hashtable (500);

      // BeforeCollect switches the adapters to view coordinates before boxes and points are read,
      // and AfterCollect switches them back. All nodes are collected before any link, because link
      // endpoints are looked up in nodeTable.
      BeforeCollect (model);
      
      CollectNodes(model, root, nodeTable);
      CollectLinks(model, root, nodeTable);

      AfterCollect (model);
      collectModelDone = true;
      nodeTable = null;
    }
    
    private void
    CollectNodes (IGraphModel model,
                  NodeData parent,
                  Hashtable nodeTable)
    {
      NodeData data;
      foreach (object
                 node in model.Nodes) {
        // The record is created with the current subgraph record as parent, then given its
        // converted box and owning model.
        data = AddNode (node, parent);
        data.bbox = model.BoundingBox (node);
        data.model = model;
        AfterCreation (data);
        nodeTable[node] = data;
      }
      IGraphModel graphModel;
      foreach (object
               subg in model.Subgraphs) {
        // The record stored for a subgraph object becomes the parent of the nodes collected from
        // that subgraph's model.
        data = (NodeData)nodeTable[subg];
        graphModel = rootModel.GetGraphModel(subg);
        CollectNodes(graphModel, data, nodeTable);
      }
    }

    private void
    CollectLinks (IGraphModel model,
                  NodeData parent,
                  Hashtable nodeTable)
    {
      LinkData data;
      NodeData fromNode;
      NodeData toNode;
      Point2D[] points = null;
      foreach (object link in model.Links) {
        fromNode = (NodeData)nodeTable[model.GetFrom(link)];
        toNode   = (NodeData)nodeTable[model.GetTo(link)];
        // A link whose endpoint was not collected as a node is left out of the copy.
        if (fromNode == null || toNode == null) {
          continue;
        }
        points = model.GetLinkPoints(link);
        // Ordinary links are flagged false; the second loop flags inter-graph links true. Both get
        // the current subgraph record as parent.
        data = AddLink(link,
                       points,
                       model.GetLinkWidth(link),
                       false,
                       parent,
                       fromNode,
                       toNode);
        data.bbox = model.BoundingBox (link);
        AfterCreation (data);
        data.model = model;
      }
      foreach (object
                 link in model.InterGraphLinks) {
        fromNode = (NodeData)nodeTable[model.GetFrom(link)];
        toNode   = (NodeData)nodeTable[model.GetTo(link)];
        if (fromNode == null || toNode == null) {
          continue;
        }
        points = model.GetLinkPoints(link);
        data = AddLink(link,
                       points,
                       model.GetLinkWidth(link),
                       true,
                       parent,
                       fromNode,
                       toNode);
        data.bbox = model.BoundingBox (link);
        AfterCreation (data);
        data.model = model;
      }
      IGraphModel graphModel;
      NodeData node;
      foreach (object
               subg in model.Subgraphs) {
        // Recurses after this model's own links, so links inside a subgraph get that subgraph's
        // record as parent.
        node = (NodeData)nodeTable[subg];
        graphModel = rootModel.GetGraphModel(subg);
        CollectLinks(graphModel, node, nodeTable);
      }
    }

    private NodeData
    AddNode (object nodeObj, NodeData parent)
    {
      NodeData node = new NodeData ();
      // The node is pushed onto the front of the global chain and of the parent's child list, so
      // both end up in reverse collection order.
      node.next        = nodes;
      node.obj         = nodeObj;
      node.parent      = parent;
      node.nextSibling = parent.children;
      parent.children  = node;
      nodes            = node;
      return node;
    }

    private LinkData
    AddLink (object linkObj,
             Point2D[] points,
             float width,
             bool ig,
             NodeData parent,
             NodeData from,
             NodeData to)
    {
      LinkData link = new LinkData ();
      link.next         = links;
      link.obj          = linkObj;
      link.points       = points;
      link.width        = width;
      link.isInterGraphLink = ig;
      link.parent       = parent;
      link.from         = from;
      link.to           = to;
      // The link is pushed onto the front of the from node's outgoing list and the to node's
      // incoming list.
      link.nextOutgoing = from.outgoing;
      link.nextIncoming = to.incoming;
      from.outgoing     = link;
      to.incoming       = link;
      links             = link;                
      return link;
    }
    
    private void BeforeCollect (IGraphModel model) {
      if (model == null) {
        return;
      }
      if (model is GraphicContainerAdapter) {
        GraphicContainerAdapter adapter = (GraphicContainerAdapter) model;
        // Every adapter in the hierarchy is switched to view coordinates relative to the top
        // model.
        adapter.SaveAndEnableViewCoordinates (graphModel);
        // Only the top model supplies the reference transform and its inverse.
        if ((object) model == (object) graphModel) {
          referenceTransformer = adapter.ReferenceTransform;
          inverseReferenceTransformer = referenceTransformer.Inverse ();
        }
      }
      // Walks subgraphs through rootModel. A null subgraph model ends that branch at the guard
      // above.
      foreach (object subgraph in model.Subgraphs) {
        BeforeCollect (rootModel.GetGraphModel (subgraph));
      }
    }

    private void AfterCollect (IGraphModel model) {
      if (model == null) {
        return;
      }
      if (model is GraphicContainerAdapter) {
        GraphicContainerAdapter adapter = (GraphicContainerAdapter) model;
        // Undoes the switch made in BeforeCollect for each adapter in the same hierarchy.
        adapter.RestoreAndDisableViewCoordinates ();
      }
      foreach (object subgraph in model.Subgraphs) {
        AfterCollect (rootModel.GetGraphModel (subgraph));
      }
    }

    private void AfterCreation (NodeData node) {
      node.bbox = ConvertCoordinateSystem (node.bbox);
    }
    
    /// <summary>
    /// In view-coordinate mode the rectangle is returned unchanged. Otherwise it is mapped with the
    /// inverse reference transform.
    /// </summary>
    public Rectangle2D ConvertCoordinateSystem (Rectangle2D rect) {
      if (coordMode != CoordinatesMode.ViewCoordinates) {
        return inverseReferenceTransformer.TransformRectangle (rect);
      } else {
        return rect;
      }
    }
    
    /// <summary>
    /// Link width is divided by the smaller scale. With ScaleX 2 and ScaleY 0.5, a width of 4
    /// becomes 8. A zero scale throws rather than dividing by zero.
    /// </summary>
    private void AfterCreation (LinkData link) {
      if (coordMode != CoordinatesMode.ViewCoordinates) {
        link.bbox = inverseReferenceTransformer.TransformRectangle (link.bbox);
        for (int i = 0; i < link.points.Length; i++) {
          link.points [i] = inverseReferenceTransformer.TransformPoint (link.points [i]);
        }
        float scale = Math.Min (referenceTransformer.ScaleX,
                                referenceTransformer.ScaleY);
        if (scale == 0f) {
          throw new Exception ("Zoom factor is not allowed to be zero. Transformer on reference view: "+referenceTransformer);
        }
        link.width /= scale;
      }
    }

    // --------------------------------------------------------------------------
    public Rectangle2D
    GetNodeBox (INodeBoxProvider ifc, object node)
    {
      // For a record, the owning adapter is switched to view coordinates around the provider call,
      // and the box is then converted like the collected boxes. Any other object is asked of the
      // top model directly, without conversion.
      object obj = GetOriginal(node);
      if (obj != null) {
        IGraphModel m = GetOriginalGraphModel (node);
        if (m is GraphicContainerAdapter) {
          GraphicContainerAdapter adapter = 
            (GraphicContainerAdapter) m;
          adapter.SaveAndEnableViewCoordinates (graphModel);
        }
        Rectangle2D rect = ifc.GetBox(m, obj);
        if (m is GraphicContainerAdapter) {
          GraphicContainerAdapter adapter = 
            (GraphicContainerAdapter) m;
          adapter.RestoreAndDisableViewCoordinates ();
        }
        
        return ConvertCoordinateSystem (rect);
      } else {
        return ifc.GetBox (graphModel, node);
      }
    }


    // --------------------------------------------------------------------------
    public float
    GetTangentialOffset(ILinkConnectionBoxProvider ifc,
                        object node, GraphLayout.Direction side)
    {
      // The Direction value is cast to NodeSide by its numeric value and handled by the overload
      // below.
      return GetTangentialOffset (ifc,
                                  node,
                                  (NodeSide) side);
    }
    
    // --------------------------------------------------------------------------
    public float
    GetTangentialOffset(ILinkConnectionBoxProvider ifc,
                        object node, NodeSide side)
    {
      object obj = GetOriginal(node);
      if (obj != null) {
        IGraphModel m = GetOriginalGraphModel (node);
        if (m is GraphicContainerAdapter) {
          GraphicContainerAdapter adapter = 
            (GraphicContainerAdapter) m;
          adapter.SaveAndEnableViewCoordinates (graphModel);
        }
        float off  = ifc.GetTangentialOffset(m, obj, side);
        if (m is GraphicContainerAdapter) {
          GraphicContainerAdapter adapter = 
            (GraphicContainerAdapter) m;
          adapter.RestoreAndDisableViewCoordinates ();
        }
        // Along the top or bottom side the offset runs horizontally, so it is divided by ScaleX;
        // on the other sides by ScaleY. With ScaleX 2, an offset of 10 becomes 5.
        if (coordMode != CoordinatesMode.ViewCoordinates) {
          switch (side) {
          case NodeSide.Top:
          case NodeSide.Bottom:
            return off / referenceTransformer.ScaleX;
          default:
            return off / referenceTransformer.ScaleY;
          }
        } else {
          return off;
        }
      } else {
        return ifc.GetTangentialOffset(graphModel,node,side);
      }
    }

    // ------------------------------------------------------------

    public override void
    Dispose ()
    {
      // References are dropped so the records and caches can be collected. The object should not
      // be queried afterwards.
      graphModel = null;
      rootModel  = null;
      root       = null;
      nodes      = null;
      links      = null;
      nodesCache = null;
      linksCache = null;
      base.Dispose();
    }
    
    // ------------------------------------------------------------
    
    [Browsable (false)]
    public override System.Collections.ICollection
    Nodes {
      get {
        // The flag is read once. Before collection ends, each call builds a fresh list; afterwards
        // the first list built is returned to every caller.
        bool callback = collectModelDone;
        if (callback && nodesCache != null) {
          return nodesCache;
        }
        ArrayList res = new ArrayList ();
        NodeData node = nodes;
        // The root record is skipped wherever it sits in the chain, so only collected nodes are
        // listed, newest first.
        if (node == root) { node = node.next; }
        while (node != null) {
          res.Add (node);
          node = node.next;
          if (node == root) { node = node.next; }
        }
        if (callback) {
          nodesCache = res;
        }
        return res;
      }
    }
    
    [Browsable (false)]
    public override System.Collections.ICollection
    Links {
      get {
        bool callback = collectModelDone;
        if (callback && linksCache != null) {
          return linksCache;
        }
        ArrayList res = new ArrayList ();
        // Lists ordinary and inter-graph links together, newest first.
        LinkData link = links;
        while (link != null) {
          res.Add (link);
          link = link.next;
        }
        if (callback) {
          linksCache = res;
        }
        return res;
      }
    }
    
    // ------------------------------------------------------------
    
    public bool
    IsFixedLink(object link)
    {
      // With the default setting every ordinary link is fixed. An inter-graph link is free only
      // when it came from the top model itself.
      LinkData l = (LinkData)link;
      if (normalLinksAreFixed && !l.isInterGraphLink) {
        return true;
      }
      if (l.model != graphModel) {
        return true;
      }
      return false;
    }

    public override ICollection
    GetLinksFrom(object node)
    {
      // Same caching rule as Nodes, stored per node. The list is in reverse collection order.
      NodeData n = (NodeData)node;
      bool callback = collectModelDone;
      if (callback && n.outgoingCache != null) {
        return n.outgoingCache;
      }
      ArrayList res = new ArrayList ();
      LinkData link = n.outgoing;
      while (link != null) {
        res.Add (link);
        link = link.nextOutgoing;
      }
      if (callback) {
        n.outgoingCache = res;
      }
      return res;
    }
    
    public override ICollection
    GetLinksTo(object node)
    {
      NodeData n = (NodeData)node;
      bool callback = collectModelDone;
      if (callback && n.incomingCache != null) {
        return n.incomingCache;
      }
      ArrayList res = new ArrayList ();
      LinkData link = n.incoming;
      while (link != null) {
        res.Add (link);
        link = link.nextIncoming;
      }
      if (callback) {
        n.incomingCache = res;
      }
      return res;
    }
    
    public override object
    GetFrom(object link)
    {
      LinkData l = (LinkData)link;
      return l.from;
    }
    public override object
    GetTo(object link)
    {
      LinkData l = (LinkData)link;
      return l.to;
    }
    
    public bool
    NodeInsideGraph(object node, object graph)
    {
      // Both arguments must be records, since they are cast directly.
      return Inside ((NodeData)node, (NodeData)graph);
    }
    
    private bool
    Inside(NodeData node, NodeData graph)
    {
      // Walks up the parent chain, so a node is inside a graph at any depth. A node is not inside
      // itself, and every collected node is inside the root record.
      if (node == null) return false;
      if (node.parent == graph) return true;
      return Inside (node.parent, graph);
    }

    public bool
    FromEndsInside(object link, object node)
    {
      LinkData l = (LinkData)link;
      // True when the link's source node lies somewhere below the given subgraph record.
      return Inside (l.from, (NodeData)node);
    }
    public bool
    ToEndsInside(object link, object node)
    {
      LinkData l = (LinkData)link;
      return Inside (l.to, (NodeData)node);
    }
    
    public override bool
    IsNode(object obj)
    {
      return obj is NodeData;
    }
    
    public override bool
    IsLink(object obj)
    {
      return obj is LinkData;
    }
    
    // --------------------------------------------------------------------------
    public override void
    SetProperty(object nodeOrLink, string key, object val)
    {
      // Forwards to the owning model with the original object. The root record never gets a model,
      // so it throws here.
      NodeOrLinkData ol = (NodeOrLinkData)nodeOrLink;
      if (ol.model == null) {
        throw new Exception("model is null; the method should be called only after collectData is called");
      }
      ol.model.SetProperty (ol.obj, key, val);
    }
    
    // --------------------------------------------------------------------------
    public override object
    GetProperty(object nodeOrLink, string key)
    {
      NodeOrLinkData ol = (NodeOrLinkData)nodeOrLink;
      if (ol.model == null) {
        throw new Exception("model is null; the method should be called only after collectData is called");
      }
      return ol.model.GetProperty (ol.obj, key);
    }
    
    // --------------------------------------------------------------------------
    public override void
    SetProperty(string key, object val)
    {
      // Graph-level properties are read from and written to the top model.
      graphModel.SetProperty (key, val);
    }
    
    // --------------------------------------------------------------------------
    public override object
    GetProperty(string key)
    {
      return graphModel.GetProperty (key);
    }

    // --------------------------------------------------------------------------
    public override void
    MoveNode(object node, float x, float y)
    {
      // Every call throws, so layouts using this copy may only route links.
      throw new Exception ("Link routing should not move nodes");
    }
    
    // --------------------------------------------------------------------------
    public override Rectangle2D
    BoundingBox(object nodeOrLink)
    {
      // Returns the box stored at collection time, already converted to the layout coordinate
      // system.
      return ((NodeOrLinkData)nodeOrLink).bbox;
    }
    
    override public Point2D[]
    GetLinkPoints(object link)
    {
      LinkData l = (LinkData)link;
      return l.points;
    }
    
    override public void
    ReshapeLink(object link, ReshapeLinkStyle style,
                Point2D fromPoint, ReshapeLinkMode fromPointMode,
                Point2D[] points, int startIndex, int length,
                Point2D toPoint, ReshapeLinkMode toPointMode)
    {
      LinkData l = (LinkData)link;
      // The reshape goes to the owning model, which receives the original link object.
      l.model.ReshapeLink (l.obj, style,
                           fromPoint, fromPointMode,
                           points, startIndex, length,
                           toPoint, toPointMode);
    }
    
    public override bool
    HasMoveableConnectionPoint(object link, bool origin) {
      LinkData l = (LinkData)link;
      return l.model.HasMoveableConnectionPoint(l.obj, origin);
    }
    
    public override bool
    HasPinnedConnectionPoint(object link, bool origin) {
      LinkData l = (LinkData)link;
      return l.model.HasPinnedConnectionPoint(l.obj, origin);
    }

    override public float
    GetLinkWidth (object link)
    {
      LinkData l = (LinkData)link;
      // Returns the width stored at collection time, already divided by the reference scale when
      // conversion applies.
      return l.width;
    }
    
    // --------------------------------------------------------------------------
    public object
    GetOriginal(object obj)
    {
      // A null result tells callers such as GetNodeBox that the object is not a record.
      if (obj is NodeOrLinkData) {
        return ((NodeOrLinkData)obj).obj;
      }
      return null;
    }
    
    // --------------------------------------------------------------------------
    public IGraphModel GetOriginalGraphModel(object obj) {
      if (obj is NodeOrLinkData) {
        return ((NodeOrLinkData)obj).model;
      }
      // Non-records fall back to the top model.
      return graphModel;
    }
    
    // --------------------------------------------------------------------------
    public object
    GetParent(object obj)
    {
      if (obj is NodeOrLinkData) {
        // Gives the root record for top-level objects and null for the root record itself. Any
        // object that is not a record also gives null.
        return ((NodeOrLinkData)obj).parent;
      }
      return null;
    }
    
    // --------------------------------------------------------------------------
    public ICollection
    GetChildren(object node)
    {
      // Children are returned in reverse collection order and cached per node after collection.
      NodeData n = (NodeData)node;
      bool callback = collectModelDone;
      if (callback && n.childrenCache != null) {
        return n.childrenCache;
      }
      ArrayList res = new ArrayList ();
      NodeData child = n.children;
      while (child != null) {
        res.Add (child);
        child = child.nextSibling;
      }
      if (callback) {
        n.childrenCache = res;
      }
      return res;
    }
  }
}
