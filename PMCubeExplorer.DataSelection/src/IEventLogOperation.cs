using PMCubeExplorer.Commons.Operation;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// Changes the event log of each cell.
    /// </summary>
    public interface IEventLogOperation : IOperation<EventLog[,], EventLog[,]>
    {
    }
}
