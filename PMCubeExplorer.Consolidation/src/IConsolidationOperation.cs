/*
 * Narrows the generic operation so it maps a matrix of process models to a Boolean matrix, and
 * names its plugin and settings.
 */
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.Consolidation
{
    public interface IConsolidationOperation : IOperation<IProcessModel[,], bool[,]>
    {
        string PluginName { get; }

        AbstractConsolidationSettings Settings { get; }
    }
}
