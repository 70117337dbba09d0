/*
 * A style operation that walks the view model's edges. For each edge whose node data marks the
 * time perspective as visible, it shows a button that opens a modal TimePerspectiveDialog on that
 * data.
 */
using System.Collections.Generic;
using System.Windows;
using PMCubeExplorer.VisualizationV3.ViewModel;

namespace PMCubeExplorer.VisualizationV3.Style.ProcessMap.TimeDistance
{
    /// <summary>
    /// Shows the button of each edge that has a time perspective; it opens the edge's
    /// TimePerspectiveDialog.
    /// </summary>
    public class TimeDistanceStyleOperation : IStyleOperation
    {
        public HashSet<string> AffectedProperties
        {
            get { return new HashSet<string> { "ButtonVisibility", "ButtonToolTip", "ButtonClickEventHandler" }; }
        }

        public void Style(GSViewModel viewModel)
        {
            foreach (var edge in viewModel.Edges)
            {
                var data = edge.Node.Data;
                // ContainsKey comes first, so edges without the key are skipped instead of
                // throwing. A stored value that is not the Visible enum value never matches, and
                // the buttons of skipped edges are left untouched.
                if (data.ContainsKey(Keys.TimePerspectiveVisibility) && Visibility.Visible.Equals(data[Keys.TimePerspectiveVisibility]))
                {
                    edge.ButtonVisibility = Visibility.Visible;
                    edge.ButtonToolTip = "Time perspective";
                    // The lambda captures this edge's data dictionary, so each button opens the
                    // dialog for its own edge.
                    edge.ButtonClickEventHandler = (sender, e) => new TimePerspectiveDialog(data).ShowDialog();
                }
            }
        }
    }
}
