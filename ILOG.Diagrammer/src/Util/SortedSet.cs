/*
 * Set that stores its elements in a SortedList, so enumeration and CopyTo return them in comparer
 * order. The copy constructor and Clone start from a clone of the source's list.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.Diagrammer.Util {
  [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  class SortedSet : BaseSet , ICloneable {
    /// <summary>
    /// Without a comparer, SortedList orders elements through their IComparable implementation.
    /// </summary>
    public SortedSet()
      : base(new SortedList()) {
    }

    public SortedSet(IComparer comparer)
      : base(new SortedList(comparer)) {
    }

    public SortedSet(int initialCapacity)
      : base(new SortedList(initialCapacity)) {
    }

    public SortedSet(IComparer comparer, int initialCapacity)
      : base(new SortedList(comparer, initialCapacity)) {
    }

    public SortedSet(SortedSet source)
      : base((IDictionary)((SortedList)source.Dictionary).Clone()) {
    }

    #region ICloneable Members

    public object Clone() {
      return new SortedSet(this);
    }

    #endregion
  }
}
