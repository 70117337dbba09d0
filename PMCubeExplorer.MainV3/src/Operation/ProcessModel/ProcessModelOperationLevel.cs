/*
 * Passes Operations and the enhancement-stage model matrix to ExecuteAllOperations, stores the
 * result as ProcessModelState and hands it to UpdateApplicationState.
 */
using log4net;
using PMCubeExplorer.ProcessModel;
using System;
using System.Linq;

namespace PMCubeExplorer.MainV3.Operation.ProcessModel
{
    public class ProcessModelOperationLevel : OperationLevel<IProcessModelOperation>
    {
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(ProcessModelOperationLevel));

        public ProcessModelOperationLevel(CellCountFunc cellCountFunc) : base(cellCountFunc)
        {}

        /// <summary>
        /// Zero allows an empty queue, unlike the discovery level, which requires one operation.
        /// </summary>
        protected override int MinOpCount { get { return 0; } }

        protected override void ExecuteInternal(OperationState opState)
        {
            if (_Logger.IsDebugEnabled) _Logger.DebugFormat("executing process model operations (ops in queue: {0})", Operations.Count);

            opState.ProcessModelState = ExecuteAllOperations<IProcessModelOperation, IProcessModel[,]>(Operations, opState.EnhancementState);
            UpdateApplicationState(opState.ProcessModelState);
        }

        protected override int MaxProgressInternal(int cellCount)
        {
            // One unit per cell for each operation up to and including CurrentOpIndex: 10 cells at
            // index 2 give 30, and index -1 gives 0.
            return cellCount*(CurrentOpIndex + 1);
        }

        protected override void UpdateUi()
        {
        }
    }
}
