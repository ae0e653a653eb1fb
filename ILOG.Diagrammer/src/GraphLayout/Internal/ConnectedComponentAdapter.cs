using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.Diagrammer.GraphLayout.Internal
{
    /// <summary>
    /// Adapter that allows to distribute different subset
    /// (about the same size) to multiple threads.
    /// </summary>
    internal sealed class ConnectedComponentAdapter : InternalFlatBaseGraphModel
    {
        /// <summary>
        /// Create <code>ConnectedComponentAdapter</code> for specified
        /// <code>IGraphModel</code>.
        /// </summary>
        /// <param name="graphModel"></param>
        public ConnectedComponentAdapter(IGraphModel graphModel)
        {
            if (graphModel == null)
            {
                throw new ArgumentException("graphModel cannot be null");
            }
            _graphModel = graphModel;
            // Both the lists and the sets are filled together: the lists keep insertion order for
            // Nodes and Links, and the sets give fast membership tests for IsNode and IsLink.
            _nodes = new ArrayList(300);
            _links = new ArrayList(300);
            _nodesSet = new Util.HashSet();
            _linksSet = new Util.HashSet();
        }

        /// <summary>
        /// Add node to <code>ConnectedComponentAdapter</code>.
        /// </summary>
        /// <param name="node"></param>
        public void AddNode(object node)
        {
            // Adding the same node twice throws, so Nodes never contains duplicates.
            if (_nodesSet.Contains(node))
            {
                throw new ArgumentException("node " + node + " is already contained in adapter " + this);
            }
            _nodes.Add(node);
            _nodesSet.Add(node);
        }

        /// <summary>
        /// Add link to <code>ConnectedComponentAdapter</code>.
        /// </summary>
        /// <param name="link"></param>
        public void AddLink(object link)
        {
            // Adding the same link twice throws, so Links never contains duplicates.
            if (_linksSet.Contains(link))
            {
                throw new ArgumentException("link " + link + " is already contained in adapter " + this);
            }
            _links.Add(link);
            _linksSet.Add(link);
        }

        /// <summary>
        /// After Dispose the collections are null, so Nodes, Links, IsNode and IsLink must not be
        /// used anymore.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _nodes = null;
            _links = null;
            _nodesSet = null;
            _linksSet = null;
            _properties = null;
        }

        /// <summary>
        /// Collection of the nodes in the graph.
        /// </summary>
        /// <value>Nodes in the graph.</value>
        [Browsable(false)]
        public override ICollection Nodes
        {
            get
            {
                return _nodes;
            }
        }

        /// <summary>
        /// Collection of the links in the graph.
        /// </summary>
        /// <value>Links in the graph.</value>
        [Browsable(false)]
        public override ICollection Links
        {
            get
            {
                return _links;
            }
        }

        /// <summary>
        /// Gets the links starting from a node.
        /// Returns empty collection if specified node has no
        /// links coming from.
        /// </summary>
        /// <param name="node"></param>
        /// <returns>Links starting from a node.</returns>
        public override ICollection GetLinksFrom(object node)
        {
            return _graphModel.GetLinksFrom(node);
        }

        /// <summary>
        /// Gets the links ending to a node.
        /// Returns empty collection if specified node has no
        /// links ending to.
        /// </summary>
        /// <param name="node"></param>
        /// <returns>Links ending to a node.</returns>
        public override ICollection GetLinksTo(object node)
        {
            return _graphModel.GetLinksTo(node);
        }

        /// <summary>
        /// Get the node from wich a link originates.
        /// </summary>
        /// <param name="link"></param>
        /// <returns>the node originating the link.</returns>
        public override object GetFrom(object link)
        {
            return _graphModel.GetFrom(link);
        }

        /// <summary>
        /// Get the node to wich a link is pointing.
        /// </summary>
        /// <param name="link"></param>
        /// <returns>the node pointed to by the link.</returns>
        public override object GetTo(object link)
        {
            return _graphModel.GetTo(link);
        }

        /// <summary>
        /// Whether <code>obj</code> is a node of the underlying graph
        /// and it is owned by <code>this</code> adapter.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns><code>true</code> if <code>obj</code> is a node.</returns>
        public override bool IsNode(object obj)
        {
            // An object counts as a node only if the underlying model knows it and it was added
            // here.
            return _graphModel.IsNode(obj) && _nodesSet.Contains(obj);
        }

        /// <summary>
        /// Whether <code>obj</code> is a link of the underlying graph
        /// and it is owned by <code>this</code> adapter.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns><code>true</code> if <code>obj</code> is a link.</returns>
        public override bool IsLink(object obj)
        {
            return _graphModel.IsLink(obj) && _linksSet.Contains(obj);
        }

        /// <summary>
        /// Sets the specified property key/value pair.
        /// This call forwards values to specifed node or link.
        /// </summary>
        /// <param name="nodeOrLink"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        public override void SetProperty(object nodeOrLink, string key, object val)
        {
            _graphModel.SetProperty(nodeOrLink, key, val);
        }

        /// <summary>
        /// Gets the specified property value.
        /// This call reads the value from specifed node or link.
        /// </summary>
        /// <param name="nodeOrLink"></param>
        /// <param name="key"></param>
        /// <returns>value for property.</returns>
        public override object GetProperty(object nodeOrLink, string key)
        {
            return _graphModel.GetProperty(nodeOrLink, key);
        }

        /// <summary>
        /// Sets the specified property key/value pair.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="val"></param>
        public override void SetProperty(string key, object val)
        {
            // The container is created on first write, and reads before any write return null.
            if (_properties == null)
            {
                _properties = new DefaultPropertyContainer();
            }
            _properties.SetProperty(key, val);
        }

        /// <summary>
        /// Get specified property value.
        /// </summary>
        /// <param name="key"></param>
        /// <returns>value for property.</returns>
        public override object GetProperty(string key)
        {
            if (_properties == null)
            {
                return null;
            }
            return _properties.GetProperty(key);
        }

        public override void MoveNode(object node, float x, float y)
        {
            _graphModel.MoveNode(node, x, y);
        }

        /// <summary>
        /// </summary>
        /// <param name="nodeOrLink"></param>
        /// <returns>bounding box for node or link--in this case it is 
        /// passed through to underlying model.</returns>
        public override Rectangle2D BoundingBox(object nodeOrLink)
        {
            return _graphModel.BoundingBox(nodeOrLink);
        }

        /// <summary>
        ///  gives control points for a link.
        /// </summary>
        /// <param name="link"></param>
        /// <returns>array of control points for a link.</returns>
        public override Point2D[] GetLinkPoints(object link)
        {
            return _graphModel.GetLinkPoints(link);
        }

        ///  Internal method.
        /// <param name="link"></param>
        /// <param name="style"></param>
        /// <param name="fromPoint"></param>
        /// <param name="fromPointMode"></param>
        /// <param name="points"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <param name="toPoint"></param>
        /// <param name="toPointMode"></param>
        public override void ReshapeLink(object link, ReshapeLinkStyle style, Point2D fromPoint, ReshapeLinkMode fromPointMode, Point2D[] points, int startIndex, int length, Point2D toPoint, ReshapeLinkMode toPointMode)
        {
             _graphModel.ReshapeLink(link, style, fromPoint, fromPointMode, points, startIndex, length, toPoint, toPointMode);
        }

        /// <summary>
        ///  Internal method.
        /// </summary>
        /// <param name="link"></param>
        /// <param name="origin"></param>
        /// <returns>passes through to underlying model.</returns>
        public override bool HasMoveableConnectionPoint(object link, bool origin)
        {
            return _graphModel.HasMoveableConnectionPoint(link, origin);
        }

        /// <summary>
        ///  Internal method.
        /// </summary>
        /// <param name="link"></param>
        /// <param name="origin"></param>
        /// <returns>passes through to underlying model.</returns>
        public override bool HasPinnedConnectionPoint(object link, bool origin)
        {
            return _graphModel.HasPinnedConnectionPoint(link, origin);
        }

        /// <summary>
        /// Gets link width.
        /// </summary>
        /// <param name="link"></param>
        public override float GetLinkWidth(object link)
        {
            return _graphModel.GetLinkWidth(link);
        }

        //--- private members

        private IGraphModel _graphModel;
        private ArrayList _nodes;
        private ArrayList _links;

        private Util.HashSet _nodesSet;
        private Util.HashSet _linksSet;

        private IPropertyContainer _properties;
    }
}
