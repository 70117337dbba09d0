/*
 * Adapts a consolidation plugin, chosen by name, and its settings to the operation interface.
 * Execute finds the plugin when it is called, has it create a consolidator from the stored
 * settings, and returns that consolidator's matrix. If no plugin matches or the input is null, it
 * reports completion and returns null.
 */
using System.Linq;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.Consolidation
{
    public class DefaultConsolidationOperation : IConsolidationOperation
    {
        #region Properties

        public string PluginName { get; private set; }

        public AbstractConsolidationSettings Settings { get; private set; }

        #endregion

        #region Constructors

        public DefaultConsolidationOperation(string pluginName, AbstractConsolidationSettings settings)
        {
            Settings = settings;
            PluginName = pluginName;
        }
        
        #endregion

        #region Methods

        public bool[,] Execute(IProcessModel[,] inputArgs, ProgressIndicator progress)
        {
            progress.ReportProgress("Consolidating process models");
            // Plugins are looked up again on each call, and names must match exactly; if several
            // plugins share a name, the first one returned wins.
            var thePlugin = PluginManager.Instance.GetPlugins<IConsolidationPlugin>().FirstOrDefault(item => item.Name == PluginName);
            
            if (thePlugin != null && inputArgs != null)
            {
                var con = thePlugin.CreateConsolidatorInstance(Settings);
                return con.Consolidate(inputArgs);
            }

            progress.ReportProgress(1);
            return null;
        }

        /// <summary>
        /// For a PluginName of "X", the label reads "Selected X".
        /// </summary>
        public string Label { get { return string.Format("Selected {0}", PluginName); } }

        public string ToolTip { get { return string.Format("Selected {0}", PluginName); } }

        #endregion
    }
}
