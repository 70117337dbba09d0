using System;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.VisualizationV3.Style.ProcessMap
{
    /// <summary>
    /// Colours a process map diff by its nodes' and edges' DiffStatus.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class ProcessMapDiffStatusStyleOperationPlugin : DiffStatusStyleOperationPlugin
    {
        public override Type ModelType { get { return typeof(PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap); } }
    }
}
