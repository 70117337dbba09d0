/*
 * Handles the buttons of one result cell of the cube, each opening a document or dialog for the
 * bound Cell: its process model, event log, SQL, log statistics, or a diff against the reference
 * cell kept in ApplicationState. Process-model and diff documents are added to the main window
 * with OnActiveChanged as their activation callback. They are also subscribed to
 * VisualizationManager style changes. Most handlers set e.Handled so that clicks and double-clicks
 * stop bubbling to enclosing elements.
 */
using System;
using PMCubeExplorer.CubeStructure;
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.MainV3.Dialogs;
using System.Windows.Input;
using PMCubeExplorer.MainV3.Operation;
using System.Windows.Controls.Primitives;
using PMCubeExplorer.VisualizationV3.Style;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.MainV3.Properties;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Visualization.ViewModel;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Visualization;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.Diff;
using Xceed.Wpf.Toolkit;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.MainV3.Controls.Documents
{
    /// <summary>
    /// Interaction logic for ResultCellControl.xaml
    /// </summary>
    public partial class ResultCellControl : UserControl
    {
        /// <summary>
        /// Registered without a change callback, so setting Cell rebuilds nothing here; each
        /// handler reads the current value when it runs.
        /// </summary>
        public static readonly DependencyProperty CellProperty =
            DependencyProperty.Register("Cell", typeof(ResultCell), typeof(ResultCellControl));

        public ResultCell Cell
        {
            get { return (ResultCell)GetValue(CellProperty); }
            set { SetValue(CellProperty, value); }
        }

        public ResultCellControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A cell without a process model ignores the double-click. Subscribing
        /// UpdateViewModelStyle keeps the new document's styling in step with the active style
        /// operations.
        /// </summary>
        private void Button_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Cell.ProcessModel != null)
            {
                ProcessModelDocument doc = new ProcessModelDocument();
                doc.Cell = Cell;
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                mainWindow.AddDocument(doc, Cell.Label, OnActiveChanged);
                VisualizationManager.Instance.ActiveStyleOperationsChanged += doc.UpdateViewModelStyle;
            }
        }

        /// <summary>
        /// Called with the document's activation state. Activation shows the contextual tab
        /// matching the runtime type of the model, while any deactivation, or activation without a
        /// model, hides all contextual tabs.
        /// </summary>
        private void OnActiveChanged(bool isActive)
        {
            if (isActive && Cell.ProcessModel != null)
            {
                UiUtil.GetMainWindow().ShowContextualTabItem(Cell.ProcessModel.GetType());
            }
            else
            {
                UiUtil.GetMainWindow().HideContextualTabItems();
            }
        }

        private void MainToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            Commons.UI.UiUtil.ToolBar_Loaded(sender, e);
        }

        private void EventLogButton_Click(object sender, RoutedEventArgs e)
        {
            // Marking the event handled stops the click from bubbling into enclosing elements of
            // the cell.
            e.Handled = true;
            
            EventLogDocument eventLogDoc = new EventLogDocument();
            eventLogDoc.EventLog = Cell.EventLog;
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            mainWindow.AddDocument(eventLogDoc, Cell.Label + " (Event log)", null);
        }

        /// <summary>
        /// Only marks the double-click handled so it stops bubbling further up the element tree.
        /// </summary>
        private void Button_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        private void SqlButton_Click(object sender, RoutedEventArgs e) {
            e.Handled = true;
            SqlDialog sqlDialog = new SqlDialog(Cell.Sql, Cell.Label);
            sqlDialog.ShowDialog();
        }

        private void StatisticsButton_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            LogStatisticsDocument metricsDoc = new LogStatisticsDocument(Cell.LogMetrics);
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            mainWindow.AddDocument(metricsDoc, Cell.Label + " (Log statistics)", null);
        }

        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        private void SelectReferenceModelToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Acts as a toggle: clicking the current reference cell clears it, and clicking any
            // other cell makes it the reference, replacing the previous one.
            ApplicationState.Instance.ReferenceCell = (ApplicationState.Instance.ReferenceCell != Cell) ? Cell : null;
            e.Handled = true;
        }

        private void SelectReferenceModelToggleButton_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void DiffButton_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            // The checks run in order, and the first failing one shows its message and stops: a
            // reference is selected, the reference has a model, this cell has a model, and a diff
            // algorithm is chosen.
            if (ApplicationState.Instance.ReferenceCell == null)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("No reference cell selected");                
            }
            else if (ApplicationState.Instance.ReferenceCell.ProcessModel == null)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("Reference cell has no process model");
            }
            else if (Cell.ProcessModel == null)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("This cell has no process model");
            }
            else if (ApplicationState.Instance.SelectedDiffPlugin == null)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show("No diff algorithm selected");
            }
            else
            {
                // The action runs under MainProgressIndicatorExec, while creating view models and
                // documents is marshalled to the UI thread through ExecUi.
                Action asyncExec = () =>
                {
                    try
                    {
                        UiUtil.ExecUi(() =>
                        {
                            // With this setting off, nothing is created and no message is shown.
                            if (Properties.Settings.Default.IsUseNewVisualization)
                            {
                                PMCubeExplorer.Diff.IDiffAlgorithm algorithmInstance = ApplicationState.Instance.SelectedDiffPlugin.CreateInstance();
                                PMCubeExplorer.VisualizationV3.ViewModel.GSViewModel viewModel = null;
                                // A model-diff algorithm compares the reference model with this
                                // cell's model, in that order; an algorithm that is neither a
                                // model nor a log diff leaves viewModel null.
                                if (algorithmInstance is IModelDiffAlgorithm) 
                                {
                                    viewModel = PMCubeExplorer.MainV3.Operation.VisualizationManager.Instance.CreateModelDiffVisualization(
                                        ApplicationState.Instance.ReferenceCell.ProcessModel,
                                        Cell.ProcessModel,
                                        (IModelDiffAlgorithm)algorithmInstance);
                                }
                                else if (algorithmInstance is ILogDiffAlgorithm)
                                {
                                    // Log diffs need both cells' metrics to be of the concrete
                                    // LogMetrics type; otherwise viewModel stays null and no
                                    // document opens.
                                    LogMetrics referenceMetrics = ApplicationState.Instance.ReferenceCell.LogMetrics as LogMetrics;
                                    LogMetrics currMetrics = Cell.LogMetrics as LogMetrics;
                                    if (referenceMetrics != null && currMetrics != null)
                                    {
                                        viewModel = PMCubeExplorer.MainV3.Operation.VisualizationManager.Instance.CreateLogDiffVisualization(
                                            referenceMetrics,
                                            currMetrics,
                                            (ILogDiffAlgorithm) algorithmInstance);
                                    }                                   
                                }                                
                                if (viewModel != null)
                                {
                                    ProcessModelDocument doc = new ProcessModelDocument();
                                    doc.SetViewModelV3(viewModel);
                                    // The tab title joins both labels, so a reference "A" and this
                                    // cell "B" give "A | B (Diff)".
                                    UiUtil.GetMainWindow().AddDocument(doc, ApplicationState.Instance.ReferenceCell.Label + " | " + Cell.Label + " (Diff)", OnActiveChanged);
                                    VisualizationManager.Instance.ActiveStyleOperationsChanged += doc.UpdateViewModelStyle;
                                    // Activates the DiffStatus style operation group for the
                                    // original view model type of the diff.
                                    UiUtil.GetMainWindow().ActivateStyleOperation(doc.ViewModelV3.OriginalViewModelType, StyleOperationGroups.DiffStatus);
                                }
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // Exceptions that reach this point are reported in a dialog instead of
                        // escaping the progress-indicator action.
                        ExceptionDialog.ShowException(ex);
                    }
                };
                UiUtil.MainProgressIndicatorExec(asyncExec, 1);
            }
        }

        private void DiffButton_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
