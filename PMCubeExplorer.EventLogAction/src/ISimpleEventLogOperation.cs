using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.EventLogAction
{
    /// <summary>
    /// Changes the simple event log of each cell.
    /// </summary>
    public interface ISimpleEventLogOperation : IOperation<SimpleEventLog[,], SimpleEventLog[,]>
    {
    }
}
