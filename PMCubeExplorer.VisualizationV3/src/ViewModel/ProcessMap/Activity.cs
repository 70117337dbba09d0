using System.Windows.Controls;
using System.Windows.Media;

namespace PMCubeExplorer.VisualizationV3.ViewModel.ProcessMap
{
    /// <summary>
    /// An activity of a process map: its name, significance and frequency.
    /// </summary>
    public class Activity : BaseNode
    {
        public Activity()
        {
            Template = (ControlTemplate)new System.Windows.ResourceDictionary { Source = UriHelper.GetUriForLocalResource("ViewModel/ProcessMap/Resources/Nodes.xaml") }["Activity"];
            ResetStyle();
        }

        /// <summary>
        /// Node is set by then (Initialize runs right after construction).
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            CreateBinding("SignificanceText", TextBlock.TextProperty, ".", Keys.Significance, null, "Significance: {0:0.###}");
            CreateBinding("FrequencyText", TextBlock.TextProperty, ".", Keys.Frequency, null, "Frequency: {0:0.##}");
        }

        public override void ResetStyle()
        {
            Background = Brushes.White;
            BorderBrush = Brushes.Black;
        }
    }
}
