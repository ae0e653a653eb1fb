using ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.RelPositioning
{
    /// <summary> Iterator for nodes contained in an HRPGraph object.												
    /// Directions can
    /// either be HNormal (to traverse the list in order) or HBackward (to traverse the
    /// list in reverse order).
    /// </summary>
    sealed internal class HRPGraphNodeIterator : HTBaseNodeIterator, HRPNodeIterator
    {
        
        /// <summary>
        /// Next and Prev only cast, so every node in an HRPGraph must be an HRPNode.
        /// </summary>
        internal HRPGraphNodeIterator(HRPGraph graph, bool backwards) : base(graph, backwards)
        {
        }

        public HRPNode Next()
        {
            return (HRPNode) NextBaseNode();
        }

        public HRPNode Prev()
        {
            return (HRPNode) PrevBaseNode();
        }
    }
}
