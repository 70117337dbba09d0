/*
 * Settings page for paths whose save and discard act on both the application's and the Database
 * project's default settings.
 */
namespace PMCubeExplorer.MainV3.Controls.Settings
{
    using System.Windows;
    using System.Windows.Controls;
    using PMCubeExplorer.Commons.UI;

    /// <summary>
    /// Interaction logic for PathSettingsPage.xaml
    /// </summary>
    public partial class PathSettingsPage : UserControl, ISettingsPage
    {
        public PathSettingsPage()
        {
            this.InitializeComponent();
        }

        public void SaveChanges()
        {
            // Both settings stores are saved, since this page edits values held in each.
            Properties.Settings.Default.Save();
            Database.Properties.Settings.Default.Save();
        }

        public void DiscardChanges()
        {
            // Both stores are reloaded so unsaved edits in either are dropped.
            Properties.Settings.Default.Reload();
            Database.Properties.Settings.Default.Reload();
        }
    }
}
