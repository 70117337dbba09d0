/*
 * Plugin contract pairing a process model type with a factory for the matching behavioural profile
 * metric.
 */
using System;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric
{
    #region plugin
    public interface ICausalBehaviouralProfileMetricPlugin : Commons.Plugin.IPlugin
    {
        Type ProcessModelType { get; }

        CausalBehaviouralProfileMetric CreateMetric();
    }
    #endregion
}
