using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.LogStatistics;

namespace PMCubeExplorer.DataSelection.Statistics
{
    /// <summary>
    /// A statistic that a cell's Statistics document offers; CreateInstance gives a new one per call.
    /// </summary>
    public interface ILogStatisticsPlugin : IPlugin
    {
        ILogStatistics CreateInstance();

        string LabelAxisX { get; }

        string LabelAxisY { get; }
    }
}
