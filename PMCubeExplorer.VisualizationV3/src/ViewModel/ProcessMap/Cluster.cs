using System.Windows.Controls;

namespace PMCubeExplorer.VisualizationV3.ViewModel.ProcessMap
{
    /// <summary>
    /// A cluster of activities of a process map: besides what an activity shows, its number of
    /// activities (significance and frequency are their means).
    /// </summary>
    public class Cluster : Activity
    {
        public Cluster()
        {
            Template = (ControlTemplate)new System.Windows.ResourceDictionary { Source = UriHelper.GetUriForLocalResource("ViewModel/ProcessMap/Resources/Nodes.xaml") }["Cluster"];
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            CreateBinding("ActivityCountText", TextBlock.TextProperty, ".", Keys.ActivityCount, null, "{0} activities");
        }
    }
}
