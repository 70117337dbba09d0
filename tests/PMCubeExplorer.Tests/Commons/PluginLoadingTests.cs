/*
 * Checks that the MEF plug-in loader fills a host's ImportMany list from the assemblies in a
 * folder, subfolders included. It also checks that the loader passes over a .dll file that is not
 * an assembly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Plugin;
using Xunit;

namespace PMCubeExplorer.Tests.Commons
{
    [Export(typeof(IPlugin))]
    public class FolderTestPlugin : IPlugin
    {
        public string Name { get { return "Folder test plug-in"; } }
    }

    public class PluginHost
    {
        [ImportMany(typeof(IPlugin))]
        public List<IPlugin> Plugins { get; set; }
    }

    public class PluginLoadingTests
    {
        [Fact]
        public void LoadsExportedPluginsFromFolderAndSkipsBrokenDll()
        {
            // Each run gets a fresh folder, so no files from other runs are loaded.
            var folder = Path.Combine(Path.GetTempPath(), "pmc-plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            try
            {
                var testAssembly = typeof(FolderTestPlugin).Assembly.Location;
                // The copy sits in a subfolder, so the loader has to search below the given folder
                // to find it.
                File.Copy(testAssembly, Path.Combine(folder, "sub", Path.GetFileName(testAssembly)));
                File.WriteAllText(Path.Combine(folder, "broken.dll"), "not an assembly");

                var host = new PluginHost();
                new MefPluginLoader(folder).LoadPlugins(host);

                // Exactly one plug-in is found: the exported FolderTestPlugin of the copied
                // assembly. The broken file added none and did not stop loading.
                var plugin = Assert.Single(host.Plugins);
                Assert.Equal("Folder test plug-in", plugin.Name);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
