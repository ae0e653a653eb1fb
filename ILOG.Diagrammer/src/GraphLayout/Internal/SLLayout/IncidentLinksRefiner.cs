/*
 * Base for strategies that adjust the links attached to one side of a node in the short-link
 * layout. The class keeps the layout algorithm it was built with. Subclasses implement Refine over
 * a list of such links. RefineLinksOrthogonal is the shared step they can build on: it compares
 * the first bends of two links, decides whether they can be adjusted together, and hands the
 * geometry to the node side.
 */
using ILOG.Diagrammer.Util;
using System;
using System.Collections;

namespace ILOG.Diagrammer.GraphLayout.Internal.SLLayout
{
    internal abstract class IncidentLinksRefiner
    {
        internal IncidentLinksRefiner(ShortLinkAlgorithm layout)
        {
            _layout = layout;
        }

        protected internal virtual ShortLinkAlgorithm GetLayoutAlgorithm()
        {
            return _layout;
        }

        /// <summary>
        /// Does nothing; the refiner holds no per-run state to clear.
        /// </summary>
        internal void Clean()
        {
        }

        /// <summary>
        /// Implemented by subclasses. The parameters give the links on one side, the node and its
        /// side, link spacing and minimum final segment length, iteration order, and whether
        /// connection points are fixed.
        /// </summary>
        internal abstract void Refine(ArrayList vectLinks,
                                      NodeData nodeData,
                                      SLNodeSide nodeSide,
                                      float linkOffset,
                                      float minFinalSegmentLength,
                                      bool reversedOrder,
                                      bool withFixedConnectionPoints);

        /// <summary>
        /// Returns true when no change is needed or the points were adjusted, and false when the
        /// two links' directions conflict. The origin flags choose which end of each link is
        /// attached at this node side.
        /// </summary>
        protected internal bool RefineLinksOrthogonal(LinkData link1,
                                                     LinkData link2,
                                                     bool origin1,
                                                     bool origin2,
                                                     SLNodeSide nodeSide,
                                                     bool goingLeft,
                                                     float linkOffset,
                                                     bool stopIfDifferentDirection)
        {
            // Nothing is adjusted when both arguments are the same link, or when link2 is a self
            // link on the same side or is fixed; these cases report success.
            if (link1 == link2 || link2.IsSameSideSelfLink() ||
                link2.IsFixed())
            {
                return true;
            }

            int npoints1 = link1.GetLinkShape().GetNumberOfPoints();
            // npoints2 counts only link2's inner points, excluding its two ends. A three-point
            // link gives 1, and a straight two-point link gives 0 and is rejected.
            int npoints2 = link2.GetLinkShape().GetNumberOfPoints() - 2;
            if (npoints2 < 1)
            {
                throw new Exception(
                    "cannot refine a link with less than three points");
            }

            InternalPoint point1 = link1.GetPointAt(origin1, 1);
            // When link1 has only its two end points, the second sample falls back to the first.
            InternalPoint point2 = (npoints1 > 2) ? link1.GetPointAt(origin1, 2)
                                                  : point1;
            InternalPoint point3 = link2.GetPointAt(origin2, 1);
            InternalPoint point4 = link2.GetPointAt(origin2, 2);

            // A direction is true when the tangent delta along the side is zero or positive.
            // goingLeft is matched against true directions and going right against false ones.
            bool direction1 = nodeSide.GetTangentDelta(point1, point2) >= 0;
            bool direction2 = nodeSide.GetTangentDelta(point3, point4) >= 0;
            // With a single bend, link2 is left unchanged, and the result only says whether both
            // links head the way the iteration moves.
            if (npoints2 < 2)
            {
                if (!goingLeft)
                {
                    // to right
                    return !direction1 && !direction2;
                }

                // to left
                return direction1 && direction2;
            }

            bool selfLink = link1.IsSameSideSelfLink();
            bool sameDirection = goingLeft ? (selfLink || (direction1 && direction2))
                                           : (selfLink || !direction1 && !direction2);
            if (!sameDirection)
            {
                // When the directions differ, the method continues only if stopping is off, the
                // iteration goes left, and link2 heads left. In that case link1 is not a self link
                // and heads right. In every other case it returns false.
                if (stopIfDifferentDirection || goingLeft != direction2 ||
                    !goingLeft)
                {
                    return false;
                }
            }

            // Marks link2 as modified before its points are moved.
            link2.ShapePointsModified();

            int link1RemainingPoints = link1.GetLinkShape().GetNumberOfPoints() - 2;

            InternalPoint link1Point4 = null;
            InternalPoint link1Point5 = null;
            // Later points are collected only as far as each link has them; missing ones stay null
            // for the node side to handle.
            if (link1RemainingPoints >= 2)
            {
                link1Point4 = link1.GetPointAt(origin1, 3);
                if (link1RemainingPoints >= 3)
                {
                    link1Point5 = link1.GetPointAt(origin1, 4);
                }
            }

            InternalPoint link2Point4 = null;
            InternalPoint link2Point5 = null;
            InternalPoint link2Point6 = null;
            if (npoints2 >= 2)
            {
                link2Point4 = link2.GetPointAt(origin2, 3);
                if (npoints2 >= 3)
                {
                    link2Point5 = link2.GetPointAt(origin2, 4);
                    if (npoints2 >= 4)
                    {
                        link2Point6 = link2.GetPointAt(origin2, 5);
                    }
                }
            }
            // True when both links end at the same node and the same side at their far ends.
            bool sameArc =
                link1.GetConnectionNode(!origin1) ==
                    link2.GetConnectionNode(!origin2) &&
                link1.GetNodeSide(!origin1) ==
                    link2.GetNodeSide(!origin2);
            nodeSide.RefineLinksOrthogonalWithPoints(_layout,
                point1, point2, link1Point4, link1Point5,
                point3, point4, link2Point4, link2Point5, link2Point6,
                link1.GetLinkWidth(), link2.GetLinkWidth(),
                direction1, direction2, selfLink,
                link1RemainingPoints, npoints2,
                link2.boundingBox,
                link2.GetNodeSide(!origin2), linkOffset, sameArc, true);
            return true;
        }

        private ShortLinkAlgorithm _layout;
    }
}
