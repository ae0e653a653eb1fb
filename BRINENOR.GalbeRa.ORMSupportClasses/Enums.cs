namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// The aggregate functions which can be applied to a field in a select list.
	/// </summary>
	public enum AggregateFunction
	{
		/// <summary>No aggregate function, the field as it is.</summary>
		None,
		/// <summary>The average of the values.</summary>
		Avg,
		/// <summary>The number of values which aren't NULL.</summary>
		Count,
		/// <summary>The number of distinct values.</summary>
		CountDistinct,
		/// <summary>The number of rows.</summary>
		CountRow,
		/// <summary>The highest value.</summary>
		Max,
		/// <summary>The lowest value.</summary>
		Min,
		/// <summary>The standard deviation of the values.</summary>
		StDev,
		/// <summary>The sum of the values.</summary>
		Sum,
		/// <summary>The variance of the values.</summary>
		Var
	}


	/// <summary>
	/// The operators of an expression between two operands.
	/// </summary>
	public enum ExOp
	{
		/// <summary>Bitwise and.</summary>
		BitwiseAnd,
		/// <summary>Bitwise or.</summary>
		BitwiseOr,
		/// <summary>Bitwise exclusive or.</summary>
		BitwiseXOr,
		/// <summary>The remainder of a division.</summary>
		Mod
	}


	/// <summary>
	/// The operators with which a field is compared to a value in a predicate.
	/// </summary>
	public enum ComparisonOperator
	{
		/// <summary>field = value</summary>
		Equal,
		/// <summary>field &lt;&gt; value</summary>
		NotEqual,
		/// <summary>field &gt; value</summary>
		GreaterThan,
		/// <summary>field &gt;= value</summary>
		GreaterEqual,
		/// <summary>field &lt; value</summary>
		LesserThan,
		/// <summary>field &lt;= value</summary>
		LesserEqual
	}


	/// <summary>
	/// The direction in which a sort clause sorts.
	/// </summary>
	public enum SortOperator
	{
		/// <summary>Lowest value first.</summary>
		Ascending,
		/// <summary>Highest value first.</summary>
		Descending
	}
}
