/*
 * Loads the process-discovery plug-ins, selects one, and registers a default discovery operation
 * for it. All state changes run synchronously on the UI dispatcher. The stored default plug-in
 * name is tried first, and its miner settings file, if one is named, is deserialized into that
 * plug-in's configurator. Otherwise the first plug-in is used. The operation gets a clone of the
 * selected plug-in's configurator settings, and configurators are created with the current
 * LabelCatalog that MetadataCommands fills.
 */
using System;
using PMCubeExplorer.ProcessDiscovery;
using PMCubeExplorer.Commons.Plugin;
using System.Collections.ObjectModel;


namespace PMCubeExplorer.MainV3.Commands {
    public static class ProcessDiscoveryCommands {

      public static void InitPlugins() {
          var plugins = new ObservableCollection<IProcessDiscoveryPlugin>(PluginManager.Instance.GetPlugins<IProcessDiscoveryPlugin>());
          System.Windows.Application.Current.Dispatcher.Invoke(() => {
            ApplicationState.Instance.ProcessDiscoveryPlugins = plugins;
        
            //initially select plugin and settings
            if (plugins.Count > 0) {
              if (String.IsNullOrEmpty(PMCubeExplorer.ProcessDiscovery.Properties.Settings.Default.DefaultProcessDiscoveryPlugin) == false) {
                // An unknown default name skips the settings load and leaves the selection null,
                // so the first plug-in is used instead.
                var defaultPlugin = PluginManager.Instance.GetPluginByName<IProcessDiscoveryPlugin>(PMCubeExplorer.ProcessDiscovery.Properties.Settings.Default.DefaultProcessDiscoveryPlugin);
                var defaultSettingFile = PMCubeExplorer.ProcessDiscovery.Properties.Settings.Default.DefaultMinerSettingsFileName;
                if (defaultPlugin != null && String.IsNullOrEmpty(defaultSettingFile) == false) {
                  // The file is deserialized as the plug-in's own SettingsType, and the result is
                  // treated as AbstractMinerSettings; a null result leaves the configurator's
                  // settings untouched.
                  var defaultSettings = Utils.Serializer.Deserialize<AbstractMinerSettings>(defaultSettingFile, defaultPlugin.SettingsType);
                  if (defaultSettings != null) {        
                    var configurator = defaultPlugin.GetConfigurator(ApplicationState.Instance.LabelCatalog);
                    if (configurator != null) {
                      configurator.Settings = defaultSettings;
                    }
                  }
                }
                // When a default name is set, this overwrites any earlier selection, even with
                // null.
                ApplicationState.Instance.SelectedProcessDiscoveryPlugin = defaultPlugin;
              }

              if (ApplicationState.Instance.SelectedProcessDiscoveryPlugin == null) {
                ApplicationState.Instance.SelectedProcessDiscoveryPlugin = plugins[0];
              }

              Operation.OperationManager.Instance.ProcessDiscoveryOperationLevel.AddOperation(new PMCubeExplorer.ProcessDiscovery.DefaultProcessDiscoveryOperation(ApplicationState.Instance.SelectedProcessDiscoveryPlugin.Name, ApplicationState.Instance.SelectedProcessDiscoveryPlugin.GetConfigurator(ApplicationState.Instance.LabelCatalog).Settings.Clone()));
            }
        });          
      }
    }
}
