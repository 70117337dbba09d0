/*
 * Contract for an object that builds a process model from log metrics.
 */
namespace PMCubeExplorer.ProcessDiscovery
{
    public interface IMiner
    {
        ProcessModel.IProcessModel GenerateModel(DataSelection.ILogMetrics metrics);

    }
}
