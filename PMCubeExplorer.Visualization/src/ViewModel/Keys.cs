namespace PMCubeExplorer.Visualization.ViewModel
{
    /// <summary>
    /// The keys of the graph nodes' data under their old name: those of VisualizationV3.
    /// </summary>
    public class Keys : VisualizationV3.ViewModel.Keys
    {
    }
}
