/*
 * Code-behind for a resource dictionary. A button click is forwarded to the
 * ButtonClickEventHandler of the BaseEdge held in the button's Tag; otherwise nothing happens.
 */
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.VisualizationV3.ViewModel.ProcessMap.Resources
{
    public partial class Edge : ResourceDictionary
    {
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;

            if (b != null)
            {
                var be = b.Tag as BaseEdge;

                if (be != null)
                {
                    if (be.ButtonClickEventHandler != null)
                    {
                        be.ButtonClickEventHandler(sender, e);
                    }
                }
            }
        }
    }
}
