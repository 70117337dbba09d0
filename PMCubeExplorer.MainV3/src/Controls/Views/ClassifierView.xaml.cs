/*
 * Lets the user pick a classifier from a list box, tracks whether that pick differs from the
 * classifier of the operation currently applied, and on accept records and runs a new classifier
 * operation. Selection changes only set the shared dirty flag in ApplicationState. Accept clears
 * that flag, may warn when the classifier's attribute has many distinct labels, and on refusal
 * puts the list box back to the applied classifier. Discard copies the applied classifier back
 * into ApplicationState. All state lives in the ApplicationState and OperationManager singletons,
 * not in the control.
 */
namespace PMCubeExplorer.MainV3.Controls.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using PMCubeExplorer.CubeStructure;
    using PMCubeExplorer.DataSelection;
    using PMCubeExplorer.DataSelection.Classifier;
    using PMCubeExplorer.MainV3.Operation;
    using PMCubeExplorer.MainV3.Properties;
    using PMCubeExplorer.MainV3.Utils;
    using PMCubeExplorer.Commons.UI;
    using System.Linq;
    using PMCubeExplorer.Commons;

    /// <summary>
    /// Interaction logic for ClassifierView.xaml
    /// </summary>
    public partial class ClassifierView : UserControl
    {
        public ClassifierView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The flag is true only when an operation has been applied and the selection differs by
        /// reference from its classifier; with nothing applied, any selection counts as clean.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // retrieve the currently applied classifier
            IClassifierOperation currentOperation = OperationManager.Instance.ClassifierOperationLevel.CurrentOp;

            // update the current state of the classifier list box
            ApplicationState.Instance.IsSelectedClassifierDirty = currentOperation != null && ApplicationState.Instance.SelectedClassifier != currentOperation.Classifier;
        }

        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            PMCubeExplorer.Commons.UI.UiUtil.ToolBar_Loaded(sender, e);
        }

        private void AcceptChangesButton_Click(object sender, RoutedEventArgs e)
        {
            // update the current state of the classifier list box
            ApplicationState.Instance.IsSelectedClassifierDirty = false;

            // The `as` cast yields null for an empty selection or a non-classifier item, and then
            // nothing is added or executed, although the dirty flag has already been cleared
            // above.
            IClassifier selectedClassifier = this.ClassifierListBox.SelectedItem as IClassifier;

            if (selectedClassifier != null)
            {
                // Counts the catalog entries for the classifier's attribute; with a threshold of
                // 200, 500 labels trigger the prompt but exactly 200 do not, since the test is
                // strictly greater.
                int numberOfUniqueLabels = ApplicationState.Instance.LabelCatalog[selectedClassifier.Attribute].Count();

                if (numberOfUniqueLabels > Settings.Default.NumberOfUniqueLabelsWarningThreshold)
                {
                    MessageBoxResult result = MessageBox.Show("The selected classifier has " + numberOfUniqueLabels +
                        " labels. Mining models with this classifier may result in spaghetti models and might crash the application. Do you want to continue anyway?",
                        "Possible issues detected", MessageBoxButton.YesNo);

                    if (result == MessageBoxResult.No)
                    {
                        // However revert to the classifier that was active before
                        IClassifierOperation previousOperation = OperationManager.Instance.ClassifierOperationLevel.CurrentOp;
                        // When no classifier operation has been applied yet, the selection is
                        // cleared to null instead.
                        this.ClassifierListBox.SelectedItem = previousOperation != null ? previousOperation.Classifier : null;

                        return;
                    }
                }

                // notify the classifier operation manager of the newly selected classifier
                DefaultClassifierOperation classifierOperation = new DefaultClassifierOperation(selectedClassifier);

                // The operation is added before execution inside the same call, so the run
                // includes it; GetMaxProgress for the classifier operation type gives the progress
                // indicator its maximum.
                PMCubeExplorer.MainV3.Utils.UiUtil.MainProgressIndicatorExec(() =>
                {
                    OperationManager.Instance.ClassifierOperationLevel.AddOperation(classifierOperation);
                    OperationManager.Instance.ExecuteClassifierOperations();
                }, OperationManager.Instance.GetMaxProgress(typeof(IClassifierOperation)));
            }
        }

        /// <summary>
        /// Discard works through ApplicationState.SelectedClassifier, setting it to the applied
        /// operation's classifier, and then marks the selection clean.
        /// </summary>
        private void DiscardChangesButton_Click(object sender, RoutedEventArgs e)
        {
            // retrieve the currently applied classifier
            IClassifierOperation currentOperation = OperationManager.Instance.ClassifierOperationLevel.CurrentOp;

            // update the current state of the classifier list box
            ApplicationState.Instance.SelectedClassifier = currentOperation.Classifier;
            ApplicationState.Instance.IsSelectedClassifierDirty = false;
        }
    }
}
