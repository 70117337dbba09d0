using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;
using System.ComponentModel.Composition;

namespace PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metrics.ProximityCorrelation
{
    /// <summary>
    /// plugin for the proximity based correlation metric
    /// </summary>
    [Export(typeof(IPlugin))]
    public class ProximityCorrelationPlugin : IBinaryCorrelationPlugin
    {
        /// <summary>
        /// gets the plugin name
        /// </summary>
        public string Name
        {
            // Display name shown for this metric; changing it changes how the metric is listed.
            get { return "Proximity Correlation"; }
        }

        /// <summary>
        /// creates a new proximity based correlation metric
        /// </summary>
        public IBinaryCorrelation CreateMetric()
        {
            // Each call returns a fresh metric instance, so Init must be called on it before
            // Calculate.
            return new ProximityCorrelation();
        }

        /// <summary>
        /// implementation base type of this plugin
        /// </summary>
        public System.Type MetricType
        {
            // Reports the plugin type rather than ProximityCorrelation itself.
            get { return typeof(ProximityCorrelationPlugin); }
        }
    }
}
