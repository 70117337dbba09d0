/*
 * Counts how many cases of the converted log have each number of events, and gives the pairs in
 * ascending order of that number, either as boxed pairs or as a histogram.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.Commons.UI.Controls.Histogram;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.LogStatistics
{
    /// <summary>
    /// How many cases have how many events (without the artificial start and end events).
    /// </summary>
    public class EventsPerCaseStatistics : ILogStatistics
    {
        private static List<Tuple<int, int>> CountCases(SimpleEventLog log)
        {
            // Groups the cases by event count. For example, cases with 3, 3 and 5 events give (3,
            // 2) and (5, 1).
            return log.ToEventLog().Cases.GroupBy(c => c.Events.Count).OrderBy(group => group.Key)
                .Select(group => Tuple.Create(group.Key, group.Count())).ToList();
        }

        public List<Tuple<object, int>> CreateStatistics(SimpleEventLog log)
        {
            return CountCases(log).Select(item => Tuple.Create((object)item.Item1, item.Item2)).ToList();
        }

        public object CreateStatisticsNew(LogMetrics logMetrics)
        {
            return HistogramFactory.Instance.BuildHistogram(CountCases(logMetrics.SimpleEventLog));
        }
    }
}
