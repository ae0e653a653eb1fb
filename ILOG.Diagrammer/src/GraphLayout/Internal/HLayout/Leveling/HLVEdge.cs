using ILOG.Diagrammer.GraphLayout.Internal.HLayout.MakeAcyclic;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.Leveling
{
	/// <summary> Specialization for edges used for hierarchical level assignment. </summary>
	internal sealed class HLVEdge : HMAEdge
	{
		/// <summary> Minimum difference between source and target level.  Default: 0.</summary>
		private int _minSpan;
		
		internal HLVEdge(float priority) : base(priority)
        {
			// Default minimum span 0 allows source and target on the same level.
			_minSpan = 0;
		}
		
		internal HLVEdge(float priority, int minSpan) : base(priority)
        {
			_minSpan = minSpan;
		}

        public HLVNode GetHLVSource()
		{
			return (HLVNode) _source;
		}
		
		public HLVNode GetHLVTarget()
		{
			return (HLVNode) _target;
		}

        public HLVNode GetOpposite(HLVNode node)
		{
			if (node == _source)
				return (HLVNode) _target;
			return (HLVNode) _source;
		}
		
		public int GetMinSpan()
		{
			return _minSpan;
		}
		
		public void SetMinSpan(int span)
		{
			_minSpan = span;
		}
	}
}
