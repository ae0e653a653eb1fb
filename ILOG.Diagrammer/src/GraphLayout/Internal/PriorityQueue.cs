namespace ILOG.Diagrammer.GraphLayout.Internal
{
	/// <summary>
	/// A Priority Queue
	/// </summary>
	internal abstract class PriorityQueue
	{
	  private object[] _queue;
	  private int _numElements;

	  public void Init(int size)
	  {
	    // Capacity is at least 1 so that Resize, which doubles it, can always grow the array.
	    _queue = new object[(size > 0) ? size : 1];
	    _numElements = 0;
	  }

	  /// <summary>
	  /// Reset ; keeps the current capacity
	  /// </summary>
	  internal virtual void Clear()
	  {
	    if (_queue == null)
	    {
	      return;
	    }
	    for (int i = 0; i < _numElements; i++)
	    {
	      _queue[i] = null;
	    }
	    _numElements = 0;
	  }

	  private void Resize()
	  {
	    object[] tmpQueue = new object[2 * _queue.Length];
	    for (int i = 0; i < _numElements; i++)
	    {
	      tmpQueue[i] = _queue[i];
	    }
	    _queue = tmpQueue;
	  }

	  /// <summary>
	  /// Returns the size (number of stored elements)
	  /// </summary>
	  public int Size()
	  {
	    return _numElements;
	  }

	  /// <summary>
	  /// IsEmpty returns true if this queue is empty.
	  /// </summary>
	  public bool IsEmpty()
	  {
	    return _numElements == 0;
	  }

	  /// <summary>
	  /// Returns the minimum value in this queue.
	  /// </summary>
	  public object GetMin()
	  {
	    // Slot 0 holds the minimum. On an empty queue this returns null, or a stale value after
	    // Clear.
	    return _queue[0];
	  }

	  /// <summary>
	  /// Removes and returns the minimum value of the queue.
	  /// </summary>
	  public object PopMin()
	  {
	    object obj = GetMin();
	    RemoveMin();
	    return obj;
	  }

	  /// <summary>
	  /// Gives the specific value for an element
	  /// </summary>
	  public abstract float GetValue(object obj);

	  /// <summary>
	  /// Adds a new object to the priority queue.
	  /// </summary>
	  public void Add(object obj)
	  {
	    // A full array is doubled before adding, so Add never overflows.
	    if (_numElements == _queue.Length)
	    {
	      Resize();
	    }
	    _queue[_numElements++] = obj;
	    if (_numElements > 1)
	    {
	      ValidateInvariantsUpwards(_numElements-1);
	    }
	  }

	  /// <summary>
	  /// Removes the minimum value of the queue.
	  /// </summary>
	  public void RemoveMin()
	  {
	    if (IsEmpty())
	    {
	      return;
	    }
	    _queue[0] = _queue[_numElements-1];
	    // The freed slot is set to null so that it holds no reference.
	    _queue[--_numElements] = null;
	    if (_numElements > 1)
	    {
	      ValidateInvariantsDownwards(0);
	    }
	  }

	  /// <summary>
	  /// Moves the object at location k towards index 0 until the
	  /// ordering of the queue is restored from location k to 0.
	  /// </summary>
	  private void ValidateInvariantsUpwards(int k)
	  {
	    int j;
	    float tempValue = GetValue(_queue[k]);
	    while (k > 0)
	    {
	      // Binary heap in an array: the parent of k is (k-1)/2 and the children are 2k+1 and
	      // 2k+2.
	      j = (k - 1) / 2;
	      // Ties stop the move, so elements with equal values keep no guaranteed order.
	      if (GetValue(_queue[j]) <= tempValue)
	      {
	        break;
	      }
	      object tmpObj = _queue[j];
	      _queue[j] = _queue[k];
	      _queue[k] = tmpObj;
	      k = j;
	    }
	  }

	  /// <summary>
	  /// Move the object at location k towards max index until
	  /// the ordering of the queue is restored from location 0 to k.
	  /// </summary>
	  private void ValidateInvariantsDownwards(int k)
	  {
	    int j = 2 * k + 1;
	    float tempValue = GetValue(_queue[k]);
	    float tmpValue, tmpValue2;
	    while (j < _numElements)
	    {
	      tmpValue = GetValue(_queue[j]);
	      if (j + 1 < _numElements)
	      {
	        tmpValue2 = GetValue(_queue[j + 1]);
	        // Moves down through the smaller child so that the heap order holds.
	        if (tmpValue > tmpValue2)
	        {
	          j++;
	          tmpValue = tmpValue2;
	        }
	      }
	      if (tempValue <= tmpValue)
	      {
	        break;
	      }
	      object tmpObj = _queue[j];
	      _queue[j] = _queue[k];
	      _queue[k] = tmpObj;
	      k = j;
	      j = 2 * k + 1;
	    }
	  }
	}
}
