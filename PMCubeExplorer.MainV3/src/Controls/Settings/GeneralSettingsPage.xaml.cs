/*
 * Settings page whose save and discard act on the application's default settings.
 */
namespace PMCubeExplorer.MainV3.Controls.Settings
{
    using System.Windows;
    using System.Windows.Controls;
    using PMCubeExplorer.Commons.UI;

    /// <summary>
    /// Interaction logic for GeneralSettingsPage.xaml
    /// </summary>
    public partial class GeneralSettingsPage : UserControl, ISettingsPage
    {
        public GeneralSettingsPage()
        {
            this.InitializeComponent();
        }

        public void SaveChanges()
        {
            // Writes the current values to storage.
            Properties.Settings.Default.Save();
        }

        public void DiscardChanges()
        {
            // Reloads stored values, dropping unsaved edits.
            Properties.Settings.Default.Reload();
        }
    }
}
