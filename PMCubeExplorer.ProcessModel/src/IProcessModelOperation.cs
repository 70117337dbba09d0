using PMCubeExplorer.Commons.Operation;

namespace PMCubeExplorer.ProcessModel
{
    /// <summary>
    /// Maps a grid of process models to a same-shaped grid of changed models.
    /// </summary>
    public interface IProcessModelOperation : IOperation<IProcessModel[,], IProcessModel[,]>
    {
    }
}
