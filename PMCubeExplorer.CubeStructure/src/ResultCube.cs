using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Enumerations;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;
using System;

namespace PMCubeExplorer.CubeStructure
{
    /// <summary>
    /// Represents a cube of cells including additional description for the actual filter configuration behind this cube.
    /// </summary>
    public class ResultCube : AbstractCube<ResultCell>
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of ResultCube.
        /// </summary>
        /// <param name="dataCube">Preview cube which serves as a base for this cube.</param>
        public ResultCube(PreviewCube dataCube)
        {
            // Use names of given preview axis.
            this.AxisX = dataCube.AxisX;
            // Axes are shared with the preview cube by reference.
            this.AxisY = dataCube.AxisY;

            // Initialize items array.
            this.Cells = new ResultCell[dataCube.Cells.GetLength(0), dataCube.Cells.GetLength(1)];
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the process model type of this result cube.
        /// </summary>
        /// <returns></returns>
        public Type GetProcessModelType()
        {
            // Iterate cells from top left to bottom right...
            foreach (ResultCell cell in this.Cells)
            {
                // Return as soon as a process model is set.
                if (cell.ProcessModel != null)
                {
                    // Return type of process model set for this cell.
                    return cell.ProcessModel.GetType();
                }
            }

            // Return null if no process model is set.
            return default(Type);
        }

        /// <summary>
        /// Set the event logs for cells of this result cube.
        /// </summary>
        /// <param name="eventLogs">Two-dimensional array of the selected event logs.</param>
        public void SetEventLogs(EventLog[,] eventLogs)
        {
            // AddEventLog sets the EventLog property, which recomputes each cell's case and event
            // counts, so this call must come after the Cells array has been filled.
            MatrixUtil.IterateSimultanously<ResultCell, EventLog>(this.Cells, eventLogs, AddEventLog);
        }

        public void SetLogMetrics(ILogMetrics[,] logMetrics)
        {
            // Puts logMetrics[i, j] into the cell at the same position; the array is expected to
            // have the same dimensions as Cells.
            MatrixUtil.IterateSimultanously<ResultCell, ILogMetrics>(this.Cells, logMetrics, AddLogMetrics);
        }        

        /// <summary>
        /// Sets the SQL code for cells of this result cube.
        /// </summary>
        /// <param name="sqlCodes">Two-dimensional array of SQL codes.</param>
        public void SetSqlCodes(String[,] sqlCodes)
        {
            // Puts each SQL string into the cell at the same position; null entries are stored as
            // they are.
            MatrixUtil.IterateSimultanously<ResultCell, String>(this.Cells, sqlCodes, AddSql);
        }

        /// <summary>
        /// Sets the process model for cells of this result cube.
        /// </summary>
        /// <param name="processModels">Two-dimensional array of created process models.</param>
        public void SetProcessModels(IProcessModel[,] processModels)
        {
            // Iterate all simultanously and add the created model to the appropriate cell.
            MatrixUtil.IterateSimultanously<ResultCell, IProcessModel>(this.Cells, processModels, AddProcessModel);
        }

        /// <summary>
        /// Sets the representativity for the cells of this result cube.
        /// </summary>
        /// <param name="representativity">Two-dimensional array of calculated representativity.</param>
        public void SetRepresentativity(Representativity[,] representativity)
        {
            // Iterate all simultanously and add the representativity to the appropriate cell.
            MatrixUtil.IterateSimultanously<ResultCell, Representativity>(this.Cells, representativity, AddRepresentativity);
        }
        
        /// <summary>
        /// Sets the visibility for the cells of this result cube.
        /// </summary>
        /// <param name="modelVisibility">Two-dimensional array of the visibility of process models.</param>
        public void SetVisibility(Boolean[,] modelVisibility)
        {
            // Iterate all simultanously.
            MatrixUtil.IterateSimultanously<ResultCell, Boolean>(this.Cells, modelVisibility, AddModelVisibility);
        }

        /// <summary>
        /// Sets the conformance checking results for cells of this result cube.
        /// </summary>
        /// <param name="conformance">Two-dimensional array of conformance checking results.</param>
        public void SetFitness(IConformanceCheckingResult[,] conformance)
        {
            // Iterate all simultanously.
            MatrixUtil.IterateSimultanously<ResultCell, IConformanceCheckingResult>(this.Cells, conformance, AddFitness);
        }

        /// <summary>
        /// Sets the representativity for the given result cell.
        /// </summary>
        /// <param name="cell">Result cell to add representativity for.</param>
        /// <param name="representativity">Representativity used for result cell.</param>
        private void AddRepresentativity(ResultCell cell, Representativity representativity)
        {
            // Setting the property raises a change notification for every cell the cube-wide
            // setter visits.
            cell.Representativity = representativity;
        }

        /// <summary>
        /// Sets the SQL code for the given result cell.
        /// </summary>
        /// <param name="cell">Result cell to add SQL code for.</param>
        /// <param name="sql">SQL code used for result cell.</param>
        private void AddSql(ResultCell cell, String sql)
        {
            // Stored unchanged; this cell does not validate or parse the text.
            cell.Sql = sql;
        }

        /// <summary>
        /// Sets the process model for the given result cell.
        /// </summary>
        /// <param name="cell">Result cell to add process model for.</param>
        /// <param name="model">Process Model used for result cell.</param>
        private void AddProcessModel(ResultCell cell, IProcessModel model)
        {
            // GetProcessModelType reads the first cell that has a non-null model, so all cells are
            // expected to hold models of the same type.
            cell.ProcessModel = model;
            // The model is named after its cell (cluster export and dialog, fitness history).
            if (model != null)
            {
                model.Label = cell.Label;
            }
        }

        /// <summary>
        /// Sets the log metrics for the given result cell.
        /// </summary>
        /// <param name="cell">Result cell to add log metrics for.</param>
        /// <param name="logMetrics">Log metrics used for result cell </param>
        private void AddLogMetrics(ResultCell cell, ILogMetrics logMetrics)
        {
            // Assigning null clears the metrics for this cell.
            cell.LogMetrics = logMetrics;
        }

        /// <summary>
        /// Sets the event log for the given result cell.
        /// </summary>
        /// <param name="cell">Result cell to add the event log for.</param>
        /// <param name="log">Event log used for result cell.</param>
        private static void AddEventLog(ResultCell cell, EventLog log)
        {
            // A null log here makes the EventLog change handler dereference EventLog.Cases, so
            // every entry passed to SetEventLogs needs a value.
            cell.EventLog = log;
        }

        /// <summary>
        /// Sets the process model visibility for the given result cell.
        /// </summary>
        /// <param name="cell">Result cell to set the visibility for.</param>
        /// <param name="visibility">Visibility used for result cell.</param>
        private static void AddModelVisibility(ResultCell cell, Boolean visibility)
        {
            // Overrides the true default that the constructor set.
            cell.IsVisible = visibility;
        }

        /// <summary>
        /// Sets the conformance checking results for the given result cell.
        /// </summary>
        /// <param name="cell">Result cell to add conformance checking results for.</param>
        /// <param name="conformance">Conformance checking results for result cell.</param>
        private void AddFitness(ResultCell cell, IConformanceCheckingResult conformance)
        {
            // SetFitness fills this field with the whole result object; the name does not limit
            // what it holds.
            cell.ConformanceCheckingResult = conformance;
        }

        #endregion
    }
}
