/*
 * Unordered set that stores its elements in a Hashtable. The copy constructor and Clone build the
 * new set from a clone of the source's table, so later changes to either set do not affect the
 * other.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.Diagrammer.Util {
  [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  class HashSet : BaseSet, ICloneable {
    public HashSet()
      : base(new Hashtable()) {
    }

    public HashSet(int initialCapacity)
      : base(new Hashtable(initialCapacity)) {
    }

    public HashSet(int initialCapacity, float loadFactor)
      : base(new Hashtable(initialCapacity, loadFactor)) {
    }

    public HashSet(HashSet source)
      : base((IDictionary)((Hashtable)source.Dictionary).Clone()) {
    }

    #region ICloneable Members

    public object Clone() {
      return new HashSet(this);
    }

    #endregion
  }
}
