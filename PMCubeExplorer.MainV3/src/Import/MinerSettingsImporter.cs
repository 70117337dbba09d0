using Microsoft.Win32;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.ProcessDiscovery;

namespace PMCubeExplorer.MainV3.Import
{
    /// <summary>
    /// Loads a miner's settings from an XML file into its configurator.
    /// </summary>
    public static class MinerSettingsImporter
    {
        /// <summary>
        /// Gives the loaded settings, or null when the dialog is cancelled or the file cannot be read.
        /// </summary>
        public static AbstractMinerSettings Import(IProcessDiscoveryPlugin plugin)
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = plugin.SettingsFileFilter, CheckFileExists = true };
            if (dialog.ShowDialog() != true)
            {
                return null;
            }
            var settings = Read(plugin, dialog.FileName);
            if (settings != null)
            {
                plugin.GetConfigurator(ApplicationState.Instance.LabelCatalog).Settings = settings;
            }
            return settings;
        }

        /// <summary>
        /// Reads the file as the plug-in's settings type; null when it cannot be read.
        /// </summary>
        public static AbstractMinerSettings Read(IProcessDiscoveryPlugin plugin, string fileName)
        {
            return Serializer.Deserialize<AbstractMinerSettings>(fileName, plugin.SettingsType);
        }
    }
}
