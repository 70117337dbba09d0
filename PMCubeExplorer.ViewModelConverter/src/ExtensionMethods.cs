/*
 * Finds the converter plugin registered for a model type; the first match wins, and no match
 * throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.ViewModelConverter
{
    public static class ExtensionMethods
    {
        public static IViewModelConverterPlugin GetPluginByModelType(this IEnumerable<IViewModelConverterPlugin> plugins, Type modelType) {
            // Only an exact type match counts, so a derived model type does not match the plugin
            // for its base type.
            var plugin = plugins.FirstOrDefault(item => item.ModelType == modelType);
            if (plugin == null) {
                throw new NotSupportedException("no annotater for type " + modelType);
            }

            return plugin;
        }
    }
}
