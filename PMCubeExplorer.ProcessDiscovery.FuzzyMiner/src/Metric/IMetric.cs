using System;
using System.Collections.Generic;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessDiscovery.Model;
using PMCubeExplorer.ProcessModel.ProcessMap;

namespace PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric
{
    /// <summary>
    /// A metric of the fuzzy miner; Init gets the log, its dependency graph and the mappings between
    /// the graph and the process map before any Calculate.
    /// </summary>
    public interface IMetric
    {
        void Init(LogMetrics logMetrics, DependencyGraph dependencyGraph,
            Dictionary<DependencyGraphNode, Activity> nodeMapping,
            Dictionary<Tuple<DependencyGraphNode, DependencyGraphNode>, Edge> edgeMapping,
            Dictionary<Activity, DependencyGraphNode> nodeMappingInverse,
            Dictionary<Edge, Tuple<DependencyGraphNode, DependencyGraphNode>> edgeMappingInverse);
    }

    public interface IUnarySignificance : IMetric
    {
        double Calculate(Activity activity);
    }

    public interface IBinarySignificance : IMetric
    {
        double Calculate(Edge edge);
    }

    public interface IBinaryCorrelation : IMetric
    {
        double Calculate(Edge edge);
    }
}
