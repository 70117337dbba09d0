/*
 * Runs the chosen event log action plugin when its settings dialog is confirmed. For plugins whose
 * data type is SimpleEventLog, it queues an operation holding the plugin and a clone of its
 * settings. It then executes the simple event log level under the main progress indicator.
 */
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.EventLogAction;
using PMCubeExplorer.MainV3.Operation;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.MainV3.Dialogs
{
    /// <summary>
    /// Settings dialog that runs an event log action plugin.
    /// </summary>
    public class EventLogActionDialog : DefaultOperationSettingDialog
    {
        public IEventLogActionPlugin Plugin { get; set; }

        public EventLogActionDialog(Window owner, UserControl content, string title)
            : base(owner, content, title)
        {
        }

        protected override void Execute()
        {
            // Only an exact type match on SimpleEventLog takes this branch. Any other type,
            // including a subtype, goes to the else branch, which runs an empty action with the
            // same progress maximum.
            if (Plugin.DataType == typeof(SimpleEventLog))
            {
                ISimpleEventLogOperation op = new DefaultSimpleEventLogOperation(Plugin, Plugin.GetConfigurator(ApplicationState.Instance.LabelCatalog).Settings.Clone());
                OperationManager.Instance.SimpleEventLogOperationLevel.AddOperation(op);
                UiUtil.MainProgressIndicatorExec(() =>
                  OperationManager.Instance.ExecuteSimpleEventLogOperation(), OperationManager.Instance.GetMaxProgress(typeof(ISimpleEventLogOperation)));
            }
            else
            {
                UiUtil.MainProgressIndicatorExec(() =>
                {
                    return;
                }, OperationManager.Instance.GetMaxProgress(typeof(ISimpleEventLogOperation)));
            }
        }
    }
}
