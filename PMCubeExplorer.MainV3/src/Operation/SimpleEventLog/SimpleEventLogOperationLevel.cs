/*
 * Copies the SimpleEventLog out of each cell of the log analysis matrix and passes that matrix to
 * ExecuteAllOperations with the queued simple event log operations. Each resulting log is wrapped
 * in a new LogMetrics, and the matrix is stored as SimpleEventLogOperationState, which the
 * discovery level reads. Both this matrix and its ToEventLogMatrix form go to
 * UpdateApplicationState. When LogAnalysisState is null, nothing runs and the previous state is
 * kept.
 */
using log4net;
using PMCubeExplorer.Commons;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.EventLogAction;
using PMCubeExplorer.MainV3.Utils;
using System;
using System.Linq;
using PMCubeExplorer.OlapServer;
using PMCubeExplorer.Database;

namespace PMCubeExplorer.MainV3.Operation.SimpleEventLog
{
    public class SimpleEventLogOperationLevel : OperationLevel<ISimpleEventLogOperation>
    {
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(SimpleEventLogOperationLevel));

        public SimpleEventLogOperationLevel(CellCountFunc cellCountFunc) : base(cellCountFunc)
        {}

        protected override int MinOpCount { get { return 0; } }

        protected override void ExecuteInternal(OperationState opState)
        {
            if (_Logger.IsDebugEnabled) _Logger.DebugFormat("executing simple event log operations (ops in queue: {0})", Operations.Count);

            if (opState.LogAnalysisState != null)
            {
                var rows = opState.LogAnalysisState.GetLength(0);
                var cols = opState.LogAnalysisState.GetLength(1);
                // Sized like the analysis matrix so that IterateSimultanously can pair cells by
                // the same x and y.
                var sels = MatrixUtil.Init<PMCubeExplorer.DataSelection.SimpleEventLog>(rows, cols, null);

                MatrixUtil.IterateSimultanously(sels, opState.LogAnalysisState, (matrixA, matrixB, x, y) => matrixA[x, y] = matrixB[x, y].SimpleEventLog);

                var results = ExecuteAllOperations<ISimpleEventLogOperation, PMCubeExplorer.DataSelection.SimpleEventLog[,]>(Operations, sels);
                // A fresh matrix is allocated on every run, and each cell's LogMetrics is
                // initialised from the log at the same position in the results.
                opState.SimpleEventLogOperationState = new LogMetrics[rows, cols];
                MatrixUtil.IterateSimultanously(opState.SimpleEventLogOperationState, results, (matrixA, matrixB, x, y) =>
                {
                    matrixA[x, y] = new LogMetrics();
                    matrixA[x, y].Init(matrixB[x, y]);
                });

                UpdateApplicationState(opState.SimpleEventLogOperationState);
                UpdateApplicationState(opState.SimpleEventLogOperationState.ToEventLogMatrix());
            }
        }

        protected override int MaxProgressInternal(int cellCount)
        {
            // Same scale as the process model level: 4 cells at index 1 give 8.
            return cellCount * (CurrentOpIndex + 1);
        }

        protected override void UpdateUi()
        {
        }
    }
}
