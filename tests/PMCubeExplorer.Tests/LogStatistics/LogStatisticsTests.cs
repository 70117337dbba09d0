using System;
using PMCubeExplorer.LogStatistics;
using PMCubeExplorer.Tests.DataSelection;
using Xunit;

namespace PMCubeExplorer.Tests.LogStatistics
{
    public class LogStatisticsTests
    {
        /// <summary>
        /// What a cell's Statistics document shows for the plug-in chosen in its list.
        /// </summary>
        [Fact]
        public void EventsPerCaseOfACellsLog()
        {
            var plugin = new EventsPerCaseStatisticsPlugin();
            var log = LogMetricsTests.Cell("a b c", "a c", "a b c", "a b a c").SimpleEventLog;

            var statistics = plugin.CreateInstance().CreateStatistics(log);

            Assert.Equal(new[] { Tuple.Create<object, int>(2, 1), Tuple.Create<object, int>(3, 2), Tuple.Create<object, int>(4, 1) }, statistics);
        }
    }
}
