/*
 * MEF exports this as an IPlugin, which offers the events-per-case statistic with its title and
 * axis labels.
 */
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.DataSelection.Statistics;

namespace PMCubeExplorer.LogStatistics
{
    [Export(typeof(IPlugin))]
    public class EventsPerCaseStatisticsPlugin : ILogStatisticsPlugin
    {
        public string Name { get { return "Events per case"; } }

        public string LabelAxisX { get { return "Events"; } }

        public string LabelAxisY { get { return "Cases"; } }

        /// <summary>
        /// Gives a new statistic on each call.
        /// </summary>
        public ILogStatistics CreateInstance()
        {
            return new EventsPerCaseStatistics();
        }
    }
}
