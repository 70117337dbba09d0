/*
 * Decides for each cell whether its process model stays visible: the current consolidation
 * operation runs on the model stage's matrix, and the visibility goes to the result cube.
 */
using PMCubeExplorer.Commons;
using PMCubeExplorer.Consolidation;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.MainV3.Operation.Consolidation
{
    /// <summary>
    /// Consolidation: which cells' models stay visible.
    /// </summary>
    public class ConsolidationOperationLevel : OperationLevel<IConsolidationOperation>
    {
        public ConsolidationOperationLevel(CellCountFunc cellCountFunc) : base(cellCountFunc)
        {}

        /// <summary>
        /// The minimum is zero, so undoing every consolidation still runs the stage and resets
        /// visibility.
        /// </summary>
        protected override int MinOpCount { get { return 0; } }

        protected override void ExecuteInternal(OperationState opState)
        {
            // Without a consolidation every cell is visible, as Clear Consolidation leaves them.
            opState.ConsolidationState = CurrentOpIndex < 0 && opState.ProcessModelState != null
                ? MatrixUtil.Init(opState.ProcessModelState.GetLength(0), opState.ProcessModelState.GetLength(1), true)
                : ExecuteSingleOperation<IConsolidationOperation, IProcessModel[,], bool[,]>(
                Operations, CurrentOpIndex, opState.ProcessModelState);
            // When neither an operation nor a model matrix exists, the state becomes null and the
            // cube keeps its visibility.
            UpdateApplicationState(opState.ConsolidationState);
        }

        protected override int MaxProgressInternal(int cellCount)
        {
            return CurrentOpIndex < 0 ? 0 : cellCount;
        }

        protected override void UpdateUi()
        {
        }
    }
}
