/*
 * Picks the conformance plugin that serves a given process model.
 */
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.ConformanceChecking
{
    public static class ExtensionMethods
    {
        public static IConformanceCheckingPlugin GetPluginByModel(this IEnumerable<IConformanceCheckingPlugin> plugins, IProcessModel model)
        {
            // Exact type equality: a subclass of ProcessModelType does not match. Null if none
            // matches, and the first wins among duplicates.
            return plugins.FirstOrDefault(item => item.ProcessModelType == model.GetType());
        }
    }
}
