using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.Diff
{
    /// <summary>
    /// Compares two event logs; the result is a process model that shows the differences.
    /// </summary>
    public interface ILogDiffAlgorithm : IDiffAlgorithm
    {
        IProcessModel Compare(SimpleEventLog log1, SimpleEventLog log2);
    }
}
