using System.Threading.Tasks;
using PMCubeExplorer.Commons;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.Commons.UI.Controls;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// Represents an operation that is executed after applying a classifier to a set of event logs.
    /// </summary>
    public class DefaultClassifierOperation : IClassifierOperation
    {
        /// <summary>
        /// Gets or sets the classifier.
        /// </summary>
        /// <value>
        /// The classifier.
        /// </value>
        private IClassifier _Classifier;
        /// <summary>
        /// Swapping the classifier after construction changes both the result and the labels.
        /// </summary>
        public IClassifier Classifier
        {
            get { return _Classifier; }
            set { _Classifier = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultClassifierOperation" /> class.
        /// </summary>
        /// <param name="classifier">The classifier.</param>
        public DefaultClassifierOperation(IClassifier classifier)
        {
            _Classifier = classifier;
        }

        /// <summary>
        /// Executes the logic for event log transformation.
        /// </summary>
        /// <param name="inputArgs">The input args.</param>
        /// <param name="progress">The progress.</param>
        /// <returns></returns>
        public System.Tuple<LogMetrics[,], IClassifier> Execute(EventLog[,] inputArgs, ProgressIndicator progress)
        {
            // Guard
            if (inputArgs == null) return null;

            // Set progress
            progress.ReportProgress("Analyzing event logs...");
            var sizeX = inputArgs.GetLength(0);
            var sizeY = inputArgs.GetLength(1);
            var metrics = new LogMetrics[sizeX, sizeY];

            // Create tasks
            var cellCount = MatrixUtil.CountElements(metrics);
            // One task per cell, laid out row by row; a 2 by 3 grid gives 6 tasks, and cell (1,2)
            // goes to slot 1*3+2 = 5.
            var tasks = new Task[cellCount];

            for (int x = 0; x < sizeX; x++)
            {
                for (int y = 0; y < sizeY; y++)
                {
                    // Copies the loop variables so each lambda captures its own cell and not the
                    // final loop values.
                    int indexX = x;
                    int indexY = y;

                    // Each task writes only its own cell, so the tasks never share a metrics slot.
                    tasks[indexX * sizeY + indexY] = Task.Factory.StartNew(() =>
                    {
                        metrics[indexX, indexY] = new LogMetrics();
                        // Reads the Classifier property when the task runs, so all tasks see
                        // whatever value it holds at that moment.
                        metrics[indexX, indexY].Init(inputArgs[indexX, indexY], Classifier);
                        // Progress is reported once per cell from worker threads, so the indicator
                        // must tolerate concurrent calls.
                        progress.ReportProgress(1);
                    });
                }
            }

            // Blocks until every cell is filled; an exception in any task surfaces here as an
            // AggregateException.
            Task.WaitAll(tasks);


            return new System.Tuple<LogMetrics[,], IClassifier>(metrics, Classifier);
        }

        /// <summary>
        /// Label of an operation.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label
        {
            get { return "Selected " + Classifier.Label; }
        }

        /// <summary>
        /// Tooltip of an operation.
        /// </summary>
        /// <value>
        /// The tool tip.
        /// </value>
        public string ToolTip
        {
            get { return "Selected " + Classifier.Label; }
        }
    }
}
