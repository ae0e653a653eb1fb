using System;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout
{
	/// <summary> An stable sorter to sort nodes based on their sort value 
	/// (i.e. numbers returned from getSortValue()).</summary>

    /// <summary> A specific comparator for sorting algorithm</summary>
    sealed class HNodeSort : ArrayStableSort
    {

        /// <summary> A constructor - nothing special</summary>
        internal HNodeSort()
        {
        }

        protected internal override bool Compare(Object o1, Object o2)
        {
            // Using <= makes equal sort values keep their order, so the sort stays stable.
            return ((HNode)o1).GetSortValue() <= ((HNode)o2).GetSortValue();
        }
    }
}
