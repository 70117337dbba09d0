using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.Tests.Conformance
{
    /// <summary>
    /// PluginManager.Instance as the program has it: MEF finds the plug-ins in the folder that
    /// Commons.Plugin's PluginPath setting names, ./Plugins, where the test build copies the plug-in
    /// DLLs that the tests drive (plug-ins that need WPF cannot be made on Linux).
    /// </summary>
    internal static class TestPlugins
    {
        public static PluginManager Manager { get { return PluginManager.Instance; } }
    }
}
