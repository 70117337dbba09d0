/*
 * Checks each cell's log against a model by handing the model, event-log and log-metrics matrices
 * of earlier stages to the current check, then publishes the per-cell results.
 */
using System;
using PMCubeExplorer.ConformanceChecking;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.MainV3.Operation.Conformance
{
    /// <summary>
    /// The fitness of the cells' logs to their own or to a reference model.
    /// </summary>
    public class ConformanceCheckingOperationLevel : OperationLevel<IConformanceCheckingOperation>
    {
        public ConformanceCheckingOperationLevel(CellCountFunc cellCountFunc) : base(cellCountFunc)
        {}

        /// <summary>
        /// The minimum is zero, so undoing the last check still runs the stage, which replaces the
        /// fitness with an empty matrix the size of the models.
        /// </summary>
        protected override int MinOpCount { get { return 0; } }

        protected override void ExecuteInternal(OperationState opState)
        {
            var input = new Tuple<IProcessModel[,], PMCubeExplorer.DataSelection.EventLog[,], LogMetrics[,]>(
                opState.EnhancementState, opState.EventLogOperationState, opState.SimpleEventLogOperationState);
            // Without a check no cell has a fitness.
            opState.Fitness = CurrentOpIndex < 0 && input.Item1 != null
                ? new IConformanceCheckingResult[input.Item1.GetLength(0), input.Item1.GetLength(1)]
                : ExecuteSingleOperation<IConformanceCheckingOperation, Tuple<IProcessModel[,], PMCubeExplorer.DataSelection.EventLog[,], LogMetrics[,]>, IConformanceCheckingResult[,]>(
                Operations, CurrentOpIndex, input);
            // A null fitness leaves the result cube unchanged. This happens when no check is
            // current and the enhancement state is null.
            UpdateApplicationState(opState.Fitness);
        }

        /// <summary>
        /// For example, 12 cells give 12 steps while a check is applied, and 0 otherwise.
        /// </summary>
        protected override int MaxProgressInternal(int cellCount)
        {
            return CurrentOpIndex < 0 ? 0 : cellCount;
        }

        protected override void UpdateUi()
        {
        }
    }
}
