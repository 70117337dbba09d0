/*
 * Contract for a visual element: a caption plus its TGraphNode.
 */
using PMCubeExplorer.GraphModel;

namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    public interface IVisualElement
    {
        string Caption { get; }

        TGraphNode Node { get; }
    }
}
