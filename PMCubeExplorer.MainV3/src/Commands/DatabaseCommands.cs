/*
 * Loads the database plug-ins and the saved connection list, and reopens the last used connection
 * with its metadata file. InitPlugins publishes the plug-ins on the UI thread and registers their
 * setting types with the DBService serializer. ConnectToLastUsedConnection looks up the stored
 * connection name and passes it to LoadMetadata, which hands off to MetadataCommands and then
 * records the file and connection as the last ones used.
 */
using System;
using System.Collections.ObjectModel;

namespace PMCubeExplorer.MainV3.Commands {
    public static class DatabaseCommands {

        public static void InitPlugins() {
            var dbPlugins = new ObservableCollection<Database.IDatabasePlugin>(Commons.Plugin.PluginManager.Instance.GetPlugins<Database.IDatabasePlugin>());

            Utils.UiUtil.ExecUi(() => {
                ApplicationState.Instance.DatabasePlugins = dbPlugins;
            });

            Database.DBService.Instance.AddTypesToSerializer(Database.ExtensionMethods.GetSettingTypes(dbPlugins));
        }

        public static void LoadConnections() {
            try {
                // Any read error is swallowed; if the container was already set before the call,
                // it is kept unchanged.
                ApplicationState.Instance.DatabaseSettings = Database.DBService.Instance.ReadConnectionsFromEncryptedXml();
            } catch (Exception) { }
            finally {
              //if no connection settings could be read, create a new empty connection settings container   
              if (ApplicationState.Instance.DatabaseSettings == null)
                {
                    ApplicationState.Instance.DatabaseSettings = new Database.DatabaseSettingsContainer();
                }
            }
        }

        public static void LoadMetadata(Database.IDatabaseSettings selected,string filename, Commons.UI.Controls.ProgressIndicator progress)
        {
          ApplicationState.Instance.DatabaseSettings.GetConnectionSettingsByName(Properties.Settings.Default.LastUsedConnectionName);
              
          // A null connection or an empty file name does nothing and shows no message.
          if (selected != null && !String.IsNullOrEmpty(filename))
           {
             MetadataCommands.LoadMetadata(filename, selected, progress);

             // MetadataCommands.LoadMetadata catches its own load errors and shows them in a
             // dialog, so these settings are saved even when loading failed there.
             Properties.Settings.Default.LastUsedMetadataFile = filename;
             Properties.Settings.Default.LastUsedConnectionName = selected.Name;
             Properties.Settings.Default.Save();
           }
        }


        public static void ConnectToLastUsedConnection(Commons.UI.Controls.ProgressIndicator progress)
        {
          var lastUsedSettings = ApplicationState.Instance.DatabaseSettings.GetConnectionSettingsByName(Properties.Settings.Default.LastUsedConnectionName);

          LoadMetadata(lastUsedSettings,Properties.Settings.Default.LastUsedMetadataFile, progress);
        }

    }
}
