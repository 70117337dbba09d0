namespace PMCubeExplorer.EventLogAction
{
    /// <summary>
    /// An action that an IEventLogActionPlugin creates: an IEventLogAction or an ISimpleEventLogAction.
    /// </summary>
    public interface IExecutionDataAction
    {
    }
}
