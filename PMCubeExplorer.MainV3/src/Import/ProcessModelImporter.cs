using System.IO;
using System.Linq;
using Microsoft.Win32;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.MainV3.Import
{
    /// <summary>
    /// Reads a process model file through the model plug-in of its file extension.
    /// </summary>
    public static class ProcessModelImporter
    {
        /// <summary>
        /// Gives the chosen file's model, or null when the dialog is cancelled.
        /// </summary>
        public static T Import<T>() where T : class, IProcessModel
        {
            var plugins = PluginManager.Instance.GetPlugins<IProcessModelPlugin>();
            OpenFileDialog dialog = new OpenFileDialog { Filter = string.Join("|", plugins.Select(plugin => plugin.FileFilter)), CheckFileExists = true };
            return dialog.ShowDialog() == true ? Import<T>(dialog.FileName) : null;
        }

        public static T Import<T>(string fileName) where T : class, IProcessModel
        {
            var plugin = PluginManager.Instance.GetPlugins<IProcessModelPlugin>().GetPluginByFileExtension(Path.GetExtension(fileName));
            return plugin.Deserialize(fileName) as T;
        }
    }
}
