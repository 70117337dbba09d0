using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.EventLogAction
{
    /// <summary>
    /// A simple event log action.
    /// </summary>
    public interface ISimpleEventLogAction : IExecutionDataAction
    {
        /// <summary>
        /// Executes the action, returns the resulting simple event log.
        /// </summary>
        /// <param name="input">The input event log.</param>
        /// <returns>The resulting event log.</returns>
        SimpleEventLog Execute(SimpleEventLog input);
    }
}
