using System;
using System.Collections.Generic;

namespace BRINENOR.Tools.Algorithmia
{
	/// <summary>
	/// Comparer which compares with a Comparison delegate.
	/// </summary>
	/// <typeparam name="T">The type of the values to compare.</typeparam>
	public class ComparisonBasedComparer<T> : IComparer<T>
	{
		private readonly Comparison<T> _comparison;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComparisonBasedComparer{T}"/> class.
		/// </summary>
		/// <param name="comparison">The comparison to use.</param>
		public ComparisonBasedComparer(Comparison<T> comparison)
		{
			if(comparison == null)
			{
				throw new ArgumentNullException("comparison");
			}
			_comparison = comparison;
		}


		/// <summary>
		/// Compares the two values with the comparison.
		/// </summary>
		public int Compare(T x, T y)
		{
			return _comparison(x, y);
		}
	}
}
