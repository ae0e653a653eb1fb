namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.RelPositioning
{
	/// <summary>
	/// A dedicated priority queue for ordering algorithm
	/// </summary>
	internal class HRPSolvePriorityQueue : PriorityQueue
	{
	  public override float GetValue(object obj)
	  {
	    // Nodes come out of the queue in increasing barycenter order.
	    return ((HRPNode)obj).GetBaryCenter();
	  }
	}
}
