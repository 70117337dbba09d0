namespace PMCubeExplorer.Visualization.ViewModel
{
    /// <summary>
    /// A view model plug-in under its old name (the settings page lists these): the VisualizationV3 one.
    /// </summary>
    public interface IViewModelPlugin : VisualizationV3.ViewModel.IViewModelPlugin
    {
    }
}
