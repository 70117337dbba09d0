/*
 * Applies each enhancement up to the current one in turn to the discovered models, with the cells'
 * simple logs and the classifier, and publishes the enhanced models.
 */
using System;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.TimeEnhancement;

namespace PMCubeExplorer.MainV3.Operation.Enhancement
{
    /// <summary>
    /// Enhancements of the discovered models with their cells' logs (e.g. waiting times).
    /// </summary>
    public class EnhancementOperationLevel : OperationLevel<IEnhancementOperation>
    {
        public EnhancementOperationLevel(CellCountFunc cellCountFunc) : base(cellCountFunc)
        {}

        protected override int MinOpCount { get { return 0; } }

        protected override void ExecuteInternal(OperationState opState)
        {
            // Without simple logs from earlier stages, the stage does nothing and the enhancement
            // state stays as it was.
            if (opState.SimpleEventLogOperationState != null)
            {
                var input = new Tuple<IProcessModel[,], PMCubeExplorer.DataSelection.SimpleEventLog[,], IClassifier>(
                    opState.ModelSynthesisState, opState.SimpleEventLogOperationState.ToSimpleEventLogMatrix(), opState.ClassifierState);
                // With no operation applied, the input passes through, so the enhancement state
                // equals the model-synthesis state.
                opState.EnhancementState = ExecuteAllOperations<IEnhancementOperation, Tuple<IProcessModel[,], PMCubeExplorer.DataSelection.SimpleEventLog[,], IClassifier>>(
                    Operations, input).Item1;
                UpdateApplicationState(opState.EnhancementState);
            }
        }

        protected override int MaxProgressInternal(int cellCount)
        {
            // There is one step per cell per applied operation: 10 cells with index 1 give 10 * 2
            // = 20.
            return cellCount * (CurrentOpIndex + 1);
        }

        protected override void UpdateUi()
        {
        }
    }
}
