using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.EventLogAction
{
    /// <summary>
    /// Contains extension methods for plugins.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Gets the plugins by type.
        /// </summary>
        /// <param name="plugins">The plugins.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <returns>Filtered plugins.</returns>
        public static IEnumerable<IEventLogActionPlugin> GetPluginsByType(this IEnumerable<IEventLogActionPlugin> plugins, ActionType actionType)
        {
            // Lazy filter: evaluated on each enumeration, so the result follows later changes to
            // the source sequence; duplicates are kept.
            return plugins.Where(plugin => plugin.ActionType == actionType);
        }
    }
}
