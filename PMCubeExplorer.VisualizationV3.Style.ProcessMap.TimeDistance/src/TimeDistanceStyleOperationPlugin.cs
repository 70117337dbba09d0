/*
 * A MEF-exported plug-in that offers the time distance style operation for process maps in the
 * Interactions group. It has no icon resource and creates a new TimeDistanceStyleOperation on each
 * CreateOperation call.
 */
using System;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.VisualizationV3.Style.ProcessMap.TimeDistance
{
    /// <summary>
    /// The time perspective of a process map's edges, a toggle in its Interactions group.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class TimeDistanceStyleOperationPlugin : IStyleOperationPlugin
    {
        public string Name { get { return "Time distance"; } }

        public Type ModelType { get { return typeof(PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap); } }

        public string OperationKey { get { return "TimeDistance"; } }

        public string OperationGroup { get { return StyleOperationGroups.Interactions; } }

        public string Label { get { return "Time distance"; } }

        /// <summary>
        /// The operation keeps no state, so each view model can get its own instance.
        /// </summary>
        public IStyleOperation CreateOperation() { return new TimeDistanceStyleOperation(); }

        public string IconResourceName { get { return null; } }

        public Type OperationType { get { return typeof(TimeDistanceStyleOperation); } }
    }
}
