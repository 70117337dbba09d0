/*
 * Helpers over loaded plugins: find one by its runtime type, and collect each plugin's settings
 * type for serializer registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.Database
{
    public static class ExtensionMethods
    {
        public static IDatabasePlugin GetPluginByType(this IEnumerable<IDatabasePlugin> plugins, Type type)
        {
            // Exact type equality, so subclasses do not match; null when none matches.
            return plugins.FirstOrDefault(plugin => plugin.GetType() == type);
        }

        public static IEnumerable<Type> GetSettingTypes(this IEnumerable<IDatabasePlugin> plugins)
        {
            return plugins.Select(plugin => plugin.SettingsType);
        }
    }
}
