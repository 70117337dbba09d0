/*
 * Settings window that lists a fixed set of pages by title and shows the selected page beside the
 * list. On OK it saves the changes of every page, and on Cancel it discards them, before closing.
 * The pages are built once at construction, so each page keeps its unsaved edits while the user
 * switches between them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.MainV3.Controls.Settings;

namespace PMCubeExplorer.MainV3.Dialogs
{
    /// <summary>
    /// Interaction logic for SettingsDialog.xaml
    /// </summary>
    public partial class SettingsDialog : Window
    {
        public Dictionary<string, ISettingsPage> Pages { get; set; }

        public SettingsDialog()
        {
            InitializeComponent();
            InitPages();
        }

        private void SettingsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The listed items are the dictionary keys, so any selected item is a key. With no
            // selection the as-cast gives null and the view stays unchanged.
            string key = SettingsListBox.SelectedItem as string;
            if (!string.IsNullOrEmpty(key))
            {
                SettingsViewer.Content = Pages[key];
                HeaderTextBlock.Text = key;
            }
        }

        /// <summary>
        /// Inits all pages.
        /// </summary>
        private void InitPages()
        {
            Pages = new Dictionary<string, ISettingsPage>();
            Pages.Add("General Settings", new GeneralSettingsPage());
            Pages.Add("Paths", new PathSettingsPage());
            Pages.Add("Visualization", new VisualizationSettingsPage());
            Pages.Add("Process Model Diff", new DiffSettingsPage());
            Pages.Add("Process Discovery", new ProcessDiscoverySettingsPage());
            Pages.Add("Plugins", new PluginSettingsPage());

            // Setting index 0 raises SelectionChanged, so the first page is shown when the window
            // opens.
            SettingsListBox.ItemsSource = Pages.Keys;
            SettingsListBox.SelectedIndex = 0;
        }

        private void OkayButton_Click(object sender, RoutedEventArgs e)
        {
            foreach(ISettingsPage p in Pages.Values)
            {
                p.SaveChanges();
            }
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (ISettingsPage p in Pages.Values)
            {
                p.DiscardChanges();
            }
            Close();
        }
    }
}
