namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Pair of two values.
	/// </summary>
	/// <typeparam name="TValue1">The type of the first value.</typeparam>
	/// <typeparam name="TValue2">The type of the second value.</typeparam>
	public class Pair<TValue1, TValue2>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Pair{TValue1, TValue2}"/> class.
		/// </summary>
		public Pair()
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="Pair{TValue1, TValue2}"/> class.
		/// </summary>
		/// <param name="value1">The first value.</param>
		/// <param name="value2">The second value.</param>
		public Pair(TValue1 value1, TValue2 value2)
		{
			this.Value1 = value1;
			this.Value2 = value2;
		}

		/// <summary>
		/// Gets or sets the first value.
		/// </summary>
		public TValue1 Value1 { get; set; }

		/// <summary>
		/// Gets or sets the second value.
		/// </summary>
		public TValue2 Value2 { get; set; }
	}
}
