using System.Collections.Generic;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.ViewModelConverter.ProcessMap
{
    /// <summary>
    /// Shows null visualizations. There's nothing to see here
    /// </summary>
    public class ProcessMapAnnotater : IAnnotater
    {
        /// <summary>
        /// See <see cref="PMCubeExplorer.ViewModelConverter.IAnnotater.Annotate(Graph, IConformanceCheckingResult, Dictionary{object,TGraphNode})"/>
        /// </summary>
        /// <param name="graph"></param>
        /// <param name="ccResult"></param>
        /// <param name="mapping"></param>
        public void Annotate(Graph graph, IConformanceCheckingResult ccResult, Dictionary<object, TGraphNode> mapping)
        {
        }
    }
}
