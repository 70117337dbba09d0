/*
 * Picking a connection hands its settings object to its plug-in's configurator, shows that
 * configurator in ConfiguratorHost and binds the name box to the same settings; New shows a reset
 * configurator instead. Save takes the settings from the shown configurator, adds them to the
 * container if they are new and writes the whole container out.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.Database.Ui
{
    /// <summary>
    /// Lists the saved connections, creates and edits them through the configurator of their
    /// database plug-in, and saves them with DBService.
    /// </summary>
    public partial class DatabaseSettingsControl : UserControl
    {
        /// <summary>
        /// Registered without a default value, so both properties read null until a caller sets
        /// them or UserControl_Loaded does.
        /// </summary>
        public static readonly DependencyProperty DatabaseSettingsProperty =
            DependencyProperty.Register("DatabaseSettings", typeof(DatabaseSettingsContainer), typeof(DatabaseSettingsControl));

        public static readonly DependencyProperty DatabasePluginsProperty =
            DependencyProperty.Register("DatabasePlugins", typeof(ObservableCollection<IDatabasePlugin>), typeof(DatabaseSettingsControl));

        public DatabaseSettingsContainer DatabaseSettings
        {
            get { return (DatabaseSettingsContainer)GetValue(DatabaseSettingsProperty); }
            set { SetValue(DatabaseSettingsProperty, value); }
        }

        public ObservableCollection<IDatabasePlugin> DatabasePlugins
        {
            get { return (ObservableCollection<IDatabasePlugin>)GetValue(DatabasePluginsProperty); }
            set { SetValue(DatabasePluginsProperty, value); }
        }

        /// <summary>
        /// The chosen connection, kept with the combo box's selection as a plain value: callers read it
        /// from their progress indicator's worker thread.
        /// </summary>
        public IDatabaseSettings SelectedSettings { get; private set; }

        public event RoutedEventHandler LastUsedConnectionButtonClick;

        public DatabaseSettingsControl()
        {
            InitializeComponent();
            // Setting the data context on LayoutRoot, not on the control, lets inner bindings
            // reach these properties while the control keeps the data context its parent passes
            // down.
            LayoutRoot.DataContext = this;
        }

        private IConnectionConfigurator Configurator
        {
            get { return ConfiguratorHost.Content as IConnectionConfigurator; }
        }

        private void ShowConfigurator(IConnectionConfigurator configurator)
        {
            ConfiguratorHost.Content = configurator;
            // The name box edits the very settings object the configurator edits, so Save stores
            // the typed name.
            NameTextBox.DataContext = configurator == null ? null : configurator.Settings;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A caller that sets neither collection gets the loaded plug-ins and the saved connections.
            if (DatabasePlugins == null)
            {
                DatabasePlugins = new ObservableCollection<IDatabasePlugin>(PluginManager.Instance.GetPlugins<IDatabasePlugin>());
            }
            if (DatabaseSettings == null)
            {
                DatabaseSettings = DBService.Instance.ReadConnectionsFromEncryptedXml() ?? new DatabaseSettingsContainer();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // The plug-in keeps its configurator; release it for the next window that shows it.
            ShowConfigurator(null);
        }

        private void ConnectionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stored even when the selection becomes null, as NewButton_Click causes; then no
            // plug-in is found and the shown configurator is left as it is.
            SelectedSettings = ConnectionComboBox.SelectedItem as IDatabaseSettings;
            IDatabaseSettings settings = SelectedSettings;
            IDatabasePlugin plugin = settings == null ? null : DatabasePlugins.GetPluginByType(settings.PluginType);
            if (plugin != null)
            {
                // The stored settings instance itself goes to the configurator, so edits change
                // the container's entry in place and Save only has to write the file.
                plugin.Configurator.Settings = settings;
                ShowConfigurator(plugin.Configurator);
            }
        }

        private void NewButton_Click(object sender, RoutedEventArgs e)
        {
            IDatabasePlugin plugin = PluginComboBox.SelectedItem as IDatabasePlugin;
            if (plugin != null)
            {
                plugin.ResetConfigurator();
                // Clearing the selection also sets SelectedSettings to null, so the new, unsaved
                // connection is not reported as chosen.
                ConnectionComboBox.SelectedItem = null;
                ShowConfigurator(plugin.Configurator);
            }
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            AbstractDatabaseSettings settings = Configurator == null ? null : Configurator.Settings as AbstractDatabaseSettings;
            if (settings == null)
            {
                return;
            }
            // Settings already in the container skip the name check; only new ones need a
            // non-empty name not used by another connection.
            if (!DatabaseSettings.Settings.Contains(settings))
            {
                if (string.IsNullOrEmpty(settings.Name) || DatabaseSettings.ConnectionWithNameExists(settings.Name))
                {
                    MessageBox.Show("Please give the connection a name that is not used yet.");
                    return;
                }
                DatabaseSettings.Add(settings);
            }
            // Writing the whole container also keeps changes made in place to existing
            // connections.
            DBService.Instance.WriteConnectionsToEncryptedXml(DatabaseSettings);
            // Selecting the saved settings raises SelectionChanged, which sets SelectedSettings
            // and hands the same settings to the configurator again.
            ConnectionComboBox.SelectedItem = settings;
        }

        private void LastUsedButton_Click(object sender, RoutedEventArgs e)
        {
            if (LastUsedConnectionButtonClick != null)
            {
                LastUsedConnectionButtonClick(this, e);
            }
        }
    }
}
