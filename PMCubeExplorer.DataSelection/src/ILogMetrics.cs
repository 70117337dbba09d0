namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// The figures a miner reads from a cell's event log; LogMetrics is the implementation.
    /// </summary>
    public interface ILogMetrics
    {
    }
}
