using System.Collections.Generic;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// The SQL aggregation functions for event attributes. Default aggregates a column that has no
    /// function of its own.
    /// </summary>
    public static class DefaultAggregationFuntions
    {
        public const string Average = "AVG";
        public const string Max = "MAX";
        public const string Min = "MIN";
        public const string Sum = "SUM";
        public const string Default = Min;

        public static IEnumerable<string> All
        {
            get { return new[] { Average, Max, Min, Sum }; }
        }
    }
}
