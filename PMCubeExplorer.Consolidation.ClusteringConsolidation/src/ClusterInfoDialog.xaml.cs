/*
 * Presents a clustering result in a window: one expandable list per cluster plus one for outliers,
 * a selectable list of group names, and a grid of the distance matrix with model labels across its
 * top row and down its left column. Selecting a name recolours the grid so that cells whose row
 * model and column model both belong to that group turn red and bold. The clear button turns
 * everything back to black. The result is stored for these handlers and for saving, which passes
 * it to ClusterExporter.
 */
using PMCubeExplorer.Commons;
using PMCubeExplorer.ProcessModel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation
{
    public partial class ClusterInfoDialog : Window
    {
        /// <summary>
        /// Read by the selection, clear and save handlers; the constructor sets it after the
        /// controls are built.
        /// </summary>
        private ClusteringResult Result { get; set; }


        public ClusterInfoDialog(ClusteringResult result)
        {
            InitializeComponent();

            for (int i = 0; i < result.Clusters.Count; i++) {
                ContentGrid.Children.Add(new ClusterControl("Cluster " + i, result.Clusters[i]));
            }
            ContentGrid.Children.Add(new ClusterControl("Outliers", result.Outliers));

            FillClusterControl(result);
            BuildDistanceMatrixGrid(result);
            Result = result;
        }

        private void FillClusterControl(ClusteringResult result)
        {
            // List position i stands for Clusters[i], and "Outliers" goes last;
            // ClusterListView_SelectionChanged relies on this order to map an index back to a
            // group.
            for (int i = 0; i < result.Clusters.Count; i++) {
                ClusterListView.Items.Add("Cluster " + i);
            }
            ClusterListView.Items.Add("Outliers");
        }

        private void BuildDistanceMatrixGrid(ClusteringResult result)
        {
            var rowColumnHeaderStyle = new Style(typeof(TextBlock));
            rowColumnHeaderStyle.Setters.Add(new Setter(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center));
            rowColumnHeaderStyle.Setters.Add(new Setter(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            rowColumnHeaderStyle.Setters.Add(new Setter(TextBlock.MarginProperty, new Thickness(2)));

            // One extra row and column hold the labels, so three models give a 4x4 grid with
            // headers at index 0 and distances at 1 to 3.
            for (int i = 0; i < result.AllModels.Count + 1; i++) {
                DistanceMatrixGrid.ColumnDefinitions.Add(new ColumnDefinition());
                DistanceMatrixGrid.RowDefinitions.Add(new RowDefinition());
            }

            for (int i = 0; i < result.AllModels.Count; i++) {
                TextBlock columnHeader = new TextBlock();
                columnHeader.Text = result.AllModels[i].Label;
                columnHeader.ToolTip = result.AllModels[i].Label;
                Grid.SetColumn(columnHeader, i + 1);
                Grid.SetRow(columnHeader, 0);
                columnHeader.Style = rowColumnHeaderStyle;

                TextBlock rowHeader = new TextBlock();
                rowHeader.Text = result.AllModels[i].Label;
                rowHeader.ToolTip = result.AllModels[i].Label;
                Grid.SetRow(rowHeader, i + 1);
                Grid.SetColumn(rowHeader, 0);
                rowHeader.Style = rowColumnHeaderStyle;

                DistanceMatrixGrid.Children.Add(columnHeader);
                DistanceMatrixGrid.Children.Add(rowHeader);
            }

            // Distance [i, j] goes to row i+1 and column j+1, below and to the right of the
            // headers for models i and j.
            for (int i = 0; i < result.AllModels.Count; i++) {
                for (int j = 0; j < result.AllModels.Count; j++) {
                    TextBlock content = new TextBlock();
                    content.Text = result.DistanceMatrix[i, j].ToString();
                    content.ToolTip = result.DistanceMatrix[i, j].ToString();
                    content.Style = rowColumnHeaderStyle;

                    // The text sits inside a border, so ChangeUIElement looks through the border
                    // to reach the TextBlock.
                    Border border = new Border();
                    border.BorderBrush = new SolidColorBrush(Colors.DodgerBlue);
                    border.BorderThickness = new Thickness(1);
                    border.Child = content;

                    Grid.SetRow(border, i + 1);
                    Grid.SetColumn(border, j + 1);

                    DistanceMatrixGrid.Children.Add(border);
                }
            }
        }

        private void CloseDialogButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A cell is highlighted when its row is the header row or belongs to a member, and its
        /// column is the header column or belongs to a member. For members at indices 0 and 2,
        /// cells (1,1), (1,3), (3,1) and (3,3) turn red, along with the headers at row 0 columns 1
        /// and 3 and at column 0 rows 1 and 3. An empty list turns every element black.
        /// </summary>
        private void HighlightCluster(List<IProcessModel> cluster)
        {
            List<int> clusterIndices = GetClusterIndices(cluster);
            foreach (UIElement uiElement in DistanceMatrixGrid.Children) {
                int row = Grid.GetRow(uiElement);
                int column = Grid.GetColumn(uiElement);

                if ((row == 0 || clusterIndices.Contains(row - 1))
                    && (column == 0 || clusterIndices.Contains(column - 1))) {
                    ChangeUIElement(uiElement, Colors.Red, FontWeights.Bold);
                } else {
                    ChangeUIElement(uiElement, Colors.Black, FontWeights.Normal);
                }
            }
        }

        private void ChangeUIElement(UIElement uiElement, Color color, FontWeight fontWeight)
        {
            TextBlock tb = null;
            if (uiElement is Border) {
                tb = ((Border)uiElement).Child as TextBlock;
            } else if (uiElement is TextBlock) {
                tb = uiElement as TextBlock;
            }

            if (tb != null) {
                tb.Foreground = new SolidColorBrush(color);
                tb.FontWeight = fontWeight;
            }
        }

        private void ClusterListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = ClusterListView.SelectedIndex;
            // The last item is always "Outliers". After the selection is cleared, SelectedIndex is
            // -1, which matches neither branch, so nothing changes.
            if (index == ClusterListView.Items.Count - 1) {
                HighlightCluster(Result.Outliers);
            } else if (index >= 0) {
                HighlightCluster(Result.Clusters[index]);
            }
        }

        private List<int> GetClusterIndices(List<IProcessModel> cluster)
        {
            List<int> indices = new List<int>();
            foreach (IProcessModel model in cluster) {
                // An index here is one less than the grid row or column of that model, because the
                // grid was laid out in AllModels order.
                indices.Add(Result.AllModels.IndexOf(model));
            }
            return indices;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The empty list resets every element to black and normal weight; the selection change
            // that follows has index -1 and does nothing.
            HighlightCluster(new List<IProcessModel>());
            ClusterListView.SelectedItem = null;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            bool? dialogResult = saveDialog.ShowDialog();
            // The export runs only when the dialog returned true; a cancel gives false or null.
            if (dialogResult.GetValueOrDefault() && dialogResult.HasValue) {
                try {
                    ClusterExporter.ExportClusterInfo(saveDialog.FileName, Result);
                } catch (Exception ex) {
                    // File errors from the export are shown in a dialog instead of escaping the
                    // click handler.
                    ExceptionDialog.ShowException(ex);
                }
            }
        }
    }
}
