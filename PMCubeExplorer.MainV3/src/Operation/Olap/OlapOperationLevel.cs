/*
 * Runs the current OLAP query with the selected connection, metadata and classifier. It stores the
 * per-cell event logs and SQL code in the operation state and installs the query's result cube.
 */
using System;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.Database;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.OlapServer;

namespace PMCubeExplorer.MainV3.Operation.Olap
{
    /// <summary>
    /// The OLAP query: one event log per cell of the preview cube, read from the connected data
    /// warehouse; its result cube becomes the application's result cube.
    /// </summary>
    public class OlapOperationLevel : OperationLevel<IOlapOperation>
    {
        public OlapOperationLevel(CellCountFunc cellCountFunc) : base(cellCountFunc)
        {}

        /// <summary>
        /// The stage needs a query before it runs, and Undo keeps the first query.
        /// </summary>
        protected override int MinOpCount { get { return 1; } }

        protected override void ExecuteInternal(OperationState opState)
        {
            var input = new Tuple<IDBConnectionProvider, MetadataContainer, IClassifier>(
                ApplicationState.Instance.SelectedDatabaseConnection, ApplicationState.Instance.Metadata, ApplicationState.Instance.SelectedClassifier);
            var result = ExecuteSingleOperation<IOlapOperation, Tuple<IDBConnectionProvider, MetadataContainer, IClassifier>, Tuple<PMCubeExplorer.DataSelection.EventLog[,], string[,], ResultCube>>(
                Operations, CurrentOpIndex, input);

            if (result != null)
            {
                // The cube is installed on the UI thread before the successors run. Their
                // result-cube updates read ApplicationState.Instance.ResultCube, so without this
                // they would fill the previous cube or be skipped.
                RunOnUiThread(() => ApplicationState.Instance.ResultCube = result.Item3);
                opState.OlapOperationState = result.Item1;
                opState.SqlCode = result.Item2;
            }
        }

        protected override int MaxProgressInternal(int cellCount)
        {
            // There is one step per cell, even before a query is applied.
            return cellCount;
        }

        protected override void UpdateUi()
        {
        }
    }
}
