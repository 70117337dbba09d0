/*
 * Runs the chosen consolidation plugin when its settings dialog is confirmed. It wraps a clone of
 * the plugin's current settings in an operation, queues that operation on the consolidation level,
 * and executes the queue under the main progress indicator.
 */
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.Consolidation;
using PMCubeExplorer.MainV3.Operation;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.MainV3.Dialogs
{
    /// <summary>
    /// Settings dialog that runs a consolidation plugin.
    /// </summary>
    public class ConsolidationDialog : DefaultOperationSettingDialog
    {
        public ConsolidationDialog(Window owner, UserControl content, string title)
            : base(owner, content, title)
        {
        }

        public IConsolidationPlugin Plugin { get; set; }

        protected override void Execute()
        {
            // Plugin must be set before OK is pressed, because a null Plugin throws here.
            DefaultConsolidationOperation op = new DefaultConsolidationOperation(Plugin.Name, Plugin.GetConfigurator(ApplicationState.Instance.LabelCatalog).Settings.Clone());
            OperationManager.Instance.ConsolidationOperationLevel.AddOperation(op);
            UiUtil.MainProgressIndicatorExec(() =>
              OperationManager.Instance.ExecuteConsolidationOperation(), OperationManager.Instance.GetMaxProgress(typeof(IConsolidationOperation)));
        }
    }
}
