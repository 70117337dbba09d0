/*
 * Checks the event log of each cell in the grid against one fixed process model passed to the
 * constructor, not against the cell's own model. The input model grid still acts as a mask: a cell
 * whose model is null gets no result. Each cell runs in its own task. Plugin lookup and the
 * fitness call both use the fixed model, and the method waits for all tasks before it returns the
 * grid.
 */
using System;
using System.Threading.Tasks;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.Commons.UI.Controls;

namespace PMCubeExplorer.ConformanceChecking
{
    public class CalculateFitnessToSelectedCellOperation : IConformanceCheckingOperation, IOperation<Tuple<IProcessModel[,], EventLog[,], LogMetrics[,]>, IConformanceCheckingResult[,]>
    {
        #region properties

        private IProcessModel _ProcessModel;
        /// <summary>
        /// Execute reads this property inside every task, so replacing it while Execute runs could
        /// give cells results against different models.
        /// </summary>
        public IProcessModel ProcessModel
        {
            get { return _ProcessModel; }
            set { _ProcessModel = value; }
        }

        #endregion properties
        public CalculateFitnessToSelectedCellOperation(IProcessModel processModel)
        {
            this.ProcessModel = processModel;
        }

        public IConformanceCheckingResult[,] Execute(Tuple<IProcessModel[,], EventLog[,], LogMetrics[,]> inputArgs, ProgressIndicator progress)
        {
            IProcessModel[,] processModelCube = inputArgs.Item1;
            LogMetrics[,] logMetricsCube = inputArgs.Item3;

            int m = processModelCube.GetLength(0);
            int n = processModelCube.GetLength(1);

            IConformanceCheckingResult[,] conformanceCheckingResults = new IConformanceCheckingResult[m, n];
            Task[] tasks = new Task[m * n];
            for (int x = 0; x < m; x++)
            {
                for (int y = 0; y < n; y++)
                {
                    int currentX = x;
                    int currentY = y;

                    Task task = Task.Factory.StartNew(() =>
                    {
                        // Only the cell's presence matters here; the cell's model itself is never
                        // passed on.
                        if (processModelCube[currentX, currentY] != null)
                        {
                            // The lookup key is the same model for every cell, so all non-null
                            // cells resolve to the same plugin type.
                            IConformanceCheckingPlugin plugin = PMCubeExplorer.Commons.Plugin.PluginManager.Instance.GetPlugins<IConformanceCheckingPlugin>().GetPluginByModel(this.ProcessModel);
                            if (plugin != null)
                            {
                                IConformanceCheckingAlgorithm alg = plugin.CreateAlgorithm();
                                conformanceCheckingResults[currentX, currentY] = alg.CalculateFitness(logMetricsCube[currentX, currentY].SimpleEventLog, this.ProcessModel);
                            }
                        }
                    });

                    tasks[x * n + y] = task;
                }
            }

            Task.WaitAll(tasks);
            return conformanceCheckingResults;
        }

        public string Label
        {
            // Built on every read, so the label follows any later change of ProcessModel.
            get { return "Check conformance to " + this.ProcessModel.Label; }
        }

        public string ToolTip
        {
            get { return "Check conformance to " + this.ProcessModel.Label; }
        }
    }

}
