/*
 * Declares a consolidator that turns a matrix of process models into a Boolean matrix.
 */
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.Consolidation
{
    public interface IConsolidator
    {
        bool[,] Consolidate(IProcessModel[,] processModels);
    }
}
