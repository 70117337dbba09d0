/*
 * Defines conversion of an IProcessModel into a Graph, with an object-to-TGraphNode dictionary
 * passed alongside.
 */
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel;
using System.Collections.Generic;

namespace PMCubeExplorer.ViewModelConverter
{
    public interface IProcessModelConverter
    {
        // 轉製ProcessModel成為圖形化結構
        Graph ConvertToGraph(IProcessModel processModel, Dictionary<object, TGraphNode> mapping);
    }
}
