using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout.Leveling;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout
{
	/// <summary>
	/// Gives each node its level. The links are edges of a leveling graph, made acyclic by
	/// reversing the cheapest edges that close cycles; the level constraints then add edges
	/// (zero span for nodes on one level) and ranges; each node gets the smallest level these
	/// allow. A node asked for the last level (south extremity) goes there at the end.
	/// </summary>
	internal sealed class CalcLevelingAlgorithm
	{
		private HGraph _graph;
		private ConstraintManager _manager;
		private HLVGraph _lvGraph = new HLVGraph();
		private Dictionary<HNode, HLVNode> _map = new Dictionary<HNode, HLVNode>();

		internal CalcLevelingAlgorithm(HGraph graph, ConstraintManager manager)
		{
			_graph = graph;
			_manager = manager;
		}

		internal void Run()
		{
			HierarchicalLayout layout = _graph.GetLayout();
			_graph.GetPercController().StartStep(10, 1);
			bool specLevels = false;
			HNodeIterator nodes = _graph.GetNodes();
			while (nodes.HasNext())
			{
				HNode node = nodes.Next();
				HLVNode lv = new HLVNode(node);
				int spec = layout.GetSpecNodeLevelIndex(node.GetNodeObject());
				if (spec >= 0)
				{
					lv.RestrictLevels(spec, spec);
					specLevels = true;
				}
				_lvGraph.AddNode(lv);
				_map[node] = lv;
			}
			Dictionary<HLVEdge, HLink> edges = new Dictionary<HLVEdge, HLink>();
			HLinkIterator links = _graph.GetLinks();
			while (links.HasNext())
			{
				HLink link = links.Next();
				if (link.IsSelfLoop())
					continue;
				HLVEdge edge = new HLVEdge(link.GetPriority(), 1);
				_lvGraph.AddEdge(edge, _map[link.GetFrom()], _map[link.GetTo()]);
				edges[edge] = link;
			}
			new ILOG.Diagrammer.GraphLayout.Internal.HLayout.MakeAcyclic.HMAMakeAcyclic(_lvGraph).Run();
			foreach (KeyValuePair<HLVEdge, HLink> pair in edges)
				pair.Value.SetReversed(pair.Key.IsReversed());
			List<HNode> south = new List<HNode>();
			if (_manager != null)
				_manager.AddLevelingConstraints(_graph, this, south);
			_lvGraph.UpdatePropagationFlags();
			new HLVLeveling(_lvGraph).Run();
			if (specLevels)
			{
				// Levels asked for are absolute: the leveling moved everything up to start at
				// 0, which is undone.
				int shift = 0;
				foreach (KeyValuePair<HNode, HLVNode> pair in _map)
				{
					int spec = layout.GetSpecNodeLevelIndex(pair.Key.GetNodeObject());
					if (spec >= 0)
						shift = Math.Max(shift, spec - pair.Value.GetLevel());
				}
				foreach (HLVNode lv in _map.Values)
					lv.SetLevel(lv.GetLevel() + shift);
			}
			int maxLevel = 0;
			foreach (KeyValuePair<HNode, HLVNode> pair in _map)
			{
				pair.Key.SetLevelNumber(pair.Value.GetLevel());
				maxLevel = Math.Max(maxLevel, pair.Value.GetLevel());
			}
			foreach (HNode node in south)
				node.SetLevelNumber(maxLevel);
			_graph.GetPercController().AddPoints(1);
		}

		internal HLVNode GetLevelingNode(HNode node)
		{
			HLVNode lv;
			return node != null && _map.TryGetValue(node, out lv) ? lv : null;
		}

		/// <summary>
		/// Asks <paramref name="second"/> to lie at least <paramref name="span"/> levels below
		/// <paramref name="first"/> (0: on the same level or below).
		/// </summary>
		internal void AddSpan(HNode first, HNode second, int span)
		{
			HLVNode a = GetLevelingNode(first);
			HLVNode b = GetLevelingNode(second);
			if (a == null || b == null || a == b)
				return;
			HLVEdge edge = new HLVEdge(float.MaxValue, span);
			edge.MakeUnbreakable();
			_lvGraph.AddEdge(edge, a, b);
		}

		/// <summary>
		/// A first level kept free is never needed: links leave their source downwards or are
		/// reversed.
		/// </summary>
		internal bool NeedFirstBypassLevel()
		{
			return false;
		}

		internal void Clean()
		{
			_map.Clear();
			_lvGraph = null;
		}
	}

	/// <summary>
	/// Builds the levels: the nodes of each level, and for each link that does not join two
	/// consecutive levels the dummy nodes it passes through (a link between two nodes of one
	/// level goes through a dummy node of the next level). The first order of each level
	/// follows the drawing in incremental mode, else the order of the parents.
	/// </summary>
	internal sealed class BuildLevelsAlgorithm : HGraphAlgorithm
	{
		internal BuildLevelsAlgorithm(HGraph graph)
		{
			Init(graph);
		}

		public override void Run()
		{
			HGraph graph = GetGraph();
			GetPercController().StartStep(5, 1);
			int levelFlow = graph.GetLevelFlow();
			int maxLevel = 0;
			List<HNode> realNodes = new List<HNode>();
			HNodeIterator iter = graph.GetNodes();
			while (iter.HasNext())
			{
				HNode node = iter.Next();
				realNodes.Add(node);
				maxLevel = Math.Max(maxLevel, node.GetLevelNumber());
			}
			List<List<HNode>> levels = new List<List<HNode>>();
			for (int i = 0; i <= maxLevel; i++)
				levels.Add(new List<HNode>());
			foreach (HNode node in realNodes)
				levels[node.GetLevelNumber()].Add(node);
			List<HLink> linkList = new List<HLink>();
			HLinkIterator links = graph.GetLinks();
			while (links.HasNext())
				linkList.Add(links.Next());
			foreach (HLink link in linkList)
			{
				if (link.IsSelfLoop())
					continue;
				int lf = link.GetFrom().GetLevelNumber();
				int lt = link.GetTo().GetLevelNumber();
				if (lf == lt)
				{
					// Through a dummy node of the next level.
					if (lf + 1 >= levels.Count)
						levels.Add(new List<HNode>());
					HNode dummy = NewDummy(link, lf + 1, levels);
					graph.AppendSegment(link, link.GetFrom(), dummy, false);
					graph.AppendSegment(link, link.GetTo(), dummy, true);
					continue;
				}
				bool reversed = lf > lt;
				int step = reversed ? -1 : 1;
				HNode previous = link.GetFrom();
				for (int level = lf + step; level != lt; level += step)
				{
					HNode dummy = NewDummy(link, level, levels);
					if (reversed)
						graph.AppendSegment(link, dummy, previous, true);
					else
						graph.AppendSegment(link, previous, dummy, false);
					previous = dummy;
				}
				if (reversed)
					graph.AppendSegment(link, link.GetTo(), previous, true);
				else
					graph.AppendSegment(link, previous, link.GetTo(), false);
			}
			for (int i = 0; i < levels.Count; i++)
			{
				HLevel level = new HLevel(i);
				level.SetNodesField(InitialOrder(levels[i], i, levelFlow).ToArray());
				level.UpdateInfo();
				graph.AddLevel(level);
			}
			GetPercController().AddPoints(1);
		}

		private HNode NewDummy(HLink link, int level, List<List<HNode>> levels)
		{
			HNode dummy = new HNode(link);
			dummy.SetLevelNumber(level);
			// A dummy starts between the ends of its link.
			HLayoutUtil.SetDummyStart(dummy, link, GetGraph().GetLevelFlow());
			GetGraph().AddNode(dummy);
			levels[level].Add(dummy);
			return dummy;
		}

		/// <summary>
		/// The first order of a level: the nodes given a position first at it; the others by
		/// their place in the drawing (incremental mode) or after their parents.
		/// </summary>
		private List<HNode> InitialOrder(List<HNode> nodes, int level, int levelFlow)
		{
			HGraph graph = GetGraph();
			HierarchicalLayout layout = graph.GetLayout();
			bool incremental = graph.IsIncrementalMode();
			for (int i = 0; i < nodes.Count; i++)
			{
				HNode node = nodes[i];
				// Incremental mode: the place in the drawing; else after the parents (the
				// mean position of the neighbours in the level above), the others at the end.
				float key;
				if (incremental)
					key = node.GetCenter(levelFlow);
				else
				{
					float sum = 0;
					int count = 0;
					foreach (HSegment segment in node._segmentsTo)
					{
						if (segment.GetFrom().GetLevelNumber() == level - 1)
						{
							sum += segment.GetFrom().GetPositionInLevel();
							count++;
						}
					}
					key = count > 0 ? sum / count : nodes.Count + i;
				}
				node.SetSortValue(key);
			}
			List<HNode> sorted = new List<HNode>(nodes);
			HLayoutUtil.StableSort(sorted);
			HLayoutUtil.ApplySpecPositions(sorted, layout);
			for (int i = 0; i < sorted.Count; i++)
				sorted[i].SetPositionInLevel(i);
			return sorted;
		}
	}

	/// <summary>
	/// Helpers shared by the steps of the hierarchical layout.
	/// </summary>
	internal static class HLayoutUtil
	{
		/// <summary>
		/// Puts a dummy node of <paramref name="link"/> between the ends of the link (by the
		/// fraction of the levels it lies between).
		/// </summary>
		internal static void SetDummyStart(HNode dummy, HLink link, int levelFlow)
		{
			HNode from = link.GetFrom();
			HNode to = link.GetTo();
			int lf = from.GetLevelNumber();
			int lt = to.GetLevelNumber();
			float f = lf == lt ? 0.5f : (dummy.GetLevelNumber() - lf) / (float)(lt - lf);
			dummy.SetCoord(levelFlow, from.GetCenter(levelFlow) + (to.GetCenter(levelFlow) - from.GetCenter(levelFlow)) * f);
		}

		/// <summary>
		/// Sorts nodes by their sort value, keeping the order of equal ones.
		/// </summary>
		internal static void StableSort(List<HNode> nodes)
		{
			HNode[] array = nodes.ToArray();
			new HNodeSort().Sort(array);
			nodes.Clear();
			nodes.AddRange(array);
		}

		/// <summary>
		/// Moves the nodes given a position index to that position.
		/// </summary>
		internal static void ApplySpecPositions(List<HNode> nodes, HierarchicalLayout layout)
		{
			List<KeyValuePair<int, HNode>> placed = new List<KeyValuePair<int, HNode>>();
			for (int i = nodes.Count - 1; i >= 0; i--)
			{
				HNode node = nodes[i];
				if (node.IsDummyNode())
					continue;
				int spec = layout.GetSpecNodePositionIndex(node.GetNodeObject());
				if (spec >= 0)
				{
					placed.Add(new KeyValuePair<int, HNode>(spec, node));
					nodes.RemoveAt(i);
				}
			}
			placed.Sort(delegate(KeyValuePair<int, HNode> a, KeyValuePair<int, HNode> b) { return a.Key.CompareTo(b.Key); });
			foreach (KeyValuePair<int, HNode> pair in placed)
				nodes.Insert(Math.Min(pair.Key, nodes.Count), pair.Value);
		}

		/// <summary>
		/// The number of crossings of the segments between two levels.
		/// </summary>
		internal static int CountCrossings(HLevel upper)
		{
			List<int[]> pairs = new List<int[]>();
			foreach (HNode node in upper.GetNodesField())
			{
				foreach (HSegment segment in node._segmentsFrom)
				{
					if (segment.GetTo().GetLevelNumber() == upper.GetLevelNumber() + 1)
						pairs.Add(new int[] { node.GetPositionInLevel(), segment.GetTo().GetPositionInLevel() });
				}
			}
			int crossings = 0;
			for (int i = 0; i < pairs.Count; i++)
			{
				for (int j = i + 1; j < pairs.Count; j++)
				{
					if ((pairs[i][0] - pairs[j][0]) * (pairs[i][1] - pairs[j][1]) < 0)
						crossings++;
				}
			}
			return crossings;
		}

		internal static int CountCrossings(List<HLevel> levels)
		{
			int crossings = 0;
			for (int i = 0; i + 1 < levels.Count; i++)
				crossings += CountCrossings(levels[i]);
			return crossings;
		}

		/// <summary>
		/// The distance wanted between two neighbouring nodes of a level.
		/// </summary>
		internal static float GetGap(HGraph graph, HNode a, HNode b)
		{
			int levelFlow = graph.GetLevelFlow();
			if (a.IsDummyNode() && b.IsDummyNode())
				return graph.GetMinDistBetweenLinks(levelFlow);
			if (a.IsDummyNode() || b.IsDummyNode())
				return graph.GetMinDistBetweenNodeAndLink(levelFlow);
			return graph.GetMinDistBetweenNodes(levelFlow);
		}
	}

	/// <summary>
	/// Relative position constraints (side by side, relative positions, group spreads) are not
	/// in this build (see the README): there are no nets of them to build.
	/// </summary>
	internal sealed class BuildRelPosNetsAlgorithm : HGraphAlgorithm
	{
		private ConstraintManager _manager;

		internal BuildRelPosNetsAlgorithm(HGraph graph, ConstraintManager manager)
		{
			Init(graph);
			_manager = manager;
		}

		public override void Run()
		{
			GetPercController().StartStep(1, 1);
			GetPercController().AddPoints(1);
		}
	}

	/// <summary>
	/// Orders the nodes of each level to reduce link crossings: sweeps down and up put each
	/// node at the mean position of its neighbours in the level before; the best order seen is
	/// kept. Nodes given a position index keep it; nodes asked for the west or east extremity
	/// go first or last.
	/// </summary>
	internal class CrossingReductionAlgorithm : HGraphAlgorithm
	{
		internal CrossingReductionAlgorithm(HGraph graph)
		{
			Init(graph);
		}

		public override void Run()
		{
			HGraph graph = GetGraph();
			List<HLevel> levels = graph.Levels;
			GetPercController().StartStep(15, 1);
			if (graph.IsIncrementalMode() && !graph.IsCrossingReductionDuringIncremental())
			{
				ApplyExtremities();
				return;
			}
			int sweeps = Math.Max(1, graph.GetLayout().NumberOfLinkCrossingSweeps) * 2;
			HNode[][] best = Save(levels);
			int bestCrossings = HLayoutUtil.CountCrossings(levels);
			for (int sweep = 0; sweep < sweeps && bestCrossings > 0; sweep++)
			{
				bool down = sweep % 2 == 0;
				if (down)
				{
					for (int i = 1; i < levels.Count; i++)
						OrderByBarycenter(levels[i], true);
				}
				else
				{
					for (int i = levels.Count - 2; i >= 0; i--)
						OrderByBarycenter(levels[i], false);
				}
				int crossings = HLayoutUtil.CountCrossings(levels);
				if (crossings < bestCrossings)
				{
					bestCrossings = crossings;
					best = Save(levels);
				}
				if (!graph.GetLayout().MayContinue())
					break;
			}
			Restore(levels, best);
			ApplyExtremities();
			GetPercController().AddPoints(1);
			LayoutStepPerformed();
		}

		private static HNode[][] Save(List<HLevel> levels)
		{
			HNode[][] result = new HNode[levels.Count][];
			for (int i = 0; i < levels.Count; i++)
				result[i] = (HNode[])levels[i].GetNodesField().Clone();
			return result;
		}

		private static void Restore(List<HLevel> levels, HNode[][] saved)
		{
			for (int i = 0; i < levels.Count; i++)
			{
				levels[i].SetNodesField(saved[i]);
				levels[i].UpdateInfo();
			}
		}

		/// <summary>
		/// Sorts a level by the mean position of the neighbours of its nodes in the level above
		/// (or below).
		/// </summary>
		private void OrderByBarycenter(HLevel level, bool fromAbove)
		{
			HNode[] nodes = level.GetNodesField();
			foreach (HNode node in nodes)
			{
				float sum = 0;
				int count = 0;
				List<HSegment> segments = fromAbove ? node._segmentsTo : node._segmentsFrom;
				foreach (HSegment segment in segments)
				{
					HNode other = segment.GetOpposite(node);
					if (Math.Abs(other.GetLevelNumber() - node.GetLevelNumber()) != 1)
						continue;
					sum += other.GetPositionInLevel();
					count++;
				}
				node.SetSortValue(count > 0 ? sum / count : node.GetPositionInLevel());
			}
			List<HNode> sorted = new List<HNode>(nodes);
			HLayoutUtil.StableSort(sorted);
			HLayoutUtil.ApplySpecPositions(sorted, GetGraph().GetLayout());
			level.SetNodesField(sorted.ToArray());
			level.UpdateInfo();
		}

		/// <summary>
		/// Puts the nodes asked for the west (east) extremity first (last) of their level.
		/// </summary>
		private void ApplyExtremities()
		{
			ConstraintManager manager = GetGraph().GetLayout().GetConstraintManager();
			if (manager == null)
				return;
			foreach (HLevel level in GetGraph().Levels)
			{
				List<HNode> nodes = new List<HNode>(level.GetNodesField());
				List<HNode> west = new List<HNode>();
				List<HNode> east = new List<HNode>();
				foreach (HNode node in nodes)
				{
					if (node.IsDummyNode())
						continue;
					HierarchicalLayoutSide side = manager.GetExtremitySide(node.GetNodeObject());
					if (side == HierarchicalLayoutSide.West)
						west.Add(node);
					else if (side == HierarchicalLayoutSide.East)
						east.Add(node);
				}
				if (west.Count == 0 && east.Count == 0)
					continue;
				foreach (HNode node in west)
					nodes.Remove(node);
				foreach (HNode node in east)
					nodes.Remove(node);
				nodes.InsertRange(0, west);
				nodes.AddRange(east);
				level.SetNodesField(nodes.ToArray());
				level.UpdateInfo();
			}
		}
	}

	/// <summary>
	/// The crossing reduction of a graph with swim lanes: the same ordering, run only when the
	/// graph has swim lanes.
	/// </summary>
	internal sealed class CrossRedSwimLaneAlgorithm : CrossingReductionAlgorithm
	{
		internal CrossRedSwimLaneAlgorithm(HGraph graph)
			: base(graph)
		{
		}
	}

	/// <summary>
	/// Swaps neighbouring nodes of the lower level while that removes crossings with the upper
	/// level.
	/// </summary>
	internal sealed class CrossingReductionSwapAlgorithm : HLevelAlgorithm
	{
		public override void Run()
		{
			HLevel upper = GetUpperLevel();
			HLevel lower = GetLowerLevel();
			HierarchicalLayout layout = GetGraph().GetLayout();
			bool improved = true;
			int rounds = lower.GetNodesCount();
			while (improved && rounds-- > 0)
			{
				improved = false;
				HNode[] nodes = lower.GetNodesField();
				for (int i = 0; i + 1 < nodes.Length; i++)
				{
					if (IsPinned(nodes[i], layout) || IsPinned(nodes[i + 1], layout))
						continue;
					int before = HLayoutUtil.CountCrossings(upper);
					Swap(lower, i);
					int after = HLayoutUtil.CountCrossings(upper);
					if (after < before)
						improved = true;
					else
						Swap(lower, i);
				}
			}
		}

		private static bool IsPinned(HNode node, HierarchicalLayout layout)
		{
			return !node.IsDummyNode() && layout.GetSpecNodePositionIndex(node.GetNodeObject()) >= 0;
		}

		private static void Swap(HLevel level, int i)
		{
			HNode[] nodes = level.GetNodesField();
			HNode tmp = nodes[i];
			nodes[i] = nodes[i + 1];
			nodes[i + 1] = tmp;
			level.UpdateInfo();
		}
	}

	/// <summary>
	/// Gives room beside the nodes whose links leave or enter them by an east or west side:
	/// such a link needs the node-link distance between the node and its neighbour.
	/// </summary>
	internal sealed class EastWestExpansionAlgorithm : HGraphAlgorithm
	{
		internal EastWestExpansionAlgorithm(HGraph graph)
		{
			Init(graph);
		}

		public override void Run()
		{
			HGraph graph = GetGraph();
			GetPercController().StartStep(graph._percForEastWestExpansion, 1);
			float room = graph.GetMinDistBetweenNodeAndLink(graph.GetLevelFlow());
			HLinkIterator links = graph.GetLinks();
			while (links.HasNext())
			{
				HLink link = links.Next();
				if (link.GetOrigFromPortSide() == 1 || link.GetOrigFromPortSide() == 3)
					graph.AddSideRoom(link.GetFrom(), link.GetOrigFromPortSide(), room);
				if (link.GetOrigToPortSide() == 1 || link.GetOrigToPortSide() == 3)
					graph.AddSideRoom(link.GetTo(), link.GetOrigToPortSide(), room);
			}
			GetPercController().AddPoints(1);
		}
	}

	/// <summary>
	/// Places the swim lanes of the graph. Swim lanes come only from swim lane constraints,
	/// which are not in this build (see the README), so a graph has none to place.
	/// </summary>
	internal sealed class SwimLanePlacementAlgorithm
	{
		private HGraph _graph;
		private bool _useConnectionPoints;

		internal SwimLanePlacementAlgorithm(HGraph graph)
		{
			_graph = graph;
		}

		internal void SetUseConnectionPoints(bool flag)
		{
			_useConnectionPoints = flag;
		}

		internal void CalcSwimLaneBorders(bool final)
		{
		}

		internal void CalcSwimLaneBounds()
		{
		}

		internal void CalcFinalSwimLaneBounds()
		{
		}

		internal void Clean()
		{
			_graph = null;
		}
	}

	/// <summary>
	/// Computes the coordinates of the nodes. Along the flow, each level gets a band as deep
	/// as its deepest node, the bands separated by the distance between levels, and the nodes
	/// are justified in their band. Across the flow, the nodes of each level keep their order
	/// and their distances, and sweeps down and up move each node as close as they can to the
	/// mean of its neighbours in the level before (an order-preserving least-squares fit, in
	/// which dummy nodes weigh more, so that long links run straight, and fixed nodes do not
	/// move).
	/// </summary>
	internal sealed class NodePlacementAlgorithm : HGraphAlgorithm
	{
		private SwimLanePlacementAlgorithm _swimLanes;
		private Dictionary<HNode, float> _previous = new Dictionary<HNode, float>();

		internal NodePlacementAlgorithm(HGraph graph, SwimLanePlacementAlgorithm swimLanes)
		{
			Init(graph);
			_swimLanes = swimLanes;
		}

		public override void Run()
		{
			HGraph graph = GetGraph();
			GetPercController().StartStep(20, 1);
			int levelFlow = graph.GetLevelFlow();
			List<HLevel> levels = graph.Levels;
			foreach (HLevel level in levels)
			{
				foreach (HNode node in level.GetNodesField())
					_previous[node] = node.GetCenter(levelFlow);
			}
			PlaceAlongFlow();
			foreach (HLevel level in levels)
				Pack(level);
			for (int pass = 0; pass < 8; pass++)
			{
				bool down = pass % 2 == 0;
				if (down)
				{
					for (int i = 1; i < levels.Count; i++)
						Balance(levels[i], true);
				}
				else
				{
					for (int i = levels.Count - 2; i >= 0; i--)
						Balance(levels[i], false);
				}
			}
			GetPercController().AddPoints(1);
			LayoutStepPerformed();
		}

		/// <summary>
		/// The bands of the levels along the flow.
		/// </summary>
		private void PlaceAlongFlow()
		{
			HGraph graph = GetGraph();
			int edgeFlow = graph.GetEdgeFlow();
			float gap = Math.Max(graph.GetMinDistBetweenNodes(edgeFlow), 2 * graph.GetMinDistBetweenNodeAndLink(edgeFlow));
			float coord = 0;
			foreach (HLevel level in graph.Levels)
			{
				float size = 0;
				foreach (HNode node in level.GetNodesField())
				{
					if (!node.IsDummyNode())
						size = Math.Max(size, node.GetSize(edgeFlow));
				}
				level.SetCoord(edgeFlow, coord);
				level.SetSize(edgeFlow, size);
				foreach (HNode node in level.GetNodesField())
				{
					float room = size - node.GetSize(edgeFlow);
					float c = coord + room / 2;
					if (graph.GetLevelJustification() < 0)
						c = coord;
					else if (graph.GetLevelJustification() > 0)
						c = coord + room;
					node.SetCoord(edgeFlow, c);
				}
				coord += size + gap;
			}
		}

		private float GetGap(HNode a, HNode b)
		{
			HGraph graph = GetGraph();
			float gap = HLayoutUtil.GetGap(graph, a, b);
			gap += graph.GetSideRoom(a, 1) + graph.GetSideRoom(b, 3);
			return gap;
		}

		/// <summary>
		/// The nodes of a level side by side from their order, at their distances.
		/// </summary>
		private void Pack(HLevel level)
		{
			int levelFlow = GetGraph().GetLevelFlow();
			HNode[] nodes = level.GetNodesField();
			float coord = 0;
			for (int i = 0; i < nodes.Length; i++)
			{
				if (i > 0)
					coord += GetGap(nodes[i - 1], nodes[i]);
				if (nodes[i].IsFixed())
					coord = Math.Max(coord, nodes[i].GetCoord(levelFlow));
				nodes[i].SetCoord(levelFlow, coord);
				coord += nodes[i].GetSize(levelFlow);
			}
		}

		/// <summary>
		/// Moves the nodes of a level towards the mean centers of their neighbours in the level
		/// above (or below), keeping their order and distances.
		/// </summary>
		private void Balance(HLevel level, bool fromAbove)
		{
			HGraph graph = GetGraph();
			int levelFlow = graph.GetLevelFlow();
			bool incremental = graph.IsIncrementalMode() && graph.IsIncrementalAbsoluteLevelPositioning();
			HNode[] nodes = level.GetNodesField();
			int n = nodes.Length;
			if (n == 0)
				return;
			float[] wanted = new float[n];
			float[] weight = new float[n];
			float[] offset = new float[n];
			float[] halfSize = new float[n];
			for (int i = 0; i < n; i++)
			{
				HNode node = nodes[i];
				halfSize[i] = node.GetSize(levelFlow) / 2;
				float sum = 0;
				int count = 0;
				List<HSegment> segments = fromAbove ? node._segmentsTo : node._segmentsFrom;
				foreach (HSegment segment in segments)
				{
					HNode other = segment.GetOpposite(node);
					sum += other.GetCenter(levelFlow);
					count++;
				}
				float current = node.GetCenter(levelFlow);
				float target = count > 0 ? sum / count : current;
				if (incremental && !node.IsDummyNode())
					target = (target + _previous[node]) / 2;
				wanted[i] = target;
				weight[i] = node.IsDummyNode() ? 4f : (count > 0 ? 1f : 0.1f);
				if (node.IsFixed())
				{
					wanted[i] = current;
					weight[i] = 1e6f;
				}
				// The smallest distance between the centers of this node and the first one.
				if (i > 0)
					offset[i] = offset[i - 1] + halfSize[i - 1] + GetGap(nodes[i - 1], node) + halfSize[i];
			}
			// Isotonic regression (pool adjacent violators) of wanted - offset.
			float[] value = new float[n];
			float[] blockWeight = new float[n];
			int[] blockStart = new int[n];
			int blocks = 0;
			for (int i = 0; i < n; i++)
			{
				value[blocks] = wanted[i] - offset[i];
				blockWeight[blocks] = weight[i];
				blockStart[blocks] = i;
				blocks++;
				while (blocks > 1 && value[blocks - 2] > value[blocks - 1])
				{
					float w = blockWeight[blocks - 2] + blockWeight[blocks - 1];
					value[blocks - 2] = (value[blocks - 2] * blockWeight[blocks - 2] + value[blocks - 1] * blockWeight[blocks - 1]) / w;
					blockWeight[blocks - 2] = w;
					blocks--;
				}
			}
			for (int b = 0; b < blocks; b++)
			{
				int end = b + 1 < blocks ? blockStart[b + 1] : n;
				for (int i = blockStart[b]; i < end; i++)
					nodes[i].SetCenter(levelFlow, value[b] + offset[i]);
			}
		}
	}

	/// <summary>
	/// Sorts the segments of each node by the position of their other end in its level.
	/// </summary>
	internal sealed class SortAdjacenciesAlgorithm : HGraphAlgorithm
	{
		internal SortAdjacenciesAlgorithm(HGraph graph)
		{
			Init(graph);
		}

		public override void Run()
		{
			HNodeIterator nodes = GetGraph().GetNodes();
			while (nodes.HasNext())
			{
				HNode node = nodes.Next();
				node._segmentsFrom.Sort(delegate(HSegment a, HSegment b)
				{
					return a.GetTo().GetPositionInLevel().CompareTo(b.GetTo().GetPositionInLevel());
				});
				node._segmentsTo.Sort(delegate(HSegment a, HSegment b)
				{
					return a.GetFrom().GetPositionInLevel().CompareTo(b.GetFrom().GetPositionInLevel());
				});
			}
		}
	}

	/// <summary>
	/// Sorts the segments of each node by the coordinate (across the flow) of their other
	/// end.
	/// </summary>
	internal sealed class SortAdjByCoordAlgorithm : HGraphAlgorithm
	{
		internal SortAdjByCoordAlgorithm(HGraph graph)
		{
			Init(graph);
		}

		public override void Run()
		{
			int levelFlow = GetGraph().GetLevelFlow();
			HNodeIterator nodes = GetGraph().GetNodes();
			while (nodes.HasNext())
			{
				HNode node = nodes.Next();
				node._segmentsFrom.Sort(delegate(HSegment a, HSegment b)
				{
					return a.GetToCoord(levelFlow).CompareTo(b.GetToCoord(levelFlow));
				});
				node._segmentsTo.Sort(delegate(HSegment a, HSegment b)
				{
					return a.GetFromCoord(levelFlow).CompareTo(b.GetFromCoord(levelFlow));
				});
			}
		}
	}

	/// <summary>
	/// Computes where the segments meet the nodes of the model: on the side of the node
	/// towards the next level (or the previous one, or the side a port asks for), at its
	/// middle (centered), where the line towards the other end leaves the node (clipped), or
	/// spread evenly along the side in the order of the segments (evenly spaced).
	/// </summary>
	internal sealed class CalcConnectors
	{
		private HGraph _graph;
		private Dictionary<HLink, float[][]> _eastWestPoints = new Dictionary<HLink, float[][]>();

		internal CalcConnectors(HGraph graph)
		{
			_graph = graph;
		}

		internal void Run()
		{
			HNodeIterator nodes = _graph.GetNodes();
			while (nodes.HasNext())
			{
				HNode node = nodes.Next();
				if (node.IsDummyNode())
					continue;
				SetPoints(node, node._segmentsFrom, true);
				SetPoints(node, node._segmentsTo, false);
			}
			_graph.GetLayout().OnLayoutStepPerformedIfNeeded();
		}

		/// <summary>
		/// The side of <paramref name="node"/> a segment meets it by, in the frame of the flow
		/// (0 towards the previous level, 2 towards the next, 1 and 3 across).
		/// </summary>
		private int GetSide(HNode node, HSegment segment, bool leaving)
		{
			HLink link = segment.GetOwnerLink();
			int side = -1;
			if (link.GetFrom() == node && link.GetStartSegment() == segment)
				side = link.GetOrigFromPortSide();
			else if (link.GetTo() == node && link.GetEndSegment() == segment)
				side = link.GetOrigToPortSide();
			if (side < 0)
				side = leaving ? 2 : 0;
			return side;
		}

		private void SetPoints(HNode node, List<HSegment> segments, bool leaving)
		{
			int style = _graph.GetConnectorStyle();
			Dictionary<int, List<HSegment>> bySide = new Dictionary<int, List<HSegment>>();
			foreach (HSegment segment in segments)
			{
				int side = GetSide(node, segment, leaving);
				List<HSegment> list;
				if (!bySide.TryGetValue(side, out list))
					bySide[side] = list = new List<HSegment>();
				list.Add(segment);
			}
			foreach (KeyValuePair<int, List<HSegment>> pair in bySide)
			{
				List<HSegment> list = pair.Value;
				for (int k = 0; k < list.Count; k++)
				{
					HSegment segment = list[k];
					float[] point;
					if (style == HGraph.ClippedConnectors && (pair.Key == 0 || pair.Key == 2))
						point = Clip(node, Opposite(segment, node));
					else
					{
						float fraction = style == HGraph.EvenlySpacedConnectors ? (k + 1f) / (list.Count + 1f) : 0.5f;
						point = SidePoint(node, pair.Key, fraction);
					}
					if (leaving)
						segment.SetFromPoint(point[0], point[1]);
					else
						segment.SetToPoint(point[0], point[1]);
				}
			}
		}

		/// <summary>
		/// The center of the node at the other end of a segment.
		/// </summary>
		private static float[] Opposite(HSegment segment, HNode node)
		{
			HNode other = segment.GetOpposite(node);
			return new float[] { other.GetCenter(0), other.GetCenter(1) };
		}

		/// <summary>
		/// A point of a side of the node (in the frame of the flow) at a fraction of it.
		/// </summary>
		private float[] SidePoint(HNode node, int side, float fraction)
		{
			int edgeFlow = _graph.GetEdgeFlow();
			int levelFlow = _graph.GetLevelFlow();
			float[] point = new float[2];
			switch (side)
			{
				case 0:
				case 2:
					point[edgeFlow] = side == 0 ? node.GetCoord(edgeFlow) : node.GetCoord(edgeFlow) + node.GetSize(edgeFlow);
					point[levelFlow] = node.GetCoord(levelFlow) + node.GetSize(levelFlow) * fraction;
					break;
				default:
					point[levelFlow] = side == 3 ? node.GetCoord(levelFlow) : node.GetCoord(levelFlow) + node.GetSize(levelFlow);
					point[edgeFlow] = node.GetCoord(edgeFlow) + node.GetSize(edgeFlow) * fraction;
					break;
			}
			return point;
		}

		/// <summary>
		/// Where the line from the center of the node towards <paramref name="target"/> leaves
		/// the node.
		/// </summary>
		private static float[] Clip(HNode node, float[] target)
		{
			float cx = node.GetCenter(0);
			float cy = node.GetCenter(1);
			float dx = target[0] - cx;
			float dy = target[1] - cy;
			if (dx == 0 && dy == 0)
				return new float[] { cx, cy };
			float kx = dx != 0 ? node.GetSize(0) / 2 / Math.Abs(dx) : float.MaxValue;
			float ky = dy != 0 ? node.GetSize(1) / 2 / Math.Abs(dy) : float.MaxValue;
			float k = Math.Min(kx, ky);
			return new float[] { cx + dx * k, cy + dy * k };
		}

		/// <summary>
		/// Clips again the connection point at the source of a link (after bends were added
		/// next to it).
		/// </summary>
		internal void CalcFromClippedConnector(HLink link)
		{
			HSegment segment = link.GetStartSegment();
			if (segment == null)
				return;
			HNode node = link.GetFrom();
			bool atFrom = segment.GetFrom() == node;
			float[] point = Clip(node, Opposite(segment, node));
			if (atFrom)
				segment.SetFromPoint(point[0], point[1]);
			else
				segment.SetToPoint(point[0], point[1]);
		}

		internal void CalcToClippedConnector(HLink link)
		{
			HSegment segment = link.GetEndSegment();
			if (segment == null)
				return;
			HNode node = link.GetTo();
			bool atFrom = segment.GetFrom() == node;
			float[] point = Clip(node, Opposite(segment, node));
			if (atFrom)
				segment.SetFromPoint(point[0], point[1]);
			else
				segment.SetToPoint(point[0], point[1]);
		}

		/// <summary>
		/// The ends of the links between neighbouring nodes of a level: the facing sides of
		/// the two nodes.
		/// </summary>
		internal void FixEastWestPorts()
		{
			HLinkIterator links = _graph.GetLinks();
			while (links.HasNext())
			{
				HLink link = links.Next();
				if (!link.IsEastWestLink())
					continue;
				HNode from = link.GetFrom();
				HNode to = link.GetTo();
				int levelFlow = _graph.GetLevelFlow();
				bool fromFirst = from.GetCenter(levelFlow) <= to.GetCenter(levelFlow);
				_eastWestPoints[link] = new float[][] {
					SidePoint(from, fromFirst ? 1 : 3, 0.5f),
					SidePoint(to, fromFirst ? 3 : 1, 0.5f) };
			}
		}

		internal float[] GetEastWestPoint(HLink link, bool start)
		{
			float[][] points;
			if (!_eastWestPoints.TryGetValue(link, out points))
			{
				HNode node = start ? link.GetFrom() : link.GetTo();
				HNode other = start ? link.GetTo() : link.GetFrom();
				return Clip(node, new float[] { other.GetCenter(0), other.GetCenter(1) });
			}
			return points[start ? 0 : 1];
		}

		/// <summary>
		/// Mirrors and moves the stored ends of the east-west links with the drawing.
		/// </summary>
		internal void Transform(int mirrorAxis, float dx, float dy)
		{
			foreach (float[][] points in _eastWestPoints.Values)
			{
				foreach (float[] p in points)
				{
					if (mirrorAxis >= 0)
						p[mirrorAxis] = -p[mirrorAxis];
					p[0] += dx;
					p[1] += dy;
				}
			}
		}
	}

	/// <summary>
	/// Lines up the dummy nodes of each long link on one coordinate across the flow (the
	/// median of them) where the neighbours in each level leave room, so that the link runs
	/// straight between its bends.
	/// </summary>
	internal sealed class StraightenChainAlgorithm : HGraphAlgorithm
	{
		internal StraightenChainAlgorithm(HGraph graph, bool flag)
		{
			Init(graph);
		}

		public override void Run()
		{
			HGraph graph = GetGraph();
			int levelFlow = graph.GetLevelFlow();
			HLinkIterator links = graph.GetLinks();
			while (links.HasNext())
			{
				HLink link = links.Next();
				List<HNode> dummies = new List<HNode>();
				foreach (HNode node in link.GetChain())
				{
					if (node.IsDummyNode() && node.GetLevelNumber() >= 0)
						dummies.Add(node);
				}
				if (dummies.Count < 2)
					continue;
				List<float> centers = new List<float>();
				foreach (HNode d in dummies)
					centers.Add(d.GetCenter(levelFlow));
				centers.Sort();
				float median = centers[centers.Count / 2];
				bool fits = true;
				foreach (HNode d in dummies)
				{
					if (!Fits(graph, d, median))
					{
						fits = false;
						break;
					}
				}
				if (fits)
				{
					foreach (HNode d in dummies)
						d.SetCenter(levelFlow, median);
				}
			}
		}

		/// <summary>
		/// Whether a dummy node can move to <paramref name="center"/> without coming closer to
		/// its neighbours than allowed (or passing them).
		/// </summary>
		private static bool Fits(HGraph graph, HNode dummy, float center)
		{
			int levelFlow = graph.GetLevelFlow();
			HNode[] nodes = graph.Levels[dummy.GetLevelNumber()].GetNodesField();
			int i = dummy.GetPositionInLevel();
			if (i > 0)
			{
				HNode left = nodes[i - 1];
				if (left.GetCoord(levelFlow) + left.GetSize(levelFlow) + HLayoutUtil.GetGap(graph, left, dummy) > center)
					return false;
			}
			if (i + 1 < nodes.Length)
			{
				HNode right = nodes[i + 1];
				if (right.GetCoord(levelFlow) - HLayoutUtil.GetGap(graph, dummy, right) < center)
					return false;
			}
			return true;
		}
	}

	/// <summary>
	/// The forks of orthogonal links. The segments that leave (or enter) one connection
	/// point are given one track by the router, so that they share their first part and split
	/// at the fork; the fork points are then the connection points themselves, and swapping
	/// them with the end points exchanges nothing.
	/// </summary>
	internal sealed class ForkPointAlgorithm
	{
		private HGraph _graph;

		internal ForkPointAlgorithm(HGraph graph)
		{
			_graph = graph;
		}

		internal void Run()
		{
		}

		internal void SwapForkAndEndPoints()
		{
		}

		internal void CreateForks()
		{
		}

		internal void Clean()
		{
			_graph = null;
		}
	}

	/// <summary>
	/// Moves the dummy node next to a node of the model (on an orthogonal link) in line with
	/// the connection point when its neighbours leave room, which saves the link two bends.
	/// </summary>
	internal sealed class OrthLinkRepositionAlgorithm : HLevelAlgorithm
	{
		private HGraph _graph;

		internal OrthLinkRepositionAlgorithm(HGraph graph)
		{
			_graph = graph;
		}

		public override void Run()
		{
			int levelFlow = _graph.GetLevelFlow();
			foreach (HNode node in GetLowerLevel().GetNodesField())
			{
				if (!node.IsDummyNode() || node.GetOwnerLink().GetLinkStyle() != HGraph.OrthogonalStyle)
					continue;
				foreach (HSegment segment in node._segmentsTo)
				{
					if (segment.GetFrom().IsDummyNode())
						continue;
					float target = segment.GetFromCoord(levelFlow);
					if (Fits(node, target))
						node.SetCenter(levelFlow, target);
				}
			}
			_graph.GetPercController().AddPoints(1);
		}

		private bool Fits(HNode dummy, float center)
		{
			int levelFlow = _graph.GetLevelFlow();
			HNode[] nodes = GetLowerLevel().GetNodesField();
			int i = dummy.GetPositionInLevel();
			if (i > 0 && nodes[i - 1].GetCoord(levelFlow) + nodes[i - 1].GetSize(levelFlow) + HLayoutUtil.GetGap(_graph, nodes[i - 1], dummy) > center)
				return false;
			if (i + 1 < nodes.Length && nodes[i + 1].GetCoord(levelFlow) - HLayoutUtil.GetGap(_graph, dummy, nodes[i + 1]) < center)
				return false;
			return true;
		}

		internal override void Clean()
		{
			base.Clean();
		}
	}

	/// <summary>
	/// Routes the orthogonal segments between two levels: each slanted segment goes across
	/// the flow on a track of the space between the levels; the tracks are spread evenly over
	/// that space, and the segments that share a connection point share a track (a fork).
	/// </summary>
	internal sealed class OrthRoutingLevelAlgorithm : HLevelAlgorithm
	{
		private HGraph _graph;

		internal OrthRoutingLevelAlgorithm(HGraph graph)
		{
			_graph = graph;
		}

		public override void Run()
		{
			int edgeFlow = _graph.GetEdgeFlow();
			int levelFlow = _graph.GetLevelFlow();
			HLevel upper = GetUpperLevel();
			HLevel lower = GetLowerLevel();
			float top = upper.GetCoord(edgeFlow) + upper.GetSize(edgeFlow);
			float bottom = lower.GetCoord(edgeFlow);
			// Tracks: one per connection point the slanted segments leave from.
			List<string> keys = new List<string>();
			Dictionary<string, List<HSegment>> groups = new Dictionary<string, List<HSegment>>();
			HSegmentIterator segments = upper.GetSegmentsFrom();
			while (segments.HasNext())
			{
				HSegment segment = segments.Next();
				if (segment.GetOwnerLink().GetLinkStyle() != HGraph.OrthogonalStyle || segment.IsGradientZeroInFlow())
				{
					segment.SetOrthogonalBend(float.MaxValue);
					continue;
				}
				float[] from = segment.GetFromPoint();
				string key = from[0].ToString("R") + ";" + from[1].ToString("R");
				List<HSegment> group;
				if (!groups.TryGetValue(key, out group))
				{
					groups[key] = group = new List<HSegment>();
					keys.Add(key);
				}
				group.Add(segment);
			}
			if (keys.Count == 0)
				return;
			// Tracks in the order of the connection points across the flow.
			keys.Sort(delegate(string a, string b)
			{
				return groups[a][0].GetFromCoord(levelFlow).CompareTo(groups[b][0].GetFromCoord(levelFlow));
			});
			float step = (bottom - top) / (keys.Count + 1);
			for (int i = 0; i < keys.Count; i++)
			{
				float bend = top + step * (i + 1);
				foreach (HSegment segment in groups[keys[i]])
					segment.SetOrthogonalBend(bend);
			}
		}

		internal override void Clean()
		{
			base.Clean();
		}
	}

	/// <summary>
	/// Removes the bends of polyline and straight links that lie on the line between the
	/// points before and after them.
	/// </summary>
	internal sealed class OptimizeLinksAlgorithm : HGraphAlgorithm
	{
		internal OptimizeLinksAlgorithm(HGraph graph)
		{
			Init(graph);
		}

		public override void Run()
		{
			HGraph graph = GetGraph();
			HLinkIterator links = graph.GetLinks();
			while (links.HasNext())
			{
				HLink link = links.Next();
				if (link.GetLinkStyle() == HGraph.OrthogonalStyle || link.Segments.Count < 2)
					continue;
				bool removed = true;
				while (removed)
				{
					removed = false;
					for (int i = 0; i + 1 < link.Segments.Count; i++)
					{
						HSegment a = link.Segments[i];
						HSegment b = link.Segments[i + 1];
						HNode middle = a.GetTo() == b.GetFrom() || a.GetTo() == b.GetTo() ? a.GetTo() : a.GetFrom();
						if (!middle.IsDummyNode())
							continue;
						float[] p = Point(a, middle);
						float[] q = Point(b, middle);
						if (IsOnLine(p, new float[] { middle.GetCenter(0), middle.GetCenter(1) }, q))
						{
							graph.RemoveChainNode(link, i);
							removed = true;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// The end of <paramref name="segment"/> that is not <paramref name="node"/>.
		/// </summary>
		private static float[] Point(HSegment segment, HNode node)
		{
			return segment.GetFrom() == node ? segment.GetToPoint() : segment.GetFromPoint();
		}

		private static bool IsOnLine(float[] a, float[] m, float[] b)
		{
			float cross = (m[0] - a[0]) * (b[1] - a[1]) - (m[1] - a[1]) * (b[0] - a[0]);
			float length = (float)Math.Sqrt((b[0] - a[0]) * (b[0] - a[0]) + (b[1] - a[1]) * (b[1] - a[1]));
			return length > 0 && Math.Abs(cross) / length < 0.5f;
		}
	}

	/// <summary>
	/// Routes the links between neighbouring nodes of a level: straight between their facing
	/// sides.
	/// </summary>
	internal sealed class EastWestLinkRoutingAlgorithm : HGraphAlgorithm
	{
		internal EastWestLinkRoutingAlgorithm(HGraph graph)
		{
			Init(graph);
		}

		public override void Run()
		{
			GetGraph().GetConnectorAlgorithm().FixEastWestPorts();
		}
	}
}
