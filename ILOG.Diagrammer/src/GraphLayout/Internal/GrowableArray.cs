/*
 * Stores objects in an array whose size changes only when EnsureCapacity asks for more room.
 * Elements are read and written by index, and Length reports the current capacity rather than how
 * many slots hold a value. Growing allocates a larger array and copies the old contents into its
 * front.
 */
using System;

namespace ILOG.Diagrammer.GraphLayout.Internal {
  //////////////////////////////////////////////////////////////////////
  // Class GrowableArray
  //////////////////////////////////////////////////////////////////////

  internal sealed class GrowableArray {
    private object[] _elementData;
    private int      _capacityIncrement;

    // ------------------------------------------------------------

    internal
    GrowableArray (int size, int capacityIncrement) {
      _elementData = new object [size];
      _capacityIncrement = capacityIncrement;
    }

    // ------------------------------------------------------------

    public void
    EnsureCapacity (int minCapacity) {
      int oldCapacity = _elementData.Length;
      if (minCapacity <= oldCapacity) {
        return;
      }
      object[] oldData = _elementData;
      // With increment 10 and capacity 20 the new capacity is 30; with increment 0 or less, 20
      // doubles to 40. If the result is still below minCapacity (say 100), minCapacity is used. A
      // capacity of 0 with no increment doubles to 0 and is then raised to minCapacity.
      int newCapacity = (_capacityIncrement > 0)
        ? oldCapacity + _capacityIncrement
        : oldCapacity * 2;
      if (newCapacity < minCapacity) {
        newCapacity = minCapacity;
      }
      _elementData = new object [newCapacity];
      Array.Copy (oldData, 0, _elementData, 0, oldData.Length);
    }

    // ------------------------------------------------------------

    public void
    SetElement (object obj, int index) {
      CheckIndex (index);
      _elementData[index] = obj;
    }

    public object
    GetElement (int index) {
      CheckIndex (index);
      return _elementData[index];
    }

    public int
    Length () {
      return _elementData.Length;
    }

    // ------------------------------------------------------------

    private void
    CheckIndex (int index) {
      // Only the upper bound is tested here; a negative index passes this check and reaches the
      // array access, which throws IndexOutOfRangeException.
      int maxIndex = _elementData.Length - 1;
      if (index > maxIndex) {
        throw new ArgumentException ("index " + index
                                     + " cannot be larger than current capacity - 1 ("
                                     + maxIndex + ")");
      }
    }
  }
}
