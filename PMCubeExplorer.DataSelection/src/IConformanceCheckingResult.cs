namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// The result of checking a cell's event log against a process model.
    /// </summary>
    public interface IConformanceCheckingResult
    {
        double Fitness { get; }
    }
}
