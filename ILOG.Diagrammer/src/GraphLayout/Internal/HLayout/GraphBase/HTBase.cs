namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase
{
	/// <summary>
	/// A member of a doubly linked list: it is linked to the members before and after it.
	/// </summary>
	internal class HTBaseListMember
	{
		internal HTBaseListMember _prev;
		internal HTBaseListMember _next;

		/// <summary>
		/// Links the member in before <paramref name="next"/> (at the end of a list whose
		/// first member is next).
		/// </summary>
		protected void LinkBefore(HTBaseListMember next)
		{
			_next = next;
			_prev = null;
			if (next != null)
			{
				_prev = next._prev;
				next._prev = this;
				if (_prev != null)
					_prev._next = this;
			}
		}

		/// <summary>
		/// Links the member in after <paramref name="prev"/>.
		/// </summary>
		protected void LinkAfter(HTBaseListMember prev)
		{
			_prev = prev;
			_next = null;
			if (prev != null)
			{
				_next = prev._next;
				prev._next = this;
				if (_next != null)
					_next._prev = this;
			}
		}

		/// <summary>
		/// Takes the member out of its list.
		/// </summary>
		protected void Unlink()
		{
			if (_prev != null)
				_prev._next = _next;
			if (_next != null)
				_next._prev = _prev;
			_prev = null;
			_next = null;
		}
	}

	/// <summary>
	/// A member of a base graph (a node or an edge): it is linked to the members before and
	/// after it in the list of its graph.
	/// </summary>
	internal class HTBaseGraphMember : HTBaseListMember
	{
		private HTBaseGraph _owner;

		internal HTBaseGraphMember()
		{
		}

		/// <summary>
		/// The graph the member belongs to (null when it was taken out of it).
		/// </summary>
		public HTBaseGraph GetOwnerBaseGraph()
		{
			return _owner;
		}

		public HTBaseGraph GetOwner()
		{
			return _owner;
		}

		/// <summary>
		/// Puts the member in the list of <paramref name="owner"/> before
		/// <paramref name="next"/> (at the end of a list whose first member is next).
		/// </summary>
		internal void InsertBefore(HTBaseGraph owner, HTBaseGraphMember next)
		{
			_owner = owner;
			LinkBefore(next);
		}

		internal void InsertAfter(HTBaseGraph owner, HTBaseGraphMember prev)
		{
			_owner = owner;
			LinkAfter(prev);
		}

		/// <summary>
		/// Takes the member out of its list.
		/// </summary>
		internal void Remove()
		{
			Unlink();
			_owner = null;
		}
	}

	/// <summary>
	/// A node of a base graph, with the lists of the edges into it and out of it.
	/// </summary>
	internal class HTBaseNode : HTBaseGraphMember
	{
		internal HTBaseEdge _firstInEdge;
		internal HTBaseEdge _firstOutEdge;

		internal HTBaseNode()
		{
		}

		internal void AddInEdge(HTBaseEdge edge)
		{
			edge.InsertBeforeInEdge(this, _firstInEdge);
			_firstInEdge = edge;
		}

		internal void AddOutEdge(HTBaseEdge edge)
		{
			edge.InsertBeforeOutEdge(this, _firstOutEdge);
			_firstOutEdge = edge;
		}

		internal void RemoveInEdge(HTBaseEdge edge)
		{
			if (_firstInEdge == edge)
				_firstInEdge = edge._nextInEdge;
			edge.RemoveInEdge();
		}

		internal void RemoveOutEdge(HTBaseEdge edge)
		{
			if (_firstOutEdge == edge)
				_firstOutEdge = edge._nextOutEdge;
			edge.RemoveOutEdge();
		}

		internal int GetIndegree()
		{
			int count = 0;
			for (HTBaseEdge e = _firstInEdge; e != null; e = e._nextInEdge)
				count++;
			return count;
		}

		internal int GetOutdegree()
		{
			int count = 0;
			for (HTBaseEdge e = _firstOutEdge; e != null; e = e._nextOutEdge)
				count++;
			return count;
		}
	}

	/// <summary>
	/// A directed graph made of linked lists: the lists of its nodes and edges, and for each
	/// node the lists of its in-edges and out-edges.
	/// </summary>
	internal class HTBaseGraph
	{
		internal HTBaseNode _firstNode;
		internal HTBaseNode _lastNode;
		internal HTBaseEdge _firstEdge;
		internal HTBaseEdge _lastEdge;
		private int _numberOfNodes;
		private int _numberOfEdges;

		internal HTBaseGraph()
		{
		}

		public int GetNumberOfNodes()
		{
			return _numberOfNodes;
		}

		public int GetNumberOfEdges()
		{
			return _numberOfEdges;
		}

		public virtual void AddNode(HTBaseNode node)
		{
			node.InsertAfter(this, _lastNode);
			if (_firstNode == null)
				_firstNode = node;
			_lastNode = node;
			_numberOfNodes++;
		}

		/// <summary>
		/// Adds an edge whose ends are already set.
		/// </summary>
		public virtual void AddEdge(HTBaseEdge edge)
		{
			edge.InsertAfter(this, _lastEdge);
			if (_firstEdge == null)
				_firstEdge = edge;
			_lastEdge = edge;
			_numberOfEdges++;
			edge._source.AddOutEdge(edge);
			edge._target.AddInEdge(edge);
		}

		public virtual void AddEdge(HTBaseEdge edge, HTBaseNode source, HTBaseNode target)
		{
			edge._source = source;
			edge._target = target;
			AddEdge(edge);
		}

		public virtual void RemoveNode(HTBaseNode node)
		{
			while (node._firstInEdge != null)
				RemoveEdge(node._firstInEdge);
			while (node._firstOutEdge != null)
				RemoveEdge(node._firstOutEdge);
			if (_firstNode == node)
				_firstNode = (HTBaseNode)node._next;
			if (_lastNode == node)
				_lastNode = (HTBaseNode)node._prev;
			node.Remove();
			_numberOfNodes--;
		}

		public virtual void RemoveEdge(HTBaseEdge edge)
		{
			edge._source.RemoveOutEdge(edge);
			edge._target.RemoveInEdge(edge);
			if (_firstEdge == edge)
				_firstEdge = (HTBaseEdge)edge._next;
			if (_lastEdge == edge)
				_lastEdge = (HTBaseEdge)edge._prev;
			edge.Remove();
			_numberOfEdges--;
		}
	}
}
