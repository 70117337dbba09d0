using log4net;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Types;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;
using PMCubeExplorer.ProcessDiscovery.Model;
using PMCubeExplorer.ProcessModel.ProcessMap;
using System;
using System.Collections.Generic;

namespace PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metrics.ProximityCorrelation
{
    /// <summary>
    /// calculates proximity correlation of two activities
    /// the narrower the distance between events A and B in the log the higher the correlation value is
    /// will return a value in the range of [0.0;1.0]
    /// formula:  1 - (mean duration between A and B / max duration between any pair of A and B in the log)
    /// </summary>
    public class ProximityCorrelation : IBinaryCorrelation
    {
        /// <summary>
        /// One logger shared by all instances of this metric.
        /// </summary>
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(ProximityCorrelation));


        /// <summary>
        /// matrix storing meanDuration between two tasks in the log --> (task x task) --> duration
        /// </summary>
        private TimespanTaskMatrix MeanDurations { get; set; }

        /// <summary>
        /// min duration between any two tasks in the log
        /// </summary>
        private TimeSpan MinDuration { get; set; }

        /// <summary>
        /// max duration between any two tasks in the log
        /// </summary>
        private TimeSpan MaxDuration { get; set; }


        /// <summary>
        /// calculates the proximity correlation of the given edge
        /// </summary>
        public double Calculate(Edge edge)
        {
            // The edge ends are cast with "as", so a non-Activity end yields null and the Name
            // lookup below fails.
            Activity a = edge.From as Activity;
            Activity b = edge.To as Activity;

            // get the mean duration between a and b
            TimeSpan meanDuration = MeanDurations.GetValue(a.Name, b.Name);

            // MathUtil.Normalize is unshown; assuming it scales linearly from 0 to MaxDuration, a
            // 2s mean with a 10s max gives 0.2 and a score of 0.8.
            return 1.0 - MathUtil.Normalize(meanDuration.TotalMilliseconds, 0, MaxDuration.TotalMilliseconds);
        }

        /// <summary>
        /// initializes the correlation metric
        /// </summary>
        /// <param name="logMetrics">log metrics</param>
        /// <param name="dependencyGraph">a dependency graph of the log</param>
        public void Init(LogMetrics logMetrics, DependencyGraph dependencyGraph,
            Dictionary<DependencyGraphNode, Activity> nodeMapping, Dictionary<Tuple<DependencyGraphNode, DependencyGraphNode>, Edge> edgeMapping,
            Dictionary<Activity, DependencyGraphNode> nodeMappingInverse, Dictionary<Edge, Tuple<DependencyGraphNode, DependencyGraphNode>> edgeMappingInverse)
        {
            // create the mean Duration Matrix based on the event log
            // i.e. for each task pair in our log, we store their mean duration we can retrieve later
            MeanDurations = AdvancedLogMetrics.MeanRelationDuration(logMetrics.SimpleEventLog, logMetrics.Tasks);

            // Kept only for the debug output; the score normalizes from 0, not from this minimum.
            MinDuration = MeanDurations.MinValue(false);

            // The largest mean in the matrix sets the scale, so the pair with the longest mean gap
            // scores lowest and rescoring is needed whenever the log changes.
            MaxDuration = MeanDurations.MaxValue();

            // The IsDebugEnabled checks skip building the format strings when debug logging is
            // off.
            if (_Logger.IsDebugEnabled) _Logger.Debug("initialized proximity correlation");
            if (_Logger.IsDebugEnabled) _Logger.DebugFormat("min duration: {0}", MinDuration);
            if (_Logger.IsDebugEnabled) _Logger.DebugFormat("max duration: {0}", MaxDuration);
        }
    }
}
