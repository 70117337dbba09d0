using System;
using System.IO;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.Tests.Conformance
{
    /// <summary>
    /// PluginManager.Instance as the program has it: MEF finds the plug-ins in the folder that
    /// Commons.Plugin's PluginPath setting names, here a folder holding copies of the plug-in DLLs
    /// that the tests drive (plug-ins that need WPF cannot be made on Linux).
    /// </summary>
    internal static class TestPlugins
    {
        private static readonly string[] Assemblies =
        {
            "PMCubeExplorer.ConformanceChecking.PetriNet", "PMCubeExplorer.ConformanceChecking.ProcessMap",
            "PMCubeExplorer.ConformanceChecking.ProcessTree",
            "PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric.ProcessMap",
            "PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric.ProcessTree"
        };

        private static readonly Lazy<PluginManager> _Manager = new Lazy<PluginManager>(() =>
        {
            var folder = Path.Combine(Path.GetTempPath(), "pmc-plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                foreach (var name in Assemblies)
                {
                    File.Copy(Path.Combine(AppContext.BaseDirectory, name + ".dll"), Path.Combine(folder, name + ".dll"));
                }
                PMCubeExplorer.Commons.Plugin.Properties.Settings.Default.PluginPath = folder;
                return PluginManager.Instance;
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        });

        public static PluginManager Manager { get { return _Manager.Value; } }
    }
}
