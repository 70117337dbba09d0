/*
 * Lookup helpers over plugin collections find the first plugin that matches a model type, a file
 * extension or a source and target type pair, test whether such a plugin exists, or list file
 * filters. The lookups throw NotSupportedException when nothing matches, so callers never get null
 * back.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PMCubeExplorer.ProcessModel.Converter;

namespace PMCubeExplorer.ProcessModel
{
    public static class ExtensionMethods
    {
        #region PluginCollection to ...

        public static IProcessModelPlugin GetPluginByType(this IEnumerable<IProcessModelPlugin> plugins, Type type)
        {
            // Only the first match counts, so when two plugins share a model type, the one
            // enumerated earlier wins.
            var result =  plugins.FirstOrDefault(item => item.ModelType == type);

            if(result == null)
                throw new NotSupportedException(string.Format("unsupported type: {0}", type.ToString()));

            return result;
        }

        public static IProcessModelPlugin GetPluginByFileExtension(
            this IEnumerable<IProcessModelPlugin> plugins, string fileExtension)
        {
            // String == is an ordinal, case-sensitive comparison.
            var result = plugins.FirstOrDefault(item => item.FileExtension == fileExtension);

            if (result == null)
                throw new NotSupportedException(string.Format("unsupported extension: {0}", fileExtension));

            return result;
        }

        public static bool IsExtensionAvilable(this IEnumerable<IProcessModelPlugin> plugins, string fileExtension)
        {
            return plugins.Any(item => item.FileExtension == fileExtension);
        }

        public static bool IsTypeAvailable(this IEnumerable<IProcessModelPlugin> plugins, Type modelType)
        {
            return plugins.Any(item => item.ModelType == modelType);
        }

        public static IEnumerable<string> GetAvailableFileFilters(this IEnumerable<IProcessModelPlugin> plugins)
        {
            // Each plugin yields one filter, in enumeration order, and duplicates are kept.
            return plugins.Select(plugin => plugin.FileFilter);
        }

        public static IConverter GetConverter(this IEnumerable<IProcessModelConverterPlugin> plugins, Type originalType, Type targetType)
        {
            // Both types must be equal exactly, so a converter registered for a base type is not
            // found for a subclass.
            var result =  plugins.FirstOrDefault(item => item.OriginalModelType == originalType && item.TargetModelType == targetType);

            if (result == null)
                throw new NotSupportedException(string.Format("no converter found for conversion from {0} to {1}",
                                                              originalType.ToString(), targetType.ToString()));

            return result.CreateConverter();
        }
        #endregion
    }
}
