namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout
{
    /// <summary> Provides methods to mark each distinct segment with a integer value.
    /// Uses an array indexed by segment IDs to store the marks.</summary>

    sealed class HIntSegmentMarker
    {

        /// <summary>
        /// Indexed by segment NumID; valid only for segments present when the marker was built.
        /// </summary>
        private int[] _markers;			// Quick mark lookup
        // The mark of a segment is retrieved by using its numID value
        // direct access in the table.
	 
        /// <summary> Constructs an marker for the given graph.
        /// 
        /// </summary>
        internal HIntSegmentMarker(HGraph graph)
        {
            // Ensures that each segment has a unique ID
            _markers = new int[graph.GetNumberOfSegments()];
            // IDs are renumbered to be unique so each segment has its own array slot.
            graph.UpdateSegmentIDs();
        }

        /// <summary> Cleans up the data structures used by this marker.
        /// </summary>
        internal void Clean()
        {
            // After Clean, Get and Set throw.
            _markers = null;
        }

        internal void Set(HSegment segment, int markerNumber)
        {
            _markers[segment.GetNumID()] = markerNumber;
        }

        internal int Get(HSegment segment)
        {
            return _markers[segment.GetNumID()];
        }

        internal void SetAll(int markerNumber)
        {
            for (int i = 0; i < _markers.Length; i++)
                _markers[i] = markerNumber;
        }
    }
}
