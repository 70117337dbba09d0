
/*
 * Gives access to a settings object for a process-model operation.
 */
namespace PMCubeExplorer.ProcessModel
{
    public interface IConfigurator
    {
        AbstractProcessModelOperationSettings Settings { get; }
    }
}
