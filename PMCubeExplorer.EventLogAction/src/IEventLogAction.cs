using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.EventLogAction
{
    /// <summary>
    /// An event log action.
    /// </summary>
    public interface IEventLogAction : IExecutionDataAction
    {
        /// <summary>
        /// Executes the action, returns the resulting event log.
        /// </summary>
        /// <param name="input">The input event log.</param>
        /// <returns>The resulting event log.</returns>
        EventLog Execute(EventLog input);
    }
}
