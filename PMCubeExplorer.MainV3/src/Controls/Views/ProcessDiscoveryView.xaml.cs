/*
 * Shows the configurator of the chosen process discovery plugin and keeps
 * ApplicationState.RegisteredSettings pointing at the settings on screen, subscribed so that any
 * edit marks the view dirty. Settings can be loaded from and saved to a file through the importer
 * and exporter. Accept records an operation holding the plugin name and a clone of the settings,
 * then executes the discovery level under the progress indicator. Discard and UpdateConfigurator
 * rebuild the configurator from an applied operation's plugin name and a clone of its settings,
 * and then mark the view clean.
 */
namespace PMCubeExplorer.MainV3.Controls.Views
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using PMCubeExplorer.Commons.Plugin;
    using PMCubeExplorer.MainV3.Export;
    using PMCubeExplorer.MainV3.Operation;
    using PMCubeExplorer.MainV3.Utils;
    using PMCubeExplorer.ProcessDiscovery;
    using PMCubeExplorer.Commons.UI;
    using PMCubeExplorer.Commons;
    using PMCubeExplorer.MainV3.Import;

    /// <summary>
    /// Interaction logic for ProcessDiscoveryView.xaml
    /// </summary>
    public partial class ProcessDiscoveryView : UserControl
    {

        public ProcessDiscoveryView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The dirty test compares plugin names only, so switching away and back to the applied
        /// plugin clears the flag; with no operation applied the flag is left as it was.
        /// </summary>
        private void ProcessDiscoveryAlgorithmComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IProcessDiscoveryPlugin selectedPlugin = ProcessDiscoveryAlgorithmComboBox.SelectedItem as IProcessDiscoveryPlugin;
            

            if (selectedPlugin != null)
            {
                IProcessDiscoveryOperation currentOperation = OperationManager.Instance.ProcessDiscoveryOperationLevel.CurrentOp;
                IMinerConfigurator configurator = selectedPlugin.GetConfigurator(ApplicationState.Instance.LabelCatalog);
                DiscoveryPluginSettinsgControl.Content = configurator;

                // Re-registers so that edits in the newly shown configurator mark the view dirty,
                // and edits to the previously shown settings no longer do.
                SwitchRegisteredSettings(configurator.Settings);
                
                if (currentOperation != null)
                    ApplicationState.Instance.IsProcessDiscoverySettingsDirty = (selectedPlugin.Name != currentOperation.PluginName);
            }
        }

       
        //PropertyChanged triggert Propertys in allen eungestellen Settigns Dialogen z.B. Heuristic Settings in der Ausgewählt ist
        public void SettingsChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // Any property change from a miner settings object sets the flag, whichever property
            // it was and whether or not the value really differs; other senders are ignored.
            AbstractMinerSettings settings = sender as AbstractMinerSettings;
            if (settings != null)
            {
                ApplicationState.Instance.IsProcessDiscoverySettingsDirty = true;
            }
        }

        private void SwitchRegisteredSettings(AbstractMinerSettings newSettings)
        {
           // Unsubscribing first keeps the handler attached once even when the same settings
           // object is registered again, and detaches the old one.
           if (ApplicationState.Instance.RegisteredSettings != null)
            {
                ApplicationState.Instance.RegisteredSettings.PropertyChanged -=
                    SettingsChangedHandler;
            }

            ApplicationState.Instance.RegisteredSettings = newSettings;
            // newSettings must not be null, because the subscription dereferences it.
            ApplicationState.Instance.RegisteredSettings.PropertyChanged += SettingsChangedHandler;
        }

        private void LoadSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // A null result leaves the registration and the dirty flag unchanged.
            AbstractMinerSettings settings = MinerSettingsImporter.Import(ApplicationState.Instance.SelectedProcessDiscoveryPlugin);
            if (settings != null)
            {
                SwitchRegisteredSettings(settings);

                // Loaded settings have not been applied yet, so the view is marked dirty.
                ApplicationState.Instance.IsProcessDiscoverySettingsDirty = true;
            }
        }

        private void SaveSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            MinerSettingsExporter.Export(ApplicationState.Instance.SelectedProcessDiscoveryPlugin);
        }

        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            PMCubeExplorer.Commons.UI.UiUtil.ToolBar_Loaded(sender, e);
        }

        private void AcceptChangesButton_Click(object sender, RoutedEventArgs e)
        {
            // update the current state of the decorated controls
            ApplicationState.Instance.IsProcessDiscoverySettingsDirty = false;

            IProcessDiscoveryPlugin discoveryPlugin = ApplicationState.Instance.SelectedProcessDiscoveryPlugin;

            // The settings come from the plugin's configurator for the current label catalog;
            // storing a clone keeps later edits in the view from changing the recorded operation.
            AbstractMinerSettings settings =
                discoveryPlugin.GetConfigurator(ApplicationState.Instance.LabelCatalog).Settings;

            OperationManager.Instance.ProcessDiscoveryOperationLevel.AddOperation(
                new DefaultProcessDiscoveryOperation(discoveryPlugin.Name, settings.Clone()));

            // Only execution runs inside the progress indicator; the operation was already added
            // above.
            PMCubeExplorer.MainV3.Utils.UiUtil.MainProgressIndicatorExec(() =>
            {
                OperationManager.Instance.ExecuteProcessDiscoveryOperations();
            }, OperationManager.Instance.GetMaxProgress(typeof(IProcessDiscoveryOperation)));
        }

        private void DiscardChangesButton_Click(object sender, RoutedEventArgs e)
        {
            // retrieve the currently applied discovery settings
            IProcessDiscoveryOperation currentOperation = OperationManager.Instance.ProcessDiscoveryOperationLevel.CurrentOp;

            // With nothing applied, discard does nothing and the dirty flag keeps its value.
            if (currentOperation != null)
            {
                UpdateConfigurator(currentOperation);
            }
        }

        /// <summary>
        /// Rebuilds the settings view for the given operation: the plugin is looked up by its
        /// stored name, and the configurator receives a clone, so edits never reach the operation's
        /// own settings.
        /// </summary>
        public void UpdateConfigurator(IProcessDiscoveryOperation op)
        {
            IProcessDiscoveryPlugin selectedPlugin = PluginManager.Instance.GetPluginByName<IProcessDiscoveryPlugin>(op.PluginName);

            ApplicationState.Instance.SelectedProcessDiscoveryPlugin = selectedPlugin;

            IMinerConfigurator configurator = selectedPlugin.GetConfigurator(ApplicationState.Instance.LabelCatalog);
            configurator.Settings = op.Settings.Clone();

            DiscoveryPluginSettinsgControl.Content = configurator;

            SwitchRegisteredSettings(configurator.Settings);

            // Cleared last, after re-registration, because the view now matches the applied
            // operation.
            ApplicationState.Instance.IsProcessDiscoverySettingsDirty = false;
        }
    }
}
