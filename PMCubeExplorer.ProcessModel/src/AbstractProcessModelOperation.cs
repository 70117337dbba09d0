/*
 * Applies one per-model operation to every cell of a two-dimensional grid of process models,
 * running each cell as its own task and returning a grid of the same shape.
 */
using System.Threading.Tasks;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.Commons.UI.Controls;

namespace PMCubeExplorer.ProcessModel
{
    public abstract class AbstractProcessModelOperation
        : IProcessModelOperation
    {
        public IProcessModel[,] Execute(IProcessModel[,] inputArgs, ProgressIndicator progress)
        {    
            int numberOfRows = inputArgs.GetLength(0);
            int numberOfColumns = inputArgs.GetLength(1);

            var result = new IProcessModel[numberOfRows, numberOfColumns];
            var tasks = new Task[numberOfRows*numberOfColumns];

            for (int i = 0; i < numberOfRows; i++)
                for (int j = 0; j < numberOfColumns; j++)
                {
                    // These copies give each lambda its own cell indices instead of the shared
                    // loop variables i and j.
                    int currentX = i;
                    int currentY = j;
                    // Tasks are stored row by row; with 3 columns, cell (1,2) goes to slot 1*3+2 =
                    // 5.
                    tasks[currentX*numberOfColumns + currentY] =
                        Task.Factory.StartNew(
                            () => result[currentX, currentY] = ExecuteInternal(inputArgs[currentX, currentY])
                        );
                }

            // This blocks until every cell is done; a task that threw surfaces here as an
            // AggregateException.
            Task.WaitAll(tasks);

            return result;
        }

        protected abstract IProcessModel ExecuteInternal(IProcessModel model);

        public abstract string Label { get; }
        public abstract string ToolTip { get; }
    }
}
