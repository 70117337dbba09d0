using System;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.TimeEnhancement
{
    /// <summary>
    /// Enhances the model of each cell with its event log; models, logs and classifier are handed on.
    /// </summary>
    public interface IEnhancementOperation : IOperation<Tuple<IProcessModel[,], SimpleEventLog[,], IClassifier>, Tuple<IProcessModel[,], SimpleEventLog[,], IClassifier>>
    {
    }
}
