/*
 * Runs the current classifier operation on the event-log stage's logs, then stores the per-cell
 * log metrics and the classifier in the operation state for the later stages.
 */
using System;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;

namespace PMCubeExplorer.MainV3.Operation.Classifier
{
    /// <summary>
    /// The classifier that turns each cell's events into activities: gives the log metrics.
    /// </summary>
    public class ClassifierOperationLevel : OperationLevel<IClassifierOperation>
    {
        public ClassifierOperationLevel(CellCountFunc cellCountFunc) : base(cellCountFunc)
        {}

        /// <summary>
        /// With a minimum of one, the base Execute skips this stage until a classifier has been
        /// added, and Undo never steps below the first classifier.
        /// </summary>
        protected override int MinOpCount { get { return 1; } }

        protected override void ExecuteInternal(OperationState opState)
        {
            var result = ExecuteSingleOperation<IClassifierOperation, PMCubeExplorer.DataSelection.EventLog[,], Tuple<LogMetrics[,], IClassifier>>(
                Operations, CurrentOpIndex, opState.EventLogOperationState);
            // The result is null when no operation is current or when the operation gives no
            // result; the state then keeps its earlier metrics and classifier.
            if (result != null)
            {
                opState.LogAnalysisState = result.Item1;
                opState.ClassifierState = result.Item2;
                UpdateApplicationState(opState.LogAnalysisState);
            }
        }

        /// <summary>
        /// There are no progress steps while no classifier is applied.
        /// </summary>
        protected override int MaxProgressInternal(int cellCount)
        {
            return CurrentOpIndex < 0 ? 0 : cellCount;
        }

        /// <summary>
        /// The classifier list shows the applied classifier (after an undo too).
        /// </summary>
        protected override void UpdateUi()
        {
            if (CurrentOp != null)
            {
                ApplicationState.Instance.SelectedClassifier = CurrentOp.Classifier;
                ApplicationState.Instance.IsSelectedClassifierDirty = false;
            }
        }
    }
}
