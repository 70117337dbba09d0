/*
 * Applies the event-log operations up to the current one in turn to the OLAP stage's logs and
 * publishes the result.
 */
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.MainV3.Operation.EventLog
{
    /// <summary>
    /// Operations on the cells' event logs as the OLAP query gave them.
    /// </summary>
    public class EventLogOperationLevel : OperationLevel<IEventLogOperation>
    {
        public EventLogOperationLevel(CellCountFunc cellCountFunc) : base(cellCountFunc)
        {}

        protected override int MinOpCount { get { return 0; } }

        protected override void ExecuteInternal(OperationState opState)
        {
            // With none applied, the OLAP logs pass through unchanged.
            opState.EventLogOperationState = ExecuteAllOperations<IEventLogOperation, PMCubeExplorer.DataSelection.EventLog[,]>(Operations, opState.OlapOperationState);
            UpdateApplicationState(opState.EventLogOperationState);
        }

        protected override int MaxProgressInternal(int cellCount)
        {
            // For example, 5 cells with two applied operations give 10 steps, and none applied
            // gives 0.
            return cellCount * (CurrentOpIndex + 1);
        }

        protected override void UpdateUi()
        {
        }
    }
}
