/*
 * Registers the process-tree causal behavioural profile metric as a plugin through an MEF export,
 * advertising ProcessTree as the model type it handles.
 */
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ProcessModel.ProcessTree;
using System;
using System.ComponentModel.Composition;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric.ProcessTree
{
    [Export(typeof(IPlugin))]
    public class CausalBehaviouralProfileMetricProcessTreePlugin : ICausalBehaviouralProfileMetricPlugin
    {
        #region ICausalBehaviouralProfilePlugin implem
        public Type ProcessModelType
        {
            get { return typeof(PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree); }
        }

        /// <summary>
        /// Returns a new metric instance on each call, so profiles built by one metric are not
        /// shared with another.
        /// </summary>
        public CausalBehaviouralProfileMetric  CreateMetric()
        {

            return new CausalBehaviouralProfileMetricProcessTree();
        }

        public string Name 
        {
            get
            {
                return "Process Tree Causal Behavioural Profile Metric Plugin";
            }
        }

        #endregion

  
    }
}
