using ILOG.Diagrammer.GraphLayout.Internal.HLayout.GraphBase;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.MakeAcyclic
{
    /// <summary> Specialization for edges used for the make-acyclic () and leveling steps.</summary>
    internal class HMAEdge : HTBaseEdge
	{
		/// <summary>
		/// Flag bits are distinct powers of two so they combine in _flags.
		/// </summary>
		private const short MASK_REVERSED = 1;
		private const short MASK_TWO_CYCLE = 2;
		private const short MASK_UNBREAKABLE = 4;

		private float _priority;
        protected internal short _flags;

        internal HMAEdge(float priority)
            : base()
		{
			_priority = priority;
			_flags = 0;
		}
		
		public virtual HMANode GetHMASource()
		{
			return (HMANode) _source;
		}
		
		public virtual HMANode GetHMATarget()
		{
			return (HMANode) _target;
		}
		
		public virtual HMANode GetHMAOpposite(HMANode node)
		{
			if (node == _source)
			{
				return (HMANode) _target;
			}
			return (HMANode) _source;
		}
		
		public virtual float GetPriority()
		{
			return _priority;
		}
		
		public virtual void  SetPriority(float priority)
		{
			// Assign some reasonable limits.  If priority is not above 0,
			// assign 0.1; if it is above 10000, assign 10000.  Justifications:
			// Link priority values beyond the above are nonsense, because
			// any application sees them as equal. Also, we use these link
			// priorities to determine a classification --	max=1,default=2,ignore=3.
			// Therefore we must keep the priority values within certain limits.
			
			if (priority <= 0f)
			{
				// Priority is clamped to the range 0.1 to 10000, e.g. -3 becomes 0.1 and 20000
				// becomes 10000.
				priority = 0.1f;
			}
			if (priority > 10000f)
			{
				priority = 10000;
			}
			
			// First update the node data, if it is used (valid and right now used).
			
			if (((HMAGraph)GetOwnerBaseGraph()).IsNodeEdgeDataValid())
			{
				((HMANode) _source).RemoveOutEdgeData(this);
				((HMANode) _target).RemoveInEdgeData(this);
			}
			
			_priority = priority;
			
			// Add data again if it where used.
			
			if (((HMAGraph)GetOwnerBaseGraph()).IsNodeEdgeDataValid())
			{
				((HMANode) _source).AddOutEdgeData(this);
				((HMANode) _target).AddInEdgeData(this);
			}
		}
		
		public virtual bool IsUnbreakable()
		{
			return !((_flags & MASK_UNBREAKABLE) == 0);
		}
		
		public virtual void  MakeUnbreakable()
		{
			_flags |= MASK_UNBREAKABLE;
		}
		
		internal virtual bool IsTwoCycle()
		{
			return !((_flags & MASK_TWO_CYCLE) == 0);
		}
		
		internal virtual void  MarkTwoCycle()
		{
			_flags |= MASK_TWO_CYCLE;
		}
		
		internal virtual bool IsReversed()
		{
			return !((_flags & MASK_REVERSED) == 0);
		}
		
		/// <summary>
		/// Each call toggles the reversed bit, so two calls restore the original state.
		/// </summary>
		internal virtual void  MarkReversed()
		{
			if (IsReversed())
				_flags &= ~ MASK_REVERSED;
			else
				_flags |= MASK_REVERSED;
		}
	}
}
