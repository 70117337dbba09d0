/*
 * Settings page for diff plugins. It fills a selection control with the name of every registered
 * diff plugin and maps a chosen name back to the matching plugin for the shared application state.
 * It saves or reloads the diff project's stored settings when asked.
 */
using System.Linq;
using System.Windows;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Diff;

namespace PMCubeExplorer.MainV3.Controls.Settings
{
    /// <summary>
    /// Interaction logic for DiffSettingsPage.xaml
    /// </summary>
    public partial class DiffSettingsPage : ISettingsPage
    {
        public DiffSettingsPage()
        {
            InitializeComponent();
            // Only names are listed, so a later selection has to be resolved back to a plugin by
            // its name.
            DefaultPluginSelectionControl.Items = PluginManager.Instance.GetPlugins<IDiffPlugin>().Select(item => item.Name);
        }

        #region ISettingsPage Members

        public void SaveChanges()
        {
            Diff.Properties.Settings.Default.Save();
        }

        public void DiscardChanges()
        {
            Diff.Properties.Settings.Default.Reload();
        }

        public void DefaultPluginSelectionControl_SelectionChanged()
        {
            var selectedPluginName = DefaultPluginSelectionControl.Value as string;
            // The choice is written to the application state at once, not in SaveChanges, so
            // DiscardChanges, which only reloads settings, does not undo it.
            ApplicationState.Instance.SelectedDiffPlugin = PluginManager.Instance
                .GetPlugins<IDiffPlugin>().GetPluginByName(selectedPluginName);
        }

        #endregion
    }
}
