using System.Collections;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout.RelPositioning;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.RelPositioning {
    /// <summary>
    /// A helper class that contains the algorithms to place nodes in a specified
    /// order. Several specific methods for certain situations are available as well.
    /// </summary>
    internal sealed class HRPOrdering {

        // color codes for the nodes
        private const int WHITE = 0;    // not visited
        /// <summary>
        /// RED has the value 3 and VIOLET 2, so the values do not follow the order of declaration.
        /// Only equality with these constants is tested here.
        /// </summary>
        private const int BLUE  = 1;    // visited
        private const int RED   = 3;    // visited
        private const int VIOLET = 2;   // visited

        internal HRPGraph _graph;

        internal HRPOrdering(HRPGraph graph) {
            Init(graph);
        }

        public void Init(HRPGraph graph) {
            _graph = graph;
        }

        /// <summary>
        /// Orders the source nodes according to the graph's flow direction and then
        /// the target nodes accordingly. Depth-first search approach. All connections
        /// are done within the graph.
        /// </summary>
        public void Run(float priority, ArrayList source, ArrayList target) {
            // Ordering needs both groups; if either is empty nothing is marked or ordered.
            if (source.Count == 0 || target.Count == 0) {
                return;
            }

            // All nodes are marked first, then the parents gather their children by color, and
            // only then the ordering is built, because CreateOrdering reads the colored child
            // lists.
            MarkForOrdering(TranslateUtil.Collection2JavaStyleEnum(source), BLUE);
            MarkForOrdering(TranslateUtil.Collection2JavaStyleEnum(target), RED);

            CollectRedBlueVioletChildren(TranslateUtil.Collection2JavaStyleEnum(source));
            CollectRedBlueVioletChildren(TranslateUtil.Collection2JavaStyleEnum(target));

            CreateOrdering(TranslateUtil.Collection2JavaStyleEnum(source), priority);
            CreateOrdering(TranslateUtil.Collection2JavaStyleEnum(target), priority);
        }

        /// <summary>Marks the given nodes for ordering.</summary>
        private void MarkForOrdering(IJavaStyleEnumerator e, int color) {
            while (e.HasMoreElements()) {
                ((HRPNode)e.NextElement()).MarkForOrdering(color, false);
            }
        }

        /// <summary>
        /// Collects the blue, red, and violet children for the given nodes.
        /// </summary>
        private void CollectRedBlueVioletChildren(IJavaStyleEnumerator e) {
            while (e.HasMoreElements()) {
                HRPNode child = (HRPNode) e.NextElement();
                child.GetParent().UpdateOrderingInfoFromChild(child);
            }
        }

        /// <summary>
        /// Creates the ordering depth first below the given nodes.
        /// </summary>
        private void CreateOrdering(IJavaStyleEnumerator e, float priority) {
            while (e.HasMoreElements()) {
                CreateOrdering(priority, (HRPNode) e.NextElement());
            }
        }

        /// <summary>
        /// Creates the ordering depth first below the given node.
        /// </summary>
        private void CreateOrdering(float priority, HRPNode node) {
            // Walks up through the parents. A WHITE node is either unmarked or already handled, so
            // it ends the walk and a shared parent is not processed twice.
            while (node != null) {
                if (node.GetColor() == WHITE) {
                    return;
                }

                if (node.GetNumberOfOrderingChildren() == 0) {
                    node.UnmarkForOrdering();
                    node = node.GetParent();
                }
                else {
                    ArrayList blueChildren = node.GetBlueChildren();
                    ArrayList redChildren = node.GetRedChildren();
                    ArrayList violetChildren = node.GetVioletChildren();

                    HRPNode firstChild = null;
                    // The first child is taken by priority: blue, then red, then violet. If there
                    // are no blue or red children, at least one violet child must exist, because
                    // the count of ordering children is not zero.
                    if (blueChildren.Count > 0) {
                        firstChild = (HRPNode) blueChildren[0];
                    }
                    else if (redChildren.Count > 0) {
                        firstChild = (HRPNode) redChildren[0];
                    }
                    else {
                        firstChild = (HRPNode) violetChildren[0];
                    }

                    // Neighbored children are ordered inside their chain, and no graph edges are
                    // added for them.
                    if (firstChild.IsNeighbored()) {
                        CreateNeighborOrdering(priority, firstChild);
                    }
                    else if (violetChildren.Count > 0) {
                        _graph.AddEdge(priority, blueChildren, violetChildren);
                        _graph.AddEdge(priority, violetChildren, redChildren);
                    }
                    else {
                        _graph.AddEdge(priority, blueChildren, redChildren); // source.x => target.x
                    }
                    node.UnmarkForOrdering();
                    node = node.GetParent();
                }
            }
        }

        /// <summary>
        /// Creates an ordering among the neighbors of the given node.
        /// </summary>
        private void CreateNeighborOrdering(float priority, HRPNode node) {
            // check first if ordering already exists
            if (node.HasOrderedNeighbors()) {
                return;
            }

            // go to the chains's left end
            HRPNode left = node.GetLeftmostOrExtremeNeighbor();

            // walk once through the whole chain and find
            //  some indices that are important for the ordering
            int i = 0;
            int toBlueRight   = int.MaxValue;    // violet node needs to be left of this index
            int blueIndex     = -1;          // blue node index
            int toVioletRight = int.MaxValue;    // violet node needs to be left of this index
            int redIndex      = -1;          // red node index
            int toBlueLeft    = int.MaxValue;    // violet node needs to be right of this index
            int violetIndex   = -1;          // violet node index
            HRPNodeIterator ni = left.GetNeighborChain();
            while (ni.HasNext()) {
                int color = ni.Next().GetColor();
                if (color == BLUE) {
                    blueIndex = i;
                }
                else if (color == RED) {
                    redIndex = i;
                }
                else if (color == VIOLET) {
                    violetIndex = i;
                }
                ++i;
            }
            // Steps back from one past the last index to the last one, so the backward walk ends
            // with the first index of each color.
            --i;

            // walk now backwards through the whole chain and find
            //  some indices that are important for the ordering
            for (; ni.HasPrev(); --i) {
                int color = ni.Prev().GetColor();
                if (color == BLUE) {
                    toBlueRight = i;
                }
                else if (color == RED) {
                    toVioletRight = i;
                }
                else if (color == VIOLET) {
                    toBlueLeft = i;
                }
            }

            // create order for all blue and violet nodes in this neighbor chain
            i = ((blueIndex > -1) ? 1 : 0) + ((redIndex > -1) ? 1 : 0) + ((violetIndex > -1) ? 1 : 0);
            if (i >= 2) {
                // Blue, red and violet indices that are absent stay at -1 or int.MaxValue, so
                // those tests pass for missing colors.
                if (blueIndex < toVioletRight && blueIndex < toBlueLeft && violetIndex < toVioletRight) {
                    left.SetRightNeighbor(left.GetOppositeNeighbor(null));  // all blue to right
                }
                else if (redIndex < toBlueRight && redIndex < toBlueLeft && violetIndex < toBlueRight) {
                    left.SetLeftNeighbor(left.GetOppositeNeighbor(null));   // all red to left
                }
            }
        }

    }
}
