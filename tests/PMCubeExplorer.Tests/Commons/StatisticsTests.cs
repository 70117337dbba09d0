/*
 * Checks the statistics helpers on small samples given as value-to-count dictionaries: effect size
 * and Welch's test, time histograms, and task-by-task count matrices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Types;
using Xunit;

namespace PMCubeExplorer.Tests.Commons
{
    public class StatisticsTests
    {
        /// <summary>
        /// Values 1, 2 and 3 once each give mean 2 and sample variance 1; High has mean 5.
        /// </summary>
        private static readonly Dictionary<double, int> Low = new Dictionary<double, int> { { 1, 1 }, { 2, 1 }, { 3, 1 } };
        private static readonly Dictionary<double, int> High = new Dictionary<double, int> { { 4, 1 }, { 5, 1 }, { 6, 1 } };

        [Fact]
        public void CohensDUsesPooledStandardDeviation()
        {
            // Both samples have variance 1, so the pooled standard deviation is 1 and d is the
            // difference of the means.
            Assert.Equal(1.0, MathUtil.PooledStandardDeviation(Low, High), 6);
            // The sign follows the argument order: (2 - 5) / 1 = -3.
            Assert.Equal(-3.0, MathUtil.CohensD(Low, High), 6);
        }

        [Fact]
        public void WelchsTTestGivesTwoSidedPValue()
        {
            // t = -3.674 with 4 degrees of freedom: p = 0.0213.
            Assert.Equal(0.0213, WelchsTTest.TestEqualMeanHypothesis(Low, High), 3);
            // Equal samples give t = 0, so the two-sided p-value is 1.
            Assert.Equal(1.0, WelchsTTest.TestEqualMeanHypothesis(Low, new Dictionary<double, int>(Low)), 6);
        }

        [Fact]
        public void HistogramUtilBoundsRunFromMinToMax()
        {
            var values = new[] { 10, 12, 19, 21, 30 }.Select(s => TimeSpan.FromSeconds(s)).ToList();
            // The range 10 s to 30 s is split into four bins of 5 s each; each bound is the upper
            // end of its bin.
            var bounds = HistogramUtil.CalculateUpperBounds(4, values);
            Assert.Equal(new[] { 15, 20, 25, 30 }, bounds.Select(b => (int)b.TotalSeconds));
            // 10 and 12 fall at or below 15, 19 at or below 20, 21 at or below 25, and 30 in the
            // last bin.
            Assert.Equal(new List<int> { 2, 1, 1, 1 }, HistogramUtil.CalculateHistogram(values, bounds));
            // A single value spans no range and gives no bounds.
            Assert.Empty(HistogramUtil.CalculateUpperBounds(4, new[] { TimeSpan.FromSeconds(5) }));
        }

        [Fact]
        public void TaskMatricesCountAndMerge()
        {
            var tasks = new List<string> { "a", "b", "c" };
            var direct = new IntTaskMatrix(tasks);
            direct.Increment("a", "b");
            direct.Increment("a", "b");
            direct.Increment("b", "c", 5);
            var other = new IntTaskMatrix(tasks);
            other.Increment("a", "b");
            // Merging adds the other matrix's counts cell by cell: a to b becomes 2 + 1 = 3.
            direct.MergeWith(other, (x, y) => x + y);

            Assert.Equal(3, direct.GetValue("a", "b"));
            // The matrix is directed: b to a stays 0.
            Assert.Equal(0, direct.GetValue("b", "a"));
            Assert.Equal(5, direct.MaxValue());
            // CSV rows are separated by \n with no trailing newline. The header starts with an
            // empty cell, and the tasks keep their given order.
            Assert.Equal(";a;b;c\na;0;3;0\nb;0;0;5\nc;0;0;0", direct.ToCsv());
            // A task outside the list throws instead of reading as 0.
            Assert.Throws<KeyNotFoundException>(() => direct.GetValue("a", "x"));
        }
    }
}
