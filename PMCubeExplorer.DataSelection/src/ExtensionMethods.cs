/*
 * Extension methods that turn filter settings into SQL text, mapping a comparison operator to its
 * symbol and a filter kind to an aggregation function name, plus an emptiness test for any
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.DataSelection
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Each of the six operators maps to its SQL symbol, with not-equal written as !=. Any
        /// other value throws ArgumentException.
        /// </summary>
        public static string ToSql(this FilterOperator op)
        {
            switch (op)
            {
                case FilterOperator.EqualTo:
                    return "=";
                case FilterOperator.GreaterThanOrEqualTo:
                    return ">=";
                case FilterOperator.GreaterThan:
                    return ">";
                case FilterOperator.LessThanOrEqualTo:
                    return "<=";
                case FilterOperator.LessThan:
                    return "<";
                case FilterOperator.NotEqualTo:
                    return "!=";
                default:
                    throw new ArgumentException("unexpected operator of filter: " + op);
            }
        }

        /// <summary>
        /// Only Average, Max, Min and Sum are mapped, to the names held in
        /// DefaultAggregationFuntions. Any other kind throws ArgumentException naming it.
        /// </summary>
        public static string ToSql(this FilterKind kind)
        {
            switch (kind)
            {
                case FilterKind.Average:
                    return DefaultAggregationFuntions.Average;
                case FilterKind.Max:
                    return DefaultAggregationFuntions.Max;
                case FilterKind.Min:
                    return DefaultAggregationFuntions.Min;
                case FilterKind.Sum:
                    return DefaultAggregationFuntions.Sum;
                default:
                    throw new ArgumentException("unexpected kind of filter: " + kind);
            }
        }

        /// <summary>
        /// Any() stops at the first element, so the whole sequence is not enumerated. A null source
        /// throws from Any.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return !source.Any();
        }

    }
}
