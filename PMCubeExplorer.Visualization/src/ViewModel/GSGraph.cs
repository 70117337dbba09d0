using QuikGraph;

namespace PMCubeExplorer.Visualization.ViewModel
{
    /// <summary>
    /// The graph of the view model's nodes and edges.
    /// </summary>
    public class GSGraph : BidirectionalGraph<BaseNode, BaseEdge>
    {
        public GSGraph(bool allowParallelEdges) : base(allowParallelEdges) { }
    }
}
