/*
 * Picks from a plugin sequence the first plugin whose ProcessModelType equals the given type
 * exactly, so a subtype does not match. Throws NotSupportedException when no plugin matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.TimeEnhancement
{
    public static class ExtensionMethods
    {
        public static ITimeEnhancementPlugin GetPluginByType(this IEnumerable<ITimeEnhancementPlugin> plugins, Type processModelType)
        {
            var match = plugins.FirstOrDefault(plugin => plugin.ProcessModelType == processModelType);
            if (match == null)
            {
                throw new NotSupportedException("process model type not supported: " + processModelType.ToString());
            }
            return match;
        }
    }
}
