/*
 * Keeps one shared list of IPlugin parts, filled through MEF when the single instance is built
 * from the configured plugin path, and serves it filtered by subtype or name.
 */
using PMCubeExplorer.Commons.Plugin.Properties;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace PMCubeExplorer.Commons.Plugin
{
    public class PluginManager
    {
        #region members

        /// <summary>
        /// Built by the static initializer, so plugins load once and all callers share one list.
        /// </summary>
        private static PluginManager _Instance = new PluginManager();

        #endregion members

        #region properties

        [ImportMany(typeof(IPlugin))]
        private List<IPlugin> Plugins { get; set; }

        #endregion properties

        #region constructors

        private PluginManager()
        {
            MefPluginLoader pl = new MefPluginLoader(Settings.Default.PluginPath);
            pl.LoadPlugins(this);
        }

        #endregion constructors

        #region singleton

        public static PluginManager Instance
        {
            get
            {
                return _Instance;
            }
        }

        #endregion singleton
        #region methods

        public IEnumerable<T> GetPlugins<T>()
            where T : IPlugin
        {
            // A plugin implementing several plugin interfaces appears under each matching T.
            return Plugins
                .Where(plugin => plugin is T)
                .Cast<T>();
        }

        public T GetPluginByName<T>(string name)
            where T : IPlugin
        {
            // Names match exactly and case-sensitively; with no match, default(T) (null for
            // reference types) returns.
            return GetPlugins<T>().FirstOrDefault(plugin => plugin.Name == name);
        }

        #endregion methods
    }
}
