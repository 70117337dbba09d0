using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.LogStatistics
{
    /// <summary>
    /// A control that shows a statistic of a cell's log metrics.
    /// </summary>
    public interface IStatisticsControl
    {
        ILogStatistics LogStatistics { get; set; }

        LogMetrics LogMetrics { get; set; }

        void SetStatistics(object statistics);

        void CreateStatistics();
    }
}
