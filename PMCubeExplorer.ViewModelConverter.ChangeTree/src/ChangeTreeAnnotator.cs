/*
 * Supplies the annotator that the change-tree plugin hands out, matching the interface that
 * receives a graph, a conformance-checking result and a mapping to graph nodes.
 */
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.GraphModel;
using System.Collections.Generic;

namespace PMCubeExplorer.ViewModelConverter.ChangeTree
{
    public class ChangeTreeAnnotator : IAnnotater
    {
        public void Annotate(Graph graph, IConformanceCheckingResult ccResult, Dictionary<object, TGraphNode> mapping)
        {
        }
    }
}
