/*
 * Settings page for process discovery plugins. It fills a selection control with every registered
 * discovery plugin's name, then saves or reloads the discovery project's stored settings on
 * request.
 */
using System.Linq;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ProcessDiscovery;

namespace PMCubeExplorer.MainV3.Controls.Settings
{
    public partial class ProcessDiscoverySettingsPage : ISettingsPage
    {
        public ProcessDiscoverySettingsPage()
        {
            InitializeComponent();
            DefaultPluginSelectionControl.Items =
                PluginManager.Instance.GetPlugins<IProcessDiscoveryPlugin>().Select(item => item.Name);
        }

        #region ISettingsPage Members

        public void SaveChanges()
        {
            ProcessDiscovery.Properties.Settings.Default.Save();
        }

        public void DiscardChanges()
        {
            // Reload throws away unsaved changes by reading the stored values again.
            ProcessDiscovery.Properties.Settings.Default.Reload();
        }

        #endregion
    }
}
