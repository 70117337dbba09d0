/*
 * Handles a time-perspective button click in the Edge dictionary by opening a modal
 * TimePerspectiveDialog over the statistics dictionary in the button's Tag. Any other sender or
 * Tag type does nothing.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap.Resources
{
    public partial class Edge : ResourceDictionary
    {
        #region Methods

        private void TimePerspectiveButton_Click(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            if (b != null)
            {
                var data = b.Tag as Dictionary<string, object>;
                if (data != null)
                {
                    var dialog = new TimePerspectiveDialog(data);
                    dialog.ShowDialog();
                }
            }
        }

        #endregion
    }
}
