using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout
{
	/// <summary>
	/// The constraints of a <see cref="HierarchicalLayout"/> (a chain through
	/// <see cref="HierarchicalConstraint.GetNext"/>) and the node groups they name. The level
	/// constraints (same level, level range, north and south extremity) are handed to the
	/// leveling; east and west extremities to the ordering of the levels.
	/// </summary>
	internal sealed class ConstraintManager
	{
		private HierarchicalConstraint _first;
		private HierarchicalConstraint _last;
		private int _count;
		private List<HierarchicalNodeGroup> _groups = new List<HierarchicalNodeGroup>();

		internal void AddConstraint(HierarchicalConstraint constraint)
		{
			if (constraint == null)
				throw new ArgumentNullException("constraint");
			constraint.SetNext(null);
			if (_last == null)
				_first = constraint;
			else
				_last.SetNext(constraint);
			_last = constraint;
			_count++;
			constraint.ActAfterAdd(this);
		}

		internal void RemoveConstraint(HierarchicalConstraint constraint)
		{
			HierarchicalConstraint previous = null;
			for (HierarchicalConstraint c = _first; c != null; c = c.GetNext())
			{
				if (c == constraint)
				{
					RemoveAfter(previous);
					return;
				}
				previous = c;
			}
		}

		/// <summary>
		/// Removes the constraint after <paramref name="constraint"/> (the first one when it is
		/// null).
		/// </summary>
		internal void RemoveNextConstraint(HierarchicalConstraint constraint)
		{
			RemoveAfter(constraint);
		}

		private void RemoveAfter(HierarchicalConstraint previous)
		{
			HierarchicalConstraint removed = previous == null ? _first : previous.GetNext();
			if (removed == null)
				return;
			if (previous == null)
				_first = removed.GetNext();
			else
				previous.SetNext(removed.GetNext());
			if (_last == removed)
				_last = previous;
			removed.SetNext(null);
			_count--;
		}

		internal IJavaStyleEnumerator GetConstraints()
		{
			return TranslateUtil.Collection2JavaStyleEnum(ToList());
		}

		private List<HierarchicalConstraint> ToList()
		{
			List<HierarchicalConstraint> list = new List<HierarchicalConstraint>();
			for (HierarchicalConstraint c = _first; c != null; c = c.GetNext())
				list.Add(c);
			return list;
		}

		internal int GetNumberOfConstraints()
		{
			return _count;
		}

		/// <summary>
		/// Removes the constraints that do not hold in <paramref name="model"/> (a node they
		/// name is no longer in it).
		/// </summary>
		internal void ValidateConstraints(IGraphModel model)
		{
			foreach (HierarchicalConstraint c in ToList())
			{
				if (!c.Validate(model))
					RemoveConstraint(c);
			}
		}

		internal void ValidateGroups(IGraphModel model)
		{
			_groups.RemoveAll(delegate(HierarchicalNodeGroup g) { return !g.Validate(model); });
		}

		internal void AddGroup(HierarchicalNodeGroup group)
		{
			if (!_groups.Contains(group))
				_groups.Add(group);
		}

		internal IJavaStyleEnumerator GetGroups()
		{
			return TranslateUtil.Collection2JavaStyleEnum(_groups.ToArray());
		}

		/// <summary>
		/// Checks the constraints against the graph of a layout: a constraint naming a node
		/// that is not in it is left out of this layout.
		/// </summary>
		private void ValidateForLayout(HGraph graph)
		{
			foreach (HierarchicalNodeGroup group in _groups)
				group.ValidateForLayout(graph);
			foreach (HierarchicalConstraint c in ToList())
				c.ValidateForLayout(graph);
		}

		/// <summary>
		/// Hands the level constraints to the leveling: nodes on one level get edges of zero
		/// span both ways, a level range restricts the levels of its nodes, a north extremity
		/// puts its node on the first level; the nodes of a south extremity are returned in
		/// <paramref name="south"/>, to go to the last level.
		/// </summary>
		internal void AddLevelingConstraints(HGraph graph, CalcLevelingAlgorithm leveling, List<HNode> south)
		{
			ValidateForLayout(graph);
			foreach (HierarchicalConstraint c in ToList())
			{
				if (!c.IsValidForLayout())
					continue;
				HierarchicalSameLevelConstraint same = c as HierarchicalSameLevelConstraint;
				if (same != null)
				{
					HNode a = graph.GetNode(same.GetFirstNode());
					HNode b = graph.GetNode(same.GetSecondNode());
					leveling.AddSpan(a, b, 0);
					leveling.AddSpan(b, a, 0);
					continue;
				}
				HierarchicalLevelRangeConstraint range = c as HierarchicalLevelRangeConstraint;
				if (range != null)
				{
					int min = Math.Max(0, range.MinLevel);
					int max = range.MaxLevel < 0 ? int.MaxValue : range.MaxLevel;
					foreach (HNode node in GetNodes(graph, range.GetSubject()))
					{
						Leveling.HLVNode lv = leveling.GetLevelingNode(node);
						if (lv != null)
							lv.RestrictLevels(min, max);
					}
					continue;
				}
				HierarchicalExtremityConstraint extremity = c as HierarchicalExtremityConstraint;
				if (extremity != null)
				{
					HNode node = graph.GetNode(extremity.GetNode());
					if (node == null)
						continue;
					if (extremity.Side == HierarchicalLayoutSide.North)
						leveling.GetLevelingNode(node).RestrictLevels(0, 0);
					else if (extremity.Side == HierarchicalLayoutSide.South)
						south.Add(node);
				}
			}
		}

		private static List<HNode> GetNodes(HGraph graph, object nodeOrGroup)
		{
			List<HNode> result = new List<HNode>();
			HierarchicalNodeGroup group = nodeOrGroup as HierarchicalNodeGroup;
			if (group != null)
			{
				foreach (object node in group.GetNodes())
				{
					HNode n = graph.GetNode(node);
					if (n != null)
						result.Add(n);
				}
			}
			else
			{
				HNode n = graph.GetNode(nodeOrGroup);
				if (n != null)
					result.Add(n);
			}
			return result;
		}

		/// <summary>
		/// The east or west extremity asked for a node (Unspecified when none).
		/// </summary>
		internal HierarchicalLayoutSide GetExtremitySide(object node)
		{
			for (HierarchicalConstraint c = _first; c != null; c = c.GetNext())
			{
				HierarchicalExtremityConstraint extremity = c as HierarchicalExtremityConstraint;
				if (extremity != null && extremity.IsValidForLayout() && extremity.GetNode() == node
					&& (extremity.Side == HierarchicalLayoutSide.East || extremity.Side == HierarchicalLayoutSide.West))
					return extremity.Side;
			}
			return HierarchicalLayoutSide.Unspecified;
		}

		/// <summary>
		/// After a layout every constraint holds for the next one again until checked.
		/// </summary>
		internal void AfterLayout(HGraph graph)
		{
			for (HierarchicalConstraint c = _first; c != null; c = c.GetNext())
				c.SetValidForLayout(true);
		}
	}
}

namespace ILOG.Diagrammer.GraphLayout
{
	/// <summary>
	/// A group of nodes a constraint of a <see cref="HierarchicalLayout"/> names at once.
	/// </summary>
	public class HierarchicalNodeGroup
	{
		private List<object> _nodes = new List<object>();
		private bool _validForLayout = true;

		public HierarchicalNodeGroup()
		{
		}

		public void Add(object node)
		{
			if (node != null && !_nodes.Contains(node))
				_nodes.Add(node);
		}

		public void Remove(object node)
		{
			_nodes.Remove(node);
		}

		public ICollection GetNodes()
		{
			return _nodes.ToArray();
		}

		public int Count
		{
			get { return _nodes.Count; }
		}

		/// <summary>
		/// Drops the nodes that are no longer in <paramref name="model"/>; false when none is
		/// left.
		/// </summary>
		internal bool Validate(IGraphModel model)
		{
			_nodes.RemoveAll(delegate(object node) { return !model.IsNode(node); });
			return _nodes.Count > 0;
		}

		internal void ValidateForLayout(Internal.HLayout.HGraph graph)
		{
			_validForLayout = false;
			foreach (object node in _nodes)
			{
				if (graph.GetNode(node) != null)
				{
					_validForLayout = true;
					return;
				}
			}
		}

		internal bool IsValidForLayout()
		{
			return _validForLayout;
		}
	}
}
