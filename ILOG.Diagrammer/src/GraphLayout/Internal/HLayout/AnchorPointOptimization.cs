/*
 * Moves the anchor coordinates of a run of link segments toward each segment's wanted anchor
 * coordinate, but only as far as the neighbouring segments in the run leave room. One Init
 * overload loads segments from a single iterator. The other merges a from-side and a to-side
 * iterator by coordinate and records a signed port number for each segment. Run treats array order
 * as left-to-right order, moves anchors in alternating downward and upward passes until no anchor
 * changes, then writes every anchor back with SetWantedAnchorCoord. Init must be called before
 * Run, and Clean releases the arrays afterwards.
 */
namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout {
  //////////////////////////////////////////////////////////////////////
  // Class AnchorPointOptimization
  //////////////////////////////////////////////////////////////////////

  internal sealed class AnchorPointOptimization : HGraphAlgorithm {
    /// <summary>
    /// _numberOfSegments can be smaller than the array lengths after the merging Init skips
    /// segments; loops use it, not the array length.
    /// </summary>
    private int         _numberOfSegments;
    private HSegment[]  _segments;
    /// <summary>
    /// Signed code per segment: from-side ports are stored as port+1 (positive), to-side ports as
    /// -(port+1) (negative), and 0 marks a segment that blocks every other one.
    /// </summary>
    private int[]       _portNumbers;

    private float[]     _actAnchors;
    private float[]     _wantedAnchors;
    /// <summary>
    /// Half of the spacing a segment needs. The gap required between two segments is the sum of
    /// both entries.
    /// </summary>
    private float[]     _minDist;

    /// <summary>
    /// Tolerance on the spacing test in Run: a gap this fraction short of the required spacing
    /// still counts as enough. Init sets it to 0 when the minimum link distance is not positive.
    /// </summary>
    private float       _epsilon = .00001f;

    // ------------------------------------------------------------

    //construction
    internal
    AnchorPointOptimization (HGraph graph) {
      Init (graph);
    }

    // ------------------------------------------------------------

    internal void
    Init(HSegmentIterator iter, int numberOfSegments, bool fromSide)
    {
      // Loads segments in iterator order, taking the from or to coordinate as the current anchor
      // depending on fromSide. With zero segments the arrays are not allocated, and Run returns
      // before touching them.
      this._numberOfSegments = numberOfSegments;
      if (_numberOfSegments == 0) {
        return;
      }

      HSegment   seg;
      int        i = 0;

      int levelFlow = this.GetGraph().GetLevelFlow();

      float minDist = GetGraph().GetMinDistBetweenLinks(levelFlow);

      if (minDist <= 0) 
      {
        _epsilon = 0;
      }

      _segments    = new HSegment [numberOfSegments];
      _actAnchors  = new float [numberOfSegments];
      _wantedAnchors = new float [numberOfSegments];
      _minDist     = new float [numberOfSegments];
      _portNumbers = new int [numberOfSegments];

      while (iter.HasNext()) {
        seg = iter.Next();
        float thickness     = seg.GetOwnerLink().GetThickness();
        _segments[i]    = seg;
        // When do the sorting (in AnchorPointOptimization),
        // each one-port segment have to be treated as a pin
        _portNumbers[i] = 0;
        if (fromSide) {
          _actAnchors[i]  = seg.GetFromCoord(levelFlow);
        } else {
          _actAnchors[i]  = seg.GetToCoord(levelFlow);
        }
        _wantedAnchors[i] = seg.GetWantedAnchorCoord();
        // With thickness 2 and minimum link distance 4 this stores 3, so two such neighbours must
        // stay 6 apart: the link distance plus half of each thickness.
        _minDist[i]     = 0.5f*(thickness + minDist);
        i++;
      }
    }

    // ------------------------------------------------------------

    internal void
    Init(HSegmentIterator fromSegIter,
         HSegmentIterator toSegIter,
         int numberOfSegments,
         bool fromSide)
    {
      // Merges the two iterators into one array, ordered by picking the smaller coordinate at each
      // step. The to-segment is taken on ties.
      this._numberOfSegments = numberOfSegments;
      if (_numberOfSegments == 0) {
        return;
      }

      HSegment first, fromSeg, toSeg;
      int      i = 0;
      int     levelFlow = this.GetGraph().GetLevelFlow();

      float coord, thickness;
      float minDist = GetGraph().GetMinDistBetweenLinks(levelFlow);
      if (minDist <= 0) {
        _epsilon = 0;
      }
      
      _segments    = new HSegment[numberOfSegments];
      _portNumbers = new int[numberOfSegments];
      _actAnchors  = new float[numberOfSegments];
      _wantedAnchors = new float[numberOfSegments];
      _minDist     = new float[numberOfSegments];

      if (fromSegIter.HasNext()) {
        fromSeg = fromSegIter.Next();
      } else {
        fromSeg = null;
      }
      if (toSegIter.HasNext()) {
        toSeg = toSegIter.Next();
      } else {
        toSeg = null;
      }
      while ((fromSeg != null || toSeg != null)) {
        if (fromSeg == null) {
          first = toSeg;
        } else if (toSeg == null) {
          first = fromSeg;
        } else if (fromSeg.GetFromCoord(levelFlow) < toSeg.GetToCoord(levelFlow)) {
          first = fromSeg;
        } else {
          first = toSeg;
        }
        int portNumber;
        // The iterator is advanced before the skip test below, so a skipped segment is consumed
        // and the loop still moves on.
        if (first == fromSeg) {
          coord = first.GetFromCoord(levelFlow);
          if (fromSegIter.HasNext()) {
            fromSeg = fromSegIter.Next();
          } else {
            fromSeg = null;
          }
          portNumber=first.GetFromPortNumber();
          // A from-segment without a port (-1) is left out when the optimization runs on the to
          // side.
          if (portNumber == -1 && fromSide == false) {
            continue;
          }
          // Port 2 is stored as 3 here. A kept segment with port -1 is stored as 0 and therefore
          // blocks all others.
          _portNumbers[i] = portNumber + 1;
        }
        else {
          coord = first.GetToCoord(levelFlow);
          if (toSegIter.HasNext()) {
            toSeg = toSegIter.Next();
          } else {
            toSeg = null;
          }
          portNumber = first.GetToPortNumber();
          // A to-segment without a port is left out when the optimization runs on the from side.
          if ((portNumber == -1) && (fromSide)) {
            continue;
          }
          // To-side port 2 is stored as -3, so the sign tells which end the segment came from.
          _portNumbers[i] = -portNumber - 1;
        }
        thickness = first.GetOwnerLink().GetThickness();
        _segments[i]    = first;
        _actAnchors[i]  = coord;
        _wantedAnchors[i] = first.GetWantedAnchorCoord();
        _minDist[i] = 0.5f*(thickness + minDist);
        i++;
      }
      // The count shrinks by the number of skipped segments. The arrays keep their allocated
      // length.
      _numberOfSegments = i;
    }

    // ------------------------------------------------------------
    internal override void
    Clean()
    {
      _segments    = null;
      _actAnchors  = null;
      _wantedAnchors = null;
      _minDist     = null;
    }


    // ------------------------------------------------------------

    override public void
    Run()
    {
      // Any segment whose anchor already equals its wanted coordinate never moves again. Every
      // change sets an anchor to exactly its wanted value, so each segment changes at most once
      // and the loop ends after at most numberOfSegments + 1 passes.
      if (_numberOfSegments == 0) {
        return;
      }

      int k, n, m;

      n = _numberOfSegments - 1;

      bool changed = true;

      float factor	= 1-_epsilon;

      // Nothing lies below the first segment or above the last one, so these two can always move
      // outward to their wanted coordinates.
      if (_wantedAnchors[0] < _actAnchors[0]) {
        _actAnchors[0] = _wantedAnchors[0];
      }
      if (_wantedAnchors[n] > _actAnchors[n])
      {
        _actAnchors[n] = _wantedAnchors[n];
      }

      while (changed) {
        changed = false;

        for (k=1; k <= n; k++)
        {
          if (_wantedAnchors[k] < _actAnchors[k])
          {
            // Scans left, skipping segments that do not block k. It stops at the nearest blocking
            // segment, or at -1 if there is none.
            for (m = k-1; (m >= 0) && (IsBlocked(k, m)==false); m--);

            // Example: wanted 10, blocking anchor at 4, both _minDist 3: the gap 6 is at least
            // factor*6, so k moves to 10. At wanted 9 the gap 5 is too small and k stays.
            if ((m < 0) || ((_wantedAnchors[k]-_actAnchors[m]) >= (factor*(_minDist[k]+_minDist[m]))))
            {
              _actAnchors[k] = _wantedAnchors[k];
              changed = true;
            }
          }
        }

        for (k=n-1; k >= 0; k--)
        {
          if (_wantedAnchors[k] > _actAnchors[k])
          {
            // Mirror of the downward pass: looks right for the nearest blocking segment.
            for (m = k+1; (m <= n) && (IsBlocked(k, m)==false); m++);

            if ((m > n) || ((_actAnchors[m]-_wantedAnchors[k]) >= (factor*(_minDist[k]+_minDist[m]))))
            {
              _actAnchors[k] = _wantedAnchors[k];
              changed = true;
            }
          }
        }
      }

      // All anchors are written back, including those that did not move.
      for (k=0; k < _numberOfSegments; k++)
      {
        _segments[k].SetWantedAnchorCoord(_actAnchors[k]);
      }
    }

    // ------------------------------------------------------------

    internal bool
    IsBlocked(int i, int j)
    {
      // Same sign, or a 0 code, always blocks. Opposite signs block only when the from-side code
      // is not larger than the to-side code's magnitude. From port 2 (code 3) against to port 1
      // (code -2) does not block, because 3 > 2. From port 1 (code 2) against to port 2 (code -3)
      // blocks.
      if (_portNumbers[i] * _portNumbers[j] >= 0) {
        return true;
      }
      if (_portNumbers[i] < 0) {
        if (_portNumbers[j] <= -_portNumbers[i]) {
          return true;
        }
      } else if (_portNumbers[i] <= -_portNumbers[j]) {
        return true;
      }     
      return false;
    }
  }
}
