using System;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.VisualizationV3.Style.ProcessMap
{
    /// <summary>
    /// Colours a process map diff by the nodes' and edges' DiffStatus; the diff view switches it
    /// on by its group.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class DiffStatusStyleOperationPlugin : IStyleOperationPlugin
    {
        public string Name { get { return "Process map differences"; } }

        public Type ModelType { get { return typeof(PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap); } }

        public string OperationKey { get { return "DiffStatus"; } }

        public string OperationGroup { get { return StyleOperationGroups.DiffStatus; } }

        public string Label { get { return "Differences"; } }

        public IStyleOperation CreateOperation() { return new DiffStatusStyleOperation(); }

        public string IconResourceName { get { return null; } }

        public Type OperationType { get { return typeof(DiffStatusStyleOperation); } }
    }
}
