using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.GraphModel;

namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Finds a process model plugin in the given sequence by the given process model type.
        /// </summary>
        /// <param name="plugins"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static IViewModelPlugin GetPluginByProcessModelType(this IEnumerable<IViewModelPlugin> plugins, Type type)
        {
            // Matches on exact Type equality, so a plugin for a base or derived type does not
            // match; returns null when none matches.
            return plugins.FirstOrDefault(
                plugin =>
                {
                    return plugin.ProcessModelType == type;
                }
            );
        }
    }
}
