namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout
{
  /// <summary>
  /// Algorithm to remove as much East-West links as
  /// possible by removing unnecesary dummy nodes.
  /// </summary>
  internal sealed class EastWestLinkRemovalAlgorithm
    : HLevelAlgorithm
  {

    /// <summary>
    /// Default constructor.
    /// </summary>
    internal EastWestLinkRemovalAlgorithm()
    {
    }

    /// <summary>
    /// Executes the algorithm.
    /// </summary>
    public override void Run()
    {
      // Markers must be cleared first, because DetectEastWestLinks sets marker 1 on the dummies to
      // drop and the removal step treats any node still marked 1 as removable.
      UnmarkLowerLevelNodes();
      int numEastWestLinks = DetectEastWestLinks();
      // With no promotable link the lower level keeps its node array and ordering unchanged.
      if (numEastWestLinks == 0) return;
      RemoveMarkedDummyNodesAndMakeEastWestLinks(numEastWestLinks);
    }


    /// <summary>
    /// Initially, mark no node of lower level: all markers are 0.
    /// </summary>
    private void UnmarkLowerLevelNodes()
    {
      HNodeIterator iter = GetLowerLevel().GetNodes();
      while(iter.HasNext())
      {
        HNode node = iter.Next();
        node.SetMarker(0);
      }
    }

    /// <summary>
    /// Detects potenial East-West links on upper level.
    /// These East-West links will be promoted to actual
    /// East-West links after the dummy node removal step
    /// so appropriate computations have been done.
    /// </summary>
    /// <remarks>The method marks the encountered dummy nodes
    /// to signal that it should be removed.</remarks>
    private int DetectEastWestLinks()
    {
      int numEastWestLinks = 0;

      // Potential East-West links are link segments that go
      // from first level to second level. Note that they
      // should have been oriented at this point.
      HLevel levelAbove = GetUpperLevel();
      // Nodes of upper level are sorted (boundaries have
      // been computed).
      HNodeIterator nodesIter = levelAbove.GetNodes();
      // need update info because ordering is up to date
      // and segment order need to be up to date
      levelAbove.UpdateInfo();
      while(nodesIter.HasNext())
      {
        HNode node = nodesIter.Next();
        HSegmentIterator segmentsIter = node.GetSegmentsFrom();
        while(segmentsIter.HasNext())
        {
          HSegment segment = segmentsIter.Next();
          // Only consider the first segment of each link.
          HLink link = segment.GetOwnerLink();
          if(link.GetFrom() == node)
          {
            // It's a link from the first level ot the second.
            // Test for East-West link.
            if(IsEastWestLink(link))
            {
              // GetUniqueDummyNode returns null when the link has more than one dummy node or
              // none, so this line relies on IsEastWestLink only passing links with a single
              // dummy.
              HNode dummy = GetUniqueDummyNode(link);
              dummy.SetMarker(1);
              // The count must equal the number of distinct lower-level nodes marked 1, since it
              // sizes the shrunken node array during removal.
              ++ numEastWestLinks;
            }
          }
        }
      }

      return numEastWestLinks;
    }

    /// <summary>
    /// Remove all dummy nodes marked to be removed.
    /// </summary>
    private void RemoveMarkedDummyNodesAndMakeEastWestLinks(int numEastWestLinks)
    {
      HGraph graph = GetGraph();

      // Remove extra dummy nodes marked so far
      HLevel level = GetLowerLevel();
      // The new array length is numNodes minus the count, so if the count differs from the number
      // of marked nodes, either newNodes overflows or trailing slots stay null.
      int numNodes = level.GetNodesCount();
      HNode[] nodes = level.GetNodesField();
      HNode[] newNodes = new HNode[numNodes - numEastWestLinks];
      int nodeCount = 0;
      for(int i=0; i<numNodes; ++i)
      {
        if(nodes[i].GetMarker()==1)
        {
          // this will signal that node can be removed
          nodes[i].SetLevelNumber(-1);
          graph.MakeEastWestLink(nodes[i].GetOwnerLink());
        }
        else
        {
          // Unmarked nodes keep their relative order, so the level stays sorted without a re-sort.
          newNodes[nodeCount++] = nodes[i];
        }
      }
      // UpdateInfo must follow SetNodesField because positions and counts are derived from the
      // node array.
      level.SetNodesField(newNodes);
      // need info update since the number of nodes at que level changed
      level.UpdateInfo();
    }

    /// <summary>
    /// Return true if the specified link can be actually promoted
    /// to an East-West link.
    /// </summary>
    /// <param name="link">Link to analyse.</param>
    private bool IsEastWestLink(HLink link)
    {
      HNode fromNode = link.GetFrom();
      HNode toNode = link.GetTo();

      // Nodes belong to same level
      if(fromNode.GetLevelNumber() != toNode.GetLevelNumber()) return false;

      // Nodes are adjacent
      int dist = fromNode.GetPositionInLevel()-toNode.GetPositionInLevel();
      // the test is good only for sorted level: positions
      // correspond to ordering
      if(dist != 1 && dist != -1) return false;

      // Do not mess with aux nodes to deal with port constraints
      // on side faces (this might replaced by special tests if really needed).
      if(fromNode.IsEastWestPortAuxNode()) return false;
      if(toNode.IsEastWestPortAuxNode()) return false;

      // Encountering specified ports. We check this here (and not
      // at dummy node elimination yet) because, for performance reasons,
      // we want to promote all East-West links that can be promoted
      // in one single run and restore ordering of lower level only at
      // the end.
      // The other port-related constraints are detected in
      // HNode.PortDirectionsOK(), all the East-West links have been
      // promoted as actual East-West links.
      if(link.IsFromPortNumberSpecified()) return false;
      if(link.IsToPortNumberSpecified()) return false;

      // Trying to optimize. We want to remove as much dummy nodes as
      // possible. We remove some in this phase, and adjust port constraints
      // in next phase (HNode.PortDirectionsOK()).

      // Get the initial sides of the link (this works actually for most of them).
      int fromPortSide =
        dist<0 ? link.GetOrigFromPortSide() : link.GetOrigToPortSide();
      int toPortSide =
        dist<0 ? link.GetOrigToPortSide() : link.GetOrigFromPortSide();
      // Only the side values -1, 1 and -3 are accepted for the left end, and only -1, 3 and -3 for
      // the right end; any other side rejects the link.
      if(fromPortSide != -1 &&
         fromPortSide != 1 &&
         fromPortSide != -3) return false;
      if(toPortSide != -1 &&
         toPortSide != 3 &&
         toPortSide != -3) return false;

      return true;
    }

    /// <summary>
    /// Return the dummy node associated to this link,
    /// if it is the only one of the link.
    /// </summary>
    /// <param name="link">Link to analyse.</param>
    private HNode GetUniqueDummyNode(HLink link)
    {
      HSegment t0 = link.GetStartSegment();
      // The start segment touches the source node and the first dummy, so whichever end is a dummy
      // is the candidate.
      HNode dummy1 =
        t0.GetFrom().IsDummyNode() ? t0.GetFrom() : t0.GetTo();
      // Not a dummy node
      if(!dummy1.IsDummyNode()) return null;

      HSegment t1 = dummy1.GetOpposite(t0);
      // One dummy node exists only if the segment leaving it on the other side is already the last
      // segment of the link.
      if(t1 != link.GetEndSegment()) return null; // more than one

      return dummy1;
    }

  }
}
