namespace ILOG.Diagrammer.GraphLayout
{
    /// <summary>
    /// DefaultLinkConnectionBoxProvider.
    /// </summary>
    public class DefaultLinkConnectionBoxProvider : ILinkConnectionBoxProvider, INodeBoxProvider
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DefaultLinkConnectionBoxProvider()
            :this((GraphLayout) null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="layout"></param>
        public DefaultLinkConnectionBoxProvider(GraphLayout layout)
        {
            _layout = layout;
        }

        public GraphLayout GraphLayout
        {
            get
            {
                return _layout;
            }
            set
            {
                _layout = value;
            }
        }

        /// <summary>
        /// Internal method. Gets the tangential offset between the bounding box of the node
        /// and the connection box of the node, for a specific node side.
        /// </summary>
        /// <param name="graphModel">The graph model.</param>
        /// <param name="node">The node.</param>
        /// <param name="nodeSide">The side of the node to consider.</param>
        /// <returns>The tangential offset.</returns>
        public float GetTangentialOffset(IGraphModel graphModel, object node, NodeSide nodeSide)
        {
            GraphicContainerAdapter graphicContainerAdapter = graphModel as GraphicContainerAdapter;
            if (graphicContainerAdapter != null)
            {
                GraphLayout graphLayout = _layout;
                if (graphLayout != null)
                {
                    Margins md = graphLayout.GetTangentialOffset(node);
                    switch (nodeSide)
                    {
                        case NodeSide.Left:
                            return md.Left;
                        case NodeSide.Right:
                            return md.Right;
                        case NodeSide.Top:
                            return md.Top;
                        case NodeSide.Bottom:
                            return md.Bottom;
                    }
                }
            }
            // Returns 0 when there is no layout, when the model is of another kind, or when the
            // side is not one of the four listed.
            return 0.0f;
        }

        /// <summary>
        /// Internal method. Returns the geometric box to use to connect links.
        /// For complex nodes, e.g. those contained in swimlanes, this method will
        /// return a box that is enlarged to avoid certain layout collisions.
        /// </summary>
        /// <param name="graphModel">The graph model.</param>
        /// <param name="node">The node.</param>
        /// <returns>An enlarged rectangle.</returns>
        public Rectangle2D GetBox(IGraphModel graphModel, object node)
        {
            Rectangle2D box = graphModel.BoundingBox(node);
            GraphicContainerAdapter graphicContainerAdapter = graphModel as GraphicContainerAdapter;
            if (graphicContainerAdapter != null)
            {
                GraphLayout graphLayout = _layout;
                if (graphLayout != null)
                {
                    Margins md = graphLayout.GetRadialOffset(node);
                    // Empty margins leave the bounding box unchanged.
                    if (md != Margins.Empty)
                    {
                        box = md.Inflate(box);
                    }
                }
            }
            return box;
        }

        private GraphLayout _layout;
    }
}
