/*
 * Walks a chain of nodes from a graph's first or last node, or from a given node, stopping once
 * the cursor is null.
 */
namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase
{
	/// <summary> Traverses a list of nodes in either normal or reverse order.</summary>
	internal class HTBaseNodeIterator
	{
		
		internal HTBaseNode _node;
		
		internal HTBaseNodeIterator(HTBaseGraph graph, bool backward)
		{
			if (backward)
			{
				_node = graph._lastNode;
			}
			else
			{
				_node = graph._firstNode;
			}
		}

        /// <summary>
        /// Starting mid-chain, a walk covers only the nodes linked from startNode onward.
        /// </summary>
        internal HTBaseNodeIterator(HTBaseNode startNode)
		{
			Init(startNode);
		}

        public void Init(HTBaseNode node)
		{
			_node = node;
		}

        public bool HasNext()
		{
			return !(_node == null);
		}

        public bool HasPrev()
		{
			return !(_node == null);
		}

        public HTBaseNode NextBaseNode()
		{
			HTBaseNode node = _node;
			_node = (HTBaseNode) _node._next;
			return node;
		}

        public HTBaseNode PrevBaseNode()
		{
			HTBaseNode node = _node;
			// Throws if the cursor is already null, so check HasPrev first.
			_node = (HTBaseNode) _node._prev;
			return node;
		}
	}
}
