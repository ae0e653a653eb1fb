using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Diagrammer.GraphLayout.Internal.TLayout
{
	/// <summary>
	/// A node of the graph a <see cref="TreeLayout"/> lays out, with its place in the spanning
	/// tree and its coordinates. Coordinates are kept in the frame of the flow: the depth axis
	/// runs from the root towards the leaves, the breadth axis across it.
	/// </summary>
	internal sealed class TNode
	{
		internal object Node;
		internal Rectangle2D Bounds;
		internal bool Fixed;
		internal TNode Parent;
		internal TLink ParentLink;
		internal List<TNode> Children = new List<TNode>();
		internal List<TLink> Links = new List<TLink>();
		internal int Level;
		internal bool Visited;
		internal bool TipOver;
		internal bool TipOverBothSides;
		internal TreeLayoutAlignment Alignment;
		// Extents of the node along the breadth and depth axes.
		internal float Breadth;
		internal float Depth;
		// Position of the node (its corner of smallest breadth and depth) relative to the corner
		// of its subtree, then absolute.
		internal float B;
		internal float D;
		// Position of the corner of the subtree of the node relative to that of its parent.
		internal float OffB;
		internal float OffD;
		// Extent of the subtree of the node.
		internal float SubtreeBreadth;
		internal float SubtreeDepth;
		// Where the links to the children leave the node when the children are tipped over
		// (breadth of the bus).
		internal float BusB;
		internal float SortValue;

		internal bool IsLeaf
		{
			get { return Children.Count == 0; }
		}

		internal float CenterB
		{
			get { return B + Breadth / 2; }
		}
	}

	/// <summary>
	/// A link of the graph a <see cref="TreeLayout"/> lays out.
	/// </summary>
	internal sealed class TLink
	{
		internal object Link;
		internal TNode From;
		internal TNode To;
		internal bool Tree;
		internal bool Fixed;

		internal TNode GetOpposite(TNode node)
		{
			return node == From ? To : From;
		}
	}

	/// <summary>
	/// The graph a <see cref="TreeLayout"/> lays out: it reads the nodes and links of the graph
	/// model, arranges the spanning trees computed by <see cref="TSpanTree"/> and writes the
	/// node positions and link shapes back.
	/// </summary>
	internal sealed class TGraph
	{
		private TreeLayout _layout;
		private IGraphModel _model;
		private PercCompleteController _perc = new PercCompleteController();
		private List<TNode> _nodes = new List<TNode>();
		private List<TLink> _links = new List<TLink>();
		private Dictionary<object, TNode> _nodeMap = new Dictionary<object, TNode>();
		private List<TNode> _roots = new List<TNode>();

		private bool _radial;
		private bool _levelLayout;
		private bool _allowAlternating;
		private int _flowDirection = 1;
		private int _levelJustification;
		private float[] _minDistBetweenNodes = new float[2];
		private float[] _minDistBetweenBranches = new float[2];
		private int _connectorStyle = 1;
		private double _overlapFactor;
		private double _orthForkFactor = 0.45;
		private double _aspectRatio = 1;
		private double[] _angleTable;
		private float[] _levelDepth;
		private Point2D _offset;
		private float[] _levelSize;

		internal TGraph(TreeLayout layout)
		{
			_layout = layout;
		}

		#region Options

		internal PercCompleteController GetPercController()
		{
			return _perc;
		}

		/// <summary>
		/// The number of steps of a layout: attaching, the spanning tree, the coordinates and
		/// the writing back.
		/// </summary>
		internal int CalcInitPercParameter()
		{
			return 6;
		}

		internal void SetRadialLayout(bool flag) { _radial = flag; }
		internal bool IsRadialLayout() { return _radial; }
		internal void SetLevelLayout(bool flag) { _levelLayout = flag; }
		internal bool IsLevelLayout() { return _levelLayout; }
		internal void SetAllowAlternating(bool flag) { _allowAlternating = flag; }
		internal void SetFlowDirection(int direction) { _flowDirection = direction; }
		internal void SetLevelJustification(int justification) { _levelJustification = justification; }
		internal void SetMinDistBetweenNodes(int axis, float distance) { _minDistBetweenNodes[axis] = distance; }
		internal void SetMinDistBetweenBranches(int axis, float distance) { _minDistBetweenBranches[axis] = distance; }
		internal void SetConnectorStyle(int style) { _connectorStyle = style; }
		internal void SetOverlapFactor(double factor) { _overlapFactor = factor; }
		internal void SetOrthForkFactor(double factor) { _orthForkFactor = factor; }
		internal void SetAspectRatio(double ratio) { _aspectRatio = ratio > 0 ? ratio : 1; }
		internal double GetAspectRatio() { return _aspectRatio; }
		internal void SetAngleTranslationTable(double[] table) { _angleTable = table; }
		internal double[] GetAngleTranslationTable() { return _angleTable; }

		internal TreeLayout Layout
		{
			get { return _layout; }
		}

		/// <summary>
		/// The axis across the flow: 0 (x) for a vertical flow, 1 (y) for a horizontal one.
		/// </summary>
		private int BreadthAxis
		{
			get { return (_flowDirection == 1 || _flowDirection == 3) ? 0 : 1; }
		}

		private int DepthAxis
		{
			get { return 1 - BreadthAxis; }
		}

		internal float SiblingOffset
		{
			get { return _minDistBetweenNodes[BreadthAxis]; }
		}

		internal float BranchOffset
		{
			get { return _minDistBetweenBranches[BreadthAxis]; }
		}

		internal float ParentChildOffset
		{
			get { return _minDistBetweenNodes[DepthAxis]; }
		}

		internal float TipOverBranchOffset
		{
			get { return _minDistBetweenBranches[DepthAxis]; }
		}

		#endregion

		#region Graph

		/// <summary>
		/// Reads the nodes and links of the model.
		/// </summary>
		internal void Attach(IGraphModel model)
		{
			_perc.StartStep(5, 1);
			_model = model;
			bool preserveNodes = _layout.PreserveFixedNodes;
			bool preserveLinks = _layout.PreserveFixedLinks;
			foreach (object node in model.Nodes)
			{
				TNode n = new TNode();
				n.Node = node;
				n.Bounds = model.BoundingBox(node);
				n.Fixed = preserveNodes && _layout.GetFixed(node);
				n.Alignment = _layout.GetAlignment(node);
				_nodes.Add(n);
				_nodeMap[node] = n;
				TNodeParameters.BeforeLayout(_layout, node, n);
			}
			foreach (object link in model.Links)
			{
				TNode from, to;
				if (!_nodeMap.TryGetValue(model.GetFrom(link), out from) || !_nodeMap.TryGetValue(model.GetTo(link), out to))
					continue;
				TLink l = new TLink();
				l.Link = link;
				l.From = from;
				l.To = to;
				l.Fixed = preserveLinks && _layout.GetFixed(link);
				_links.Add(l);
				if (from != to)
				{
					from.Links.Add(l);
					to.Links.Add(l);
				}
			}
			_perc.AddPoints(1);
		}

		internal int GetNumberOfNodes()
		{
			return _nodes.Count;
		}

		internal List<TNode> Nodes
		{
			get { return _nodes; }
		}

		internal List<TLink> Links
		{
			get { return _links; }
		}

		internal List<TNode> Roots
		{
			get { return _roots; }
		}

		internal IGraphModel Model
		{
			get { return _model; }
		}

		internal TNode GetNode(object node)
		{
			TNode n;
			return node != null && _nodeMap.TryGetValue(node, out n) ? n : null;
		}

		/// <summary>
		/// Writes the node positions and the shapes of the links to the model.
		/// </summary>
		internal void Detach(bool incremental)
		{
			if (_model == null)
				return;
			foreach (TNode n in _nodes)
				TNodeParameters.AfterLayout(_layout, n.Node);
			_model = null;
		}

		internal void Dispose()
		{
			_nodes.Clear();
			_links.Clear();
			_nodeMap.Clear();
			_roots.Clear();
		}

		#endregion

		#region Coordinates

		/// <summary>
		/// The extents of a node along the breadth and depth axes of the flow.
		/// </summary>
		internal void InitNodeExtents()
		{
			foreach (TNode n in _nodes)
			{
				bool vertical = BreadthAxis == 0;
				n.Breadth = vertical ? n.Bounds.Width : n.Bounds.Height;
				n.Depth = vertical ? n.Bounds.Height : n.Bounds.Width;
				if (!_layout.RespectNodeSizes && _levelLayout)
					n.Depth = 0;
			}
		}

		/// <summary>
		/// First pass: the levels and, in level layout, the depth of each level (the deepest
		/// node of the level).
		/// </summary>
		internal void CalcPrelimCoordInDirTowardsLeaves()
		{
			_perc.StartStep(20, 1);
			InitNodeExtents();
			int maxLevel = 0;
			foreach (TNode n in _nodes)
				maxLevel = Math.Max(maxLevel, n.Level);
			_levelSize = new float[maxLevel + 1];
			foreach (TNode n in _nodes)
				_levelSize[n.Level] = Math.Max(_levelSize[n.Level], n.Depth);
			_levelDepth = new float[maxLevel + 1];
			float depth = 0;
			for (int i = 0; i <= maxLevel; i++)
			{
				_levelDepth[i] = depth;
				depth += _levelSize[i] + ParentChildOffset;
			}
			_perc.AddPoints(1);
		}

		/// <summary>
		/// Second pass: the subtrees are laid out from the leaves up, then the trees side by
		/// side.
		/// </summary>
		internal void CalcCoords()
		{
			_perc.StartStep(40, _roots.Count);
			float b = 0;
			foreach (TNode root in _roots)
			{
				LayoutSubtree(root);
				Place(root, b, 0);
				b += root.SubtreeBreadth + BranchOffset;
				_perc.AddPoints(1);
			}
		}

		/// <summary>
		/// Lays out the subtree of <paramref name="node"/>: positions relative to the corner of
		/// the subtree.
		/// </summary>
		internal void LayoutSubtree(TNode node)
		{
			foreach (TNode child in node.Children)
				LayoutSubtree(child);
			bool tip = node.TipOver || node.Alignment == TreeLayoutAlignment.TipOver
				|| node.Alignment == TreeLayoutAlignment.TipOverBothSides
				|| (node.Alignment == TreeLayoutAlignment.Mixed && AllLeaves(node));
			if (_levelLayout)
				tip = false;
			if (node.IsLeaf)
			{
				node.B = 0;
				node.D = 0;
				node.SubtreeBreadth = node.Breadth;
				node.SubtreeDepth = node.Depth;
				return;
			}
			if (tip)
			{
				bool bothSides = node.Alignment == TreeLayoutAlignment.TipOverBothSides
					|| (node.Alignment == TreeLayoutAlignment.Mixed) || node.TipOverBothSides;
				LayoutTippedChildren(node, bothSides);
				return;
			}
			// The children side by side, spaced by the sibling offset between leaves and by the
			// branch offset next to a subtree.
			float b = 0;
			float childDepth = 0;
			TNode previous = null;
			foreach (TNode child in node.Children)
			{
				if (previous != null)
					b += (previous.IsLeaf && child.IsLeaf) ? SiblingOffset : BranchOffset;
				child.OffB = b;
				b += child.SubtreeBreadth;
				childDepth = Math.Max(childDepth, child.SubtreeDepth);
				previous = child;
			}
			float childrenBreadth = b;
			TNode first = node.Children[0];
			TNode last = node.Children[node.Children.Count - 1];
			float firstB = first.OffB + first.B;
			float lastB = last.OffB + last.B;
			float nodeB;
			switch (node.Alignment)
			{
				case TreeLayoutAlignment.West:
					nodeB = firstB;
					break;
				case TreeLayoutAlignment.East:
					nodeB = lastB + last.Breadth - node.Breadth;
					break;
				case TreeLayoutAlignment.BorderCenter:
					nodeB = (firstB + lastB + last.Breadth) / 2 - node.Breadth / 2;
					break;
				default:
					nodeB = (firstB + first.Breadth / 2 + lastB + last.Breadth / 2) / 2 - node.Breadth / 2;
					break;
			}
			// When the node sticks out before its first child, the children move along.
			float shift = nodeB < 0 ? -nodeB : 0;
			foreach (TNode child in node.Children)
			{
				child.OffB += shift;
				child.OffD = node.Depth + ParentChildOffset;
			}
			node.B = nodeB + shift;
			node.D = 0;
			node.SubtreeBreadth = Math.Max(childrenBreadth + shift, node.B + node.Breadth);
			node.SubtreeDepth = node.Depth + ParentChildOffset + childDepth;
		}

		private static bool AllLeaves(TNode node)
		{
			foreach (TNode child in node.Children)
			{
				if (!child.IsLeaf)
					return false;
			}
			return true;
		}

		/// <summary>
		/// The children one below the other, beside a bus that leaves the node (on one side, or
		/// on both sides alternately).
		/// </summary>
		private void LayoutTippedChildren(TNode node, bool bothSides)
		{
			float indent = SiblingOffset;
			node.D = 0;
			float d = node.Depth + ParentChildOffset;
			if (!bothSides)
			{
				node.B = 0;
				node.BusB = Math.Min(node.Breadth / 2, indent);
				float b = node.BusB + indent;
				float breadth = node.Breadth;
				foreach (TNode child in node.Children)
				{
					child.OffB = b;
					child.OffD = d;
					d += child.SubtreeDepth + TipOverBranchOffset;
					breadth = Math.Max(breadth, b + child.SubtreeBreadth);
				}
				node.SubtreeBreadth = breadth;
				node.SubtreeDepth = d - TipOverBranchOffset;
				return;
			}
			// Both sides: the even children to the west of the bus, the odd ones to the east.
			float west = 0;
			float east = 0;
			for (int i = 0; i < node.Children.Count; i++)
			{
				TNode child = node.Children[i];
				if (i % 2 == 0)
					west = Math.Max(west, child.SubtreeBreadth);
				else
					east = Math.Max(east, child.SubtreeBreadth);
			}
			float busB = Math.Max(west + indent, node.Breadth / 2);
			node.B = busB - node.Breadth / 2;
			node.BusB = busB - node.B;
			float dWest = d;
			float dEast = d;
			for (int i = 0; i < node.Children.Count; i++)
			{
				TNode child = node.Children[i];
				if (i % 2 == 0)
				{
					child.OffB = busB - indent - child.SubtreeBreadth;
					child.OffD = dWest;
					dWest += child.SubtreeDepth + TipOverBranchOffset;
				}
				else
				{
					child.OffB = busB + indent;
					child.OffD = dEast;
					dEast += child.SubtreeDepth + TipOverBranchOffset;
				}
			}
			node.SubtreeBreadth = Math.Max(busB + (east > 0 ? indent + east : 0), node.B + node.Breadth);
			node.SubtreeDepth = Math.Max(dWest, dEast) - TipOverBranchOffset;
		}

		/// <summary>
		/// Turns the relative positions of a subtree whose corner is at <paramref name="b"/>,
		/// <paramref name="d"/> into absolute ones.
		/// </summary>
		internal void Place(TNode node, float b, float d)
		{
			node.B += b;
			node.D += d;
			foreach (TNode child in node.Children)
				Place(child, b + child.OffB, d + child.OffD);
		}

		/// <summary>
		/// Third pass: in level layout, the nodes of a level are aligned along its depth.
		/// </summary>
		internal void CalcFinalCoordInDirTowardsLeaves()
		{
			_perc.StartStep(10, 1);
			if (_levelLayout && !_radial)
			{
				foreach (TNode n in _nodes)
				{
					float top = _levelDepth[n.Level];
					float room = _levelSize[n.Level] - n.Depth;
					float d = top + room / 2;
					if (_levelJustification < 0)
						d = top;
					else if (_levelJustification > 0)
						d = top + room;
					n.D = d;
				}
			}
			_perc.AddPoints(1);
		}

		/// <summary>
		/// Fourth pass (radial layout): the levels become circles around the root.
		/// </summary>
		internal void CalcFinalCoordRadial()
		{
			if (!_radial)
				return;
			_perc.StartStep(10, 1);
			new TRadial(this).Run(_allowAlternating, _angleTable);
			_perc.AddPoints(1);
		}

		/// <summary>
		/// The flow coordinates become x and y, the trees are moved to the position asked for
		/// (or kept where the first root was), and the result is written to the model.
		/// </summary>
		internal void FinalPositionCorrection()
		{
			_perc.StartStep(15, 1);
			if (_model == null || _nodes.Count == 0)
				return;
			InitNodeExtents();
			foreach (TNode n in _nodes)
			{
				// A node no tree reached keeps its place.
				if (!n.Visited)
					n.B = float.NaN;
			}
			// Corners of the nodes in x and y.
			Dictionary<TNode, Point2D> corners = new Dictionary<TNode, Point2D>();
			foreach (TNode n in _nodes)
			{
				if (float.IsNaN(n.B))
					continue;
				corners[n] = _radial ? new Point2D(n.B, n.D) : ToXY(n.B, n.D, n.Breadth, n.Depth);
			}
			if (corners.Count == 0)
				return;
			Rectangle2D bounds = Rectangle2D.Invalid;
			foreach (KeyValuePair<TNode, Point2D> pair in corners)
				bounds = Rectangle2D.Union(bounds, new Rectangle2D(pair.Value.X, pair.Value.Y, pair.Key.Bounds.Width, pair.Key.Bounds.Height));
			TNode first = _roots.Count > 0 ? _roots[0] : _nodes[0];
			Point2D offset;
			Point2D position = _layout.Position;
			if (!position.IsInvalid)
			{
				if (_layout.RootPosition && corners.ContainsKey(first))
					offset = new Point2D(position.X - corners[first].X, position.Y - corners[first].Y);
				else
					offset = new Point2D(position.X - bounds.X, position.Y - bounds.Y);
			}
			else if (corners.ContainsKey(first))
			{
				// The first root stays where it is, so that laying out again does not move the
				// drawing.
				offset = new Point2D(first.Bounds.X - corners[first].X, first.Bounds.Y - corners[first].Y);
			}
			else
			{
				offset = new Point2D(-bounds.X, -bounds.Y);
			}
			_offset = offset;
			foreach (KeyValuePair<TNode, Point2D> pair in corners)
			{
				TNode n = pair.Key;
				Rectangle2D r = new Rectangle2D(pair.Value.X + offset.X, pair.Value.Y + offset.Y, n.Bounds.Width, n.Bounds.Height);
				if (!n.Fixed)
				{
					_model.MoveNode(n.Node, r.X, r.Y);
					n.Bounds = r;
				}
			}
			foreach (TLink link in _links)
				ReshapeLink(link);
			_perc.AddPoints(1);
		}

		/// <summary>
		/// The corner (smallest x and y) of a box placed at <paramref name="b"/>,
		/// <paramref name="d"/> in the flow frame.
		/// </summary>
		private Point2D ToXY(float b, float d, float breadth, float depth)
		{
			switch (_flowDirection)
			{
				case 0:
					return new Point2D(d, b);
				case 2:
					return new Point2D(-d - depth, b);
				case 3:
					return new Point2D(b, -d - depth);
				default:
					return new Point2D(b, d);
			}
		}

		/// <summary>
		/// The point of the border of <paramref name="bounds"/> facing the leaves (towards the
		/// children) or facing the root, at the given fraction of the border.
		/// </summary>
		private Point2D BorderPoint(Rectangle2D bounds, bool towardsLeaves, float fraction)
		{
			switch (_flowDirection)
			{
				case 0:
					return new Point2D(towardsLeaves ? bounds.Right : bounds.Left, bounds.Top + bounds.Height * fraction);
				case 2:
					return new Point2D(towardsLeaves ? bounds.Left : bounds.Right, bounds.Top + bounds.Height * fraction);
				case 3:
					return new Point2D(bounds.Left + bounds.Width * fraction, towardsLeaves ? bounds.Top : bounds.Bottom);
				default:
					return new Point2D(bounds.Left + bounds.Width * fraction, towardsLeaves ? bounds.Bottom : bounds.Top);
			}
		}

		private static Point2D Center(Rectangle2D r)
		{
			return new Point2D(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		/// <summary>
		/// The point where the line from the center of <paramref name="r"/> towards
		/// <paramref name="target"/> leaves <paramref name="r"/>.
		/// </summary>
		private static Point2D Clip(Rectangle2D r, Point2D target)
		{
			Point2D c = Center(r);
			float dx = target.X - c.X;
			float dy = target.Y - c.Y;
			if (dx == 0 && dy == 0)
				return c;
			float kx = dx != 0 ? (r.Width / 2) / Math.Abs(dx) : float.MaxValue;
			float ky = dy != 0 ? (r.Height / 2) / Math.Abs(dy) : float.MaxValue;
			float k = Math.Min(1f, Math.Min(kx, ky));
			return new Point2D(c.X + dx * k, c.Y + dy * k);
		}

		private TreeLayoutLinkStyle GetLinkStyle(TLink link, TNode parent)
		{
			TreeLayoutLinkStyle style = _layout.LinkStyle;
			if (style == TreeLayoutLinkStyle.Mixed)
				style = _layout.GetLinkStyle(link.Link);
			if (style == TreeLayoutLinkStyle.Automatic || style == TreeLayoutLinkStyle.Mixed)
			{
				bool tipped = parent != null && (parent.TipOver || parent.Alignment == TreeLayoutAlignment.TipOver
					|| parent.Alignment == TreeLayoutAlignment.TipOverBothSides);
				style = tipped ? TreeLayoutLinkStyle.Orthogonal : TreeLayoutLinkStyle.Straight;
			}
			if (_radial && style == TreeLayoutLinkStyle.Orthogonal)
				style = TreeLayoutLinkStyle.Straight;
			return style;
		}

		/// <summary>
		/// Gives a link its shape: a tree link goes from the side of the parent facing the
		/// leaves to the side of the child facing the root, straight or with two bends; the
		/// other links go straight when asked to.
		/// </summary>
		private void ReshapeLink(TLink link)
		{
			if (link.Fixed || link.From == link.To || !link.From.Visited || !link.To.Visited)
				return;
			if (!link.Tree)
			{
				if (_layout.NonTreeLinksStraight)
				{
					Rectangle2D fr = link.From.Bounds;
					Rectangle2D tr = link.To.Bounds;
					_model.ReshapeLink(link.Link, ReshapeLinkStyle.Straight, Clip(fr, Center(tr)), ReshapeLinkMode.Ignore,
						null, 0, 0, Clip(tr, Center(fr)), ReshapeLinkMode.Ignore);
				}
				return;
			}
			TNode parent = link.To.ParentLink == link ? link.From : link.To;
			TNode child = link.GetOpposite(parent);
			bool forward = parent == link.From;
			Rectangle2D pb = parent.Bounds;
			Rectangle2D cb = child.Bounds;
			TreeLayoutLinkStyle style = GetLinkStyle(link, parent);
			Point2D parentPoint;
			Point2D childPoint;
			List<Point2D> bends = new List<Point2D>();
			bool tipped = !_radial && !_levelLayout && (parent.TipOver || parent.Alignment == TreeLayoutAlignment.TipOver
				|| parent.Alignment == TreeLayoutAlignment.TipOverBothSides
				|| (parent.Alignment == TreeLayoutAlignment.Mixed && AllLeaves(parent)));
			if (_radial)
			{
				parentPoint = _connectorStyle == 2 ? Clip(pb, Center(cb)) : Center(pb);
				childPoint = _connectorStyle == 2 ? Clip(cb, Center(pb)) : Center(cb);
				if (_connectorStyle != 2)
				{
					parentPoint = Clip(pb, Center(cb));
					childPoint = Clip(cb, Center(pb));
				}
			}
			else if (tipped)
			{
				// From the side of the parent facing the leaves, along the bus, into the side of
				// the child facing the bus.
				parentPoint = ToXYPoint(parent.B + parent.BusB, parent.D + parent.Depth);
				Point2D corner = ToXYPoint(parent.B + parent.BusB, child.D + child.Depth / 2);
				bool east = child.CenterB > parent.B + parent.BusB;
				childPoint = ToXYPoint(east ? child.B : child.B + child.Breadth, child.D + child.Depth / 2);
				if (style == TreeLayoutLinkStyle.Orthogonal)
					bends.Add(corner);
			}
			else
			{
				float fraction = 0.5f;
				if (_connectorStyle == 3 && parent.Children.Count > 1)
				{
					int index = parent.Children.IndexOf(child);
					fraction = (index + 1f) / (parent.Children.Count + 1f);
				}
				parentPoint = BorderPoint(pb, true, fraction);
				childPoint = BorderPoint(cb, false, 0.5f);
				if (style == TreeLayoutLinkStyle.Orthogonal)
				{
					// Two bends: out of the parent along the flow, across, into the child.
					bool vertical = BreadthAxis == 0;
					float start = vertical ? parentPoint.Y : parentPoint.X;
					float end = vertical ? childPoint.Y : childPoint.X;
					float fork = start + (float)((end - start) * (_orthForkFactor > 0 ? _orthForkFactor : 0.5));
					if (vertical)
					{
						bends.Add(new Point2D(parentPoint.X, fork));
						bends.Add(new Point2D(childPoint.X, fork));
					}
					else
					{
						bends.Add(new Point2D(fork, parentPoint.Y));
						bends.Add(new Point2D(fork, childPoint.Y));
					}
				}
				else if (_connectorStyle == 2)
				{
					parentPoint = Clip(pb, Center(cb));
					childPoint = Clip(cb, Center(pb));
				}
			}
			Point2D from = forward ? parentPoint : childPoint;
			Point2D to = forward ? childPoint : parentPoint;
			if (!forward)
				bends.Reverse();
			ReshapeLinkStyle reshapeStyle = bends.Count == 0 ? ReshapeLinkStyle.Straight
				: (style == TreeLayoutLinkStyle.Orthogonal ? ReshapeLinkStyle.Orthogonal : ReshapeLinkStyle.Polyline);
			Point2D[] points = bends.ToArray();
			_model.ReshapeLink(link.Link, reshapeStyle, from, ReshapeLinkMode.Fixed, points, 0, points.Length, to, ReshapeLinkMode.Fixed);
		}

		/// <summary>
		/// A point given in the flow frame, in x and y.
		/// </summary>
		private Point2D ToXYPoint(float b, float d)
		{
			Point2D p = ToXY(b, d, 0, 0);
			return new Point2D(p.X + _offset.X, p.Y + _offset.Y);
		}

		#endregion
	}
}
