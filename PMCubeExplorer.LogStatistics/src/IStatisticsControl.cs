namespace PMCubeExplorer.LogStatistics
{
    /// <summary>
    /// A control that shows a statistic of a cell's log metrics.
    /// </summary>
    public interface IStatisticsControl
    {
    }
}
