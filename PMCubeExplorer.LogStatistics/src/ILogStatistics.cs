using System;
using System.Collections.Generic;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.LogStatistics
{
    /// <summary>
    /// A statistic of an event log.
    /// </summary>
    public interface ILogStatistics
    {
        /// <summary>
        /// Each value of the statistic with its number of cases.
        /// </summary>
        List<Tuple<object, int>> CreateStatistics(SimpleEventLog log);

        /// <summary>
        /// The statistic as a histogram (PMCubeExplorer.Commons.UI.Controls.Histogram.Histogram).
        /// </summary>
        object CreateStatisticsNew(LogMetrics logMetrics);
    }
}
