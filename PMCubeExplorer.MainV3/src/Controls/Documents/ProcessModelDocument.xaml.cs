using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.MainV3.Commands;
using PMCubeExplorer.MainV3.Operation;
using PMCubeExplorer.VisualizationV3.ViewModel;

namespace PMCubeExplorer.MainV3.Controls.Documents
{
    /// <summary>
    /// A process model as a laid-out graph (a cell's model or a diff), with its export button.
    /// </summary>
    public partial class ProcessModelDocument : UserControl
    {
        public ProcessModelDocument()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the cell's process model.
        /// </summary>
        public ResultCell Cell
        {
            set { SetViewModelV3(VisualizationManager.Instance.CreateVisualization(value.ProcessModel)); }
        }

        public GSViewModel ViewModelV3 { get; private set; }

        public void SetViewModelV3(GSViewModel viewModel)
        {
            ViewModelV3 = viewModel;
            DataContext = viewModel;
        }

        /// <summary>
        /// Restyles the graph with the active style operations.
        /// </summary>
        public void UpdateViewModelStyle()
        {
            VisualizationManager.Instance.UpdateStyle(ViewModelV3);
        }

        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            ProcessModelCommands.ExportProcessModel(GraphLayout);
        }
    }
}
