using System.Windows.Controls;

namespace PMCubeExplorer.Visualization.ViewModel
{
    /// <summary>
    /// A graph node's RepresentationType: gives the template of a node or edge for its diff status.
    /// </summary>
    public interface ITemplateResolver
    {
        ControlTemplate Resolve(string diffStatusName);

        void ApplyCustomProperties(BaseNode node);
    }
}
