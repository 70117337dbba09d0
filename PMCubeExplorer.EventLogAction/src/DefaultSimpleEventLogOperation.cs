using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.DataSelection;
using System.Threading.Tasks;

namespace PMCubeExplorer.EventLogAction
{
    /// <summary>
    /// A default event log action operation.
    /// </summary>
    public class DefaultSimpleEventLogOperation : ISimpleEventLogOperation
    {
        /// <summary>
        /// The event log action settings
        /// </summary>
        private IEventLogActionSettings EventLogActionSettings;

        /// <summary>
        /// Gets the plugin.
        /// </summary>
        /// <value>
        /// The plugin.
        /// </value>
        private IEventLogActionPlugin Plugin { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultSimpleEventLogOperation" /> class.
        /// </summary>
        /// <param name="plugin">The plugin.</param>
        /// <param name="eventLogActionSettings">The event log action settings.</param>
        public DefaultSimpleEventLogOperation(IEventLogActionPlugin plugin, IEventLogActionSettings eventLogActionSettings)
        {
            Plugin = plugin;
            EventLogActionSettings = eventLogActionSettings;
        }

        /// <summary>
        /// Execute the operation, returning the result.
        /// </summary>
        /// <param name="inputArgs">The input arguments.</param>
        /// <param name="progress">The progress.</param>
        /// <returns>
        /// The result of the operation.
        /// </returns>
        public SimpleEventLog[,] Execute(SimpleEventLog[,] inputArgs, ProgressIndicator progress)
        {
            // A null grid yields null without reporting progress; an empty grid returns at once
            // with no tasks.
            if (inputArgs != null)
            {
                progress.ReportProgress("processing simple event logs...");
                int x = inputArgs.GetLength(0);
                int y = inputArgs.GetLength(1);
                // One task per cell, stored at index x*y-row-major: for a 2x3 grid, cell (1,2)
                // goes to slot 1*3+2 = 5.
                Task[] tasks = new Task[x * y];
                for (int i = 0; i < x; i++)
                    for (int j = 0; j < y; j++)
                    {
                        // Copies of the loop indices, so each task captures its own cell rather
                        // than the shared loop variables, which keep changing after the task
                        // starts.
                        int currentX = i;
                        int currentY = j;
                        tasks[currentX * y + currentY] = Task.Factory.StartNew(() =>
                        {
                            // A new action is created per cell, so no action instance is shared
                            // between tasks; the cast throws inside the task if the plugin returns
                            // another action kind.
                            var action = (ISimpleEventLogAction) Plugin.CreateAction(EventLogActionSettings);
                            // Each task writes only its own cell, so tasks never touch the same
                            // slot; the input grid is overwritten in place and returned.
                            inputArgs[currentX, currentY] = action.Execute(inputArgs[currentX, currentY]);
                            progress.ReportProgress(1);
                        });
                    }
                // Blocks until every cell is done; an exception from any task surfaces here as an
                // AggregateException.
                Task.WaitAll(tasks);
                return inputArgs;
            }
            return null;
        }

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label
        {
            get { return Plugin.Label; }
        }

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        /// <value>
        /// The tool tip.
        /// </value>
        public string ToolTip
        {
            get { return this.Plugin.Label; }
        }
    }
}
