/*
 * Asks for a target file in a save dialog filtered by the plug-in's settings filter, then writes
 * that plug-in's configurator settings for the current label catalog to it.
 */
using Microsoft.Win32;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.ProcessDiscovery;

namespace PMCubeExplorer.MainV3.Export
{
    /// <summary>
    /// Saves the settings of a miner's configurator to an XML file.
    /// </summary>
    public static class MinerSettingsExporter
    {
        public static void Export(IProcessDiscoveryPlugin plugin)
        {
            SaveFileDialog dialog = new SaveFileDialog { Filter = plugin.SettingsFileFilter, AddExtension = true, OverwritePrompt = true };
            // ShowDialog returns a nullable bool, so a cancelled dialog writes nothing.
            if (dialog.ShowDialog() == true)
            {
                Serializer.Serialize(dialog.FileName, plugin.GetConfigurator(ApplicationState.Instance.LabelCatalog).Settings);
            }
        }
    }
}
