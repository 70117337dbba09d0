using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.Commons.Plugin
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// The first plug-in with exactly this name, or null when none has it.
        /// </summary>
        public static T GetPluginByName<T>(this IEnumerable<T> plugins, string name)
            where T : IPlugin
        {
            return plugins.FirstOrDefault(plugin => plugin.Name == name);
        }
    }
}
