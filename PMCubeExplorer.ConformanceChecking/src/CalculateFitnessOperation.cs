/*
 * Computes a fitness result for each cell of a two-dimensional grid of process models, checking
 * each model against the event log in the same cell of the metrics grid. Each cell runs in its own
 * task. The task picks the plugin whose declared model type equals the model's runtime type,
 * creates an algorithm and stores the result at the same coordinates. Execute blocks until all
 * tasks finish and returns the grid. Cells with no model or no matching plugin stay null.
 */
using System;
using System.Threading.Tasks;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.ConformanceChecking
{
    public class CalculateFitnessOperation : IConformanceCheckingOperation, IOperation<Tuple<IProcessModel[,], EventLog[,], LogMetrics[,]>, IConformanceCheckingResult[,]>
    {
        public CalculateFitnessOperation()
        {

        }

        public IConformanceCheckingResult[,] Execute(Tuple<IProcessModel[,], EventLog[,], LogMetrics[,]> inputArgs, ProgressIndicator progress)
        {
            IProcessModel[,] processModelCube = inputArgs.Item1;
            LogMetrics[,] logMetricsCube = inputArgs.Item3;

            // The size comes from the model grid alone; the metrics grid is read with the same
            // coordinates, so it needs at least as many rows and columns.
            int m = processModelCube.GetLength(0);
            int n = processModelCube.GetLength(1);

            IConformanceCheckingResult[,] conformanceCheckingResults = new IConformanceCheckingResult[m, n];
            Task[] tasks = new Task[m * n];
            for (int x = 0; x < m; x++)
            {
                for (int y = 0; y < n; y++)
                {
                    // Each task gets its own copy of the loop indices; capturing x and y directly
                    // would let the tasks see values moved on by later iterations.
                    int currentX = x;
                    int currentY = y;

                    Task task = Task.Factory.StartNew(() =>
                    {
                        if (processModelCube[currentX, currentY] != null)
                        {
                            IConformanceCheckingPlugin plugin = PMCubeExplorer.Commons.Plugin.PluginManager.Instance.GetPlugins<IConformanceCheckingPlugin>().GetPluginByModel(processModelCube[currentX, currentY]);
                            if (plugin != null)
                            {
                                IConformanceCheckingAlgorithm alg = plugin.CreateAlgorithm();
                                conformanceCheckingResults[currentX, currentY] = alg.CalculateFitness(logMetricsCube[currentX, currentY].SimpleEventLog, processModelCube[currentX, currentY]);
                            }
                        }
                    });

                    // Row-major slot, so each task has a distinct index: with n = 3, cell (1, 2)
                    // goes to 1 * 3 + 2 = 5.
                    tasks[x * n + y] = task;
                }
            }

            // Each task writes only its own cell of the shared result array, and the array is
            // returned only after every task has ended.
            Task.WaitAll(tasks);
            return conformanceCheckingResults;
        }

        public string Label
        {
            get { return "Calculating fitness"; }
        }


        public string ToolTip
        {
            get { return "Calculating fitness"; }
        }
    }
}
