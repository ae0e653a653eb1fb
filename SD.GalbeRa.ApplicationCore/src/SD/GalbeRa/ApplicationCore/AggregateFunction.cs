namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// A collection of all available aggregate functions/expressions which are supported by GalbeRa in queries.
    /// </summary>
    public enum AggregateFunction
    {
        /// <summary>
        /// None is first and so is the default value 0, meaning no aggregate applied.
        /// </summary>
        None, 
        Count,
        CountDistinct,
        CountRow,
        Avg, 
        AvgDistinct,
        Max,
        Min,
        Sum,
        SumDistinct,
        StDev,
        StDevDistinct,
        Variance,
        VarianceDistinct
    }
}
