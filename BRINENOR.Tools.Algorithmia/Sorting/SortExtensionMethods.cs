using System;
using System.Collections.Generic;

namespace BRINENOR.Tools.Algorithmia.Sorting
{
	/// <summary>
	/// Extension methods which sort lists in place with a chosen algorithm.
	/// </summary>
	public static class SortExtensionMethods
	{
		/// <summary>
		/// Sorts the list in place with the algorithm, direction and comparison specified.
		/// </summary>
		/// <typeparam name="T">The type of the elements.</typeparam>
		/// <param name="toSort">The list to sort.</param>
		/// <param name="algorithm">The algorithm to use.</param>
		/// <param name="direction">The direction to sort in.</param>
		/// <param name="comparison">The comparison to use.</param>
		public static void Sort<T>(this IList<T> toSort, SortAlgorithm algorithm, SortDirection direction, Comparison<T> comparison)
		{
			if(toSort == null)
			{
				throw new ArgumentNullException("toSort");
			}
			if(comparison == null)
			{
				throw new ArgumentNullException("comparison");
			}
			Comparison<T> comparisonToUse = comparison;
			if(direction == SortDirection.Descending)
			{
				comparisonToUse = (a, b) => comparison(b, a);
			}
			switch(algorithm)
			{
				case SortAlgorithm.ShellSort:
					ShellSort(toSort, comparisonToUse);
					break;
			}
		}


		/// <summary>
		/// Shell sort with the gap sequence 1, 4, 13, 40, ...
		/// </summary>
		private static void ShellSort<T>(IList<T> toSort, Comparison<T> comparison)
		{
			int gap = 1;
			while(gap < toSort.Count / 3)
			{
				gap = (3 * gap) + 1;
			}
			while(gap >= 1)
			{
				for(int i = gap; i < toSort.Count; i++)
				{
					T current = toSort[i];
					int j = i;
					while((j >= gap) && (comparison(toSort[j - gap], current) > 0))
					{
						toSort[j] = toSort[j - gap];
						j -= gap;
					}
					toSort[j] = current;
				}
				gap /= 3;
			}
		}
	}
}
