/*
 * Loads MEF plugins: LoadPlugins builds a SafeDirectoryCatalog over PluginDirectory and composes
 * the given object, so its imports are filled from exports found there.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

namespace PMCubeExplorer.Commons
{
    public class MefPluginLoader
    {
        public string PluginDirectory { get; set; }

        public MefPluginLoader(string pluginDirectory)
        {
            PluginDirectory = pluginDirectory;
        }

        public void LoadPlugins(object pluginContainer)
        {            
            // The directory is read only here, so PluginDirectory can still be changed any time
            // before LoadPlugins runs.
            var catalog = new SafeDirectoryCatalog(PluginDirectory);
            var container = new CompositionContainer(catalog);
            container.ComposeParts(pluginContainer);

        }

    }
}
