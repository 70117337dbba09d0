using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.MainV3.Commands;

namespace PMCubeExplorer.MainV3.Toolbox
{
    /// <summary>
    /// The cube's slice and dice filters: each is edited by the control of its kind.
    /// </summary>
    public partial class SliceView : UserControl
    {
        public SliceView()
        {
            InitializeComponent();
        }

        private void AddFilter(AbstractFilter filter)
        {
            ApplicationState.Instance.Cube.Filters.Add(filter);
            FilterListBox.SelectedItem = filter;
        }

        private void AddDimensionFilterButton_Click(object sender, RoutedEventArgs e)
        {
            AddFilter(new DimensionFilter());
        }

        private void AddSimpleAttributeFilterButton_Click(object sender, RoutedEventArgs e)
        {
            AddFilter(new SimpleAttributeFilter());
        }

        private void AddEventDimensionCaseFilterButton_Click(object sender, RoutedEventArgs e)
        {
            AddFilter(new EventDimensionCaseFilter());
        }

        private void AddEventAttributeCaseFilterButton_Click(object sender, RoutedEventArgs e)
        {
            AddFilter(new EventAttributeCaseFilter());
        }

        /// <summary>
        /// A removed dimension filter no longer narrows the axes: the cells are laid out again.
        /// </summary>
        private void RemoveFilterButton_Click(object sender, RoutedEventArgs e)
        {
            var filter = FilterListBox.SelectedItem as AbstractFilter;
            if (filter != null)
            {
                ApplicationState.Instance.Cube.Filters.Remove(filter);
                DataSelectionCommands.UpdateCells(ApplicationState.Instance.Cube);
            }
        }
    }
}
