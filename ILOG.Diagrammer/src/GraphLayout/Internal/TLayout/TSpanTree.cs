using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Diagrammer.GraphLayout.Internal.TLayout
{
	/// <summary>
	/// Computes the spanning trees of the graph of a <see cref="TreeLayout"/>: the roots (the
	/// roots asked for, then the nodes of highest root preference, then the nodes no link
	/// enters), the children of each node (following the links out of it first, then the
	/// links into it) and the category of each link (forward tree, backward tree or non-tree
	/// link).
	/// </summary>
	internal sealed class TSpanTree
	{
		private TGraph _graph;

		internal TSpanTree(TGraph graph)
		{
			_graph = graph;
		}

		internal void Run()
		{
			TreeLayout layout = _graph.Layout;
			_graph.GetPercController().StartStep(10, 1);
			foreach (TNode root in GetRootCandidates(layout))
			{
				if (root.Visited)
					continue;
				BuildTree(root, layout);
			}
			foreach (TLink link in _graph.Links)
			{
				if (link.Tree)
				{
					if (link.To.ParentLink == link)
						layout.AddCalcForwardTreeLink(link.Link);
					else
						layout.AddCalcBackwardTreeLink(link.Link);
				}
				else
				{
					layout.AddCalcNonTreeLink(link.Link);
				}
			}
			_graph.GetPercController().AddPoints(1);
		}

		/// <summary>
		/// The nodes in the order they are tried as roots.
		/// </summary>
		private List<TNode> GetRootCandidates(TreeLayout layout)
		{
			List<TNode> result = new List<TNode>();
			foreach (object node in layout.GetSpecRoots())
			{
				TNode n = _graph.GetNode(node);
				if (n != null)
					result.Add(n);
			}
			List<TNode> preferred = new List<TNode>();
			List<TNode> sources = new List<TNode>();
			List<TNode> others = new List<TNode>();
			foreach (TNode n in _graph.Nodes)
			{
				if (layout.GetRootPreference(n.Node) >= 0)
					preferred.Add(n);
				else if (!HasIncomingLink(n))
					sources.Add(n);
				else
					others.Add(n);
			}
			// A stable sort: nodes of equal preference keep the order of the graph.
			List<KeyValuePair<int, TNode>> sorted = new List<KeyValuePair<int, TNode>>();
			for (int i = 0; i < preferred.Count; i++)
				sorted.Add(new KeyValuePair<int, TNode>(i, preferred[i]));
			sorted.Sort(delegate(KeyValuePair<int, TNode> a, KeyValuePair<int, TNode> b)
			{
				int c = layout.GetRootPreference(b.Value.Node).CompareTo(layout.GetRootPreference(a.Value.Node));
				return c != 0 ? c : a.Key.CompareTo(b.Key);
			});
			foreach (KeyValuePair<int, TNode> pair in sorted)
				result.Add(pair.Value);
			result.AddRange(sources);
			result.AddRange(others);
			return result;
		}

		private static bool HasIncomingLink(TNode node)
		{
			foreach (TLink link in node.Links)
			{
				if (link.To == node && link.From != node)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The tree of <paramref name="root"/>, breadth first.
		/// </summary>
		private void BuildTree(TNode root, TreeLayout layout)
		{
			root.Visited = true;
			root.Level = 0;
			_graph.Roots.Add(root);
			layout.AddCalcRoot(root.Node);
			Queue<TNode> queue = new Queue<TNode>();
			queue.Enqueue(root);
			while (queue.Count > 0)
			{
				TNode node = queue.Dequeue();
				// The links out of the node make children first, then the links into it.
				for (int pass = 0; pass < 2; pass++)
				{
					foreach (TLink link in node.Links)
					{
						bool outgoing = link.From == node;
						if (outgoing != (pass == 0))
							continue;
						TNode child = link.GetOpposite(node);
						if (child.Visited)
							continue;
						child.Visited = true;
						child.Parent = node;
						child.ParentLink = link;
						child.Level = node.Level + 1;
						link.Tree = true;
						node.Children.Add(child);
					}
				}
				OrderChildren(node, layout);
				foreach (TNode child in node.Children)
					queue.Enqueue(child);
			}
		}

		/// <summary>
		/// In incremental mode the children keep the order they have in the drawing; a node
		/// asked to be the west neighbour of a sibling comes right before it.
		/// </summary>
		private void OrderChildren(TNode node, TreeLayout layout)
		{
			List<TNode> children = node.Children;
			if (children.Count < 2)
				return;
			if (layout.IncrementalMode)
			{
				bool vertical = layout.FlowDirection == LayoutFlowDirection.Top || layout.FlowDirection == LayoutFlowDirection.Bottom;
				List<KeyValuePair<int, TNode>> indexed = new List<KeyValuePair<int, TNode>>();
				for (int i = 0; i < children.Count; i++)
					indexed.Add(new KeyValuePair<int, TNode>(i, children[i]));
				indexed.Sort(delegate(KeyValuePair<int, TNode> a, KeyValuePair<int, TNode> b)
				{
					float ca = vertical ? a.Value.Bounds.X + a.Value.Bounds.Width / 2 : a.Value.Bounds.Y + a.Value.Bounds.Height / 2;
					float cb = vertical ? b.Value.Bounds.X + b.Value.Bounds.Width / 2 : b.Value.Bounds.Y + b.Value.Bounds.Height / 2;
					int c = ca.CompareTo(cb);
					return c != 0 ? c : a.Key.CompareTo(b.Key);
				});
				children.Clear();
				foreach (KeyValuePair<int, TNode> pair in indexed)
					children.Add(pair.Value);
			}
			for (int i = 0; i < children.Count; i++)
			{
				object east = layout.GetEastNeighbor(children[i].Node);
				TNode eastNode = _graph.GetNode(east);
				if (eastNode == null || eastNode.Parent != node)
					continue;
				int j = children.IndexOf(eastNode);
				if (j == i + 1)
					continue;
				children.RemoveAt(j);
				if (j < i)
					i--;
				children.Insert(i + 1, eastNode);
			}
		}

		internal void DisposeIt()
		{
			_graph = null;
		}
	}

	/// <summary>
	/// Lays out the trees with some children tipped over (one below the other beside their
	/// parent, instead of side by side): the parents of leaves, the roots, or both, as the mode
	/// asks; the automatic mode keeps the choice whose drawing comes closest to the aspect
	/// ratio asked for.
	/// </summary>
	internal sealed class TAutoTipOver
	{
		private TGraph _graph;

		internal TAutoTipOver(TGraph graph)
		{
			_graph = graph;
		}

		internal void Run(int mode)
		{
			TreeLayoutMode layoutMode = (TreeLayoutMode)mode;
			_graph.CalcPrelimCoordInDirTowardsLeaves();
			if (layoutMode == TreeLayoutMode.TipOver)
			{
				// The choices, from none tipped to roots and leaves tipped.
				bool[][] choices = new bool[][] {
					new bool[] { false, false }, new bool[] { false, true },
					new bool[] { true, false }, new bool[] { true, true } };
				double best = double.MaxValue;
				bool[] bestChoice = choices[0];
				foreach (bool[] choice in choices)
				{
					SetTipOver(choice[0], choice[1]);
					double ratio = LayoutAndMeasure();
					double distance = Math.Abs(Math.Log(ratio / _graph.GetAspectRatio()));
					if (distance < best)
					{
						best = distance;
						bestChoice = choice;
					}
				}
				SetTipOver(bestChoice[0], bestChoice[1]);
			}
			else
			{
				SetTipOver(layoutMode == TreeLayoutMode.TipRootsOver || layoutMode == TreeLayoutMode.TipRootsAndLeavesOver,
					layoutMode == TreeLayoutMode.TipLeavesOver || layoutMode == TreeLayoutMode.TipRootsAndLeavesOver);
			}
			_graph.CalcCoords();
		}

		private void SetTipOver(bool roots, bool leaves)
		{
			foreach (TNode n in _graph.Nodes)
			{
				bool leafParent = n.Children.Count > 0;
				foreach (TNode child in n.Children)
				{
					if (!child.IsLeaf)
						leafParent = false;
				}
				n.TipOver = (roots && n.Parent == null && n.Children.Count > 0) || (leaves && leafParent);
			}
		}

		/// <summary>
		/// The ratio breadth / depth of the trees laid out as set.
		/// </summary>
		private double LayoutAndMeasure()
		{
			float breadth = 0;
			float depth = 0;
			foreach (TNode root in _graph.Roots)
			{
				_graph.LayoutSubtree(root);
				if (breadth > 0)
					breadth += _graph.BranchOffset;
				breadth += root.SubtreeBreadth;
				depth = Math.Max(depth, root.SubtreeDepth);
			}
			return depth > 0 ? breadth / depth : double.MaxValue;
		}

		internal void DisposeIt()
		{
			_graph = null;
		}
	}

	/// <summary>
	/// The radial tree layout: the root in the middle, each level on a circle (an ellipse for
	/// an aspect ratio other than 1) around it, each subtree in a wedge as wide as its number
	/// of leaves.
	/// </summary>
	internal sealed class TRadial
	{
		private TGraph _graph;
		private Dictionary<TNode, int> _leaves = new Dictionary<TNode, int>();

		internal TRadial(TGraph graph)
		{
			_graph = graph;
		}

		/// <summary>
		/// The table that turns an angle (in degrees, 0 to 360) of a circle into the angle of
		/// the point of the ellipse of aspect ratio <paramref name="aspectRatio"/> at the same
		/// fraction of its perimeter, so that nodes evenly spaced on the circle are evenly spaced
		/// on the ellipse.
		/// </summary>
		internal static double[] GetEllipsoidTransTable(double aspectRatio)
		{
			double a = Math.Sqrt(aspectRatio);
			double b = 1 / a;
			double[] length = new double[361];
			for (int i = 1; i <= 360; i++)
			{
				double t0 = (i - 1) * Math.PI / 180;
				double t1 = i * Math.PI / 180;
				double dx = a * (Math.Cos(t1) - Math.Cos(t0));
				double dy = b * (Math.Sin(t1) - Math.Sin(t0));
				length[i] = length[i - 1] + Math.Sqrt(dx * dx + dy * dy);
			}
			double[] table = new double[361];
			int k = 0;
			for (int i = 0; i <= 360; i++)
			{
				double target = length[360] * i / 360;
				while (k < 360 && length[k + 1] < target)
					k++;
				double span = k < 360 ? length[k + 1] - length[k] : 1;
				double f = span > 0 ? (target - length[k]) / span : 0;
				table[i] = Math.Min(360, k + f);
			}
			return table;
		}

		private static double Translate(double[] table, double degrees)
		{
			if (table == null)
				return degrees;
			double d = ((degrees % 360) + 360) % 360;
			int i = (int)Math.Floor(d);
			double f = d - i;
			return table[i] + (table[Math.Min(360, i + 1)] - table[i]) * f;
		}

		private int CountLeaves(TNode node)
		{
			int count = 0;
			foreach (TNode child in node.Children)
				count += CountLeaves(child);
			if (count == 0)
				count = 1;
			_leaves[node] = count;
			return count;
		}

		internal void Run(bool alternating, double[] table)
		{
			TreeLayout layout = _graph.Layout;
			_graph.InitNodeExtents();
			int maxLevel = 0;
			foreach (TNode n in _graph.Nodes)
				maxLevel = Math.Max(maxLevel, n.Level);
			// The size of a node on its circle is its diagonal.
			float[] extent = new float[maxLevel + 1];
			float[] needed = new float[maxLevel + 1];
			foreach (TNode n in _graph.Nodes)
			{
				float diagonal = (float)Math.Sqrt(n.Bounds.Width * n.Bounds.Width + n.Bounds.Height * n.Bounds.Height);
				extent[n.Level] = Math.Max(extent[n.Level], diagonal);
				needed[n.Level] += diagonal + _graph.SiblingOffset;
			}
			float[] radius = new float[maxLevel + 1];
			bool[] split = new bool[maxLevel + 1];
			for (int level = 1; level <= maxLevel; level++)
			{
				float r = radius[level - 1] + (extent[level - 1] + extent[level]) / 2 + _graph.ParentChildOffset;
				if (split[level - 1])
					r += extent[level - 1] + _graph.SiblingOffset;
				// The circle must hold the nodes of its level; alternating puts every other
				// node on an outer circle instead of growing this one.
				float circumference = (float)(2 * Math.PI * r);
				if (needed[level] > circumference)
				{
					if (alternating && needed[level] / 2 <= circumference)
						split[level] = true;
					else
						r = needed[level] / (float)(2 * Math.PI);
				}
				radius[level] = r;
			}
			double maxAngle = layout.MaxChildrenAngle > 0 ? layout.MaxChildrenAngle : 360;
			double a = Math.Sqrt(_graph.GetAspectRatio());
			double b = 1 / a;
			int rootIndex = 0;
			foreach (TNode root in _graph.Roots)
			{
				CountLeaves(root);
				float rootX = rootIndex * 2 * (radius[maxLevel] + extent[maxLevel]);
				rootIndex++;
				Place(root, rootX, 0);
				PlaceChildren(root, 0, 360, rootX, 0, radius, split, maxAngle, a, b, table, layout.FirstCircleEvenlySpacing);
			}
		}

		private void PlaceChildren(TNode node, double start, double sweep, float cx, float cy, float[] radius,
			bool[] split, double maxAngle, double a, double b, double[] table, bool evenly)
		{
			if (node.Children.Count == 0)
				return;
			if (node.Parent != null)
			{
				// The children stay within the largest angle allowed, centred on the node.
				double limited = Math.Min(sweep, maxAngle);
				start += (sweep - limited) / 2;
				sweep = limited;
			}
			int total = _leaves[node];
			double angle = start;
			for (int i = 0; i < node.Children.Count; i++)
			{
				TNode child = node.Children[i];
				double share = (node.Parent == null && evenly) ? sweep / node.Children.Count : sweep * _leaves[child] / total;
				double middle = Translate(table, angle + share / 2) * Math.PI / 180;
				float r = radius[child.Level];
				if (split[child.Level] && i % 2 == 1)
					r += (float)_graph.SiblingOffset + child.Bounds.Height;
				float x = cx + (float)(r * a * Math.Cos(middle));
				float y = cy + (float)(r * b * Math.Sin(middle));
				Place(child, x, y);
				PlaceChildren(child, angle, share, cx, cy, radius, split, maxAngle, a, b, table, evenly);
				angle += share;
			}
		}

		/// <summary>
		/// Puts the center of <paramref name="node"/> at <paramref name="x"/>,
		/// <paramref name="y"/> (stored as the corner in B and D).
		/// </summary>
		private static void Place(TNode node, float x, float y)
		{
			node.B = x - node.Bounds.Width / 2;
			node.D = y - node.Bounds.Height / 2;
		}
	}
}
