/*
 * Provides static graph utilities over IGraphModel: enumerating the layouts of a model and its
 * nested subgraphs, testing tree shape and connectivity, splitting a graph into connected
 * components, and counting layout-quality metrics. The structural tests run depth-first searches
 * built on GraphModelDFS. Each search marks visited nodes and links by storing a property under
 * its own private name on the model, and those marks are removed once the result is built. The
 * metrics read node and link geometry through GraphModelUtil and share two geometry helpers:
 * SegmentsCross finds single-point segment intersections, and SegmentsOverlap finds parallel
 * segments whose widened bands touch. The layout enumerators walk the subgraph tree with explicit
 * stacks of subgraph enumerators and skip models for which the provider returns no layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.Diagrammer.GraphLayout.Internal;

namespace ILOG.Diagrammer.GraphLayout {

    /// <summary>
    /// <code>GraphLayoutUtil</code> defines some useful algorithms that work on <see cref="IGraphModel"/> objects.
    /// <para>These include various connectivity tests and various graph metrics
    /// (such as the number of link crossings).</para>
    /// </summary>
    public sealed class GraphLayoutUtil {
        /// <summary>
        /// Return an <code>IEnumerator</code> of <see cref="GraphLayout"/>s for
        /// all the <see cref="IGraphModel"/> and subgraphs contained in
        /// <code>model</code> using a <code>layoutProvider</code>.
        /// <para>The traversal order will be preorder if <code>preOrder</code> is true.</para>
        /// </summary>
        /// <param name="model">the top-level graphModel</param>
        /// <param name="layoutProvider">the layout to get layouts from</param>
        /// <param name="preOrder">if true, preorder traversal is used,
        /// otherwise postorder traversal is used</param>
        /// <returns>an IEnumerator of GraphLayouts</returns>
        public static IEnumerator GetLayouts(IGraphModel model,
            ILayoutProvider layoutProvider, bool preOrder) {
            // A null provider is rejected up front, because the enumerators call it for every
            // model they visit.
            if (layoutProvider == null) {
                throw new ArgumentException("layoutProvider cannot be null");
            }
            // Preorder yields a model's layout before those of its subgraphs, and postorder yields
            // every subgraph's layout before its parent's. Only models for which the provider
            // returns a non-null layout appear.
            if (preOrder) {
                return new LayoutsPreorderEnumerator(model, layoutProvider);
            } else {
                return new LayoutsPostorderEnumerator(model, layoutProvider);
            }
        }

        /// <summary>
        /// Private constructor, so the class cannot be instantiated from outside; its public
        /// methods are all static.
        /// </summary>
        private GraphLayoutUtil() {
        }

        /// <summary>
        /// Find out whether the graph layout's graph model is a tree.
        /// <para>The layout has to know its associated graph model and
        /// all the links must be reachable from the starting point
        /// by following the direct path from the link's From node to the
        /// link's To node.</para>
        /// </summary>
        /// <param name="layout">the graph layout</param>
        /// <param name="startNode">the node to start the depth-first search from</param>
        /// <returns>true if the graph model is a tree, false otherwise</returns>
        public static bool IsTree(GraphLayout layout, object startNode) {
            // The layout only supplies the model; the test itself runs in the model overload
            // below.
            IGraphModel model = layout.GetGraphModel();
            if (model == null) {
                // Throws a plain Exception, not ArgumentException, when the layout has no model
                // attached.
                throw new System.Exception("no attached graph");
            }
            return IsTree(model, startNode);
        }

        /// <summary>
        /// Find out whether the graph model is a tree.
        /// All the links must be reachable from the starting point
        /// by following the direct path from the link's From node to the
        /// link's To node.
        /// </summary>
        /// <param name="graphModel">the graph model</param>
        /// <param name="startNode">the node to start the depth-first search from</param>
        /// <returns>true if the graph model is a tree, false otherwise</returns>
        public static bool IsTree(IGraphModel graphModel, object startNode) {
            if (graphModel == null) {
                throw new ArgumentException("graphModel cannot be null");
            }
            if (startNode == null) {
                throw new ArgumentException("startNode cannot be null");
            }
            // TestTree runs a single depth-first search from startNode and clears its marks
            // afterwards, so only the part of the graph reachable from startNode is examined and
            // unreachable nodes do not affect the result. A self-loop is not treated as a cycle,
            // but a second link between two nodes that are already joined is.
            TestTree testTree = new TestTree(graphModel, TEST_TREE_PROP);
            return testTree.Execute(startNode);
        }

        /// <summary>
        /// Find out whether the graph model is connected.
        /// All the nodes must be reachable from any arbitrary starting point.
        /// </summary>
        /// <param name="graphModel">the graph model</param>
        /// <returns>true if the graph model is connected, false otherwise</returns>
        public static bool IsConnected(IGraphModel graphModel) {
            if (graphModel == null) {
                throw new ArgumentException("graphModel cannot be null");
            }
            // The position of this node enumerator matters: it is consumed in stages by the steps
            // below.
            IJavaStyleEnumerator nodesEnum = TranslateUtil.Collection2JavaStyleEnum(graphModel.Nodes);
            // An empty graph counts as connected.
            if (!nodesEnum.HasMoreElements()) {
                return true;
            }
            // Without links, only a single-node graph is connected: one node is consumed, and the
            // result depends on whether another remains.
            if (!TranslateUtil.Collection2JavaStyleEnum(graphModel.Links).HasMoreElements()) {
                // no links
                nodesEnum.NextElement();
                return !nodesEnum.HasMoreElements(); // true if 1 node, false if more
            }
            // Counts the nodes in the component of the first node; this search clears its marks
            // when it finishes.
            CountNodesInConnectedComponent countNodes =
                new CountNodesInConnectedComponent(graphModel, TEST_CONNECTED_PROP);
            // The first node is consumed here, so after the loop nNodes nodes in total have been
            // taken from the enumerator.
            int nNodes = countNodes.CountNodes(nodesEnum.NextElement());
            try {
                // Skips a prefix of the node sequence as long as the component; the graph is
                // connected exactly when nothing is left. Example: with 5 nodes and a component of
                // 3, the first node plus 2 more are taken, 2 remain, and the result is false.
                for (int i = 1; i < nNodes; i++) {
                    nodesEnum.NextElement();
                }
            }
            catch (Exception){
                // Reached only if the enumerator runs out before nNodes elements, meaning the
                // search counted more nodes than the model enumerates.
                throw new Exception("Internal error during connectivity test: there are " + nNodes + " nodes" +
                                    " in a connected component and only " + graphModel.Nodes.Count + " nodes" +
                                    " in the graph model " + graphModel);
            }
            return !nodesEnum.HasMoreElements();
        }

        /// <summary>
        /// Get a graph model whose nodes are the connected components of the specified graph.
        /// <para>The result is either the input graph, if it is connected,
        /// or a new graph model containing subgraphs that are connected components of the input graph.</para>
        /// </summary>
        /// <param name="graphModel">a graphModel</param>
        /// <returns>an IGraphModel whose nodes are connected components</returns>
        public static IGraphModel GetConnectedComponents(IGraphModel graphModel) {
            // Runs the connectivity test first, so a connected input is returned as it is.
            return GetConnectedComponents(graphModel, false);
        }

        /// <summary>
        /// When isConnectivityTestDone is true, the IsConnected check is skipped and a new
        /// component graph is always built; for an empty model the finder then throws.
        /// </summary>
        internal static IGraphModel GetConnectedComponents(IGraphModel graphModel,
                                                           bool isConnectivityTestDone) {
            if (graphModel == null) {
                throw new ArgumentException("graphModel cannot be null");
            }
            if (!isConnectivityTestDone && IsConnected(graphModel)) {
                return graphModel;
            }
            // The finder keeps its marks across all components and removes them itself before
            // returning.
            ConnectedComponentsFinder compFinder =
                new ConnectedComponentsFinder(graphModel, CONNECTED_COMP_FINDER_PROP);
            return compFinder.GetConnectedComponents();
        }
        #region Metrics

        /// <summary>
        /// Compute the number of node overlaps.
        /// </summary>
        /// <param name="graphModel">a graph model</param>
        /// <returns>the number of node overlaps</returns>
        public static int ComputeNumberOfNodeOverlaps(IGraphModel graphModel) {
            if (graphModel == null) {
                throw new ArgumentException("graphModel cannot be null");
            }
            int nbOverlaps = 0;
            // Nodes are copied into an array sized by Nodes.Count, so each unordered pair can be
            // reached by index.
            int n = graphModel.Nodes.Count;
            object[] nodes = new object[n];
            IJavaStyleEnumerator nodesEnum = TranslateUtil.Collection2JavaStyleEnum(graphModel.Nodes);
            int idx = 0;
            while (nodesEnum.HasMoreElements()) {
                nodes[idx++] = nodesEnum.NextElement();
            }
            // Because j starts at idx + 1, each pair is compared once and no node is compared with
            // itself, so n nodes give n(n-1)/2 tests.
            for (idx = 0; idx < n; idx++) {
                object node1 = nodes[idx];
                InternalRect nodeBounds1 = GraphModelUtil.BoundingBox(graphModel, node1);
                for (int j = idx + 1; j < n; j++) {
                    object node2 = nodes[j];
                    InternalRect nodeBounds2 = GraphModelUtil.BoundingBox(graphModel, node2);
                    // Bounding boxes are compared with inclusive bounds, so boxes that only touch
                    // along an edge or at a corner are counted. Example: a box spanning x 0..10, y
                    // 0..10 and one spanning x 10..15, y 0..5 meet on x = 10 and count as one
                    // overlap.
                    if (nodeBounds1.X <= nodeBounds2.X + nodeBounds2.Width &&
                        nodeBounds2.X <= nodeBounds1.X + nodeBounds1.Width &&
                        nodeBounds1.Y <= nodeBounds2.Y + nodeBounds2.Height &&
                        nodeBounds2.Y <= nodeBounds1.Y + nodeBounds1.Height) {
                            nbOverlaps++;
                    }
                }
            }
            nodes = null;
            return nbOverlaps;
        }

        /// <summary>
        /// Compute the number of node/link overlaps.
        /// </summary>
        /// <param name="graphModel">a graph model</param>
        /// <returns>the number of node/link overlaps</returns>
        public static int ComputeNumberOfNodeLinkOverlaps(IGraphModel graphModel) {
            if (graphModel == null) {
                throw new ArgumentException("graphModel cannot be null");
            }
            int nbOverlaps = 0;
            int nLinks = graphModel.Links.Count;
            // Links and their bounding boxes are cached once up front, because each one is reused
            // for every node.
            object[] links = new object[nLinks];
            InternalRect[] linkBoundsArray = new InternalRect[nLinks];
            IJavaStyleEnumerator linksEnum = TranslateUtil.Collection2JavaStyleEnum(graphModel.Links);
            int idx = 0;
            object link2;
            while (linksEnum.HasMoreElements()) {
                link2 = linksEnum.NextElement();
                links[idx] = link2;
                linkBoundsArray[idx++] = GraphModelUtil.BoundingBox(graphModel, link2);
            }
            object node;
            InternalRect nodeBounds, linkBounds;
            // A closed five-point outline of the node box, whose last point repeats the first,
            // gives four edges. The points are allocated once and overwritten for each node.
            InternalPoint[] envelopeArray = new InternalPoint[5];
            envelopeArray[0] = new InternalPoint(0, 0);
            envelopeArray[1] = new InternalPoint(0, 0);
            envelopeArray[2] = new InternalPoint(0, 0);
            envelopeArray[3] = new InternalPoint(0, 0);
            envelopeArray[4] = new InternalPoint(0, 0);
            InternalPoint[] linkArray;
            int n;

            IJavaStyleEnumerator iter = TranslateUtil.Collection2JavaStyleEnum(graphModel.Nodes);
            while (iter.HasMoreElements()) {
                node = iter.NextElement();
                nodeBounds = GraphModelUtil.BoundingBox(graphModel, node);
                envelopeArray[0].X = nodeBounds.X;
                envelopeArray[0].Y = nodeBounds.Y;
                envelopeArray[1].X = nodeBounds.X + nodeBounds.Width;
                envelopeArray[1].Y = nodeBounds.Y;
                envelopeArray[2].X = nodeBounds.X + nodeBounds.Width;
                envelopeArray[2].Y = nodeBounds.Y + nodeBounds.Height;
                envelopeArray[3].X = nodeBounds.X;
                envelopeArray[3].Y = nodeBounds.Y + nodeBounds.Height;
                envelopeArray[4].X = nodeBounds.X;
                envelopeArray[4].Y = nodeBounds.Y;

                idx = 0;
                for (; idx < nLinks; idx++) {
                    link2 = links[idx];
                    linkBounds = linkBoundsArray[idx];
                    // A link whose From or To is this node is never counted against it. The
                    // inclusive box test then discards links whose bounds miss the node before any
                    // segment is examined.
                    if (graphModel.GetFrom(link2) != node &&
                        graphModel.GetTo(link2) != node &&
                        nodeBounds.X <= linkBounds.X + linkBounds.Width &&
                        linkBounds.X <= nodeBounds.X + nodeBounds.Width &&
                        nodeBounds.Y <= linkBounds.Y + linkBounds.Height &&
                        linkBounds.Y <= nodeBounds.Y + nodeBounds.Height)
                    {
                        // Outline edge i runs from point i to point i + 1 and is tested against
                        // each link segment. SegmentsCross ignores intersections that land exactly
                        // on the second point of either segment.
                        linkArray = GraphModelUtil.GetLinkPoints(graphModel, link2);
                        n = linkArray.Length;
                        for (int i = 0; i < 4; i++) {
                            for (int j = 0; j < n - 1; j++) {
                                if (SegmentsCross(envelopeArray[i], envelopeArray[i + 1],
                                    linkArray[j], linkArray[j + 1], true))
                                {
                                    // A node/link pair counts at most once: setting i past the
                                    // outer bound and breaking leaves both loops. A link lying
                                    // wholly inside the node box crosses no outline edge and adds
                                    // nothing.
                                    nbOverlaps++;
                                    i = 5;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            envelopeArray = null;
            links = null;
            linkBoundsArray = null;
            return nbOverlaps;
        }

        /// <summary>
        /// Compute the number of link bends.
        /// </summary>
        /// <param name="graphModel">a graph model</param>
        /// <returns>the number of link bends</returns>
        public static int ComputeNumberOfLinkBends(IGraphModel graphModel) {
            if (graphModel == null) {
                throw new ArgumentException("graphModel cannot be null");
            }
            int nbBends = 0;
            IJavaStyleEnumerator linkEnum = TranslateUtil.Collection2JavaStyleEnum(graphModel.Links);
            while (linkEnum.HasMoreElements()) {
                object link = linkEnum.NextElement();
                // Every interior point of a link is a bend: a link with 4 points adds 2, and a
                // straight two-point link adds 0.
                nbBends += graphModel.GetLinkPoints(link).Length - 2;
            }
            return nbBends;
        }

        /// <summary>
        /// Compute the number of link crossings.
        /// </summary>
        /// <param name="graphModel">a graph model</param>
        /// <returns>the number of link crossings</returns>
        public static int ComputeNumberOfLinkCrossings(IGraphModel graphModel) {
            if (graphModel == null) {
                throw new ArgumentException("graphModel cannot be null");
            }
            int nbCrossings = 0;
            int nLinks = graphModel.Links.Count;
            // Links and their bounding boxes are cached once, because each link is compared
            // against all later ones.
            object[] links = new object[nLinks];
            InternalRect[] linkBoundsArray = new InternalRect[nLinks];

            IJavaStyleEnumerator linksEnum = TranslateUtil.Collection2JavaStyleEnum(graphModel.Links);
            int idx = 0;
            while (linksEnum.HasMoreElements()) {
                object link = linksEnum.NextElement();
                links[idx] = link;
                linkBoundsArray[idx++] = GraphModelUtil.BoundingBox(graphModel, link);
            }
            idx = 0;
            for (; idx < nLinks; idx++) {
                object link1 = links[idx];
                InternalRect link1Bounds = linkBoundsArray[idx];
                object link2;
                InternalRect link2Bounds;
                InternalPoint[] link1Array = null;
                int link1Length = 0;
                // Starting at i = idx pairs each link with itself as well, so a link that crosses
                // its own path is counted. Distinct pairs are each seen once.
                for (int i = idx; i < nLinks; i++) {
                    link2 = links[i];
                    link2Bounds = linkBoundsArray[i];
                    if (link1Bounds.X <= link2Bounds.X + link2Bounds.Width &&
                        link2Bounds.X <= link1Bounds.X + link1Bounds.Width &&
                        link1Bounds.Y <= link2Bounds.Y + link2Bounds.Height &&
                        link2Bounds.Y <= link1Bounds.Y + link1Bounds.Height)
                    {
                        // The points of link1 are fetched lazily, only after some link's box meets
                        // link1's box.
                        if (link1Array == null) {
                            link1Array = GraphModelUtil.GetLinkPoints(graphModel, link1);
                            link1Length = link1Array.Length;
                        }
                        InternalPoint[] link2Array = GraphModelUtil.GetLinkPoints(graphModel, link2);
                        int link2Length = link2Array.Length;
                        int j;
                        for (j = 0; j < link1Length - 1; j++) {
                            for (int k = 0; k < link2Length - 1; k++) {
                                // For a link against itself, k <= j + 1 skips the same segment and
                                // its direct successor, which share an endpoint. Each pair of
                                // non-adjacent segments is then tested once, with k > j + 1.
                                if (idx == i && k <= j + 1) {
                                    continue;
                                }
                                // The four checks below drop a crossing on the first or last
                                // segments when the two links' endpoints coincide: start with
                                // start, start with end, end with start, and end with end.
                                if (SegmentsCross(link1Array[j], link1Array[j + 1],
                                    link2Array[k], link2Array[k + 1], true))
                                {
                                    // do not count the crossing if it is on a shared node
                                    if (j == 0 && k == 0 &&
                                        link1Array[j].Equals(link2Array[k])) {
                                        continue;
                                    }
                                    if (j == 0 && k == link2Length - 2 &&
                                        link1Array[j].Equals(link2Array[k + 1])) {
                                        continue;
                                    }
                                    if (j == link1Length - 2 && k == 0 &&
                                        link1Array[j + 1].Equals(link2Array[k])) {
                                        continue;
                                    }
                                    if (j == link1Length - 2 && k == link2Length - 2 &&
                                        link1Array[j + 1].Equals(link2Array[k + 1])) {
                                        continue;
                                    }
                                    nbCrossings++;
                                }
                            }
                        }
                    }
                }
            }
            links = null;
            linkBoundsArray = null;
            return nbCrossings;
        }

        /// <summary>
        /// Compute the number of link overlaps.
        /// </summary>
        /// <param name="graphModel">a graph model</param>
        /// <returns>the number of link overlaps</returns>
        public static int ComputeNumberOfLinkOverlaps(IGraphModel graphModel) {
            if (graphModel == null) {
                throw new ArgumentException("graphModel cannot be null");
            }
            int nbOverlaps = 0;
            // Links and their bounding boxes are cached once, because each link is compared
            // against all later ones.
            int nLinks = graphModel.Links.Count;
            object[] links = new object[nLinks];
            InternalRect[] linkBoundsArray = new InternalRect[nLinks];

            IJavaStyleEnumerator linksEnum = TranslateUtil.Collection2JavaStyleEnum(graphModel.Links);
            int idx = 0;
            while (linksEnum.HasMoreElements()) {
                object link = linksEnum.NextElement();
                links[idx] = link;
                linkBoundsArray[idx++] = GraphModelUtil.BoundingBox(graphModel, link);
            }
            object link2;
            InternalRect link1Bounds, link2Bounds;
            InternalPoint[] link1Array, link2Array;
            // pp is a scratch point, reused for the midpoint tests below.
            InternalPoint pp = new InternalPoint(0f, 0f);
            for (idx = 0; idx < nLinks; idx++) {
                object link1 = links[idx];
                link1Bounds = linkBoundsArray[idx];
                link1Array = null;
                int link1Length = 0;
                float width = 0f;
                // As with crossings, i starts at idx, so a link is also checked against its own
                // segments.
                for (int i = idx; i < nLinks; i++) {
                    link2 = links[i];
                    link2Bounds = linkBoundsArray[i];
                    if (link1Bounds.X <= link2Bounds.X + link2Bounds.Width &&
                        link2Bounds.X <= link1Bounds.X + link1Bounds.Width &&
                        link1Bounds.Y <= link2Bounds.Y + link2Bounds.Height &&
                        link2Bounds.Y <= link1Bounds.Y + link1Bounds.Height)
                    {
                        // The points and width of link1 are loaded only once a candidate link2 is
                        // found.
                        if (link1Array == null) {
                            link1Array = GraphModelUtil.GetLinkPoints(graphModel, link1);
                            link1Length = link1Array.Length;
                            width = graphModel.GetLinkWidth(link1);
                        }
                        link2Array = GraphModelUtil.GetLinkPoints(graphModel, link2);
                        int link2Length = link2Array.Length;
                        // Widths feed SegmentsOverlap, which widens each segment into a band; zero
                        // or negative widths become 0.5 there.
                        float link2Width = graphModel.GetLinkWidth(link2);
                        int j;
                        for (j = 0; j < link1Length - 1; j++) {
                            // In the self-comparison, zero-length segments are skipped on both
                            // sides, and so is any k <= j. Each segment is therefore paired only
                            // with later ones, including its direct successor.
                            if (idx == i && link1Array[j].Equals(link1Array[j + 1])) {
                                continue;
                            }
                            for (int k = 0; k < link2Length - 1; k++) {
                                if (idx == i && k <= j) {
                                    continue;
                                }
                                if (idx == i && link2Array[k].Equals(link2Array[k + 1])) {
                                    continue;
                                }
                                // For two different links, every overlapping segment pair adds
                                // one, so a single pair of links can contribute several overlaps.
                                if (SegmentsOverlap(link1Array[j], link1Array[j + 1], width,
                                    link2Array[k], link2Array[k + 1], link2Width))
                                {
                                    // Segments of one link can register as overlapping just
                                    // because they meet at a shared vertex, so further tests
                                    // decide.
                                    if (idx == i) {
                                        bool reallyOverlaps = true;
                                        // Examines the points between the two segments, link1[j +
                                        // 2] through link1[k]. If any of them lies farther than
                                        // the link width from the end of segment j, one overlap is
                                        // counted. Example: with k = j + 2, only the length of
                                        // segment j + 1 is checked; with k = j + 1, the loop does
                                        // not run.
                                        for (int l = j + 1; l < k;l++) {
                                            double dist = Math.Sqrt((link1Array[j + 1].X - link1Array[l + 1].X) *
                                                                    (link1Array[j + 1].X - link1Array[l + 1].X) +
                                                                    (link1Array[j + 1].Y - link1Array[l + 1].Y) *
                                                                    (link1Array[j + 1].Y - link1Array[l + 1].Y));
                                            if (dist > width) {
                                                nbOverlaps++;
                                                reallyOverlaps = false;
                                                break;
                                            }
                                        }
                                        // For adjacent segments, or when every intermediate point
                                        // stays within the width, the overlap must hold on halves.
                                        // First the second half of segment k is tested against
                                        // segment j, then the first half of segment j against
                                        // segment k, and either match adds one.
                                        if (reallyOverlaps) {
                                            pp.X = 0.5f * (link2Array[k].X + link2Array[k + 1].X);
                                            pp.Y = 0.5f * (link2Array[k].Y + link2Array[k + 1].Y);
                                            if (SegmentsOverlap(link1Array[j], link1Array[j + 1], width,
                                                pp, link2Array[k + 1], link2Width)) {
                                                nbOverlaps++;
                                            } else { 
                                                pp.X = 0.5f * (link1Array[j].X + link1Array[j + 1].X);
                                                pp.Y = 0.5f * (link1Array[j].Y + link1Array[j + 1].Y);
                                                if (SegmentsOverlap(link1Array[j], pp, width,
                                                    link2Array[k], link2Array[k + 1], link2Width)) {
                                                    nbOverlaps++;
                                                }
                                            }
                                        }
                                    } else {
                                        nbOverlaps++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            links = null;
            linkBoundsArray = null;
            return nbOverlaps;
        }


        /// <summary>
        /// Tests whether segments p1-p2 and p3-p4 meet in a single point, using the direction
        /// vectors (x1, y1) and (x2, y2). Zero-length and parallel segments (equal cross terms a
        /// and b) return false, so collinear overlaps never count as crossings. Example:
        /// (0,0)-(2,2) against (0,2)-(2,0) gives a = -4, b = 4 and the intersection (1,1), which
        /// lies on both segments.
        /// </summary>
        private static bool SegmentsCross(InternalPoint p1, InternalPoint p2, InternalPoint p3, InternalPoint p4, bool excludeEnds) {
            double x1 = p2.X - p1.X;
            double y1 = p2.Y - p1.Y;
            double x2 = p4.X - p3.X;
            double y2 = p4.Y - p3.Y;
            if (x1 == 0 && y1 == 0) {
                return false;
            }
            if (x2 == 0 && y2 == 0) {
                return false;
            }
            double a = x1 * y2;
            double b = x2 * y1;
            if (a == b) {
                return false;
            }
            // compute the intersection point, and check whether it is inside both segments
            float xx = (float)((p1.X * b - p3.X * a + (p3.Y - p1.Y) * x1 * x2) / (b - a));
            float yy = (float)((p1.Y * a - p3.Y * b + (p3.X - p1.X) * y1 * y2) / (a - b));
            // Each segment's range is checked on the axis along which it spans more, so a vertical
            // segment is checked on y and a horizontal one on x. When both spans are equal, y is
            // used.
            if (Math.Abs(x1) > Math.Abs(y1)) {
                if (xx < Math.Min(p1.X, p2.X) || Math.Max(p1.X, p2.X) < xx) {
                    return false;
                }
            } else {
                if (yy < Math.Min(p1.Y, p2.Y) || Math.Max(p1.Y, p2.Y) < yy) {
                    return false;
                }
            }
            if (Math.Abs(x2) > Math.Abs(y2)) {
                if (xx < Math.Min(p3.X, p4.X) || Math.Max(p3.X, p4.X) < xx) {
                    return false;
                }
            } else {
                if (yy < Math.Min(p3.Y, p4.Y) || Math.Max(p3.Y, p4.Y) < yy) {
                    return false;
                }
            }
            // With excludeEnds, an intersection exactly at p2 or p4 is rejected, while one at p1
            // or p3 still counts.
            if (excludeEnds) {
                if (xx == p2.X && yy == p2.Y) {
                    return false;
                }
                if (xx == p4.X && yy == p4.Y) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only parallel segments can overlap, because the cross-product test returns false for any
        /// other pair. Each segment is then widened into a band of its width, and the bands overlap
        /// when an end cap of one band crosses a long side of the other.
        /// </summary>
        private static bool SegmentsOverlap(InternalPoint p1, InternalPoint p2, float width1,
                                            InternalPoint p3, InternalPoint p4, float width2) {
            double x1 = p2.X - p1.X;
            double y1 = p2.Y - p1.Y;
            double x2 = p4.X - p3.X;
            double y2 = p4.Y - p3.Y;
            double a = x1 * y2;
            double b = x2 * y1;
            if (a != b) {
                return false;
            }
            // A non-positive width is replaced by 0.5, so even a zero-width link gets a band.
            if (width1 <= 0) {
                width1 = 0.5f;
            }
            if (width2 <= 0) {
                width2 = 0.5f;
            }
            float xsegment, ysegment;
            // (xsegment, ysegment) is a perpendicular offset of length width/2. The formulas equal
            // 0.5*width*|y1|/len and 0.5*width*|x1|/len, and negating the x part when x1 and y1
            // share a sign makes the offset perpendicular. Example: (0,0)-(10,0) with width 2
            // gives the offset (0,1), so the band corners are (0,±1) and (10,±1).
            if (y1 == 0) {
                xsegment = 0;
            } else {
                xsegment = (float) (0.5*width1/Math.Sqrt((x1/y1)*(x1/y1) + 1));
            }
            if (x1 == 0) {
                ysegment = 0;
            } else {
                ysegment = (float) (0.5*width1/Math.Sqrt((y1/x1)*(y1/x1) + 1));
            }
            if (x1 * y1 > 0) {
                xsegment = -xsegment;
            }
            // p1p, p1m, p2p and p2m are the band corners. p1p-p1m and p2p-p2m are its end caps,
            // and p1p-p2p and p1m-p2m are its long sides.
            InternalPoint p1p = new InternalPoint(p1.X + xsegment, p1.Y + ysegment);
            InternalPoint p1m = new InternalPoint(p1.X - xsegment, p1.Y - ysegment);
            InternalPoint p2p = new InternalPoint(p2.X + xsegment, p2.Y + ysegment);
            InternalPoint p2m = new InternalPoint(p2.X - xsegment, p2.Y - ysegment);

            // The same offset is built for the second segment from width2.
            if (y2 == 0) {
                xsegment = 0;
            } else {
                xsegment = (float)(0.5 * width2 / Math.Sqrt((x2 / y2) * (x2 / y2) + 1));
            }
            if (x2 == 0) {
                ysegment = 0;
            } else {
                ysegment = (float)(0.5 * width2 / Math.Sqrt((y2 / x2) * (y2 / x2) + 1));
            }
            if (x2 * y2 > 0) {
                xsegment = -xsegment;
            }
            InternalPoint p3p = new InternalPoint(p3.X + xsegment, p3.Y + ysegment);
            InternalPoint p3m = new InternalPoint(p3.X - xsegment, p3.Y - ysegment);
            InternalPoint p4p = new InternalPoint(p4.X + xsegment, p4.Y + ysegment);
            InternalPoint p4m = new InternalPoint(p4.X - xsegment, p4.Y - ysegment);

            // Eight tests: each end cap of one band against each long side of the other. Ends are
            // included, so bands that only touch count.
            if (SegmentsCross(p1p, p1m, p3p, p4p, false)) {
                return true;
            }
            if (SegmentsCross(p1p, p1m, p3m, p4m, false)) {
                return true;
            }
            if (SegmentsCross(p2p, p2m, p3p, p4p, false)) {
                return true;
            }
            if (SegmentsCross(p2p, p2m, p3m, p4m, false)) {
                return true;
            }
            if (SegmentsCross(p3p, p3m, p1p, p2p, false)) {
                return true;
            }
            if (SegmentsCross(p3p, p3m, p1m, p2m, false)) {
                return true;
            }
            if (SegmentsCross(p4p, p4m, p1p, p2p, false)) {
                return true;
            }
            if (SegmentsCross(p4p, p4m, p1m, p2m, false)) {
                return true;
            }
            return false;
        }
        #endregion
        /// <summary>
        /// These are the property names under which each search stores its visit marks on the
        /// model; a distinct name per algorithm keeps their marks apart.
        /// </summary>
        private static readonly String CONNECTED_COMP_FINDER_PROP = "__GLayoutUtilConnCompFinder";
        private static readonly String TEST_TREE_PROP = "__GLayoutUtilTestTree";
        private static readonly String TEST_CONNECTED_PROP = "__GLayoutUtilCountNodesConnComp";

        /// <summary>
        /// Walks the model and its subgraphs depth-first, parent first, resolving each subgraph
        /// object into a model through the root model's GetGraphModel. Example: R with subgraphs A
        /// (which contains A1) and B yields R, A, A1, B, each only if the provider has a layout for
        /// it.
        /// </summary>
        internal class LayoutsPreorderEnumerator : IEnumerator {
            /// <summary>
            /// Holds one enumerator per level of the current path; the top enumerator is positioned
            /// on the current model's level.
            /// </summary>
            private Stack _childrenEnumStack;
            private IGraphModel _startModel;
            private IGraphModel _nextModel;
            /// <summary>
            /// Root of the hierarchy, used to look up subgraph models; it is the model itself when
            /// the model has no Root.
            /// </summary>
            private IGraphModel _rootModel;
            private ILayoutProvider _layoutProvider;
            private GraphLayout _nextLayout;
            /// <summary>
            /// False until the first MoveNext, which returns the start model itself.
            /// </summary>
            private bool _started;
            
            public LayoutsPreorderEnumerator(IGraphModel model, ILayoutProvider layoutProvider) {
                _childrenEnumStack = new Stack();
                _startModel = model;
                _rootModel = model.Root != null ? model.Root : model;
                _layoutProvider = layoutProvider;
                _nextModel = null;
                _nextLayout = null;
                _started = false;
            }
        
            ///<summary>
            ///Resets the enumeration.
            ///</summary>      
            ///<exception cref="InvalidOperationException"><para>The collection was modified after the enumerator was 
            /// created.</para></exception>
            public void Reset() {
                // Discards the walk so that the next MoveNext starts again from the start model.
                _childrenEnumStack = new Stack();
                _nextModel = null;
                _nextLayout = null;
                _started = false;
            }
            
            /// <summary>
            /// Advances the enumerator to the next element of the collection.
            /// </summary>
            /// <returns>true if the enumerator was succesfully advanced to the next element, 
            /// false if the enumerator has passed the end of the collection.</returns>
            /// <exception cref="InvalidOperationException"> the collection was modified after the enumerator was 
            /// created.</exception>
            public bool MoveNext() {
                // Advances by one model, then keeps advancing until the provider returns a layout
                // or the walk ends. Current is null before the first call and after the end.
                MoveToNextModel();
                MoveToValidLayout();                
                return _nextLayout != null;
            }
        
            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            public object Current {
                get {
                    return _nextLayout;
                }
            }        
            
            //units talking to providers to get valid layouts
            private void MoveToValidLayout() {
                // Asks the provider for the current model's layout and moves past models that have
                // none.
                if (!(_nextModel == null)) {
                    _nextLayout = _layoutProvider.GetGraphLayout(_nextModel);
                    if (_nextLayout == null) {
                        _nextLayout = null;
                    }
                } else {
                    _nextLayout = null;
                }
                while (_nextLayout == null && !(_nextModel == null)) {
                    MoveToNextModel();
                    if (!(_nextModel == null)) {
                        _nextLayout = _layoutProvider.GetGraphLayout(_nextModel);
                        if (_nextLayout == null) {
                            _nextLayout = null;
                        }
                    }
                }
            }
            
            //units do the graph model navigation
            private void MoveToNextModel() {
                // The first call yields the start model. Later calls descend into the first
                // subgraph if there is one, otherwise climb the stack to the nearest level that
                // has another sibling.
                if (!_started) {
                    _nextModel = _startModel;
                    _started = true;
                } else {
                    ICollection subgraphs = _nextModel.Subgraphs;
                    if (subgraphs.Count > 0) {
                        IEnumerator subgraphsEnum = subgraphs.GetEnumerator();
                        // The enumerator is pushed already positioned on the first subgraph, so a
                        // later MoveNext on it yields the next sibling.
                        subgraphsEnum.MoveNext();
                        _nextModel = _rootModel.GetGraphModel(subgraphsEnum.Current);
                        if (_nextModel == null) {
                            _nextModel = null;
                        }
                        _childrenEnumStack.Push(subgraphsEnum);
                    } else {
                        // Exhausted enumerators are popped and dropped, moving up one level each
                        // time. The first one with another element supplies the next model and is
                        // pushed back.
                        while (_childrenEnumStack.Count > 0) {
                            IEnumerator childEnum = (IEnumerator) _childrenEnumStack.Pop();
                            if (childEnum.MoveNext()) {
                                _nextModel = _rootModel.GetGraphModel(childEnum.Current);
                                if (_nextModel == null) {
                                    _nextModel = null;
                                }
                                _childrenEnumStack.Push(childEnum);
                                break;
                            }
                        }
                        // An empty stack means no level had a sibling left, so the walk is over.
                        if (_childrenEnumStack.Count == 0) {
                            _nextModel = null;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Yields subgraphs before their parent. _nextStack holds the models on the path still to
        /// be returned, deepest on top, and _siblingEnumStack holds the subgraph enumerator for
        /// each level of that path. Example: R with subgraphs A (which contains A1) and B yields
        /// A1, A, B, R.
        /// </summary>
        internal class LayoutsPostorderEnumerator : IEnumerator {
            private Stack _siblingEnumStack;
            private Stack _nextStack;
            private IGraphModel _rootModel;
            private IGraphModel _startModel;
            private ILayoutProvider _layoutProvider;
            private GraphLayout _nextLayout;
        
            public LayoutsPostorderEnumerator(IGraphModel model, ILayoutProvider layoutProvider) {
                _siblingEnumStack = new Stack();
                _nextStack = new Stack();
                _rootModel = model.Root != null ? model.Root : model;
                _layoutProvider = layoutProvider;
                _nextLayout = null;
                _startModel = model;
                // Seeds the stacks with the start model and its chain of first descendants, so the
                // first model returned is the deepest first subgraph.
                PushNext(_startModel);
            }
        
            ///<summary>
            ///Resets the enumeration.
            ///</summary>      
            ///<exception cref="InvalidOperationException"><para>The collection was modified after the enumerator was 
            /// created.</para></exception>
            public void Reset() {
                _siblingEnumStack = new Stack();
                _nextStack = new Stack();
                _nextLayout = null;
                // Rebuilds the same starting stacks as the constructor.
                PushNext(_startModel);
            }
            
            /// <summary>
            /// Advances the enumerator to the next element of the collection.
            /// </summary>
            /// <returns>true if the enumerator was succesfully advanced to the next element, 
            /// false if the enumerator has passed the end of the collection.</returns>
            /// <exception cref="InvalidOperationException"> the collection was modified after the enumerator was 
            /// created.</exception>
            public bool MoveNext() {
                // Pops models until one has a layout; a null Current means the walk is over.
                MoveToNextValidLayout();
                return _nextLayout != null;
            }
        
            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            public object Current {
                get {
                    return _nextLayout;
                }
            }        
            
            private void MoveToNextValidLayout() {
                if (_nextStack.Count > 0) {
                    _nextLayout = _layoutProvider.GetGraphLayout(NextModel());
                } else {
                    _nextLayout = null;
                }
                while (_nextLayout == null && _nextStack.Count > 0) {
                    _nextLayout = _layoutProvider.GetGraphLayout(NextModel());
                }
            }
            
            /// <summary>
            /// Returns the top model, then advances the sibling enumerator of its level. If another
            /// sibling exists, that sibling is pushed with its first-descendant chain; if not, the
            /// enumerator is dropped, so the parent, now on top, comes next.
            /// </summary>
            private IGraphModel NextModel() {
                IGraphModel nextModel = (IGraphModel) _nextStack.Pop();
                if (_siblingEnumStack.Count > 0) {
                    IEnumerator sibKidsEnum = (IEnumerator) _siblingEnumStack.Pop();
                    if (sibKidsEnum.MoveNext()) {
                        _siblingEnumStack.Push(sibKidsEnum);
                        PushNext(_rootModel.GetGraphModel(sibKidsEnum.Current));
                    }
                }
                return nextModel;
            }
            
            /// <summary>
            /// Pushes the model, then recursively its first subgraph, recording for each level the
            /// enumerator positioned on that first child.
            /// </summary>
            private void PushNext(IGraphModel model) {
                _nextStack.Push(model);
                ICollection subgraphs = model.Subgraphs;
                if (subgraphs.Count > 0) {
                    IEnumerator subgraphsEnum = subgraphs.GetEnumerator();
                    subgraphsEnum.MoveNext();
                    _siblingEnumStack.Push(subgraphsEnum);
                    PushNext(_rootModel.GetGraphModel(subgraphsEnum.Current));
                }
            }
        }
        
        ///<summary>
        ///GraphLayoutUtil.TestTree inner class (depth-first search)
        ///</summary>
        private sealed class TestTree : GraphModelDFS {
            /// <summary>
            /// Once a cycle is found, _done stops the search from descending further.
            /// </summary>
            private bool _done;
            private bool _isTree;
            
            internal TestTree(IGraphModel graphModel, String propName) 
                : base(graphModel, propName) {
            }
            
            internal bool Execute(object startNode) {
                // The flags are reset on each call so the instance can run again; the search
                // clears its own marks.
                _isTree = true;
                _done = false;
                Execute(startNode, true);
                return _isTree;
            }
            
            /// <summary>
            /// Reached for a link not yet used whose other end has already been visited, which
            /// closes a cycle; a self-loop (From equals To) is ignored. Example: with links A-B,
            /// B-C and C-A, a search from A reaches C through B, then finds C-A leading back to A.
            /// </summary>
            protected internal override void TraverseBack(object link, object fromNode) {
                if (_graphModel.GetFrom(link) != _graphModel.GetTo(link)) {
                    // cycle
                    _isTree = false;
                    _done = true;
                }
            }
            
            protected internal override  bool IsDone() {
                return _done;
            }
        }
        
        ///<summary>
        ///GraphLayoutUtil.countNodes inner class (depth-first search)
        ///</summary>
        private sealed class CountNodesInConnectedComponent : GraphModelDFS {
            private int _count;        
            internal CountNodesInConnectedComponent(IGraphModel graphModel, String prop) 
                : base(graphModel, prop) {
            }
            
            /// <summary>
            /// Because clean is true, the marks are removed before the count is returned.
            /// </summary>
            internal int CountNodes(object startNode) {
                _count = 0;
                Execute(startNode, true);
                return _count;
            }
            
            /// <summary>
            /// Every node marked during the search belongs to the start node's component, so the
            /// number of marks is the component size.
            /// </summary>
            protected internal override void MarkNode(object node) {
                base.MarkNode(node);
                _count++;
            }
        }
        
        ///<summary>
        ///GraphLayoutUtil.connectedComponentsFinder inner class (depth-first search)
        ///</summary>
        private sealed class ConnectedComponentsFinder : GraphModelDFS {
            /// <summary>
            /// The component currently being filled; MarkNode and MarkLink add into it while its
            /// search runs.
            /// </summary>
            private ConnectedComponentAdapter _connectedComp;
        
            internal ConnectedComponentsFinder(IGraphModel graphModel, String prop) 
                : base(graphModel, prop){
            }
        
            public IGraphModel GetConnectedComponents() {
                ConnectedComponentCollectionAdapter connectedComps =
                    new ConnectedComponentCollectionAdapter();
                IJavaStyleEnumerator nodesEnum =
                    TranslateUtil.Collection2JavaStyleEnum(_graphModel.Nodes);
                // An empty graph throws here; the public GetConnectedComponents treats empty
                // graphs as connected and returns before reaching this point.
                if (nodesEnum == null || !nodesEnum.HasMoreElements()) {
                    throw new Exception("should not be called for empty graphs");
                }
                while (nodesEnum.HasMoreElements()) {
                    object node = nodesEnum.NextElement();
                    // Marks persist between searches because clean is false, so a node already
                    // placed in a component starts no new search. Each remaining unmarked node
                    // starts one new component.
                    if (!IsMarkedNode(node)) {
                        _connectedComp = new ConnectedComponentAdapter(_graphModel);
                        connectedComps.AddNode(_connectedComp);
                        Execute(node, false);
                    }
                }

                // clean up properties that have been set to the original model
                IJavaStyleEnumerator connEnum = TranslateUtil.Collection2JavaStyleEnum(connectedComps.Nodes);
                while (connEnum.HasMoreElements()) {
                    IGraphModel connectedComp = (IGraphModel) connEnum.NextElement();
                    IJavaStyleEnumerator tmpEnum = TranslateUtil.Collection2JavaStyleEnum
                        (GraphModelUtil.GetNodesAndLinks(connectedComp));
                    while (tmpEnum.HasMoreElements()) {
                        _graphModel.SetProperty(tmpEnum.NextElement(), _propName, null);
                    }
                }
                // The result holds one component adapter per component, in the order their first
                // nodes were enumerated.
                return connectedComps;
            }
            
            protected internal override void MarkNode(object node) {
                base.MarkNode(node);
                _connectedComp.AddNode(node);
            }
            
            protected internal override void MarkLink(object link) {
                base.MarkLink(link);
                _connectedComp.AddLink(link);
            }
        }
    }
}
