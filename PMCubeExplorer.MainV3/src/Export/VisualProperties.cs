using System.Windows.Media;

namespace PMCubeExplorer.MainV3.Export
{
    /// <summary>
    /// The panel's transform and background, kept while the panel is rendered into an image.
    /// </summary>
    public class VisualProperties
    {
        public Transform LayoutTransform { get; set; }

        public Brush BackgroundBrush { get; set; }
    }
}
