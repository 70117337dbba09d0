namespace PMCubeExplorer.Diff
{
    /// <summary>
    /// A diff algorithm: either an IModelDiffAlgorithm or an ILogDiffAlgorithm.
    /// </summary>
    public interface IDiffAlgorithm
    {
    }
}
