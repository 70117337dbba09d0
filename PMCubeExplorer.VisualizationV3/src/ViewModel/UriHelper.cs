/*
 * Builds absolute WPF application pack URIs to a component resource, naming the assembly, its
 * version and the relative path.
 */
using System;
using System.Reflection;
using System.Windows.Resources;

namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    public static class UriHelper
    {
        public static Uri GetUri(Type baseType, string relativePath)
        {
            var assembly = Assembly.GetAssembly(baseType);
            var assemblyName = assembly.GetName();

            return new Uri(String.Format("pack://application:,,,/{0};v{1};component/{2}",
                assemblyName.Name,
                assemblyName.Version.ToString(),
                relativePath), UriKind.Absolute);
        }

        /// <summary>
        /// Produces the same URI as GetUri; languageName does not enter the result.
        /// </summary>
        public static Uri GetUriForLanguageResource(Type baseType, string languageName, string relativePath)
        {
            var assembly = Assembly.GetAssembly(baseType);
            var assemblyName = assembly.GetName();

            return new Uri(String.Format("pack://application:,,,/{0};v{1};component/{2}",
                assemblyName.Name,
                assemblyName.Version.ToString(),
                relativePath), UriKind.Absolute);
        }

        public static Uri GetUriForLocalResource(string relativePath)
        {
            // GetCallingAssembly returns the assembly of the method that called this one, so the
            // URI points into the caller's assembly rather than a given type's.
            var assembly = Assembly.GetCallingAssembly();
            var assemblyName = assembly.GetName();

            return new Uri(String.Format("pack://application:,,,/{0};v{1};component/{2}",
                assemblyName.Name,
                assemblyName.Version.ToString(),
                relativePath), UriKind.Absolute);
        }
    }

}
