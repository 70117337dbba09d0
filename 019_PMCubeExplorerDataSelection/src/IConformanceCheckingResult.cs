using System.Collections.Generic;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// The result of checking a cell's event log against a process model.
    /// </summary>
    public interface IConformanceCheckingResult
    {
        double Fitness { get; }

        /// <summary>
        /// Display label of each figure mapped to its value.
        /// </summary>
        Dictionary<string, string> ToDictionary();
    }
}
