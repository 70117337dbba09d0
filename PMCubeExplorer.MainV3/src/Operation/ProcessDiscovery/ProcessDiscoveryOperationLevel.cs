/*
 * Takes the per-cell log metrics from the shared OperationState and hands them to
 * ExecuteSingleOperation with Operations and CurrentOpIndex, so only the selected process
 * discovery operation runs, not the whole queue. The result pairs a process model matrix with a
 * representativity matrix. The models are stored as ModelSynthesisState, and both matrices go to
 * UpdateApplicationState.
 */
using log4net;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.ProcessDiscovery;
using PMCubeExplorer.ProcessModel;
using System;
using System.Linq;

namespace PMCubeExplorer.MainV3.Operation.ProcessDiscovery
{
    public class ProcessDiscoveryOperationLevel : OperationLevel<IProcessDiscoveryOperation>
    {
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(ProcessDiscoveryOperationLevel));

        public ProcessDiscoveryOperationLevel(CellCountFunc cellCountFunc) : base(cellCountFunc)
        {}

        protected override int MinOpCount { get { return 1; } }

        protected override void ExecuteInternal(OperationState opState)
        {
            if (_Logger.IsDebugEnabled) _Logger.DebugFormat("executing process discovery operation (ops in queue: {0})", Operations.Count);

            var result =
                ExecuteSingleOperation<IProcessDiscoveryOperation, ILogMetrics[,], System.Tuple<IProcessModel[,], Commons.Enumerations.Representativity[,]>>(
                    Operations, CurrentOpIndex, opState.SimpleEventLogOperationState);

            // A null result leaves ModelSynthesisState and the application state as they were.
            if (result != null)
            {
                opState.ModelSynthesisState = result.Item1;
                UpdateApplicationState(opState.ModelSynthesisState);
                UpdateApplicationState(result.Item2);
            }
        }

        protected override int MaxProgressInternal(int cellCount)
        {
            // A negative index means no operation is selected, so no progress is expected.
            // Otherwise one operation visits each cell once: 12 cells give 12.
            if (CurrentOpIndex < 0)
                return 0;
            
            return cellCount;
        }

        protected override void UpdateUi()
        {
            UiUtil.GetProgressDiscoveryView().UpdateConfigurator(CurrentOp);
        }
    }
}
