namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase
{
	/// <summary> Represents a edge which is contained in a bi-directional list of nodes
	/// (the in and out edges) and in a bi-directional list of edges (the
	/// embedding).
	/// </summary>
	internal class HTBaseEdge:HTBaseGraphMember
	{
		
		protected internal HTBaseNode _source; // Source Node
		protected internal HTBaseNode _target; // Target Node
		protected internal HTBaseEdge _prevInEdge; // Predecessor in list of in-edges of target node
		protected internal HTBaseEdge _nextInEdge; // Successor in list of in-edges of target node
		protected internal HTBaseEdge _prevOutEdge; // Predecessor in list of out-edges of source node
		protected internal HTBaseEdge _nextOutEdge; // Successor in list of out-edges of source node
		
		internal HTBaseEdge():base()
		{
			_source = null;
			_target = null;
			_prevInEdge = null;
			_nextInEdge = null;
			_prevOutEdge = null;
			_nextOutEdge = null;
		}
		
		/// <summary>
		/// Links this edge before nextInEdge; with a null nextInEdge only the target is set, so the
		/// caller must fix the list head.
		/// </summary>
		internal void  InsertBeforeInEdge(HTBaseNode target, HTBaseEdge nextInEdge)
		{
			_target = target;
			// Insert this edge before nextInEdge in target's in-edge list
			_nextInEdge = nextInEdge;
			// insert in -edge list
			if (nextInEdge != null)
			{
				// If nextInEdge was the head, prevInEdge is null and the node's head pointer must
				// be updated elsewhere.
				HTBaseEdge prevInEdge = nextInEdge._prevInEdge;
				nextInEdge._prevInEdge = this;
				if (prevInEdge != null)
				{
					prevInEdge._nextInEdge = this;
					_prevInEdge = prevInEdge;
				}
			}
		}
		
		/// <summary>
		/// Same as InsertBeforeInEdge for the source's out-edge list.
		/// </summary>
		internal void  InsertBeforeOutEdge(HTBaseNode source, HTBaseEdge nextOutEdge)
		{
			_source = source;
			// Insert this edge before nextOutEdge in source node's out-edge list
			_nextOutEdge = nextOutEdge;
			// insert in out-edge list
			if (nextOutEdge != null)
			{
				HTBaseEdge prevOutEdge = nextOutEdge._prevOutEdge;
				nextOutEdge._prevOutEdge = this;
				if (prevOutEdge != null)
				{
					prevOutEdge._nextOutEdge = this;
					_prevOutEdge = prevOutEdge;
				}
			}
		}
		
		/// <summary>
		/// With a null prevInEdge only the target is set; head handling is left to the caller.
		/// </summary>
		internal void  InsertAfterInEdge(HTBaseNode target, HTBaseEdge prevInEdge)
		{
			_target = target;
			// Insert this edge after prevInEdge in target's in-edge list
			_prevInEdge = prevInEdge;
			// insert in -edge list
			if (prevInEdge != null)
			{
				HTBaseEdge nextInEdge = prevInEdge._nextInEdge;
				prevInEdge._nextInEdge = this;
				if (nextInEdge != null)
				{
					nextInEdge._prevInEdge = this;
					_nextInEdge = nextInEdge;
				}
			}
		}
		
		/// <summary>
		/// Same as InsertAfterInEdge for the source's out-edge list.
		/// </summary>
		internal void  InsertAfterOutEdge(HTBaseNode source, HTBaseEdge prevOutEdge)
		{
			_source = source;
			// Insert this edge after prevOutEdge in source node's out-edge list
			_prevOutEdge = prevOutEdge;
			// insert in out-edge list
			if (prevOutEdge != null)
			{
				HTBaseEdge nextOutEdge = prevOutEdge._nextOutEdge;
				prevOutEdge._nextOutEdge = this;
				if (nextOutEdge != null)
				{
					nextOutEdge._prevOutEdge = this;
					_nextOutEdge = nextOutEdge;
				}
			}
		}
		
		/// <summary>
		/// Unlinks from neighbours only; the node's head or tail pointer is not updated here.
		/// </summary>
		internal void  RemoveInEdge()
		{
			if (_prevInEdge != null)
				_prevInEdge._nextInEdge = _nextInEdge;
			if (_nextInEdge != null)
				_nextInEdge._prevInEdge = _prevInEdge;
			
			_prevInEdge = null;
			_nextInEdge = null;
		}
		
		internal void  RemoveOutEdge()
		{
			if (_prevOutEdge != null)
				_prevOutEdge._nextOutEdge = _nextOutEdge;
			if (_nextOutEdge != null)
				_nextOutEdge._prevOutEdge = _prevOutEdge;
			
			// Links are cleared so a later reinsertion does not reuse stale neighbours.
			_prevOutEdge = null;
			_nextOutEdge = null;
		}
		
		public bool IsContainedInIncoming(HTBaseEdge list)
		{
			// Linear scan from list along next in-edges; returns false for a null list.
			for (; list != null; list = list._nextInEdge)
			{
                if (list == this)
                {
                    return true;
                }
			}
			return false;
		}
		
		public bool IsContainedInOutgoing(HTBaseEdge list)
		{
			for (; list != null; list = list._nextOutEdge)
			{
                if (list == this)
                {
                    return true;
                }
			}
			return false;
		}
		
		public bool IsSelfLoop()
		{
			return _source == _target;
		}
		
		public void Reverse()
		{
			// For an edge in a graph the node lists are updated so source and target swap
			// consistently.
			if (GetOwner() != null)
			{
				HTBaseNode oldSource = _source;
				HTBaseNode oldTarget = _target;
				
				oldSource.RemoveOutEdge(this);
				oldTarget.RemoveInEdge(this);
				
				oldSource.AddInEdge(this);
				oldTarget.AddOutEdge(this);
			}
			else
			{
				// A detached edge only swaps its end references.
				HTBaseNode tmp = _target;
				_target = _source;
				_source = tmp;
			}
		}
	}
}
