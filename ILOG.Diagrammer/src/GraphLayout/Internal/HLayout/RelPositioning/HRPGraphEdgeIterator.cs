using ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout.MakeAcyclic;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.RelPositioning
{
	/// <summary> Iterator for edges contained in an HRPGraph object. Directions can
	/// either be HNormal (to traverse the list in order) or HBackward (to traverse the
	/// list in reverse order).
	/// </summary>
	sealed internal class HRPGraphEdgeIterator:HTBaseEdgeIterator, HMAEdgeIterator
	{
		
		/// <summary>
		/// Next and Prev only cast, so every edge in an HRPGraph must be an HMAEdge.
		/// </summary>
		internal HRPGraphEdgeIterator(HRPGraph graph, bool backwards):base(graph, backwards)
		{
		}
		
		public HMAEdge Next()
		{
			return (HMAEdge) NextBaseEdge();
		}
		
		public HMAEdge Prev()
		{
			return (HMAEdge) PrevBaseEdge();
		}
	}
}
