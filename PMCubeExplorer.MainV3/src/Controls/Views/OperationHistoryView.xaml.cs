/*
 * Routes the undo and redo clicks of each operation history control to the matching method on the
 * OperationManager singleton. There are nine pairs of handlers: OLAP, classifier, event log, model
 * synthesis, process model, consolidation, enhancement, conformance checking and simple event log.
 * The view keeps no state of its own; each handler ignores its sender and event arguments and
 * makes one call.
 */
namespace PMCubeExplorer.MainV3.Controls.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using PMCubeExplorer.MainV3.Operation;

    /// <summary>
    /// Interaction logic for OperationHistoryView.xaml
    /// </summary>
    public partial class OperationHistoryView : UserControl
    {
        public OperationHistoryView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Undo for the OLAP level; what is undone and any re-execution of later levels is decided
        /// by OperationManager, not here.
        /// </summary>
        private void OlapOperationHistoryControl_UndoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.UndoOlapOperation();
        }

        /// <summary>
        /// Undo for the classifier level, the same level whose operations ClassifierView adds and
        /// executes.
        /// </summary>
        private void ClassifierOperationHistoryControl_UndoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.UndoClassifierOperation();
        }

        private void EventLogOperationHistoryControl_UndoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.UndoEventLogOperation();
        }

        /// <summary>
        /// The model synthesis control is wired to the process discovery level, so its undo calls
        /// UndoProcessDiscoveryOperation rather than a method named after model synthesis.
        /// </summary>
        private void ModelSynthesisOperationHistoryControl_UndoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.UndoProcessDiscoveryOperation();
        }

        private void ProcessModelOperationHistoryControl_UndoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.UndoProcessModelOperation();
        }

        /// <summary>
        /// Redo for the classifier level; each redo here pairs with the undo handler of the same
        /// control.
        /// </summary>
        private void ClassifierOperationHistoryControl_RedoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.RedoClassifierOperation();
        }

        private void OlapOperationHistoryControl_RedoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.RedoOlapOperation();
        }

        private void EventLogOperationHistoryControl_RedoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.RedoEventLogOperation();
        }

        /// <summary>
        /// As with undo, the model synthesis control's redo goes to the process discovery level.
        /// </summary>
        private void ModelSynthesisOperationHistoryControl_RedoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.RedoProcessDiscoveryOperation();
        }

        private void ProcessModelOperationHistoryControl_RedoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.RedoProcessModelOperation();
        }

        /// <summary>
        /// Undo and redo for the consolidation level follow the same one-call pattern.
        /// </summary>
        private void ConsolidationOperationHistoryControl_UndoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.UndoConsolidationOperation();
        }

        private void ConsolidationOperationHistoryControl_RedoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.RedoConsolidationOperation();
        }

        private void EnhancementOperationHistoryControl_UndoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.UndoEnhancementOperation();
        }

        private void EnhancementOperationHistoryControl_RedoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.RedoEnhancementOperation();
        }

        private void ConformanceCheckingOperationHistoryControl_UndoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.UndoConformanceCheckingOperation();
        }

        private void ConformanceCheckingOperationHistoryControl_RedoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.RedoConformanceCheckingOperation();
        }

        /// <summary>
        /// The simple event log level is separate from the event log level and has its own undo and
        /// redo calls.
        /// </summary>
        private void SimpleEventLogOpertaionHistoryControl_UndoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.UndoSimpleEventLogOperation();
        }

        private void SimpleEventLogOpertaionHistoryControl_RedoClick(object sender, RoutedEventArgs e)
        {
            OperationManager.Instance.RedoSimpleEventLogOperation();
        }
    }
}
