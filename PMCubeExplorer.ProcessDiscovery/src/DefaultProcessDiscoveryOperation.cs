/*
 * Runs process discovery over a two-dimensional grid of log metrics and produces a process model
 * and a representativity rating for each cell. The discovery plugin is looked up by name once.
 * Then one task per cell creates its own miner from the stored settings, generates the model and
 * rates it with ProcessModelQualityUtil.CheckQuality. Each task writes only its own cell of the
 * two result grids, and the method waits for all tasks before returning both grids together.
 */
using PMCubeExplorer.Commons.Enumerations;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;
using System;
using System.Threading.Tasks;

namespace PMCubeExplorer.ProcessDiscovery
{
    public class DefaultProcessDiscoveryOperation : IProcessDiscoveryOperation
    {
        public string PluginName { get; private set; }

        public AbstractMinerSettings Settings { get; private set; }

        public DefaultProcessDiscoveryOperation(String pluginName, AbstractMinerSettings settings)
        {
            PluginName = pluginName;
            Settings = settings;
        }

        public Tuple<IProcessModel[,], Representativity[,]> Execute(ILogMetrics[,] inputArgs, ProgressIndicator progress)
        {
            if (inputArgs != null)
            {
                progress.ReportProgress("Generating process models...");
                int xLen = inputArgs.GetLength(0);
                int yLen = inputArgs.GetLength(1);
                IProcessModel[,] models = new IProcessModel[xLen, yLen];
                Representativity[,] modelQuality = new Representativity[xLen, yLen];
                IProcessDiscoveryPlugin plugin = PluginManager.Instance.GetPluginByName<IProcessDiscoveryPlugin>(PluginName);

                Task[] tasks = new Task[xLen * yLen];

                for (int x = 0; x < xLen; x++)
                {
                    for (int y = 0; y < yLen; y++)
                    {
                        // These are copies of the loop counters, because the lambda would
                        // otherwise capture the shared x and y, which have moved on by the time
                        // the task runs.
                        int currentX = x;
                        int currentY = y;

                        // The slot is row-major: with yLen = 3, cell (1, 2) takes index 1*3+2 = 5,
                        // so every task gets a distinct slot in the array.
                        tasks[currentX * yLen + currentY] = Task.Factory.StartNew(() =>
                        {
                            IMiner miner = plugin.CreateInstance(Settings);
                            models[currentX, currentY] = miner.GenerateModel(inputArgs[currentX, currentY]);
                            // Every input cell must be a LogMetrics, because it is cast here to
                            // read the case count of its event log.
                            modelQuality[currentX, currentY] = ProcessModelQualityUtil.CheckQuality(models[currentX, currentY], inputArgs[currentX, currentY], ((LogMetrics)inputArgs[currentX, currentY]).SimpleEventLog.TotalCaseCount());
                            progress.ReportProgress(1d);
                        });
                    }
                }
                // Blocks until every cell is done; a failure in any task surfaces here as an
                // AggregateException.
                Task.WaitAll(tasks);
                return new Tuple<IProcessModel[,], Representativity[,]>(models, modelQuality);
            }
            // Null input gives a null result rather than empty grids.
            return null;
        }

        public string Label
        {
            get { return PluginName; }
        }

        public string ToolTip
        {
            get { return PluginName; }
        }
    }
}
