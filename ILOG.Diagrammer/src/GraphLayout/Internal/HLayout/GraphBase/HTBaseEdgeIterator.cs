/*
 * Walks a chain of edges by their _next or _prev links, returning the current edge and advancing
 * the cursor until it is null.
 */
namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase
{
	/// <summary> Traverses a list of edges in either normal or reverse order.</summary>
	internal class HTBaseEdgeIterator
	{
		
		internal HTBaseEdge _edge;
		
		internal HTBaseEdgeIterator(HTBaseGraph graph, bool backward)
		{
			if (backward)
			{
				_edge = graph._lastEdge;
			}
			else
			{
				_edge = graph._firstEdge;
			}
		}
		
		internal HTBaseEdgeIterator(HTBaseEdge startEdge)
		{
			Init(startEdge);
		}
		
		public void  Init(HTBaseEdge edge)
		{
			_edge = edge;
		}
		
		public bool HasNext()
		{
			return !(_edge == null);
		}
		
		/// <summary>
		/// Same test as HasNext; direction comes only from which step method is called.
		/// </summary>
		public bool HasPrev()
		{
			return !(_edge == null);
		}
		
		public HTBaseEdge NextBaseEdge()
		{
			HTBaseEdge edge = _edge;
			// Throws if the cursor is already null, so check HasNext first.
			_edge = (HTBaseEdge) _edge._next;
			return edge;
		}
		
		public HTBaseEdge PrevBaseEdge()
		{
			HTBaseEdge edge = _edge;
			_edge = (HTBaseEdge) _edge._prev;
			return edge;
		}
	}
}
