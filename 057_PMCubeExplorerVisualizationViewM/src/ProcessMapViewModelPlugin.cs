using System.ComponentModel.Composition;
using System.Windows.Controls;

using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap
{
    /// <summary>
    /// Exported as IPlugin so that MEF composition can discover it.
    /// </summary>
    [Export(typeof (IPlugin))]
    public class ProcessMapViewModelPlugin : IViewModelPlugin
    {
        #region Properties

        public string Name
        {
            get { return "Process map"; }
        }

        public UserControl SettingsControl
        {
            // Returns a new control on every access, never a shared instance.
            get { return new settingsProcessMap(); }
        }

        #endregion

        #region Methods

        public void SaveSettings()
        {
            Properties.ProcessMap.Default.Save();
        }

        /// <summary>
        /// Replaces in-memory values with the stored ones, which drops unsaved edits.
        /// </summary>
        public void ReloadSettings()
        {
            Properties.ProcessMap.Default.Reload();
        }
        #endregion
    }
}
