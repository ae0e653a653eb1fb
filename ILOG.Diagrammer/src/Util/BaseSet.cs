/*
 * Provides a set whose elements are the keys of an IDictionary with null values. Subclasses choose
 * the dictionary, and so the ordering and lookup. A running sum of element hash codes is kept as
 * members are added or removed, so GetHashCode does not depend on order.
 */
using System;
using System.Collections;

namespace ILOG.Diagrammer.Util {
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  abstract class BaseSet : ICollection {
    protected BaseSet(IDictionary dictionary) {
      this._dictionary = dictionary;
    }
    internal System.Collections.IDictionary Dictionary {
      get {return this._dictionary;}
    }
    public int Count {
      get {return this._dictionary.Count;}
    }
    public bool Add(Object v) {
      // A duplicate leaves the set and the hash sum unchanged, and Add returns false.
      if (!this._dictionary.Contains(v)) {
        this._dictionary.Add(v, null);
        this._hashCode += v.GetHashCode();
        return true;
      }
      return false;
    }
    public void Remove(Object v) {
      // Removing an absent element is a no-op, which keeps the hash sum matched to the members.
      if (this._dictionary.Contains(v)) {
        this._dictionary.Remove(v);
        this._hashCode -= v.GetHashCode();
      }
    }
    public void Clear() {
      this._hashCode = 0;
      this._dictionary.Clear();
    }
    public bool Contains(Object v) {
      return this._dictionary.Contains(v);
    }
    public IEnumerator GetEnumerator() {
      // Enumeration order is the dictionary's key order: arbitrary for a Hashtable, comparer order
      // for a SortedList.
      return this._dictionary.Keys.GetEnumerator();
    }

    public override int GetHashCode() {return this._hashCode;}

    #region ICollection Members

    public bool IsSynchronized {
      get {return false;}
    }

    public object SyncRoot {
      get {return this;}
    }

    public void CopyTo(Array array, int index) {
      this._dictionary.Keys.CopyTo(array, index);
    }

    #endregion

    IDictionary _dictionary;
    int _hashCode;

    public override bool Equals(object obj) {
      // Equal counts plus every element of obj being contained here means equality, whatever the
      // other collection's type.
      if ((obj is System.Collections.ICollection) &&
        this.Count == ((ICollection)obj).Count) {
        ICollection o = (ICollection)obj;
        IEnumerator e = o.GetEnumerator();
        while (e.MoveNext()) {
          if (!this.Contains(e.Current)) return false;
        }
        return true;
      }
      return false;
    }
  }
}
