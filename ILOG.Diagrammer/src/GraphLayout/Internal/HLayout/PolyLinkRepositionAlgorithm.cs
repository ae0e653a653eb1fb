using ILOG.Diagrammer.GraphLayout.Internal.HLayout;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout {
    /// <summary>
    /// The algorithm for the hierarchical layout to
    /// place poly links' bend points inside the gap between two levels.
    /// The gap between two levels is considered to be empty,
    /// so the bends should be places inside the gap.
    /// 
    /// After the method Init is called the method run should be called for placing the bend points.
    /// If the method GetBugsFound returns a value greather one, after run is called, try to call the
    /// method run again.
    /// 
    /// Some more notes on the implementation:<br>
    /// 
    /// The algorithm remembers the end points of the segments of the both levels.
    /// The endpoints of the segments of the upper level LINE_TO_SORT_UPPER_LEVEL
    /// the indexes of these points are stored in linesToSortUpperLevelIndex
    /// if not a segment but a node is considered this is the case for the border of the node
    /// the array item in isLineOfLooseEnd is true.
    /// If the upper level is considered the level flow to active must be minimized (YMIN) and for the
    /// lower level the maximum endpoint of a line of the currently considered level must be
    /// searched followed by all connected lines of the other level (maxNextLine...) (tp).
    /// 
    /// The algorithm works as follows:
    /// For each piece of a connected segment it tries to find out whether the bend point
    /// should be moved down to certain extend to gain no cross of this segment and maybe some other segments.
    /// The maximum that the bend point can be moved down is the last bend point position in flow direction 
    /// value + yOffset (yt+yy).
    /// 
    /// One should remember that all orientations are still considered bottom up but with the YMIN (tp) not YMAX
    /// as usual this is due to the .NET coordinates where the zero coordinate is upper left programmaticly.
    /// 
    /// firstly they are initialized with the old bend point positions.
    /// Then the following Algorithm is performed for each piece of a segments from left to right for the upper level:
    /// - For handling the upper level the position of the current segment (ym)is needed and the position of the lower segment (ym2)
    /// to check if it may still move down
    /// - For each segment having an end point to oblige (PointToOblige) the right bottom obstacle line or skipped obstacle line is searched.
    /// If the right obstacle line is between the segments x coordinates it does not interfere with it because the considered
    /// segment synchronizes the other segment anyway. Nodes and segments that dont match the width to active (e.g. XMIN XMAXB)
    /// are skipped (also hop links). For the resulting right obstacle line the following procedure is applied.
    /// The current position of the bend point is moved bottom up (YMIN) until it is at the right obstacle line (ResolveUpperLevelConflict
    /// returning false at success)
    /// In ResolveUpperLevelConflict the obstacles are checked to be some obstacles that should be skipped and the position
    /// of what's to move (py=y2-(y2-yneu)*(x2-x1)/(x2-xneu)) is calculated. If the point then should be moved infinetly
    /// meaning it couldn't be placed below the gap between both levels then the yOffset must be minimized and ResolveUpperLevelConflict
    /// should be started again since now obstacles above might be placed in opposite position.
    /// </summary>
    internal sealed class PolyLinkRepositionAlgorithm :
        HLevelAlgorithm {

        // the middle between the two levels
        private float _middleBetweenLevels;
        // the minimal distance that is still allowed for a beginning or an endpoint between the levels
        private float _minShiftOffset;

        private HSegment[] _segments;

        // table of the obstacle coordinates at the upper level
        private float[] _obstacleXCoordUpperLevel;
        private float[] _obstacleYCoordUpperLevel;
        // table of the obstacle coordinates at the lower level
        private float[] _obstacleXCoordLowerLevel;
        private float[] _obstacleYCoordLowerLevel;
        // table to tell whether an obstacle is a segment
        private bool[] _obstacleIsSegmentUpperLevel;

        // indexes for access of the upper level obstacle coordinates by the segment
        private int[] _segmentsUpperLevelIndex;

        // indexes for access of the lower level obstacle coordinates by the segment
        private int[] _segmentsLowerLevelIndex;

        // table to tell whether an obstacle is a segment
        private bool[] _obstacleIsSegmentLowerLevel;

        /// <summary>
        /// Constructs the algorithm.
        /// </summary>
        internal PolyLinkRepositionAlgorithm() {
            // do nothing
        }

        protected internal override void Init(HLevel upperLevel, HLevel lowerLevel) {
            base.Init(upperLevel, lowerLevel);
            int flow = GetGraph().GetEdgeFlow();

            // A provisional value; Run replaces it with the graph's minimal distance between node
            // and link.
            _minShiftOffset = (float)2.0;
            // Worked number: an upper level at 0 with size 40 and a lower level at 100 give a
            // middle of 70. Bends are not allowed to cross it.
            _middleBetweenLevels = (float)0.5 * (upperLevel.GetCoord(flow) + upperLevel.GetSize(flow) + lowerLevel.GetCoord(flow));
        }

        internal override void Clean() {
            base.Clean();
            _segments = null;
            _obstacleXCoordUpperLevel = null;
            _obstacleYCoordUpperLevel = null;
            _obstacleXCoordLowerLevel = null;
            _obstacleYCoordLowerLevel = null;
            _obstacleIsSegmentUpperLevel = null;
            _obstacleIsSegmentLowerLevel = null;
            _segmentsUpperLevelIndex = null;
            _segmentsLowerLevelIndex = null;
        }

        /// <summary>
        /// Arranges the bend points of the poly links that are between the two
        /// specified levels. The bend points gets placed inside the gap between both levels
        /// </summary>
        public override void Run() {
            _minShiftOffset = GetGraph().GetMinDistBetweenNodeAndLink(GetGraph().GetEdgeFlow());
            GenerateSegmentIndexe();
            GenerateUpperLevelObstacleTable();
            GenerateLowerLevelObstacleTable();

            bool resolvedConflicts = true;
            float maxShiftOffset;
            int countToleranceChanged = 0;
            int insertionsOppositeDirection = 0;
            while (resolvedConflicts) {
                insertionsOppositeDirection++;
                // This cap ends the loop when rounding keeps reporting changes.
                if (insertionsOppositeDirection > 100) {
                    break; // could happen because of roundoffs
                }
                // After three rounds in a row the offset is halved on each round, so later bends
                // fit in a narrower gap.
                if (insertionsOppositeDirection > 3) {
                    _minShiftOffset = (float)0.5 * _minShiftOffset;
                }
                maxShiftOffset = _minShiftOffset;

                resolvedConflicts = ResolveConflicts();
                // ResolveConflicts halved the offset during this pass. The tables are filled again
                // from the segment coordinates, which throws away the shifted y values, and the
                // loop starts a fresh round count.
                if (maxShiftOffset > _minShiftOffset) {
                    // a shiftTolerance was changed so the bend point positions
                    // found with reference to the other might be invalid:
                    // the optimization must be done again
                    if (countToleranceChanged >= 3) {
                        // After three resets the offset drops to zero. This still happens before
                        // the fourth refill.
                        _minShiftOffset = (float)0.0;
                    }
                    resolvedConflicts = true;
                    FillUpperLevelObstacleTable();
                    FillLowerLevelObstacleTable();
                    countToleranceChanged++;
                    insertionsOppositeDirection = 0;
                }
                else {
                    // Forks are merged only when the tolerance is stable, and any change they make
                    // forces another round.
                    resolvedConflicts |= CorrectForkLinks();
                }
            }
            CreateAllBends();
        }

        /// <summary>
        /// Generates an index for each segment of the upper level and the lower level
        /// and stores the index at the sortValue of the segment
        /// and an array of the two levels's segments.
        /// Segments with gradient 0 in direction of the flow are skipped. They will
        /// be handled as nodes. 
        /// </summary>
        internal void GenerateSegmentIndexe() {
            HSegmentIterator segmentIter = GetUpperLevel().GetSegmentsFrom();
            HSegment segment;
            while(segmentIter.HasNext()) {
                segment = segmentIter.Next();
                // The first passes tag each segment: -1 for segments with no gradient in the flow,
                // 1 for the rest. Counting then resets every counted one to -1, so the last passes
                // can give out indices from 0.
                if (segment.IsGradientZeroInFlow()) {
                    segment.SetSortValue(-1);
                }
                else {
                    segment.SetSortValue(1);
                }
            }

            segmentIter = GetLowerLevel().GetSegmentsTo();
            while(segmentIter.HasNext()) {
                segment =  segmentIter.Next();
                if (segment.IsGradientZeroInFlow()) {
                    segment.SetSortValue(-1);
                }
                else {
                    segment.SetSortValue(1);
                }
            }

            // find out the number of segments and skip the other ones
            int arraySize = 0;
            segmentIter = GetUpperLevel().GetSegmentsFrom();
            while(segmentIter.HasNext()) {
                segment =  segmentIter.Next();
                if (segment.GetSortValue() >= (float)0.0) {
                    arraySize++;
                    segment.SetSortValue(-1);
                }
            }
            segmentIter = GetLowerLevel().GetSegmentsTo();
            while(segmentIter.HasNext()) {
                segment =  segmentIter.Next();
                if (segment.GetSortValue() >= (float)0.0) {
                    arraySize++;
                    segment.SetSortValue(-1);
                }
            }

            _segmentsUpperLevelIndex = new int[arraySize];
            _segmentsLowerLevelIndex = new int[arraySize];
            _segments = new HSegment[arraySize];

            // -1 means the segment has no entry in that level's obstacle table.
            for (int i = 0; i < _segmentsUpperLevelIndex.Length; i++) {
                _segmentsUpperLevelIndex[i] = -1;
                _segmentsLowerLevelIndex[i] = -1;
            }

            int index = 0;
            segmentIter = GetUpperLevel().GetSegmentsFrom();
            while(segmentIter.HasNext()) {
                segment =  segmentIter.Next();
                if (segment.GetSortValue() < (float)0.0) {
                    // skip the segments with gradient zero
                    if (!segment.IsGradientZeroInFlow()) {
                        segment.SetSortValue(index);
                        _segments[index] = segment;
                        index++;
    }
               }
            }

            segmentIter = GetLowerLevel().GetSegmentsTo();
            while(segmentIter.HasNext()) {
                segment =  segmentIter.Next();
                if (segment.GetSortValue() < (float)0.0) {
                    if (!segment.IsGradientZeroInFlow()) {
                        segment.SetSortValue(index);
                        _segments[index] = segment;
                        index++;
                    }
                }
            }
        }

        private int GetUpperLevelIndex(HSegment segment) {
            int pos = (int) segment.GetSortValue();
            // pos equal to Length goes past this check and throws IndexOutOfRangeException.
            if(pos < 0 || pos > _segmentsUpperLevelIndex.Length) {
                return - 1;
            }
            return _segmentsUpperLevelIndex[pos];
        }

        private int GetLowerLevelIndex(HSegment segment) {
            int pos = (int)segment.GetSortValue();
            if(pos < 0 || pos > _segmentsLowerLevelIndex.Length) {
                return - 1;
            }
            return _segmentsLowerLevelIndex[pos];
        }

        /// <summary>
        /// Generates the table that contains all nodes and segments of the upper level.
        /// All auxiliary nodes for east-west level are skipped. Reversed segments are treated
        /// as segments!
        /// Then the data is filled into the table depending on what layout direction is current.
        /// </summary>
        private void GenerateUpperLevelObstacleTable() {
            // Each node gives a left and a right border entry, and each indexed segment gives one
            // entry. East-west port aux nodes are counted here but give no borders, so the table
            // can have unused slots at its end.
            int size = 2 * GetUpperLevel().GetNodesCount(); // every line has a left and right border
            HSegmentIterator segmentIterator = GetUpperLevel().GetSegmentsFrom();
            while (segmentIterator.HasNext()) {
                HSegment segment =  segmentIterator.Next();
                if (segment.GetSortValue() >= (float)0.0) {
                    size++;
                }
            }
            _obstacleXCoordUpperLevel = new float[size];
            _obstacleYCoordUpperLevel = new float[size];
            _obstacleIsSegmentUpperLevel = new bool[size];
            FillUpperLevelObstacleTable();
        }

        /// <summary>
        /// An array is filled with x coord and a bool: true for segment, false for node.
        /// A second array is filled with the sort value of each segment (to find it)
        /// Obviously, the penalty for the rising cross is coded in the y-coord (see HEnumeratorArray class)
        /// </summary>
        private void FillUpperLevelObstacleTable() {
            int flow = GetGraph().GetEdgeFlow();
            // level is the axis across the flow; 0 and 1 select the two coordinate axes.
            int level = 1 - flow;
            int i;

            HNode node;
            HSegment segment;
            HNodeIterator nodesEnumeration = GetUpperLevel().GetNodes();
            HSegmentIterator segmentsEnumeration;
            int tableIndex = 0;
            // Entries are added from left to right in node order: left border, outgoing segments,
            // right border. The conflict walks depend on this order along x.
            while (nodesEnumeration.HasNext()) {
                node = nodesEnumeration.Next();
                if (!node.IsEastWestPortAuxNode()) {
                    _obstacleXCoordUpperLevel[tableIndex] = node.GetCoord(level); // left border
                    _obstacleYCoordUpperLevel[tableIndex] = node.GetCoord(flow) + node.GetSize(flow); // YMAX
                    _obstacleIsSegmentUpperLevel[tableIndex] = false;
                    tableIndex++;
                }
                
                segmentsEnumeration = node.GetSegmentsFrom(); // NextSegments
                while (segmentsEnumeration.HasNext()) {
                    segment =  segmentsEnumeration.Next();
                    i = (int)segment.GetSortValue();
                    if (i >= 0) { // check if actually a relevant segment
                        _segmentsUpperLevelIndex[i] = tableIndex;
                        _obstacleXCoordUpperLevel[tableIndex] = segment.GetFromCoord(level); // left
                        _obstacleYCoordUpperLevel[tableIndex] = segment.GetFromCoord(flow); // YMAX
                        _obstacleIsSegmentUpperLevel[tableIndex] = true;
                        tableIndex++;
                    }
                }
                
                if (!node.IsEastWestPortAuxNode()) {
                    _obstacleXCoordUpperLevel[tableIndex] = node.GetCoord(level) + node.GetSize(level); // X max
                    _obstacleYCoordUpperLevel[tableIndex] = node.GetCoord(flow) + node.GetSize(flow); // Ymax
                    _obstacleIsSegmentUpperLevel[tableIndex] = false;
                    tableIndex++;
                }
            }
        }

        /// <summary>
        /// Generates the table that contains all nodes and segments of the lower level.
        /// All auxiliary nodes for east-west level are skipped. Reversed segments are treated
        /// as segments!
        /// Then the data is filled into the table depending on what layout direction is current.
        /// </summary>
        private void GenerateLowerLevelObstacleTable() {
            int size = 2 * GetLowerLevel().GetNodesCount(); // every line has a left and right border
            HSegmentIterator segmentIterator = GetLowerLevel().GetSegmentsTo();
            while (segmentIterator.HasNext()) {
                HSegment segment =  segmentIterator.Next();
                if (segment.GetSortValue() >= (float)0.0) {
                    size++;
                }
            }
            _obstacleXCoordLowerLevel = new float[size];
            _obstacleYCoordLowerLevel = new float[size];
            _obstacleIsSegmentLowerLevel = new bool[size];
            FillLowerLevelObstacleTable();
        }

        /// <summary>
        /// Fills the obstacle table for the lower table.
        /// An array is filled with x coord and a bool: true for segment, false for node.
        /// A second array is filled with the sort value of each segment (to find it)
        /// Obviously, the penalty for the low cross is coded in the y-coord (see HEnumeratorArray class)
        /// </summary>
        private void FillLowerLevelObstacleTable() {
            int flow = GetGraph().GetEdgeFlow();
            int level = 1 - flow;
            HNodeIterator nodesEnumeration = GetLowerLevel().GetNodes();
            int i;
            HSegmentIterator segmentsEnumeration;
            int tableIndex = 0;
            HNode node;
            HSegment segment;
            while (nodesEnumeration.HasNext()) {
                node =  nodesEnumeration.Next();
                if (!node.IsEastWestPortAuxNode()) {
                    _obstacleXCoordLowerLevel[tableIndex] = node.GetCoord(level); // left border
                    _obstacleYCoordLowerLevel[tableIndex] = node.GetCoord(flow); // YMIN
                    _obstacleIsSegmentLowerLevel[tableIndex] = false;
                    tableIndex++;
                }
                
                segmentsEnumeration = node.GetSegmentsTo(); // previousSegments
                while (segmentsEnumeration.HasNext()) {
                    segment =  segmentsEnumeration.Next();
                    i = (int)segment.GetSortValue();
                    if (i >= 0) {
                        _segmentsLowerLevelIndex[i] = tableIndex;
                        _obstacleXCoordLowerLevel[tableIndex] = segment.GetToCoord(level); // left
                        _obstacleYCoordLowerLevel[tableIndex] = segment.GetToCoord(flow); // YMIN
                        _obstacleIsSegmentLowerLevel[tableIndex] = true;
                        tableIndex++;
                    }
                }
                
                // right border
                if (!node.IsEastWestPortAuxNode()) {
                    _obstacleXCoordLowerLevel[tableIndex] = node.GetCoord(level) + node.GetSize(level); // X max
                    _obstacleYCoordLowerLevel[tableIndex] = node.GetCoord(flow); // YMIN
                    _obstacleIsSegmentLowerLevel[tableIndex] = false;
                    tableIndex++;
                }
            }
        }

        private float GetUpperLevelYCoord(HSegment segment) {
            if (segment.IsGradientZeroInFlow()) {
                return 0;
            }
            int i = GetUpperLevelIndex(segment);
            if (i < 0) {
                return (float)0.0;
            }
            return _obstacleYCoordUpperLevel[i];
        }
        
        private float GetLowerLevelYCoord(HSegment segment) {
            if (segment.IsGradientZeroInFlow()) {
                return (float)0.0;
            }
            int i = GetLowerLevelIndex(segment);
            if (i < 0) {
                return (float)0.0;
            }
            return _obstacleYCoordLowerLevel[i];
        }

        private void UpdateUpperLevelYCoord(HSegment segment, float y) {
            if (segment.IsGradientZeroInFlow()) {
                return;
            }
            int i = GetUpperLevelIndex(segment);
            if (i < 0) {
                return;
            }
            // The upper y can only grow toward the middle; a smaller value is ignored.
            if (_obstacleYCoordUpperLevel[i] < y) {
                _obstacleYCoordUpperLevel[i] = y;
            }
        }

        private void UpdateLowerLevelYCoord(HSegment segment, float y) {
            if (segment.IsGradientZeroInFlow()) {
                return;
            }
            int i = GetLowerLevelIndex(segment);
            if (i < 0) {
                return;
            }
            // The lower y can only shrink toward the middle.
            if (_obstacleYCoordLowerLevel[i] > y) {
                _obstacleYCoordLowerLevel[i] = y;
            }
        }

        /// <summary>
        /// Resolve all conflicts between segments and nodes in the obstacles table.
        /// If one of the two possible works the result is true else
        /// It's true if some optimizations were done and false if not.
        /// </summary>
        private bool ResolveConflicts() {
            bool result = false;
            float shiftTolerance = _minShiftOffset;
            for (int i = 0; i < _segments.Length; i++) {
                result |= ResolveConflictsAtUpperLevel(_segments[i]);
                result |= ResolveConflictsAtLowerLevel(_segments[i]);
                // Once a conflict halves the offset, the pass stops early so Run can refill the
                // tables.
                if (_minShiftOffset < shiftTolerance) {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Resolves all conflicts at the upper level.
        /// The segment is moved down until it does not cross
        /// any obstacle anymore.
        /// Just those obstacle points are considered which synchronize the bend point position.
        /// The skipped points are either the nodes that should stay in a certain order or the end-points
        /// of segments that must not be considered as well because they are less in the order found.
        /// </summary>
        private bool ResolveConflictsAtUpperLevel(HSegment segment) {
            if (segment.IsGradientZeroInFlow()) {
                return false;
            }
            int segmentIndex = GetUpperLevelIndex(segment);
            if (segmentIndex < 0) {
                return false;
            }

            int flow = GetGraph().GetEdgeFlow();
            int level = 1 - flow;
            float y2 = _obstacleYCoordUpperLevel[segmentIndex];

            float x1 = segment.GetFromCoord(level);
            float y1 = segment.GetFromCoord(flow); // bend point position ym

            float x2 = segment.GetToCoord(level); // synchronisationspoint
            float y3 = segment.GetToCoord(flow);

            // check if not lower node in level below is still considered
            // since after a flush obliging segments and nodes follow reversed order any way
            int sortValue = GetLowerLevelIndex(segment);
            if (sortValue >= 0) {
                y3 = _obstacleYCoordLowerLevel[sortValue];
            }
            // The walk goes through the obstacles between the segment's start and its x at the
            // other end, in the direction the segment slants.
            bool increaseLevel = x2 > x1;
            int index = segmentIndex;
            do {
                if (increaseLevel) {
                    index = index + 1; // check next one to the one of the actual segment in the obstacle table  
                    if (index >= _obstacleYCoordUpperLevel.Length) {
                        break;
                    }
                    // if the obstacle coordinate of this segment is at the x2 the same or greater then x2 it's the point 
                    // where the considered segment proved its activeness.
                    if (_obstacleXCoordUpperLevel[index] >= x2) {
                        break;
                    }
                }
                else { // if the segment is decreasing the same thing is done to the other side.
                    index = index - 1;
                    if (index < 0) {
                        break;
                    }
                    if (_obstacleXCoordUpperLevel[index] <= x2) {
                        break;
                    }
                }
            } while (!ResolveUpperLevelConflict(segment, x1, y1, x2, y3, index));// the handling of the upperlevel cross
            // ym has changed.
            return !(_obstacleYCoordUpperLevel[segmentIndex] == y2);
        }

        /// <summary>
        /// Resolves all conflicts at the lower level.
        /// </summary>
        private bool ResolveConflictsAtLowerLevel(HSegment segment) {
            if (segment.IsGradientZeroInFlow()) {
                return false;
            }
            int segmentIndex = GetLowerLevelIndex(segment);
            if (segmentIndex < 0) {
                return false;
            }

            int flow = GetGraph().GetEdgeFlow();
            int level = 1 - flow;
            float y2 = _obstacleYCoordLowerLevel[segmentIndex]; // logical y2 for the level considered

            float x1 = segment.GetToCoord(level);
            float y1 = segment.GetToCoord(flow); // ym

            float x2 = segment.GetFromCoord(level);
            float y3 =  segment.GetFromCoord(flow); // ym2
            int sortValue = GetUpperLevelIndex(segment);
            if (sortValue >= 0) {
                y3 = _obstacleYCoordUpperLevel[sortValue];
            }

            bool increaseLevel = x2 > x1;
            int index = segmentIndex;
            do {
                if (increaseLevel) {
                    index = index + 1;
                    if (index >= _obstacleYCoordLowerLevel.Length) {
                        break;
                    }
                    if (_obstacleXCoordLowerLevel[index] >= x2) {
                        break;
                    }
                }
                else {
                    index = index - 1;
                    if (index < 0) {
                        break;
                    }
                    if (_obstacleXCoordLowerLevel[index] <= x2) {
                        break;
                    }
                }
            } while (!ResolveLowerLevelConflict(segment, x1, y1, x2, y3, index));

            return !(_obstacleYCoordLowerLevel[segmentIndex] == y2);
        }

        /// <summary>
        /// Proves whether at the given point (i) of the obstacles the ordering
        /// is still okay (use of the height of the end-point-node and check on x coords)
        /// if the level has to be changed the method returns true else it returns false
        /// </summary>
        private bool ResolveUpperLevelConflict(HSegment segment, float x1, float y1, float x2, float y2, int i) {
            float x = _obstacleXCoordUpperLevel[i];
            float yneu = _obstacleYCoordUpperLevel[i] + _minShiftOffset;
            // Obstacles not strictly between x1 and x2 along x cannot be crossed.
            if (x >= x1 && x >= x2) { //  end point is still relevant
                return false;
            }
            if (x <= x1 && x <= x2) {
                return false;
            }
            int level = GetGraph().GetLevelFlow();
            int flow = 1 - level;
            HNode fromNode = segment.GetFrom();
            float minX = fromNode.GetCoord(level); //xt
            float maxX = minX + fromNode.GetSize(level); // xic
            float maxY = fromNode.GetCoord(flow) + fromNode.GetSize(flow);
            if (_obstacleIsSegmentUpperLevel[i]) {
                // A segment end that lies within the source node's span and at or above its bottom
                // belongs to the same node, so it is skipped.
                if (minX <= x && x <= maxX && _obstacleYCoordUpperLevel[i] <= maxY) {
                    return false; // same Node
                }
            }
            else if (minX <= x && x <= maxX) { // other node
                return false;
            }
            // Straight-line extension: the bend y at which the line to (x2, y2) clears the
            // obstacle raised by the offset. Worked number: y2=100, yneu=20, x1=0, x2=10, x=5
            // gives 100-80*10/5 = -60.
            float py = y2 - (y2 - yneu) * (x2 - x1) / (x2 - x);
            // Past the middle the bend would leave the upper half of the gap. The offset is halved
            // and true stops the walk.
            if (py > _middleBetweenLevels) { // level change
                _minShiftOffset = (float)0.5 * _minShiftOffset;
                return true;
            }
            else {
                UpdateUpperLevelYCoord(segment, py);
                return false;
            }
        }

        /// <summary>
        /// Proves whether at the given point (i) of the obstacles the ordering
        /// is still okay (use of the height of the end-point-node and check on x coords)
        /// if the level has to be changed the method returns true else it returns false
        /// </summary>
        private bool ResolveLowerLevelConflict(HSegment segment, float x1, float y1, float x2, float y2, int i) {
            float x = _obstacleXCoordLowerLevel[i];
            // Mirror of the upper case: the obstacle is lowered by the offset and the bend must
            // stay below the middle.
            float yneu = _obstacleYCoordLowerLevel[i] - _minShiftOffset;
            if (x >= x1 && x >= x2) {
                return false;
            }
            if (x <= x1 && x <= x2) {
                return false;
            }
            int level = GetGraph().GetLevelFlow();
            int flow = 1 - level;
            HNode toNode = segment.GetTo();
            float intX = toNode.GetCoord(level); // left border of node
            float newX = intX + toNode.GetSize(level); // xic
            float minY = toNode.GetCoord(flow); // YMIN
            if (_obstacleIsSegmentLowerLevel[i]) {
                if (intX <= x && x <= newX && _obstacleYCoordLowerLevel[i] >= minY) {
                    return false; // same Node
                }
            }
            else if (intX <= x && x <= newX) { // other node
                return false;
            }
            float py = y2 - (y2 - yneu) * (x2 - x1) / (x2 - x);
            if (py < _middleBetweenLevels) { // level change
                _minShiftOffset = (float)0.5 * _minShiftOffset;
                return true;
            }
            else {
                UpdateLowerLevelYCoord(segment, py);
                return false;
            }
        }

        private bool CorrectForkLinks() {
            bool result = false;
            result |= CorrectForkLinks(_obstacleXCoordUpperLevel, _obstacleYCoordUpperLevel, _obstacleIsSegmentUpperLevel, true);
            result |= CorrectForkLinks(_obstacleXCoordLowerLevel, _obstacleYCoordLowerLevel, _obstacleIsSegmentLowerLevel, false);
            return result;
        }

        /// <summary>
        /// Goes throught the table. After an init of the last x with a smaller x is taken.
        /// The first index corresponds with the lowest currX.
        /// Two sequences of xarray with the same x value are then searched, e.g.
        /// [0,0,0,1,1,2,3]
        /// Only the indexes corresponding with a segment instead of a node
        /// are of interest here.
        /// If two subsequent indexes of the obstacle container were found all indexes y values are
        /// examined whether an (y value) obstacle is hit along the way.
        /// If there's no such obstacle all y values are set to the maximum found.
        /// its important that to know that if increases is true all yMin values are examined.
        /// </summary>
        private bool CorrectForkLinks(float[] xarray, float[] yarray, bool[] isSegment, bool increases) {
            if (xarray.Length == 0 ) {
                return false;
            }
            bool result = false;
            // Starts below the first x so the first entry always opens a new run.
            float lastX = xarray[0] - 1;
            float newMaxY;
            int subsequencePos = 0;
            int subsequenceEndPos = 0;
            for (int i = 0; i < xarray.Length; i++) {
                // Runs of equal x are segments leaving or entering one point. Their ends are set
                // to one shared y: the largest at the upper level, the smallest at the lower. Node
                // borders are skipped.
                if (xarray[i] == lastX) {
                    subsequenceEndPos = i;
    }
                else {
                    // A run is only closed when a different x follows, so a run at the very end of
                    // the array is never merged.
                    if (subsequenceEndPos > subsequencePos) {
                        if (increases) {
                            newMaxY = float.MinValue;
                        }
                        else {
                            newMaxY = float.MaxValue;
                        }
                        //search for new y value
                        for (int j = subsequencePos; j <= subsequenceEndPos; j++) {
                            if (isSegment[j]) {
                                if ((newMaxY < yarray[j]) && (increases != false)) {
                                    newMaxY = yarray[j];
                                }
                                else if ((newMaxY > yarray[j]) && (!increases)) {
                                    newMaxY = yarray[j];
                                }
                            }
                        }

                        //update YMIN
                        for (int j = subsequencePos; j <= subsequenceEndPos; j++) {
                            if (isSegment[j]) {
                                result |= !((yarray[j] == newMaxY));
                                yarray[j] = newMaxY;
                            }
                        }
                    }
                    subsequencePos = subsequenceEndPos = i;
                    lastX = xarray[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Creates all bends of the segments of the two levels.
        /// </summary>
        private void CreateAllBends() {
            for (int i = 0; i < _segments.Length; i++) {
                CreateBends(_segments[i]);
            }
        }

        private void CreateBends(HSegment segment) {
            if (segment.IsGradientZeroInFlow()) {
                return;
            }

            bool addedDummyNodes = false;
            int upperLevelIndex = GetUpperLevelIndex(segment);
            int lowerLevelIndex = GetLowerLevelIndex(segment);
            int flow = GetGraph().GetEdgeFlow();
            int level = 1 - flow;
            HLink link = segment.GetOwnerLink();
            HNode newNode = null;

            float xUpper = GetUpperLevelYCoord(segment);
            float xLower = GetLowerLevelYCoord(segment);

            // create bend on segment on the upper level
            if (upperLevelIndex >= 0 && xUpper > segment.GetFromCoord(flow) && !segment.GetFrom().IsUpperBypassNode()) {
                if (!segment.GetFrom().IsDummyNode()) { // at least one bend by padding
                    addedDummyNodes = true;
                }
                newNode = link.AddDummyNode(segment);
                newNode.SetCoord(level, _obstacleXCoordUpperLevel[upperLevelIndex]);
                newNode.SetCoord(flow, _obstacleYCoordUpperLevel[upperLevelIndex]);
                if (!segment.IsReversed()) {
                    // For a segment that is not reversed, the lower-level bend is then put on the
                    // part after the new node.
                    segment = newNode.GetFirstSegmentFrom(); // to also use the code below
                }
            }

            // create bend on segment on the lower level
            if (lowerLevelIndex >= 0 && xLower < segment.GetToCoord(flow) && !segment.GetTo().IsLowerBypassNode()) {
                if (!segment.GetTo().IsDummyNode()) { // at least one bend by padding
                    addedDummyNodes = true;
                }
                newNode = link.AddDummyNode(segment);
                newNode.SetCoord(level, _obstacleXCoordLowerLevel[lowerLevelIndex]);
                newNode.SetCoord(flow, _obstacleYCoordLowerLevel[lowerLevelIndex]);
            }

            // do connector point calculation only if added nodes
            if (GetGraph().GetConnectorStyle() == 100) { // clipped connector style
                if (addedDummyNodes) {
                    CalcConnectors connectors = GetGraph().GetConnectorAlgorithm();
                    connectors.CalcFromClippedConnector(link);
                    connectors.CalcToClippedConnector(link);
                }
            }
        }
    }
}
