/*
 * Acts as a settings page: it lists the view-model plugins from the plugin manager in a combo box
 * and shows the selected plugin's own settings control. Saving persists the application settings,
 * the visualization settings and every listed plugin's settings, while discarding reloads the same
 * three groups.
 */
using System.Windows.Controls;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Visualization.ViewModel;

namespace PMCubeExplorer.MainV3.Controls.Settings
{
    /// <summary>
    /// Interaction logic for VisualizationSettingsPage.xaml
    /// </summary>
    public partial class VisualizationSettingsPage : UserControl, ISettingsPage
    {
        public VisualizationSettingsPage()
        {
            // The generated controls exist only after this call, so the combo box must be filled
            // afterwards.
            InitializeComponent();
            
            //fill combobox
            ViewModelComboBox.ItemsSource = PluginManager.Instance.GetPlugins<IViewModelPlugin>();
        }

        private void ViewModelComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var viewModelPlugin = ViewModelComboBox.SelectedItem as IViewModelPlugin;
            
            // Clearing the selection leaves the previously shown plugin settings control in place.
            if (viewModelPlugin != null)
            {
                PluginSettingsArea.Content = viewModelPlugin.SettingsControl;
            }
        }

        public void SaveChanges()
        {
            // Save application settings
            Properties.Settings.Default.Save();

            // Save visualization settings
            Visualization.Properties.Settings.Default.Save();

            //save settings of all plugins
            foreach (IViewModelPlugin plugin in PluginManager.Instance.GetPlugins<IViewModelPlugin>())
            {
                plugin.SaveSettings();
            }
        }

        public void DiscardChanges()
        {
            // Revert application settings changes
            Properties.Settings.Default.Reload();

            // Revert visualization settings changes
            Visualization.Properties.Settings.Default.Reload();

            // Plugins are queried again here rather than taken from the combo box items.
            foreach (IViewModelPlugin plugin in PluginManager.Instance.GetPlugins<IViewModelPlugin>())
            {
                plugin.ReloadSettings();
            }
        }
    }
}
