using System;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.DataSelection.Classifier;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// Turns the event log of each cell into log metrics under one classifier.
    /// </summary>
    public interface IClassifierOperation : IOperation<EventLog[,], Tuple<LogMetrics[,], IClassifier>>
    {
        IClassifier Classifier { get; }
    }
}
