/*
 * Scores a candidate link route by counting how it runs into nodes and other links, then weighting
 * those counts with the layout's two crossing penalties. GetLinkCost first adds a cost for each of
 * the link's two ends, then walks the link's list of intersecting objects, sending nodes to
 * GetLinkNodeCost and links to GetLinkLinkCost. Update must be called before any cost is asked
 * for, since both penalty fields start at zero and every penalty would otherwise be 0. The three
 * scratch rectangles are shared by all methods, so calls on one instance cannot run in parallel.
 */
using System;
using System.Collections;
using Point = ILOG.Diagrammer.GraphLayout.Internal.InternalPoint;
using Rect = ILOG.Diagrammer.GraphLayout.Internal.InternalRect;

namespace ILOG.Diagrammer.GraphLayout.Internal.SLLayout
{
	/// <summary>
	/// This class tries to efficiently detect link-link and link-node crossings. <br>
	/// Not useful outside the algorithm!
	/// 
	/// </summary>
	sealed internal class CostComputer
	{
	  /// <summary>
	  /// Added for a non-radial bend on a non-orthogonal link; at a hundredth of a full crossing it
	  /// only separates routes that are otherwise equal.
	  /// </summary>
	  private const float SMALL_PENALTY = 0.01f;

	  /// <summary>
	  /// Both penalty weights are copied from the ShortLinkLayout in Update; they stay zero until
	  /// then.
	  /// </summary>
	  private float _linkLinkPenalty;
	  private float _linkNodePenalty;

	  /// <summary>
	  /// Reused scratch rectangles, so no rectangle is allocated per call; Intersects overwrites
	  /// _tempRect1, so a caller must not rely on it after calling Intersects.
	  /// </summary>
	  private Rect _tempRect1 = new Rect(0,0,0,0);
	  private Rect _tempRect2 = new Rect(0,0,0,0);
	  private Rect _tempRect3 = new Rect(0,0,0,0);

	  internal CostComputer()
	  {
	  }

	  /// <summary>
	  /// Cleanup.
	  /// </summary>
	  internal void Clean()
	  {
	  }

	  /// <summary>
	  /// Update the cost local to the input problem.
	  /// </summary>
	  internal void Update(ShortLinkAlgorithm layout)
	  {
	    // Must be refreshed whenever the layout's penalty settings change, or later costs use the
	    // old weights.
	    ShortLinkLayout shortLinkLayout = layout.GetShortLinkLayout();
	    _linkLinkPenalty = shortLinkLayout.LinkToLinkCrossingPenalty;
	    _linkNodePenalty = shortLinkLayout.LinkToNodeCrossingPenalty;
	  }

	  /// <summary>
	  /// Get the cost associated to an link data (with all subgraphs)
	  /// </summary>
	  internal float GetLinkCost(IGraphModel graphModel,
	                             SubgraphData interGraphLinksRoutingModel,
	                             LinkData linkData,
	                             bool global
    )
	  {
	    // Counts link-link crossings as well as link-node overlaps.
	    return GetLinkCost(graphModel, interGraphLinksRoutingModel, linkData, false, global);
	  }

	  /// <summary>
	  /// Get the cost associated to an link data (with all subgraphs)
	  /// </summary>
	  internal float GetLinkCost(IGraphModel graphModel,
	                             SubgraphData interGraphLinksRoutingModel,
	                             LinkData linkData,
	                             bool onlyLinkNodeOverlaps,
	                             bool global
    )
	  {
	    // A null link data is rejected before any lookup.
	    if (linkData == null)
	    {
	      throw new ArgumentException("link data cannot be null");
	    }
	    // linkCost sums node-related counts and penaltyLinkLink sums link crossings; each is
	    // weighted by its own penalty at the end.
	    float linkCost = 0;
	    float penaltyLinkLink = 0;
	    ArrayList linkIntersections;
	    NodeOrLinkData data;
	    int index;

	    // Update node-link cost
	    linkCost += GetLinkAdjacentNodeCost(linkData, interGraphLinksRoutingModel, true) +
	                     GetLinkAdjacentNodeCost(linkData, interGraphLinksRoutingModel, false);

	    // A null list is treated as no intersecting objects.
	    linkIntersections = linkData.GetIntersectingObjects();
	    int numberOfProximityElements = (linkIntersections != null) ? linkIntersections.Count : 0;
	    if (numberOfProximityElements > 0)
	    {
	      // In global mode this index makes each crossing pair count once: when links 3 and 5
	      // cross, scoring link 3 counts it and scoring link 5 skips it.
	      int size = linkData.GetIndex();
	      // This link and has intersecting objects
	      for (int i = 0; i < numberOfProximityElements; i++)
	      {
	        data = (NodeOrLinkData)linkIntersections[i];
	        index = 0;
	        if (data.IsNode())
	        {
	          // A node hit adds 0 or 1 to the node-related sum and skips the link branch.
	          linkCost += GetLinkNodeCost(interGraphLinksRoutingModel, linkData, (NodeData)data);
	          continue;
	        }
	        else if (!onlyLinkNodeOverlaps)
	        {
	          index = ((LinkData)data).GetIndex();
	          // Outside global mode every crossing link is counted, whatever its index.
	          if (!global || size < index)
	          {
	            penaltyLinkLink += GetLinkLinkCost(linkData, (LinkData)data);
	          }
	        }
	      }
	    }

	    // Example: two link crossings and a node-related sum of 1.01 with weights 1 and 10 give
	    // 2*1 + 1.01*10 = 12.1.
	    float penaltyLinkNode = linkCost;
	    // Weight findings with penalties
	    float penalty = penaltyLinkLink * _linkLinkPenalty + penaltyLinkNode * _linkNodePenalty;
	    if (penalty != 0 && !onlyLinkNodeOverlaps)
	    {
	      // count the number of individual links on the link
	      int numberOfIndividualLinks = linkData.GetNumberOfIndividualLinks();
	      // A bundle of 3 individual links triples the penalty; this scaling is skipped when only
	      // link-node overlaps are asked for.
	      if (numberOfIndividualLinks > 1)
	      {
	        penalty *= numberOfIndividualLinks;
	      }
	    }
	    return penalty;
	  }

	  /// <summary>
	  /// Scores one end of the link, the source end when origin is true; GetPointAt(origin, k)
	  /// counts points from that end. The result is a small count, possibly with SMALL_PENALTY
	  /// added.
	  /// </summary>
	  private float GetLinkAdjacentNodeCost(LinkData linkData, SubgraphData interGraphLinksRoutingModel, bool origin)
	  {
	    NodeData connectionNode;
	    if (interGraphLinksRoutingModel != null)
	    {
	      connectionNode = linkData.GetConnectionNode(origin);
	      // If the linkData is an intergraphlink of which destination is
	      // being intergraph folded, consider its endpoint as hidden
	      if (linkData.IsInterGraphLink())
	      {
	        // When the subgraph data reports that the link ends inside this end's node and the
	        // link is quasi-self at this end, the result is 0 if the whole link box lies inside
	        // the node box and 1 otherwise, and no other check runs.
	        if (interGraphLinksRoutingModel.FromEndsInside(linkData.nodeOrLink, connectionNode.nodeOrLink) ||
	            interGraphLinksRoutingModel.ToEndsInside(linkData.nodeOrLink, connectionNode.nodeOrLink))
	        {
	          // only costly when extremity inside node
	          if (origin ? linkData.IsQuasiSelfInterGraphLinkOrigin()
	                     : linkData.IsQuasiSelfInterGraphLinkDestination())
	          {
	            _tempRect1.SetRect(linkData.GetLinkShape().BoundingBox());
	            return linkData.GetConnectionNode(origin).boundingBox.Contains(_tempRect1) ? 0 : 1;
	          }
	        }
	      }
	    }

	    // Node side cost is a penalty for links leaving node side toward the node inside instead
	    // of its side (especially for links with 2 points).
	    float linkNodeCost = 0;
	    // The first, second and third points from this end are needed by the checks below, so the
	    // link is assumed to have at least two points here and three in the else branch.
	    SLNodeSide nodeSide = linkData.GetNodeSide(origin);
	    Point firstPoint = linkData.GetPointAt(origin, 0);
	    Point nextPoint = linkData.GetPointAt(origin, 1);
	    // The penalty in cost is a first guess of what intersecting links are likely to be
	    // resolved in a future pass.
	    if (nodeSide.GetRadialDelta(firstPoint, nextPoint) < 0)
	    {
	      linkNodeCost += 1;
	    }
	    else
	    {
	      NodeData nodeData = linkData.GetConnectionNode(origin);
	      // When both extremities connect with overlapping nodes, we're ok !
	      NodeData other = linkData.GetConnectionNode(!origin);
	      // An overlapping link whose end nodes contain one another costs nothing at this end, and
	      // the bend checks are skipped.
	      if (linkData.IsOverlapping())
	      {
	        if (other.boundingBox.Contains(nodeData.boundingBox) || nodeData.boundingBox.Contains(other.boundingBox))
	        {
	          return 0;
	        }
	      }
	      // we may want to add an extra small penalty on links leaving the node and coming back
	      // inside it, such as to give priority to ortho links...
	      Point thirdPoint = linkData.GetPointAt(origin, 2);
	      // Orthogonal routes are checked segment by segment against the node boxes.
	      if (linkData.GetCurrentShapeType().IsOrthogonal())
	      {
	        int numberOfBends = linkData.GetCurrentShapeType().GetNumberOfBends();
	        // With at least one bend, the first segment of an overlapping link crossing the other
	        // end's node box adds 1.
	        if (linkData.IsOverlapping() && numberOfBends >= 1 &&
	            Intersects(firstPoint, nextPoint, 0, other.boundingBox, false, false))
	        {
	          linkNodeCost ++;
	        }
	        if (numberOfBends >= 2)
	        {
	          // The fourth point exists only with two or more bends; the segment from the third to
	          // the fourth point reentering this end's own node adds 1.
	          Point fourthPoint = linkData.GetPointAt(origin, 3);
	          if (Intersects(thirdPoint, fourthPoint, 0, nodeData.boundingBox, false, false))
	          {
	            linkNodeCost ++;
	          }
	        }
	      }
	      else
	      {
	        // The second segment reentering this end's node adds 1.
	        if (Intersects(nextPoint, thirdPoint, 0, nodeData.boundingBox, false, false))
	        {
	          linkNodeCost ++;
	        }

	        // add small penalty to non radial bends
	        if (nodeSide.GetRadialDelta(nextPoint, thirdPoint) < 0)
	        {
	          // Example: a second segment that reenters the node and also bends non-radially gives
	          // 1 + 0.01 = 1.01.
	          linkNodeCost += SMALL_PENALTY;
	        }
	      }
	    }
	    return linkNodeCost;
	  }

	  /// <summary>
	  /// Returns 1 when any segment of the link, widened by half the link width, touches the node
	  /// box, and 0 otherwise.
	  /// </summary>
	  private float GetLinkNodeCost(SubgraphData interGraphLinksRoutingModel, LinkData linkData, NodeData nodeData)
	  {
	    if (linkData == null)
	    {
	      throw new Exception("no link data on link");
	    }

	    // If the linkData is an intergraphlink of which destination is being intergraph folded, consider its endpoint as hidden
	    if (interGraphLinksRoutingModel != null)
	    {
	      if (linkData.IsInterGraphLink())
	      {
	        if (interGraphLinksRoutingModel.FromEndsInside(linkData.nodeOrLink, nodeData.nodeOrLink) ||
	            interGraphLinksRoutingModel.ToEndsInside(linkData.nodeOrLink, nodeData.nodeOrLink))
	        {
	          // The link end is hidden inside the node by the subgraph data, so touching it costs
	          // nothing.
	          return 0;
	        }
	      }
	    }

	    LinkShape linkShape = linkData.GetLinkShape();
	    if (linkShape == null)
	    {
	      throw new Exception("no link shape on " + linkData);
	    }
	    Rect nodeRect = nodeData.boundingBox;
	    float halfLineWidth = linkData.GetLinkWidth() * 0.5f;
	    // Quick reject: if the whole link box, grown by half the width, misses the node, no
	    // segment can touch it.
	    _tempRect1.SetRect(linkShape.BoundingBox());
	    if (halfLineWidth > 0)
	    {
	      _tempRect1.Expand(halfLineWidth);
	    }
	    if (!IsOverlap(_tempRect1, nodeRect))
	    {
	      return 0;
	    }
	    // This is the index of the last segment: a link with 4 points has segments 0, 1 and 2, and
	    // the first and last are flagged so their ends at the connection points are treated apart.
	    int linkPointsMinusOne = linkShape.GetNumberOfPoints()-2;
	    for (int i=0; i<=linkPointsMinusOne; i++)
	    {
	      if (Intersects(linkShape.GetPointAt(i), linkShape.GetPointAt(i+1),
	                     halfLineWidth, nodeRect, i == 0, i == linkPointsMinusOne))
	      {
	        // if the link intersects the node, return an elevated cost
	        return 1;
	      }
	    }
	    return 0;
	  }

	  /// <summary>
	  /// Returns 1 as soon as one crossing is found and 0 otherwise, because both loops stop once
	  /// ret is nonzero.
	  /// </summary>
	  private float GetLinkLinkCost(LinkData linkData1, LinkData linkData2)
	  {
	    LinkShape linkShape1 = linkData1.GetLinkShape();
	    LinkShape linkShape2 = linkData2.GetLinkShape();
	    float halfLineWidth1 = linkData1.GetLinkWidth() * 0.5f;
	    float halfLineWidth2 = linkData2.GetLinkWidth() * 0.5f;
	    _tempRect1.SetRect(linkShape1.BoundingBox());
	    _tempRect2.SetRect(linkShape2.BoundingBox());
	    _tempRect1.Expand(halfLineWidth1);
	    _tempRect2.Expand(halfLineWidth2);
	    // Quick reject on the two whole link boxes, each grown by half its link width.
	    if (!IsOverlap(_tempRect1, _tempRect2))
	    {
	      return 0;
	    }

	    int numLink1PointsMinusOne = linkShape1.GetNumberOfPoints()-2;
	    int numLink2PointsMinusOne = linkShape2.GetNumberOfPoints()-2;
	    Point fromPoint1, toPoint1, fromPoint2, toPoint2;
	    // When both links are orthogonal their segments are thin axis-aligned strips, so an
	    // overlap of the widened segment boxes is taken as a crossing; otherwise an exact segment
	    // test without widths is used.
	    bool tryOptimisticComparison = linkData1.IsOrthogonal() && linkData2.IsOrthogonal();
	    bool intersects = false;
	    float ret = 0;
	    for (int i=0; i<=numLink1PointsMinusOne && ret == 0; i++)
	    {
	      fromPoint1 = linkShape1.GetPointAt(i);
	      toPoint1 = linkShape1.GetPointAt(i + 1);
	      ComputeBounds(_tempRect1, fromPoint1, toPoint1, i == 0, i == numLink1PointsMinusOne, halfLineWidth1);
	      // A segment of the first link whose box misses the whole second link cannot cross it.
	      if (!IsOverlap(_tempRect1, _tempRect2))
	      {
	        continue;
	      }
	      for (int j=0; j<=numLink2PointsMinusOne && ret == 0; j++)
	      {
	        fromPoint2 = linkShape2.GetPointAt(j);
	        toPoint2 = linkShape2.GetPointAt(j + 1);
	        if (tryOptimisticComparison)
	        {
	          ComputeBounds(_tempRect3, fromPoint2, toPoint2, j == 0, j == numLink2PointsMinusOne, halfLineWidth2);
	          if (IsOverlap(_tempRect1, _tempRect3))
	          {
	            ret ++;
	          }
	          continue;
	        }
	        else if ((intersects = LayoutUtil.Intersects(fromPoint1.X, fromPoint1.Y, toPoint1.X, toPoint1.Y,
	                                        fromPoint2.X, fromPoint2.Y, toPoint2.X, toPoint2.Y)))
	        {
	          ret++;
	        }
	      }
	    }
	    return ret;
	  }

	  /// <summary>
	  /// Compute the bounding box of a link segment (fast).
	  /// </summary>
	  private void ComputeBounds(Rect rect, Point fromPoint, Point toPoint,
	                             bool isFromPointConnectionPoint, bool isToPointConnectionPoint,
	                             float halfLineWidth)
	  {
	    // determines horizontal range
	    float deltaX = toPoint.X - fromPoint.X;
	    float deltaY = toPoint.Y - fromPoint.Y;
	    // An inner segment gets its plain box grown by half the width on every side.
	    if (!isFromPointConnectionPoint && !isToPointConnectionPoint)
	    {
	      rect.Reshape(fromPoint.X <= toPoint.X ? fromPoint.X : toPoint.X,
	                   fromPoint.Y <= toPoint.Y ? fromPoint.Y : toPoint.Y,
	                   deltaX >= 0 ? deltaX : -deltaX,
	                   deltaY >= 0 ? deltaY : -deltaY);
	      rect.Expand(halfLineWidth);
	      return;
	    }
	    float left, right;
	    float top, bottom;
	    // The flag is true when the horizontal extent exceeds the vertical one. At a connection
	    // point the box is not grown along the segment's main direction, so it stops at the point
	    // where the link meets the node.
	    bool isVerticalSegment = ((deltaY < 0) ? -deltaY : deltaY) < ((deltaX < 0) ? -deltaX : deltaX);
	    // Example: from (0,0), a connection point, to (10,0) with half width 2 gives left 0, right
	    // 12, top -2 and bottom 2, a box of (0,-2,12,4).
	    if (deltaX > 0)
	    {
	      left = fromPoint.X;
	      right = toPoint.X;
	      if (!isVerticalSegment || !isFromPointConnectionPoint)
	      {
	        left -= halfLineWidth;
	      }
	      if (!isVerticalSegment || !isToPointConnectionPoint)
	      {
	        right += halfLineWidth;
	      }
	    }
	    else
	    {
	      left = toPoint.X;
	      right = fromPoint.X;
	      if (!isVerticalSegment || !isToPointConnectionPoint)
	      {
	        left -= halfLineWidth;
	      }
	      if (!isVerticalSegment || !isFromPointConnectionPoint)
	      {
	        right += halfLineWidth;
	      }
	    }
	    bool isHorizontalSegment = !isVerticalSegment;
	    if (deltaY > 0)
	    {
	      top = fromPoint.Y;
	      bottom = toPoint.Y;
	      if (!isHorizontalSegment || !isFromPointConnectionPoint)
	      {
	        top -= halfLineWidth;
	      }
	      if (!isHorizontalSegment || !isToPointConnectionPoint)
	      {
	        bottom += halfLineWidth;
	      }
	    }
	    else
	    {
	      top = toPoint.Y;
	      bottom = fromPoint.Y;
	      if (!isHorizontalSegment || !isToPointConnectionPoint)
	      {
	        top -= halfLineWidth;
	      }
	      if (!isHorizontalSegment || !isFromPointConnectionPoint)
	      {
	        bottom += halfLineWidth;
	      }
	    }
	    rect.Reshape(left, top, right - left, bottom - top);
	  }

	  /// <summary>
	  /// Strict comparisons, so rectangles that only share an edge do not overlap.
	  /// </summary>
	  private static bool IsOverlap(Rect rect1, Rect rect2)
	  {
	    return rect1.X < rect2.X+rect2.Width &&
	           rect2.X < rect1.X+rect1.Width &&
	           rect1.Y < rect2.Y+rect2.Height &&
	           rect2.Y < rect1.Y+rect1.Height;
	  }

	  /// <summary>
	  /// Checks if the segment (from, to) intersects with rect.
	  /// </summary>
	  private bool Intersects(Point from, Point to, float halfWidth, Rect rect, bool firstPoint, bool lastPoint)
	  {
	    // For a diagonal segment the half width is ignored; the segment is rejected when both ends
	    // lie beyond the same side, and otherwise tested against each of the four box edges.
	    if (!(from.X == to.X) && !(from.Y == to.Y))
	    {
	      float rectMaxX = rect.X + rect.Width;
	      float rectMaxY = rect.Y + rect.Height;
	      if ((from.X < rect.X && to.X < rect.X) ||
	          (from.X > rectMaxX && to.X > rectMaxX) ||
	          (from.Y < rect.Y && to.Y < rect.Y) ||
	          (from.Y > rectMaxY && to.Y > rectMaxY))
	      {
	        return false;
	      }
	      return (LayoutUtil.Intersects(from.X, from.Y, to.X, to.Y,
	                                    rect.X, rect.Y, rectMaxX, rect.Y) ||
	              LayoutUtil.Intersects(from.X, from.Y, to.X, to.Y,
	                                    rectMaxX, rect.Y, rectMaxX, rectMaxY) ||
	              LayoutUtil.Intersects(from.X, from.Y, to.X, to.Y,
	                                    rectMaxX, rectMaxY, rect.X, rectMaxY) ||
	              LayoutUtil.Intersects(from.X, from.Y, to.X, to.Y,
	                                    rect.X, rectMaxY, rect.X, rect.Y));
	    }

	    float dx = to.X - from.X;
	    float dy = to.Y - from.Y;

	    // A zero-length segment never intersects.
	    if (dx == 0 && dy == 0)
	    {
	      return false;
	    }
	    if (dx < 0)
	    {
	      dx = -dx;
	    }
	    if (dy < 0)
	    {
	      dy = -dy;
	    }
	    // For an axis-aligned segment with a width, _tempRect1 becomes the widened strip, with its
	    // ends placed according to whether the segment is the first, the last or an inner one.
	    if (halfWidth > 0)
	    {
	      if (firstPoint)
	      {
	        if (dx == 0)
	        {
	          if (from.Y <= to.Y)
	          {
	            // Example: a first segment from (0,0) down to (0,10) with half width 1 gives the
	            // strip (-1,0,2,11), starting at the connection point and reaching 1 past the far
	            // end.
	            _tempRect1.Reshape(from.X - halfWidth, from.Y, 2 * halfWidth, dy + halfWidth);
	          }
	          else
	          {
	            _tempRect1.Reshape(from.X - halfWidth, to.Y - halfWidth,
	                               2 * halfWidth, dy + halfWidth);
	          }
	        }
	        else
	        {
	          // dy = 0
	          if (from.X <= to.X)
	          {
	            _tempRect1.Reshape(from.X, from.Y - halfWidth,
	                               dx + halfWidth, 2 * halfWidth);
	          }
	          else
	          {
	            _tempRect1.Reshape(to.X - halfWidth, to.Y - halfWidth,
	                               dx + halfWidth, 2 * halfWidth);
	          }
	        }
	      }
	      else if (lastPoint)
	      {
	        if (dx == 0)
	        {
	          if (from.Y <= to.Y)
	          {
	            _tempRect1.Reshape(from.X - halfWidth, from.Y + halfWidth,
	                               2 * halfWidth, dy - halfWidth);
	          }
	          else
	          {
	            _tempRect1.Reshape(from.X - halfWidth, to.Y, 2 * halfWidth, dy - halfWidth);
	          }
	        }
	        else
	        {
	          // dy = 0
	          if (from.X <= to.X)
	          {
	            _tempRect1.Reshape(from.X + halfWidth, from.Y - halfWidth,
	                               dx - halfWidth, 2 * halfWidth);
	          }
	          else
	          {
	            _tempRect1.Reshape(to.X, to.Y - halfWidth,
	                               dx - halfWidth, 2 * halfWidth);
	          }
	        }
	      }
	      else
	      {
	        if (dx == 0)
	        {
	          if (from.Y <= to.Y)
	          {
	            _tempRect1.Reshape(from.X - halfWidth, from.Y + halfWidth, 2 * halfWidth, dy);
	          }
	          else
	          {
	            _tempRect1.Reshape(from.X - halfWidth, to.Y - halfWidth,
	                               2 * halfWidth, dy);
	          }
	        }
	        else
	        {
	          // dy = 0
	          if (from.X <= to.X)
	          {
	            _tempRect1.Reshape(from.X + halfWidth, from.Y - halfWidth, dx, 2 * halfWidth);
	          }
	          else
	          {
	            _tempRect1.Reshape(to.X - halfWidth, to.Y - halfWidth,
	                               dx, 2 * halfWidth);
	          }
	        }
	      }
	    }
	    else
	    {
	      // With no width the box of an axis-aligned segment has zero width or height; it still
	      // overlaps a rectangle that it passes strictly inside.
	      _tempRect1.Reshape(from.X <= to.X ? from.X : to.X,
	                         from.Y <= to.Y ? from.Y : to.Y,
	                         dx, dy);
	    }
	    return IsOverlap(_tempRect1, rect);
	  }
	}
}
