namespace BRINENOR.Tools.Algorithmia.Sorting
{
	/// <summary>
	/// The sort algorithms which can be used to sort a list.
	/// </summary>
	public enum SortAlgorithm
	{
		/// <summary>
		/// Shell sort: in-place insertion sort over decreasing gaps.
		/// </summary>
		ShellSort
	}


	/// <summary>
	/// The direction in which to sort.
	/// </summary>
	public enum SortDirection
	{
		/// <summary>
		/// Smallest first.
		/// </summary>
		Ascending,
		/// <summary>
		/// Largest first.
		/// </summary>
		Descending
	}
}
