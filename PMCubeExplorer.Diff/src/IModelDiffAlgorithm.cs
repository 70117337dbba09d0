using System.Collections.Generic;
using PMCubeExplorer.GraphModel;

namespace PMCubeExplorer.Diff
{
    /// <summary>
    /// Compares the graphs of two process models.
    /// </summary>
    public interface IModelDiffAlgorithm : IDiffAlgorithm
    {
        /// <summary>
        /// The change log from graph1 to graph2: the added, changed and deleted nodes.
        /// </summary>
        Dictionary<TGraphNode, TGraphNode.DiffStates> Compare(Graph graph1, Graph graph2);

        /// <summary>
        /// A merged copy of graph1 whose nodes carry the DiffStatus of the change log.
        /// </summary>
        Graph ApplyChangeLog(Graph graph1, Graph graph2, Dictionary<TGraphNode, TGraphNode.DiffStates> changeLog);
    }
}
