using System.Collections.Generic;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.MakeAcyclic
{
	/// <summary>
	/// A node of the graph made acyclic: besides its edge lists it keeps the sums of the
	/// priorities of its in-edges and out-edges (its edge data), which tell which edges are
	/// cheapest to reverse.
	/// </summary>
	internal class HMANode : HTBaseNode
	{
		private float _inPriority;
		private float _outPriority;
		private int _inCount;
		private int _outCount;

		internal HMANode()
		{
		}

		internal void ClearEdgeData()
		{
			_inPriority = 0;
			_outPriority = 0;
			_inCount = 0;
			_outCount = 0;
		}

		internal void AddInEdgeData(HMAEdge edge)
		{
			_inPriority += edge.GetPriority();
			_inCount++;
		}

		internal void AddOutEdgeData(HMAEdge edge)
		{
			_outPriority += edge.GetPriority();
			_outCount++;
		}

		internal void RemoveInEdgeData(HMAEdge edge)
		{
			_inPriority -= edge.GetPriority();
			_inCount--;
		}

		internal void RemoveOutEdgeData(HMAEdge edge)
		{
			_outPriority -= edge.GetPriority();
			_outCount--;
		}

		/// <summary>
		/// The sum of the priorities of the edges into the node.
		/// </summary>
		internal float GetInPriority()
		{
			return _inPriority;
		}

		internal float GetOutPriority()
		{
			return _outPriority;
		}

		internal HMAEdgeIterator GetInEdges()
		{
			return new HMANodeInEdgeIterator(_firstInEdge);
		}

		internal HMAEdgeIterator GetOutEdges()
		{
			return new HMANodeOutEdgeIterator(_firstOutEdge);
		}
	}

	internal interface HMANodeIterator
	{
		bool HasNext();
		HMANode Next();
	}

	internal interface HMAEdgeIterator
	{
		bool HasNext();
		HMAEdge Next();
	}

	internal sealed class HMAGraphNodeIterator : HTBaseNodeIterator, HMANodeIterator
	{
		internal HMAGraphNodeIterator(HMAGraph graph, bool backwards)
			: base(graph, backwards)
		{
		}

		public HMANode Next()
		{
			return (HMANode)NextBaseNode();
		}
	}

	internal sealed class HMAGraphEdgeIterator : HTBaseEdgeIterator, HMAEdgeIterator
	{
		internal HMAGraphEdgeIterator(HMAGraph graph, bool backwards)
			: base(graph, backwards)
		{
		}

		public HMAEdge Next()
		{
			return (HMAEdge)NextBaseEdge();
		}
	}

	/// <summary>
	/// The edges into a node.
	/// </summary>
	internal sealed class HMANodeInEdgeIterator : HMAEdgeIterator
	{
		private HTBaseEdge _edge;

		internal HMANodeInEdgeIterator(HTBaseEdge first)
		{
			_edge = first;
		}

		public bool HasNext()
		{
			return _edge != null;
		}

		public HMAEdge Next()
		{
			HTBaseEdge edge = _edge;
			_edge = edge._nextInEdge;
			return (HMAEdge)edge;
		}
	}

	/// <summary>
	/// The edges out of a node.
	/// </summary>
	internal sealed class HMANodeOutEdgeIterator : HMAEdgeIterator
	{
		private HTBaseEdge _edge;

		internal HMANodeOutEdgeIterator(HTBaseEdge first)
		{
			_edge = first;
		}

		public bool HasNext()
		{
			return _edge != null;
		}

		public HMAEdge Next()
		{
			HTBaseEdge edge = _edge;
			_edge = edge._nextOutEdge;
			return (HMAEdge)edge;
		}
	}

	/// <summary>
	/// Makes a graph acyclic by reversing edges: a depth-first search from the nodes with the
	/// highest out-priority reverses each edge that closes a cycle, unless it is unbreakable.
	/// </summary>
	internal sealed class HMAMakeAcyclic
	{
		private HMAGraph _graph;
		private Dictionary<HMANode, int> _state = new Dictionary<HMANode, int>();

		internal HMAMakeAcyclic(HMAGraph graph)
		{
			_graph = graph;
		}

		internal void Run()
		{
			_graph.RecalcNodeEdgeData();
			List<HMANode> nodes = new List<HMANode>();
			HMANodeIterator iter = _graph.GetNodes(false);
			while (iter.HasNext())
				nodes.Add(iter.Next());
			// Sources first, then the nodes whose edges mostly leave them.
			nodes.Sort(delegate(HMANode a, HMANode b)
			{
				float ka = a.GetOutPriority() - a.GetInPriority();
				float kb = b.GetOutPriority() - b.GetInPriority();
				bool sa = a.GetInPriority() == 0;
				bool sb = b.GetInPriority() == 0;
				if (sa != sb)
					return sa ? -1 : 1;
				return kb.CompareTo(ka);
			});
			List<HMAEdge> toReverse = new List<HMAEdge>();
			foreach (HMANode node in nodes)
			{
				if (!_state.ContainsKey(node))
					Visit(node, toReverse);
			}
			foreach (HMAEdge edge in toReverse)
			{
				edge.Reverse();
				edge.MarkReversed();
			}
			_graph.RecalcNodeEdgeData();
		}

		private void Visit(HMANode start, List<HMAEdge> toReverse)
		{
			// An iterative depth-first search: 1 = on the path, 2 = done.
			Stack<KeyValuePair<HMANode, HMAEdgeIterator>> stack = new Stack<KeyValuePair<HMANode, HMAEdgeIterator>>();
			_state[start] = 1;
			stack.Push(new KeyValuePair<HMANode, HMAEdgeIterator>(start, start.GetOutEdges()));
			while (stack.Count > 0)
			{
				KeyValuePair<HMANode, HMAEdgeIterator> top = stack.Peek();
				if (!top.Value.HasNext())
				{
					_state[top.Key] = 2;
					stack.Pop();
					continue;
				}
				HMAEdge edge = top.Value.Next();
				if (edge.IsSelfLoop())
					continue;
				HMANode target = edge.GetHMATarget();
				int state;
				if (!_state.TryGetValue(target, out state))
				{
					_state[target] = 1;
					stack.Push(new KeyValuePair<HMANode, HMAEdgeIterator>(target, target.GetOutEdges()));
				}
				else if (state == 1 && !edge.IsUnbreakable())
				{
					toReverse.Add(edge);
				}
			}
		}
	}
}
