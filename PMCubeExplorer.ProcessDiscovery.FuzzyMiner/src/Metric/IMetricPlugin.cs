using System;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric
{
    /// <summary>
    /// A plug-in offering one metric of the fuzzy miner. MetricType is the plug-in's own type, a
    /// known type when the miner settings that hold the plug-in are serialized.
    /// </summary>
    public interface IMetricPlugin : IPlugin
    {
        Type MetricType { get; }
    }

    public interface IUnarySignificancePlugin : IMetricPlugin
    {
        IUnarySignificance CreateMetric();
    }

    public interface IBinarySignificancePlugin : IMetricPlugin
    {
        IBinarySignificance CreateMetric();
    }

    public interface IBinaryCorrelationPlugin : IMetricPlugin
    {
        IBinaryCorrelation CreateMetric();
    }
}
