using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout
{
	/// <summary>
	/// A member of the layered graph of a hierarchical layout (node, link, segment or level),
	/// kept in a list (<see cref="HGraphMemberList"/>) with a number.
	/// </summary>
	internal class HGraphMember : HTBaseListMember
	{
		private HGraph _owner;
		private int _numID;

		internal HGraphMember GetNext()
		{
			return (HGraphMember)_next;
		}

		internal HGraphMember GetPrev()
		{
			return (HGraphMember)_prev;
		}

		internal HGraph GetOwner()
		{
			return _owner;
		}

		internal int GetNumID()
		{
			return _numID;
		}

		internal void SetNumID(int id)
		{
			_numID = id;
		}

		internal bool IsContainedIn(HGraphMember first)
		{
			for (HGraphMember m = first; m != null; m = m.GetNext())
			{
				if (m == this)
					return true;
			}
			return false;
		}

		internal void InsertAfter(HGraph owner, HGraphMember prev)
		{
			_owner = owner;
			LinkAfter(prev);
		}

		internal void InsertBefore(HGraph owner, HGraphMember next)
		{
			_owner = owner;
			LinkBefore(next);
		}

		internal void Remove()
		{
			Unlink();
		}
	}

	internal interface HNodeIterator
	{
		bool HasNext();
		HNode Next();
	}

	internal interface HSegmentIterator
	{
		bool HasNext();
		HSegment Next();
	}

	internal interface HLinkIterator
	{
		bool HasNext();
		HLink Next();
	}

	/// <summary>
	/// Iterates a list (a copy is taken when the list may change while iterating).
	/// </summary>
	internal sealed class HListIterator : HNodeIterator, HSegmentIterator, HLinkIterator
	{
		private IList _list;
		private int _index;

		internal HListIterator(IList list)
		{
			_list = list;
		}

		public bool HasNext()
		{
			return _index < _list.Count;
		}

		private object NextObject()
		{
			return _list[_index++];
		}

		HNode HNodeIterator.Next()
		{
			return (HNode)NextObject();
		}

		HSegment HSegmentIterator.Next()
		{
			return (HSegment)NextObject();
		}

		HLink HLinkIterator.Next()
		{
			return (HLink)NextObject();
		}
	}

	/// <summary>
	/// Iterates the members of a <see cref="HGraphMemberList"/> from the first.
	/// </summary>
	internal sealed class HMemberIterator : HNodeIterator, HSegmentIterator, HLinkIterator
	{
		private HGraphMember _member;

		internal HMemberIterator(HGraphMember first)
		{
			_member = first;
		}

		public bool HasNext()
		{
			return _member != null;
		}

		private HGraphMember NextMember()
		{
			HGraphMember member = _member;
			_member = member.GetNext();
			return member;
		}

		HNode HNodeIterator.Next()
		{
			return (HNode)NextMember();
		}

		HSegment HSegmentIterator.Next()
		{
			return (HSegment)NextMember();
		}

		HLink HLinkIterator.Next()
		{
			return (HLink)NextMember();
		}
	}

	/// <summary>
	/// A node of the layered graph: a node of the graph model, a dummy node a long link passes
	/// through in a level, or a bend of a link (a dummy node outside the levels). Coordinates
	/// are those of the corner of the node (the point of smallest x and y).
	/// </summary>
	internal sealed class HNode : HGraphMember
	{
		private object _nodeObject;
		private HLink _ownerLink;
		private float[] _coord = new float[2];
		private float[] _size = new float[2];
		private int _levelNumber = -1;
		private int _positionInLevel;
		private int _marker;
		private float _sortValue;
		private bool _fixed;
		internal List<HSegment> _segmentsFrom = new List<HSegment>();
		internal List<HSegment> _segmentsTo = new List<HSegment>();
		internal List<HLink> _links = new List<HLink>();

		internal HNode(object nodeObject, Rectangle2D bounds)
		{
			_nodeObject = nodeObject;
			_coord[0] = bounds.X;
			_coord[1] = bounds.Y;
			_size[0] = bounds.Width;
			_size[1] = bounds.Height;
		}

		/// <summary>
		/// A dummy node of <paramref name="ownerLink"/>.
		/// </summary>
		internal HNode(HLink ownerLink)
		{
			_ownerLink = ownerLink;
		}

		internal object GetNodeObject()
		{
			return _nodeObject;
		}

		internal bool IsDummyNode()
		{
			return _nodeObject == null;
		}

		internal HLink GetOwnerLink()
		{
			return _ownerLink;
		}

		internal bool IsFixed()
		{
			return _fixed;
		}

		internal void SetFixed(bool flag)
		{
			_fixed = flag;
		}

		internal float GetCoord(int axis)
		{
			return _coord[axis];
		}

		internal void SetCoord(int axis, float value)
		{
			_coord[axis] = value;
		}

		internal float GetSize(int axis)
		{
			return _size[axis];
		}

		internal float GetCenter(int axis)
		{
			return _coord[axis] + _size[axis] / 2;
		}

		internal void SetCenter(int axis, float value)
		{
			_coord[axis] = value - _size[axis] / 2;
		}

		internal int GetLevelNumber()
		{
			return _levelNumber;
		}

		internal void SetLevelNumber(int level)
		{
			_levelNumber = level;
		}

		internal int GetPositionInLevel()
		{
			return _positionInLevel;
		}

		internal void SetPositionInLevel(int position)
		{
			_positionInLevel = position;
		}

		internal int GetMarker()
		{
			return _marker;
		}

		internal void SetMarker(int marker)
		{
			_marker = marker;
		}

		internal float GetSortValue()
		{
			return _sortValue;
		}

		internal void SetSortValue(float value)
		{
			_sortValue = value;
		}

		/// <summary>
		/// The segments that leave the node towards the next level.
		/// </summary>
		internal HSegmentIterator GetSegmentsFrom()
		{
			return new HListIterator(_segmentsFrom.ToArray());
		}

		/// <summary>
		/// The segments that come into the node from the previous level.
		/// </summary>
		internal HSegmentIterator GetSegmentsTo()
		{
			return new HListIterator(_segmentsTo.ToArray());
		}

		internal HSegment GetFirstSegmentFrom()
		{
			return _segmentsFrom.Count > 0 ? _segmentsFrom[0] : null;
		}

		/// <summary>
		/// The other segment of a dummy node.
		/// </summary>
		internal HSegment GetOpposite(HSegment segment)
		{
			foreach (HSegment s in _segmentsFrom)
			{
				if (s != segment)
					return s;
			}
			foreach (HSegment s in _segmentsTo)
			{
				if (s != segment)
					return s;
			}
			return null;
		}

		/// <summary>
		/// East-west port auxiliary nodes are not made by this engine (ports on the east and
		/// west sides are joined directly).
		/// </summary>
		internal bool IsEastWestPortAuxNode()
		{
			return false;
		}

		/// <summary>
		/// Bypass nodes (of a reserved first level) are not made by this engine.
		/// </summary>
		internal bool IsUpperBypassNode()
		{
			return false;
		}

		internal bool IsLowerBypassNode()
		{
			return false;
		}
	}

	/// <summary>
	/// A part of a link between two consecutive nodes of its chain. Its from node is the upper
	/// one (in the flow), its to node the lower one; it is reversed when the link runs against
	/// the flow.
	/// </summary>
	internal sealed class HSegment : HGraphMember
	{
		private HNode _from;
		private HNode _to;
		private HLink _ownerLink;
		private bool _reversed;
		private float[] _fromPoint;
		private float[] _toPoint;
		private float _sortValue;
		private float _orthogonalBend = float.MaxValue;
		private float _wantedAnchorCoord;

		internal HSegment(HLink ownerLink, HNode from, HNode to, bool reversed)
		{
			_ownerLink = ownerLink;
			_from = from;
			_to = to;
			_reversed = reversed;
		}

		internal HNode GetFrom()
		{
			return _from;
		}

		internal HNode GetTo()
		{
			return _to;
		}

		internal void SetFrom(HNode node)
		{
			_from = node;
			_fromPoint = null;
		}

		internal void SetTo(HNode node)
		{
			_to = node;
			_toPoint = null;
		}

		internal HNode GetOpposite(HNode node)
		{
			return node == _from ? _to : _from;
		}

		internal HLink GetOwnerLink()
		{
			return _ownerLink;
		}

		internal bool IsReversed()
		{
			return _reversed;
		}

		/// <summary>
		/// The point where the segment meets its from node: the connection point on a node of
		/// the model, the node itself for a dummy node.
		/// </summary>
		internal float[] GetFromPoint()
		{
			if (_fromPoint != null && !_from.IsDummyNode())
				return _fromPoint;
			return new float[] { _from.GetCenter(0), _from.GetCenter(1) };
		}

		internal float[] GetToPoint()
		{
			if (_toPoint != null && !_to.IsDummyNode())
				return _toPoint;
			return new float[] { _to.GetCenter(0), _to.GetCenter(1) };
		}

		internal void SetFromPoint(float x, float y)
		{
			_fromPoint = new float[] { x, y };
		}

		internal void SetToPoint(float x, float y)
		{
			_toPoint = new float[] { x, y };
		}

		internal float GetFromCoord(int axis)
		{
			return GetFromPoint()[axis];
		}

		internal float GetToCoord(int axis)
		{
			return GetToPoint()[axis];
		}

		/// <summary>
		/// True when the segment runs along the flow without slant (its ends have the same
		/// coordinate across the flow).
		/// </summary>
		internal bool IsGradientZeroInFlow()
		{
			int levelFlow = _ownerLink.GetOwner().GetLevelFlow();
			return Math.Abs(GetFromCoord(levelFlow) - GetToCoord(levelFlow)) < 0.001f;
		}

		internal float GetSortValue()
		{
			return _sortValue;
		}

		internal void SetSortValue(float value)
		{
			_sortValue = value;
		}

		/// <summary>
		/// The coordinate (along the flow) of the part of an orthogonal link across the flow,
		/// or float.MaxValue when the segment has none.
		/// </summary>
		internal float GetOrthogonalBend()
		{
			return _orthogonalBend;
		}

		internal void SetOrthogonalBend(float bend)
		{
			_orthogonalBend = bend;
		}

		internal float GetWantedAnchorCoord()
		{
			return _wantedAnchorCoord;
		}

		internal void SetWantedAnchorCoord(float coord)
		{
			_wantedAnchorCoord = coord;
		}

		/// <summary>
		/// Mirrors the connection points and the bend along <paramref name="axis"/>.
		/// </summary>
		internal void Mirror(int axis)
		{
			if (_fromPoint != null)
				_fromPoint[axis] = -_fromPoint[axis];
			if (_toPoint != null)
				_toPoint[axis] = -_toPoint[axis];
			if (_orthogonalBend != float.MaxValue && axis == _ownerLink.GetOwner().GetEdgeFlow())
				_orthogonalBend = -_orthogonalBend;
		}

		/// <summary>
		/// Moves the connection points and the bend.
		/// </summary>
		internal void Translate(float dx, float dy)
		{
			if (_fromPoint != null)
			{
				_fromPoint[0] += dx;
				_fromPoint[1] += dy;
			}
			if (_toPoint != null)
			{
				_toPoint[0] += dx;
				_toPoint[1] += dy;
			}
			if (_orthogonalBend != float.MaxValue)
				_orthogonalBend += _ownerLink.GetOwner().GetEdgeFlow() == 0 ? dx : dy;
		}

		internal int GetFromPortNumber()
		{
			return _reversed ? _ownerLink.GetToPortNumber() : _ownerLink.GetFromPortNumber();
		}

		internal int GetToPortNumber()
		{
			return _reversed ? _ownerLink.GetFromPortNumber() : _ownerLink.GetToPortNumber();
		}
	}

	/// <summary>
	/// A link of the layered graph: the chain of segments from its source to its target,
	/// through the dummy nodes of the levels between them and the bends added while routing.
	/// </summary>
	internal sealed class HLink : HGraphMember
	{
		private object _linkObject;
		private HNode _from;
		private HNode _to;
		private List<HSegment> _segments = new List<HSegment>();
		private bool _reversed;
		private bool _eastWest;
		private int _linkStyle;
		private int _fromPortNumber = -1;
		private int _toPortNumber = -1;
		private int _fromPortSide = -1;
		private int _toPortSide = -1;
		private bool _fixed;
		private float _priority = 1f;

		internal HLink(object linkObject, HNode from, HNode to)
		{
			_linkObject = linkObject;
			_from = from;
			_to = to;
		}

		internal object GetLinkObject()
		{
			return _linkObject;
		}

		internal HNode GetFrom()
		{
			return _from;
		}

		internal HNode GetTo()
		{
			return _to;
		}

		internal bool IsReversed()
		{
			return _reversed;
		}

		internal void SetReversed(bool flag)
		{
			_reversed = flag;
		}

		internal bool IsSelfLoop()
		{
			return _from == _to;
		}

		internal bool IsEastWestLink()
		{
			return _eastWest;
		}

		internal void SetEastWestLink(bool flag)
		{
			_eastWest = flag;
		}

		internal int GetLinkStyle()
		{
			return _linkStyle;
		}

		internal void SetLinkStyle(int style)
		{
			_linkStyle = style;
		}

		internal bool IsFixed()
		{
			return _fixed;
		}

		internal void SetFixed(bool flag)
		{
			_fixed = flag;
		}

		internal float GetPriority()
		{
			return _priority;
		}

		internal void SetPriority(float priority)
		{
			_priority = priority;
		}

		internal void SetPorts(int fromPortNumber, int toPortNumber, int fromPortSide, int toPortSide)
		{
			_fromPortNumber = fromPortNumber;
			_toPortNumber = toPortNumber;
			_fromPortSide = fromPortSide;
			_toPortSide = toPortSide;
		}

		internal int GetFromPortNumber()
		{
			return _fromPortNumber;
		}

		internal int GetToPortNumber()
		{
			return _toPortNumber;
		}

		internal bool IsFromPortNumberSpecified()
		{
			return _fromPortNumber >= 0;
		}

		internal bool IsToPortNumberSpecified()
		{
			return _toPortNumber >= 0;
		}

		/// <summary>
		/// The side of the source node the link leaves by (0 north, 1 east, 2 south, 3 west in
		/// the frame of the flow, -1 when not given).
		/// </summary>
		internal int GetOrigFromPortSide()
		{
			return _fromPortSide;
		}

		internal int GetOrigToPortSide()
		{
			return _toPortSide;
		}

		/// <summary>
		/// The segments of the link, from its source to its target.
		/// </summary>
		internal List<HSegment> Segments
		{
			get { return _segments; }
		}

		internal HSegment GetStartSegment()
		{
			return _segments.Count > 0 ? _segments[0] : null;
		}

		internal HSegment GetEndSegment()
		{
			return _segments.Count > 0 ? _segments[_segments.Count - 1] : null;
		}

		/// <summary>
		/// The nodes of the chain, from the source to the target.
		/// </summary>
		internal List<HNode> GetChain()
		{
			List<HNode> chain = new List<HNode>();
			chain.Add(_from);
			HNode current = _from;
			foreach (HSegment segment in _segments)
			{
				current = segment.GetOpposite(current);
				chain.Add(current);
			}
			return chain;
		}

		/// <summary>
		/// Splits <paramref name="segment"/> at a new dummy node (a bend): the segment keeps the
		/// part on the side of the source of the link, a new segment takes the part on the side
		/// of its target.
		/// </summary>
		internal HNode AddDummyNode(HSegment segment)
		{
			HGraph graph = GetOwner();
			HNode dummy = new HNode(this);
			graph.AddNode(dummy);
			int index = _segments.IndexOf(segment);
			HNode upper = segment.GetFrom();
			HNode lower = segment.GetTo();
			HSegment newSegment;
			if (!segment.IsReversed())
			{
				// Source side is the upper node: segment becomes upper -> dummy.
				lower._segmentsTo.Remove(segment);
				segment.SetTo(dummy);
				dummy._segmentsTo.Add(segment);
				newSegment = new HSegment(this, dummy, lower, false);
				dummy._segmentsFrom.Add(newSegment);
				lower._segmentsTo.Add(newSegment);
			}
			else
			{
				// Source side is the lower node: segment becomes dummy -> lower.
				upper._segmentsFrom.Remove(segment);
				segment.SetFrom(dummy);
				dummy._segmentsFrom.Add(segment);
				newSegment = new HSegment(this, upper, dummy, true);
				upper._segmentsFrom.Add(newSegment);
				dummy._segmentsTo.Add(newSegment);
			}
			_segments.Insert(index + 1, newSegment);
			graph.AddSegment(newSegment);
			return dummy;
		}
	}

	/// <summary>
	/// A level of the layered graph: the nodes placed on it, in order across the flow.
	/// </summary>
	internal sealed class HLevel : HGraphMember
	{
		private HNode[] _nodes = new HNode[0];
		private int _number;
		private float[] _coord = new float[2];
		private float[] _size = new float[2];

		internal HLevel(int number)
		{
			_number = number;
		}

		internal int GetLevelNumber()
		{
			return _number;
		}

		internal HNodeIterator GetNodes()
		{
			return new HListIterator((HNode[])_nodes.Clone());
		}

		internal int GetNodesCount()
		{
			return _nodes.Length;
		}

		internal HNode[] GetNodesField()
		{
			return _nodes;
		}

		internal void SetNodesField(HNode[] nodes)
		{
			_nodes = nodes;
		}

		/// <summary>
		/// Tells the nodes their level and position.
		/// </summary>
		internal void UpdateInfo()
		{
			for (int i = 0; i < _nodes.Length; i++)
			{
				_nodes[i].SetLevelNumber(_number);
				_nodes[i].SetPositionInLevel(i);
			}
		}

		internal float GetCoord(int axis)
		{
			return _coord[axis];
		}

		internal void SetCoord(int axis, float value)
		{
			_coord[axis] = value;
		}

		internal float GetSize(int axis)
		{
			return _size[axis];
		}

		internal void SetSize(int axis, float value)
		{
			_size[axis] = value;
		}

		/// <summary>
		/// The segments leaving the nodes of the level, in the order of the nodes.
		/// </summary>
		internal HSegmentIterator GetSegmentsFrom()
		{
			List<HSegment> segments = new List<HSegment>();
			foreach (HNode node in _nodes)
				segments.AddRange(node._segmentsFrom);
			return new HListIterator(segments);
		}

		internal HSegmentIterator GetSegmentsTo()
		{
			List<HSegment> segments = new List<HSegment>();
			foreach (HNode node in _nodes)
				segments.AddRange(node._segmentsTo);
			return new HListIterator(segments);
		}
	}

	/// <summary>
	/// A step of the hierarchical layout that works on the whole layered graph.
	/// </summary>
	internal abstract class HGraphAlgorithm
	{
		private HGraph _graph;

		internal virtual void Init(HGraph graph)
		{
			_graph = graph;
		}

		public abstract void Run();

		internal virtual void Clean()
		{
			_graph = null;
		}

		internal HGraph GetGraph()
		{
			return _graph;
		}

		internal PercCompleteController GetPercController()
		{
			return _graph.GetPercController();
		}

		/// <summary>
		/// Tells the listeners of the layout that a step was done.
		/// </summary>
		internal void LayoutStepPerformed()
		{
			_graph.GetLayout().OnLayoutStepPerformedIfNeeded();
		}
	}

	/// <summary>
	/// A step of the hierarchical layout that works on two consecutive levels (run on each pair
	/// by <see cref="HLevelAlgApplicator"/>).
	/// </summary>
	internal abstract class HLevelAlgorithm
	{
		private HLevel _upperLevel;
		private HLevel _lowerLevel;

		protected internal virtual void Init(HLevel upperLevel, HLevel lowerLevel)
		{
			_upperLevel = upperLevel;
			_lowerLevel = lowerLevel;
		}

		public abstract void Run();

		internal virtual void Clean()
		{
			_upperLevel = null;
			_lowerLevel = null;
		}

		internal HLevel GetUpperLevel()
		{
			return _upperLevel;
		}

		internal HLevel GetLowerLevel()
		{
			return _lowerLevel;
		}

		internal HGraph GetGraph()
		{
			return _upperLevel.GetOwner();
		}
	}

	/// <summary>
	/// Runs a level algorithm on each pair of consecutive levels, from the first level down
	/// (or from the last up).
	/// </summary>
	internal sealed class HLevelAlgApplicator : HGraphAlgorithm
	{
		private HLevelAlgorithm _levelAlgorithm;
		private bool _backwards;

		internal HLevelAlgApplicator(HGraph graph, HLevelAlgorithm levelAlgorithm, bool backwards)
		{
			Init(graph);
			_levelAlgorithm = levelAlgorithm;
			_backwards = backwards;
		}

		public override void Run()
		{
			List<HLevel> levels = GetGraph().Levels;
			int n = levels.Count;
			for (int k = 0; k + 1 < n; k++)
			{
				int i = _backwards ? n - 2 - k : k;
				_levelAlgorithm.Init(levels[i], levels[i + 1]);
				_levelAlgorithm.Run();
				GetPercController().AddPoints(1);
			}
		}
	}

	/// <summary>
	/// A stable merge sort of an array by <see cref="Compare"/> (true when the first object may
	/// stay before the second).
	/// </summary>
	internal abstract class ArrayStableSort
	{
		protected internal abstract bool Compare(object o1, object o2);

		internal void Sort(object[] array)
		{
			if (array.Length < 2)
				return;
			object[] buffer = new object[array.Length];
			Sort(array, buffer, 0, array.Length);
		}

		private void Sort(object[] array, object[] buffer, int start, int end)
		{
			if (end - start < 2)
				return;
			int middle = (start + end) / 2;
			Sort(array, buffer, start, middle);
			Sort(array, buffer, middle, end);
			int i = start;
			int j = middle;
			int k = start;
			while (i < middle && j < end)
				buffer[k++] = Compare(array[i], array[j]) ? array[i++] : array[j++];
			while (i < middle)
				buffer[k++] = array[i++];
			while (j < end)
				buffer[k++] = array[j++];
			Array.Copy(buffer, start, array, start, end - start);
		}
	}
}
