/*
 * Runs time enhancement in parallel over a grid of process models, with one task per cell. Each
 * task finds the plugin for the model's runtime type and annotates a clone using the event log in
 * the same cell. The call blocks until all tasks end and returns the annotated grid with the input
 * logs and classifier. A null input yields null.
 */
using System;
using System.Threading.Tasks;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.TimeEnhancement
{
    public class TimeEnhancementOperation : IEnhancementOperation
    {
        private int _LowerPercentile;

        public int LowerPercentile
        {
            get { return _LowerPercentile; }
            set { _LowerPercentile = value; }
        }
        private int _UpperPercentile;

        public int UpperPercentile
        {
            get { return _UpperPercentile; }
            set { _UpperPercentile = value; }
        }

        public TimeEnhancementOperation(int lowerPercentile, int upperPercentile)
        {
            this.LowerPercentile = lowerPercentile;
            this.UpperPercentile = upperPercentile;
        }

        /// <summary>
        /// The log grid must be at least as large as the model grid in both dimensions, because
        /// cells are read by the same indices.
        /// </summary>
        public Tuple<IProcessModel[,], SimpleEventLog[,], IClassifier> Execute(Tuple<IProcessModel[,], SimpleEventLog[,], IClassifier> inputArgs, ProgressIndicator progress)
        {
            if (inputArgs != null)
            {
                progress.ReportProgress("Enhancing process models...");
                int countX = inputArgs.Item1.GetLength(0);
                int countY = inputArgs.Item1.GetLength(1);
                var processModels = inputArgs.Item1;
                var result = new IProcessModel[countX, countY];
                var eventLogs = inputArgs.Item2;
                var classifier = inputArgs.Item3;

                // Cells are stored row by row. With countY 3, cell (1,2) goes to index 1*3+2 = 5.
                var tasks = new Task[countX * countY];

                for (int x = 0; x < countX; x++)
                {
                    for (int y = 0; y < countY; y++)
                    {
                        // Copies of the loop counters, because otherwise the lambda would capture
                        // the shared x and y and could read them after they advanced.
                        var currentX = x;
                        var currentY = y;

                        tasks[currentX * countY + currentY] = Task.Factory.StartNew(() =>
                        {
                            var plugin = PluginManager.Instance.GetPlugins<ITimeEnhancementPlugin>().GetPluginByType(processModels[currentX, currentY].GetType());
                            var enhancer = plugin.BuildTimeEnhancement();

                            // Annotation works on a clone, so the models in the input grid are
                            // left unchanged.
                            result[currentX, currentY] = processModels[currentX, currentY].Clone();
                            enhancer.AnnotateEdgeDuration(result[currentX, currentY], eventLogs[currentX, currentY], LowerPercentile, UpperPercentile, classifier);
                            progress.ReportProgress();
                        });
                    }
                }
                // If any task threw, for example NotSupportedException for a model type with no
                // plugin, WaitAll rethrows it inside an AggregateException.
                Task.WaitAll(tasks);

                return new Tuple<IProcessModel[,], SimpleEventLog[,], IClassifier>(result, inputArgs.Item2, inputArgs.Item3);
            }
            else return null;
        }


        public string Label
        {
            // With percentiles 25 and 75, this reads Time enhancement (25/75).
            get { return String.Format("Time enhancement ({0}/{1})", LowerPercentile, UpperPercentile); }
        }
        public string ToolTip
        {
            get { return String.Format("Time enhancement ({0}/{1})", LowerPercentile, UpperPercentile); }
        }
    }
}
