using System;
using System.Collections.Generic;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout.MakeAcyclic;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.Leveling
{
	/// <summary>
	/// A node of the leveling graph: it stands for a node of the layout (or for the start of a
	/// group of nodes a level constraint propagates to) and receives its level.
	/// </summary>
	internal sealed class HLVNode : HMANode
	{
		private object _data;
		private int _level;
		private int _minLevel;
		private int _maxLevel = int.MaxValue;
		private bool _propagationGroupStart;
		private bool _propagates;

		internal HLVNode(object data)
		{
			_data = data;
		}

		/// <summary>
		/// The node of the layout the leveling node stands for (null for an auxiliary node).
		/// </summary>
		internal object GetData()
		{
			return _data;
		}

		internal int GetLevel()
		{
			return _level;
		}

		internal void SetLevel(int level)
		{
			_level = level;
		}

		internal int GetMinLevel()
		{
			return _minLevel;
		}

		internal int GetMaxLevel()
		{
			return _maxLevel;
		}

		/// <summary>
		/// Restricts the levels the node may take.
		/// </summary>
		internal void RestrictLevels(int minLevel, int maxLevel)
		{
			_minLevel = Math.Max(_minLevel, minLevel);
			_maxLevel = Math.Min(_maxLevel, maxLevel);
		}

		/// <summary>
		/// Marks the node as the start of a group: the level it gets propagates to the nodes of
		/// the group through zero-span edges.
		/// </summary>
		internal void SetPropagationGroupStartNode(bool flag)
		{
			_propagationGroupStart = flag;
		}

		public bool IsPropagationGroupStartNode()
		{
			return _propagationGroupStart;
		}

		internal bool Propagates()
		{
			return _propagates;
		}

		/// <summary>
		/// A group start node propagates its level when edges leave it.
		/// </summary>
		internal void UpdatePropagationFlags()
		{
			_propagates = _propagationGroupStart && _firstOutEdge != null;
		}

		public HLVEdgeIterator GetInEdges()
		{
			return new HLVNodeEdgeIterator(_firstInEdge, true);
		}

		public HLVEdgeIterator GetOutEdges()
		{
			return new HLVNodeEdgeIterator(_firstOutEdge, false);
		}
	}

	internal interface HLVNodeIterator
	{
		bool HasNext();
		HLVNode Next();
	}

	internal interface HLVEdgeIterator
	{
		bool HasNext();
		HLVEdge Next();
	}

	internal sealed class HLVNodeEdgeIterator : HLVEdgeIterator
	{
		private HTBaseEdge _edge;
		private bool _in;

		internal HLVNodeEdgeIterator(HTBaseEdge first, bool incoming)
		{
			_edge = first;
			_in = incoming;
		}

		public bool HasNext()
		{
			return _edge != null;
		}

		public HLVEdge Next()
		{
			HTBaseEdge edge = _edge;
			_edge = _in ? edge._nextInEdge : edge._nextOutEdge;
			return (HLVEdge)edge;
		}
	}

	/// <summary>
	/// Gives the nodes of an acyclic leveling graph their levels: each edge asks its target to
	/// lie at least its minimum span below its source (a zero span keeps them on one level, a
	/// negative span allows the target above); the levels also stay within the range of each
	/// node. The levels are the smallest that meet all of this (a longest-path leveling), then
	/// moved so that the smallest is 0.
	/// </summary>
	internal sealed class HLVLeveling
	{
		private HLVGraph _graph;

		internal HLVLeveling(HLVGraph graph)
		{
			_graph = graph;
		}

		internal void Run()
		{
			List<HLVNode> nodes = new List<HLVNode>();
			HLVNodeIterator iter = _graph.GetNodes(false);
			while (iter.HasNext())
			{
				HLVNode node = iter.Next();
				node.SetLevel(node.GetMinLevel());
				nodes.Add(node);
			}
			// Relaxation: with the zero and negative spans of the constraints the graph is not a
			// plain acyclic one, so the edges are relaxed until nothing moves (bounded by the
			// number of nodes, which a feasible leveling needs at most).
			int rounds = nodes.Count + 1;
			bool changed = true;
			while (changed && rounds-- > 0)
			{
				changed = false;
				HLVEdgeIterator edges = _graph.GetEdges(false);
				while (edges.HasNext())
				{
					HLVEdge edge = edges.Next();
					if (edge.IsSelfLoop())
						continue;
					HLVNode source = edge.GetHLVSource();
					HLVNode target = edge.GetHLVTarget();
					if (edge.GetMinSpan() == int.MinValue)
						continue;
					int wanted = source.GetLevel() + edge.GetMinSpan();
					if (target.GetLevel() < wanted && wanted <= target.GetMaxLevel())
					{
						target.SetLevel(wanted);
						changed = true;
					}
				}
			}
			int min = int.MaxValue;
			foreach (HLVNode node in nodes)
				min = Math.Min(min, node.GetLevel());
			if (min != 0 && min != int.MaxValue)
			{
				foreach (HLVNode node in nodes)
					node.SetLevel(node.GetLevel() - min);
			}
		}
	}
}
