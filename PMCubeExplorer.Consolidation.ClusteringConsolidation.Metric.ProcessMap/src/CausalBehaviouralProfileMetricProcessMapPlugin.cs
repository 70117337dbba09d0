/*
 * Exports, through MEF as an IPlugin, a plugin that pairs the ProcessMap model type with the
 * process-map profile metric.
 */
using System;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric;
using PMCubeExplorer.ProcessModel.ProcessMap;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric.ProcessMap
{
    [Export(typeof(IPlugin))]
    public class CausalBehaviouralProfileMetricProcessMapPlugin : ICausalBehaviouralProfileMetricPlugin
    {
        public Type ProcessModelType
        {
            get { return typeof(PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap); }
        }

        /// <summary>
        /// Each call returns a new metric, so profiles built by one instance are not seen by
        /// another.
        /// </summary>
        public CausalBehaviouralProfileMetric CreateMetric()
        {
            return new CausalBehaviouralProfileMetricProcessMap();
        }

        public string Name
        {
            get { return "Process Map Causal Behavioural Profile Metric Plugin"; }
        }
    }
}
