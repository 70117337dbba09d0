/*
 * Sets the selected diff plug-in to the loaded IDiffPlugin whose name matches the default stored
 * in the Diff settings.
 */
using PMCubeExplorer.Diff;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.MainV3.Commands {
  public static class DiffCommands {

    public static void InitPlugins() {
      ApplicationState.Instance.SelectedDiffPlugin = ExtensionMethods.GetPluginByName(PluginManager.Instance.GetPlugins<IDiffPlugin>(),Diff.Properties.Settings.Default.DefaultDiffPlugin);
    }
  }
}
