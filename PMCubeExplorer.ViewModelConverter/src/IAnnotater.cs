/*
 * Defines a step that annotates a Graph with a conformance-checking result, using an
 * object-to-TGraphNode dictionary.
 */
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.GraphModel;
using System.Collections.Generic;

namespace PMCubeExplorer.ViewModelConverter
{
    public interface IAnnotater
    {
        // 傳入統計資料，將其運用於Graphic Model上
        void Annotate(Graph graph, IConformanceCheckingResult ccResult, Dictionary<object, TGraphNode> mapping);
    }
}
