/*
 * Lets the user choose which case-dimension levels sit on the cube's column axis (AxisX) and row
 * axis (AxisY), and maintain the ordered list of event aggregation levels. All of this reads and
 * writes the shared ApplicationState.Instance.Cube. The axis buttons open a selection dialog with
 * the current level preselected. The result then either pivots, moves the old level to the other
 * axis, or simply replaces the axis, and after that the cells are recomputed. The event-level
 * buttons add, replace in place, or remove list entries, and they allow at most one level per
 * dimension.
 */
using System;
using System.Linq;
using System.Windows;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.MainV3.Commands;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.UI;
using PMCubeExplorer.Commons.UI;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace PMCubeExplorer.MainV3.Controls.Views
{
    /// <summary>
    /// Interaction logic for RollupDrilldownView.xaml
    /// </summary>
    public partial class RollupDrilldownView
    {
        public RollupDrilldownView()
        {
            InitializeComponent();
            // All three controls bind to the same application-wide state object that the click
            // handlers below modify.
            ColumnDimensionLevelControl.DataContext = ApplicationState.Instance;
            RowDimensionLevelControl.DataContext = ApplicationState.Instance;
            EventAggregationListView.DataContext = ApplicationState.Instance;
        }

        private void SelectColumnLevelButton_Click(object sender, RoutedEventArgs e)
        {
            var selectedLevel = SelectDimensionLevel(ApplicationState.Instance.Cube.AxisX);
            if (selectedLevel != null)
            {
                // Choosing the level that is already on the rows means swapping the axes, so Pivot
                // handles it and the return skips the UpdateCells call below.
                if (selectedLevel == ApplicationState.Instance.Cube.AxisY)
                {
                    DataSelectionCommands.Pivot(ApplicationState.Instance.Cube);
                    return;
                }

                // The two axes must stay on different dimensions. For example, if the rows show
                // Year and the user picks Month of the same dimension for columns, the previous
                // column level moves to the rows before Month is placed on the columns.
                if (selectedLevel.Dimension == ApplicationState.Instance.Cube.AxisY.Dimension)
                {
                    ApplicationState.Instance.Cube.AxisY = ApplicationState.Instance.Cube.AxisX;
                }
                ApplicationState.Instance.Cube.AxisX = selectedLevel;
                // Cells are recomputed only after both axes hold their final levels.
                DataSelectionCommands.UpdateCells(ApplicationState.Instance.Cube);
            }
        }

        private void SelectRowLevelButton_Click(object sender, RoutedEventArgs e)
        {
            var selectedLevel = SelectDimensionLevel(ApplicationState.Instance.Cube.AxisY);
            if (selectedLevel != null)
            {
                // This mirrors the column handler: picking the current column level pivots instead
                // of duplicating it.
                if (selectedLevel == ApplicationState.Instance.Cube.AxisX)
                {
                    DataSelectionCommands.Pivot(ApplicationState.Instance.Cube);
                    return;
                }

                // If the new row level shares the column axis's dimension, the previous row level
                // moves to the columns first.
                if (selectedLevel.Dimension == ApplicationState.Instance.Cube.AxisX.Dimension)
                {
                    ApplicationState.Instance.Cube.AxisX = ApplicationState.Instance.Cube.AxisY;
                }
                ApplicationState.Instance.Cube.AxisY = selectedLevel;
                DataSelectionCommands.UpdateCells(ApplicationState.Instance.Cube);
            }
        }

        /// <summary>
        /// The dialog offers only case dimensions and opens with the given level preselected.
        /// ShowDialog blocks until the dialog closes, and the callers treat a null Selection as no
        /// choice.
        /// </summary>
        private AbstractDimensionLevel SelectDimensionLevel(AbstractDimensionLevel selectedLevel)
        {
            var dialog = new DimensionLevelSelectionDialog(ApplicationState.Instance.Metadata.Cube.CaseDimensions, true, true);
            dialog.SelectLevel(selectedLevel);
            dialog.ShowDialog();
            return dialog.Selection;
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new DimensionLevelSelectionDialog(ApplicationState.Instance.Metadata.Cube.EventDimensions, false, true);
            dialog.ShowDialog();
            if (dialog.Selection != null)
            {
                // Each dimension may appear only once in the aggregation list, so a duplicate is
                // rejected with a message and the list stays unchanged.
                if (ApplicationState.Instance.Cube.EventAggregationLevels.Any(item => item.Dimension == dialog.Selection.Dimension))
                {
                    MessageBox.Show("Selected dimension is already in use for event level aggregation!");
                    return;
                }
                // The cast requires the event dialog to return a DimensionLevel and throws for any
                // other AbstractDimensionLevel type.
                ApplicationState.Instance.Cube.EventAggregationLevels.Add((DimensionLevel)dialog.Selection);
            }
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            var selected = EventAggregationListView.SelectedItem as DimensionLevel;
            if (selected != null)
            {
                var dialog = new DimensionLevelSelectionDialog(ApplicationState.Instance.Metadata.Cube.EventDimensions, false, true);
                dialog.SelectLevel(selected);
                dialog.ShowDialog();
                if (dialog.Selection != null)
                {
                    // Excluding the edited item's own dimension lets the user switch to another
                    // level of that same dimension.
                    if (ApplicationState.Instance.Cube.EventAggregationLevels.Any(item => item.Dimension == dialog.Selection.Dimension && item.Dimension != selected.Dimension))
                    {
                        MessageBox.Show("Selected dimension is already in use for event level aggregation!");
                        return;
                    }
                    // Removing and then inserting at the same index keeps the edited entry's
                    // position, so the list order is preserved.
                    var index = ApplicationState.Instance.Cube.EventAggregationLevels.IndexOf(selected);
                    ApplicationState.Instance.Cube.EventAggregationLevels.RemoveAt(index);
                    ApplicationState.Instance.Cube.EventAggregationLevels.Insert(index, (DimensionLevel)dialog.Selection);
                }
            }
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            // The as-cast yields null when nothing is selected, and the handler then does nothing.
            var selected = EventAggregationListView.SelectedItem as DimensionLevel;
            if (selected != null)
            {
                ApplicationState.Instance.Cube.EventAggregationLevels.Remove(selected);
            }
        }

		private void ToolBar_Loaded(object sender, RoutedEventArgs e)
		{
			UiUtil.ToolBar_Loaded(sender, e);
		}
    }
}
