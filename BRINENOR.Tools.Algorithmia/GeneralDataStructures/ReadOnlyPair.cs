using System.Collections.Generic;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Pair of two values which can't be changed after construction. Two pairs are equal if their values are equal.
	/// </summary>
	/// <typeparam name="TValue1">The type of the first value.</typeparam>
	/// <typeparam name="TValue2">The type of the second value.</typeparam>
	public class ReadOnlyPair<TValue1, TValue2>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ReadOnlyPair{TValue1, TValue2}"/> class.
		/// </summary>
		/// <param name="value1">The first value.</param>
		/// <param name="value2">The second value.</param>
		public ReadOnlyPair(TValue1 value1, TValue2 value2)
		{
			this.Value1 = value1;
			this.Value2 = value2;
		}


		/// <summary>
		/// Determines whether the specified object is a pair with equal values.
		/// </summary>
		public override bool Equals(object obj)
		{
			var toCompareWith = obj as ReadOnlyPair<TValue1, TValue2>;
			if(toCompareWith == null)
			{
				return false;
			}
			return EqualityComparer<TValue1>.Default.Equals(this.Value1, toCompareWith.Value1) &&
				   EqualityComparer<TValue2>.Default.Equals(this.Value2, toCompareWith.Value2);
		}


		/// <summary>
		/// Returns a hash code for this instance. It doesn't depend on the order of the values.
		/// </summary>
		public override int GetHashCode()
		{
			int hash1 = this.Value1 == null ? 0 : this.Value1.GetHashCode();
			int hash2 = this.Value2 == null ? 0 : this.Value2.GetHashCode();
			return hash1 ^ hash2;
		}

		/// <summary>
		/// Gets the first value.
		/// </summary>
		public TValue1 Value1 { get; private set; }

		/// <summary>
		/// Gets the second value.
		/// </summary>
		public TValue2 Value2 { get; private set; }
	}
}
