/*
 * Lists every registered plugin with a text filter, and saves or reloads the plugin library's
 * stored settings. A change to the filter text puts a case-insensitive predicate on the list's
 * default collection view. The predicate matches the text against each plugin's name or its type's
 * full name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.MainV3.Controls.Settings
{
    public partial class PluginSettingsPage : ISettingsPage
    {
        public PluginSettingsPage()
        {
            InitializeComponent();
            PluginListView.ItemsSource = PluginManager.Instance.GetPlugins<IPlugin>();
        }

        #region ISettingsPage Members

        public void SaveChanges()
        {
            Commons.Plugin.Properties.Settings.Default.Save();
        }

        public void DiscardChanges()
        {
            Commons.Plugin.Properties.Settings.Default.Reload();
        }

        #endregion

        private void ClearFilterButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty filter text matches every plugin, so clearing the box brings back the full
            // list.
            FilterTextBox.Text = string.Empty;
        }

        private void FilterTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var view = (CollectionView)CollectionViewSource.GetDefaultView(PluginListView.ItemsSource);
            // Setting Filter makes the view check every item again, so each text change refreshes
            // the list even though the predicate stays the same.
            view.Filter = PluginFilter;
        }

        private bool PluginFilter(object item)
        {
            var plugin = item as IPlugin;
            if(plugin != null)
            {
                // Null text counts as empty. For example, "diff" becomes "DIFF" and matches a type
                // whose full name ends in DiffPlugin.
                var filterText = FilterTextBox.Text != null
                                     ? FilterTextBox.Text.ToUpper()
                                     : string.Empty;
                return plugin.Name.ToUpper().Contains(filterText) ||
                       plugin.GetType().FullName.ToUpper().Contains(filterText);
            }
            // Items that are not plugins are hidden.
            return false;
        }
    }
}
