using System.Collections.Generic;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ViewModelConverter;

namespace PMCubeExplorer.MainV3.Utils
{
    /// <summary>
    /// Provides helper methods
    /// </summary>
    public static class VisualizationUtil
    {
        /// <summary>
        /// Converts a process model to a graph model.
        /// </summary>
        /// <param name="model">The process model</param>
        /// <returns>The converted process model</returns>
        public static Graph ProcessModelToTGraph(IProcessModel model)
        {
            IViewModelConverterPlugin plugin = PluginManager.Instance.GetPlugins<IViewModelConverterPlugin>().GetPluginByModelType(model.GetType());
            // Unlike the manager's converter, this one comes from CreateConverter with an empty
            // argument.
            return plugin.CreateConverter("").ConvertToGraph(model, new Dictionary<object, TGraphNode>());
        }
    }
}
