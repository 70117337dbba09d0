namespace PMCubeExplorer.Commons.Job
{
    /// <summary>
    /// Marker for what a job hands back when it has run.
    /// </summary>
    public interface IJobResult
    {
    }
}
