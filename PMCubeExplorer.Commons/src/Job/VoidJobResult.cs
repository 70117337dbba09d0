/*
 * Job result that holds no data, for jobs with nothing to return.
 */
namespace PMCubeExplorer.Commons.Job
{
    public class VoidJobResult : IJobResult
    {
    }
}
