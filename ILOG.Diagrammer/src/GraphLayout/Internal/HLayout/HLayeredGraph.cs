using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout
{
	/// <summary>
	/// The layered graph of a <see cref="HierarchicalLayout"/>: the nodes and links of the
	/// graph model, the levels the nodes are put on, the dummy nodes and segments of the links
	/// that cross levels, and the options of the layout. The layout is computed for a flow
	/// towards increasing coordinates along the edge flow axis and mirrored at the end for the
	/// flows towards the left and the top.
	/// </summary>
	internal sealed class HGraph
	{
		// Link styles (as set by the layout).
		internal const int MixedStyle = 98;
		internal const int PolylineStyle = 99;
		internal const int OrthogonalStyle = 100;
		internal const int StraightStyle = 101;
		internal const int UndefinedStyle = 102;
		// Connector styles.
		internal const int CenteredConnectors = 99;
		internal const int ClippedConnectors = 100;
		internal const int EvenlySpacedConnectors = 101;

		private HierarchicalLayout _layout;
		private IGraphModel _model;
		private PercCompleteController _perc = new PercCompleteController();
		private HGraphMemberList _nodes = new HGraphMemberList();
		private HGraphMemberList _links = new HGraphMemberList();
		private HGraphMemberList _segments = new HGraphMemberList();
		private List<HLevel> _levels = new List<HLevel>();
		private HGraphMemberList _levelList = new HGraphMemberList();
		private Dictionary<object, HNode> _nodeMap = new Dictionary<object, HNode>();
		private int _numberOfRealNodes;
		private Rectangle2D _originalBounds = Rectangle2D.Invalid;
		private CalcConnectors _connectors;

		private int _flowDirection = 1;
		private int _levelJustification;
		private int _globalLinkStyle = UndefinedStyle;
		private int _connectorStyle = ClippedConnectors;
		private float[] _minDistBetweenNodes = new float[2];
		private float[] _minDistBetweenLinks = new float[2];
		private float[] _minDistBetweenNodeAndLink = new float[2];
		private bool _incrementalMode;
		private bool _crossingReductionDuringIncremental;
		private bool _longLinkCrossingReductionDuringIncremental;
		private bool _incrementalAbsoluteLevelPositioning;
		private bool _reserveDummyFirstLevel;

		// Shares of the progress of the steps whose progress is split.
		internal float _percForEastWestExpansion = 2f;
		internal float _percForOrthLinkReposition = 4f;
		internal float _percForOrthRouting = 4f;
		internal float _percForPolyLinkReposition = 4f;

		internal HGraph(HierarchicalLayout layout)
		{
			_layout = layout;
		}

		#region Options

		internal HierarchicalLayout GetLayout()
		{
			return _layout;
		}

		internal IGraphModel GetModel()
		{
			return _model;
		}

		internal PercCompleteController GetPercController()
		{
			return _perc;
		}

		/// <summary>
		/// The flow: 0 right, 1 bottom, 2 left, 3 top.
		/// </summary>
		internal void SetFlowDirection(int direction)
		{
			_flowDirection = direction;
		}

		internal int GetFlowDirection()
		{
			return _flowDirection;
		}

		/// <summary>
		/// The axis the levels follow each other along (1 for a vertical flow).
		/// </summary>
		internal int GetEdgeFlow()
		{
			return (_flowDirection == 1 || _flowDirection == 3) ? 1 : 0;
		}

		/// <summary>
		/// The axis the nodes of a level are placed along.
		/// </summary>
		internal int GetLevelFlow()
		{
			return 1 - GetEdgeFlow();
		}

		internal void SetLevelJustification(int justification)
		{
			_levelJustification = justification;
		}

		internal int GetLevelJustification()
		{
			return _levelJustification;
		}

		internal void SetGlobalLinkStyle(int style)
		{
			_globalLinkStyle = style;
		}

		internal int GetGlobalLinkStyle()
		{
			return _globalLinkStyle;
		}

		internal void SetConnectorStyle(int style)
		{
			_connectorStyle = style;
		}

		internal int GetConnectorStyle()
		{
			return _connectorStyle;
		}

		internal void SetMinDistBetweenNodes(int axis, float distance) { _minDistBetweenNodes[axis] = distance; }
		internal float GetMinDistBetweenNodes(int axis) { return _minDistBetweenNodes[axis]; }
		internal void SetMinDistBetweenLinks(int axis, float distance) { _minDistBetweenLinks[axis] = distance; }
		internal float GetMinDistBetweenLinks(int axis) { return _minDistBetweenLinks[axis]; }
		internal void SetMinDistBetweenNodeAndLink(int axis, float distance) { _minDistBetweenNodeAndLink[axis] = distance; }
		internal float GetMinDistBetweenNodeAndLink(int axis) { return _minDistBetweenNodeAndLink[axis]; }
		internal void SetIncrementalMode(bool flag) { _incrementalMode = flag; }
		internal bool IsIncrementalMode() { return _incrementalMode; }
		internal void SetCrossingReductionDuringIncremental(bool flag) { _crossingReductionDuringIncremental = flag; }
		internal bool IsCrossingReductionDuringIncremental() { return _crossingReductionDuringIncremental; }
		internal void SetLongLinkCrossingReductionDuringIncremental(bool flag) { _longLinkCrossingReductionDuringIncremental = flag; }
		internal void SetIncrementalAbsoluteLevelPositioning(bool flag) { _incrementalAbsoluteLevelPositioning = flag; }
		internal bool IsIncrementalAbsoluteLevelPositioning() { return _incrementalAbsoluteLevelPositioning; }

		#endregion

		#region Members

		internal int GetNumberOfNodes()
		{
			return _numberOfRealNodes;
		}

		internal HNode GetNode(object nodeObject)
		{
			HNode node;
			return nodeObject != null && _nodeMap.TryGetValue(nodeObject, out node) ? node : null;
		}

		internal HNodeIterator GetNodes()
		{
			return new HMemberIterator(_nodes.GetFirst());
		}

		internal HLinkIterator GetLinks()
		{
			return new HMemberIterator(_links.GetFirst());
		}

		internal HSegmentIterator GetSegments()
		{
			return new HMemberIterator(_segments.GetFirst());
		}

		internal HSegment GetLastSegment()
		{
			return (HSegment)_segments.GetLast();
		}

		internal int GetNumberOfSegments()
		{
			return _segments.GetSize();
		}

		internal List<HLevel> Levels
		{
			get { return _levels; }
		}

		internal int GetNumberOfLevels()
		{
			return _levels.Count;
		}

		internal void AddLevel(HLevel level)
		{
			_levelList.Add(this, level);
			_levels.Add(level);
		}

		internal void AddNode(HNode node)
		{
			_nodes.Add(this, node);
		}

		internal void RemoveNode(HNode node)
		{
			_nodes.Remove(node);
		}

		internal void AddLink(HLink link)
		{
			_links.Add(this, link);
		}

		internal void AddSegment(HSegment segment)
		{
			_segments.Add(this, segment);
		}

		internal void RemoveSegment(HSegment segment)
		{
			_segments.Remove(segment);
		}

		/// <summary>
		/// Adds a segment of <paramref name="link"/> from <paramref name="upper"/> to
		/// <paramref name="lower"/> at the end of its chain.
		/// </summary>
		internal HSegment AppendSegment(HLink link, HNode upper, HNode lower, bool reversed)
		{
			HSegment segment = new HSegment(link, upper, lower, reversed);
			upper._segmentsFrom.Add(segment);
			lower._segmentsTo.Add(segment);
			link.Segments.Add(segment);
			AddSegment(segment);
			return segment;
		}

		internal void UpdateNodeIDs()
		{
			_nodes.UpdateNumIDs();
		}

		internal void UpdateSegmentIDs()
		{
			_segments.UpdateNumIDs();
		}

		internal CalcConnectors GetConnectorAlgorithm()
		{
			if (_connectors == null)
				_connectors = new CalcConnectors(this);
			return _connectors;
		}

		/// <summary>
		/// Swim lanes come from swim lane constraints, which this build does not hold (see the
		/// README): a graph has none.
		/// </summary>
		internal bool HasSwimLanes()
		{
			return false;
		}

		/// <summary>
		/// Switches the levels between the swim lane mode and the normal mode; without swim
		/// lanes both are the same.
		/// </summary>
		internal void ToggleLevelsSwimLaneMode()
		{
		}

		/// <summary>
		/// True when a link leaves or enters a node by a given side.
		/// </summary>
		internal bool HasPortSides()
		{
			HLinkIterator links = GetLinks();
			while (links.HasNext())
			{
				HLink link = links.Next();
				if (link.GetOrigFromPortSide() >= 0 || link.GetOrigToPortSide() >= 0)
					return true;
			}
			return false;
		}

		internal bool HasOrthogonalLinks()
		{
			HLinkIterator links = GetLinks();
			while (links.HasNext())
			{
				if (links.Next().GetLinkStyle() == OrthogonalStyle)
					return true;
			}
			return false;
		}

		/// <summary>
		/// A first level kept free (for links that must leave their source upwards) is asked by
		/// the leveling; it is made when the levels are built.
		/// </summary>
		internal void ReserveDummyFirstLevel()
		{
			_reserveDummyFirstLevel = true;
		}

		internal bool IsDummyFirstLevelReserved()
		{
			return _reserveDummyFirstLevel;
		}

		/// <summary>
		/// The graph model of this layout has no links between its subgraphs to convert: the
		/// adapter gives the nodes and links of one container.
		/// </summary>
		internal void CreateConvertedIntergraphLinks()
		{
		}

		internal void RemoveConvertedIntergraphLinks()
		{
		}

		/// <summary>
		/// Makes <paramref name="link"/>, which joins two neighbouring nodes of one level
		/// through a dummy node of the next level, a link between the two nodes across the
		/// level.
		/// </summary>
		internal void MakeEastWestLink(HLink link)
		{
			foreach (HSegment segment in link.Segments)
			{
				segment.GetFrom()._segmentsFrom.Remove(segment);
				segment.GetTo()._segmentsTo.Remove(segment);
				RemoveSegment(segment);
				if (segment.GetFrom().IsDummyNode() && segment.GetFrom().GetOwnerLink() == link)
					RemoveDummy(segment.GetFrom());
				if (segment.GetTo().IsDummyNode() && segment.GetTo().GetOwnerLink() == link)
					RemoveDummy(segment.GetTo());
			}
			link.Segments.Clear();
			link.SetEastWestLink(true);
		}

		private Dictionary<HNode, float[]> _sideRoom = new Dictionary<HNode, float[]>();

		/// <summary>
		/// Asks for more room beside <paramref name="node"/> on a side across the flow (1 or 3).
		/// </summary>
		internal void AddSideRoom(HNode node, int side, float room)
		{
			float[] rooms;
			if (!_sideRoom.TryGetValue(node, out rooms))
				_sideRoom[node] = rooms = new float[4];
			rooms[side] += room;
		}

		internal float GetSideRoom(HNode node, int side)
		{
			float[] rooms;
			return _sideRoom.TryGetValue(node, out rooms) ? rooms[side] : 0f;
		}

		/// <summary>
		/// Removes the dummy node between segments <paramref name="index"/> and
		/// <paramref name="index"/> + 1 of <paramref name="link"/>: the first segment takes over
		/// the far end of the second.
		/// </summary>
		internal void RemoveChainNode(HLink link, int index)
		{
			HSegment a = link.Segments[index];
			HSegment b = link.Segments[index + 1];
			HNode middle;
			if (a.GetTo() == b.GetFrom())
			{
				middle = a.GetTo();
				HNode far = b.GetTo();
				float[] point = b.GetToPoint();
				far._segmentsTo.Remove(b);
				a.SetTo(far);
				a.SetToPoint(point[0], point[1]);
				far._segmentsTo.Add(a);
			}
			else
			{
				middle = a.GetFrom();
				HNode far = b.GetFrom();
				float[] point = b.GetFromPoint();
				far._segmentsFrom.Remove(b);
				a.SetFrom(far);
				a.SetFromPoint(point[0], point[1]);
				far._segmentsFrom.Add(a);
			}
			middle._segmentsFrom.Clear();
			middle._segmentsTo.Clear();
			link.Segments.RemoveAt(index + 1);
			RemoveSegment(b);
			RemoveDummy(middle);
		}

		private void RemoveDummy(HNode dummy)
		{
			if (dummy.GetOwner() == this)
				RemoveNode(dummy);
		}

		#endregion

		#region Attach and detach

		/// <summary>
		/// Reads the nodes and links of <paramref name="model"/>.
		/// </summary>
		internal void Attach(IGraphModel model, HierarchicalLayout layout)
		{
			_model = model;
			bool preserveNodes = layout.PreserveFixedNodes;
			bool preserveLinks = layout.PreserveFixedLinks;
			foreach (object nodeObject in model.Nodes)
			{
				Rectangle2D bounds = model.BoundingBox(nodeObject);
				HNode node = new HNode(nodeObject, bounds);
				node.SetFixed(preserveNodes && layout.GetFixed(nodeObject));
				AddNode(node);
				_nodeMap[nodeObject] = node;
				_originalBounds = Rectangle2D.Union(_originalBounds, bounds);
				_numberOfRealNodes++;
			}
			foreach (object linkObject in model.Links)
			{
				HNode from = GetNode(model.GetFrom(linkObject));
				HNode to = GetNode(model.GetTo(linkObject));
				if (from == null || to == null)
					continue;
				HLink link = new HLink(linkObject, from, to);
				int style = _globalLinkStyle;
				if (style == MixedStyle)
				{
					switch (layout.GetLinkStyle(linkObject))
					{
						case HierarchicalLayoutLinkStyle.Orthogonal: style = OrthogonalStyle; break;
						case HierarchicalLayoutLinkStyle.Straight: style = StraightStyle; break;
						default: style = PolylineStyle; break;
					}
				}
				else if (style == UndefinedStyle)
				{
					style = PolylineStyle;
				}
				link.SetLinkStyle(style);
				link.SetPriority(layout.GetLinkPriority(linkObject));
				link.SetFixed(preserveLinks && layout.GetFixed(linkObject));
				link.SetPorts(layout.GetFromPortIndex(linkObject), layout.GetToPortIndex(linkObject),
					ToPortSide(layout.GetFromPortSide(linkObject)), ToPortSide(layout.GetToPortSide(linkObject)));
				AddLink(link);
				from._links.Add(link);
				if (to != from)
					to._links.Add(link);
			}
		}

		/// <summary>
		/// A side of a node in the frame of the flow (0 the side towards the previous levels, 2
		/// the side towards the next ones, 1 and 3 across), or -1.
		/// </summary>
		private int ToPortSide(HierarchicalLayoutSide side)
		{
			int north;
			switch (_flowDirection)
			{
				case 0: north = 3; break; // the flow goes east: the previous levels are west
				case 2: north = 1; break;
				case 3: north = 2; break;
				default: north = 0; break;
			}
			int absolute;
			switch (side)
			{
				case HierarchicalLayoutSide.North: absolute = 0; break;
				case HierarchicalLayoutSide.East: absolute = 1; break;
				case HierarchicalLayoutSide.South: absolute = 2; break;
				case HierarchicalLayoutSide.West: absolute = 3; break;
				default: return -1;
			}
			return (absolute - north + 4) % 4;
		}

		/// <summary>
		/// Mirrors the drawing for the flows towards the left and the top, then moves it to the
		/// position asked for, or where the nodes were.
		/// </summary>
		internal void FinalPositionCorrection()
		{
			if (_flowDirection == 2 || _flowDirection == 3)
			{
				int axis = GetEdgeFlow();
				HNodeIterator iter = GetNodes();
				while (iter.HasNext())
				{
					HNode node = iter.Next();
					node.SetCoord(axis, -node.GetCoord(axis) - node.GetSize(axis));
				}
				HSegmentIterator segments = GetSegments();
				while (segments.HasNext())
					segments.Next().Mirror(axis);
				GetConnectorAlgorithm().Transform(axis, 0, 0);
			}
			Rectangle2D bounds = Rectangle2D.Invalid;
			HNodeIterator nodes = GetNodes();
			while (nodes.HasNext())
			{
				HNode node = nodes.Next();
				if (node.IsDummyNode())
					continue;
				bounds = Rectangle2D.Union(bounds, new Rectangle2D(node.GetCoord(0), node.GetCoord(1), node.GetSize(0), node.GetSize(1)));
			}
			if (bounds.IsInvalid)
				return;
			InternalPoint position = _layout.GetInternalPosition();
			float dx, dy;
			if (position != null)
			{
				dx = position.X - bounds.X;
				dy = position.Y - bounds.Y;
			}
			else
			{
				dx = _originalBounds.X - bounds.X;
				dy = _originalBounds.Y - bounds.Y;
			}
			nodes = GetNodes();
			while (nodes.HasNext())
			{
				HNode node = nodes.Next();
				node.SetCoord(0, node.GetCoord(0) + dx);
				node.SetCoord(1, node.GetCoord(1) + dy);
			}
			HSegmentIterator all = GetSegments();
			while (all.HasNext())
				all.Next().Translate(dx, dy);
			GetConnectorAlgorithm().Transform(-1, dx, dy);
		}

		/// <summary>
		/// Writes the positions of the nodes and the shapes of the links to the model, and the
		/// level and position of each node to the layout.
		/// </summary>
		internal void Detach(bool incremental)
		{
			if (_model == null)
				return;
			HNodeIterator nodes = GetNodes();
			while (nodes.HasNext())
			{
				HNode node = nodes.Next();
				if (node.IsDummyNode())
					continue;
				_layout.SetCalcNodeLevelIndex(node.GetNodeObject(), node.GetLevelNumber());
				_layout.SetCalcNodePositionIndex(node.GetNodeObject(), node.GetPositionInLevel());
				if (!node.IsFixed())
					_model.MoveNode(node.GetNodeObject(), node.GetCoord(0), node.GetCoord(1));
			}
			HLinkIterator links = GetLinks();
			while (links.HasNext())
			{
				HLink link = links.Next();
				if (link.IsFixed() || link.IsSelfLoop())
					continue;
				ReshapeLink(link);
			}
			_model = null;
		}

		private void ReshapeLink(HLink link)
		{
			Point2D fromPoint;
			Point2D toPoint;
			List<Point2D> bends = new List<Point2D>();
			if (link.IsEastWestLink() || link.Segments.Count == 0)
			{
				float[] f = GetConnectorAlgorithm().GetEastWestPoint(link, true);
				float[] t = GetConnectorAlgorithm().GetEastWestPoint(link, false);
				fromPoint = new Point2D(f[0], f[1]);
				toPoint = new Point2D(t[0], t[1]);
			}
			else
			{
				HSegment start = link.GetStartSegment();
				HSegment end = link.GetEndSegment();
				float[] f = start.IsReversed() ? start.GetToPoint() : start.GetFromPoint();
				float[] t = end.IsReversed() ? end.GetFromPoint() : end.GetToPoint();
				fromPoint = new Point2D(f[0], f[1]);
				toPoint = new Point2D(t[0], t[1]);
				List<HNode> chain = link.GetChain();
				for (int i = 1; i + 1 < chain.Count; i++)
					bends.Add(new Point2D(chain[i].GetCenter(0), chain[i].GetCenter(1)));
			}
			ReshapeLinkStyle style;
			switch (link.GetLinkStyle())
			{
				case OrthogonalStyle:
					style = ReshapeLinkStyle.Orthogonal;
					break;
				case StraightStyle:
					style = ReshapeLinkStyle.Straight;
					bends.Clear();
					break;
				default:
					style = ReshapeLinkStyle.Polyline;
					break;
			}
			Point2D[] points = bends.ToArray();
			_model.ReshapeLink(link.GetLinkObject(), style, fromPoint, ReshapeLinkMode.Fixed, points, 0, points.Length, toPoint, ReshapeLinkMode.Fixed);
		}

		internal void Clean()
		{
			_levels.Clear();
			_levelList = new HGraphMemberList();
			_nodeMap.Clear();
			_nodes = new HGraphMemberList();
			_links = new HGraphMemberList();
			_segments = new HGraphMemberList();
			_connectors = null;
		}

		#endregion
	}
}
