using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.ConformanceChecking
{
    /// <summary>
    /// defines the interface for a conformance checking algorithm
    /// </summary>
    public interface IConformanceCheckingAlgorithm
    {
        /// <summary>
        /// Gets the cell's simplified event log and the model it is checked against.
        /// </summary>
        IConformanceCheckingResult CalculateFitness(SimpleEventLog eventLog, IProcessModel processModel);
    }
}
