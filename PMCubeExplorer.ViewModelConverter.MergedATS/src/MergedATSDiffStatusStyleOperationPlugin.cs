using System;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.VisualizationV3.Style;

namespace PMCubeExplorer.ViewModelConverter.MergedATS
{
    /// <summary>
    /// Colours a log diff's states and transitions by their DiffStatus.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class MergedATSDiffStatusStyleOperationPlugin : DiffStatusStyleOperationPlugin
    {
        public override Type ModelType { get { return typeof(PMCubeExplorer.ProcessModel.MergedATS.MergedATS); } }
    }
}
