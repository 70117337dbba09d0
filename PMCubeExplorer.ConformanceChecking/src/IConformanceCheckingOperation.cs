using System;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.ConformanceChecking
{
    /// <summary>
    /// Checks each grid cell's log (its LogMetrics) against a process model and gives one result per cell.
    /// </summary>
    public interface IConformanceCheckingOperation : IOperation<Tuple<IProcessModel[,], EventLog[,], LogMetrics[,]>, IConformanceCheckingResult[,]>
    {
    }
}
