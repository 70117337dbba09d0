/*
 * Extension methods turn a two-dimensional grid of log metrics into a grid of event logs with the
 * same shape, filling it one cell at a time.
 */
using PMCubeExplorer.Commons;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.MainV3.Utils
{
    /// <summary>
    /// Provides helper methods
    /// </summary>
    public static class ExtensionMethods
    {
        public static SimpleEventLog[,] ToSimpleEventLogMatrix(this LogMetrics[,] logMetrics)
        {
            // Dimension 0 gives the rows and dimension 1 the columns, so a 2x3 input yields a 2x3
            // result.
            int rows = logMetrics.GetLength(0);
            int cols = logMetrics.GetLength(1);
            
            SimpleEventLog[,] logMatrix = MatrixUtil.Init<SimpleEventLog>(rows, cols, null);
            for(int row = 0; row < rows; row++)
            {
                for(int col = 0; col < cols; col++)
                {
                    // Each cell of the input must be non-null, since its SimpleEventLog is read
                    // directly.
                    logMatrix[row, col] = logMetrics[row, col].SimpleEventLog;
                }
            }

            return logMatrix;
        }

        public static EventLog[,] ToEventLogMatrix(this LogMetrics[,] logMetrics)
        {
            int rows = logMetrics.GetLength(0);
            int cols = logMetrics.GetLength(1);

            EventLog[,] logMatrix = MatrixUtil.Init<EventLog>(rows, cols, null);
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    // Unlike the method above, each cell's simple log is converted with
                    // ToEventLog, so the result holds the converted objects.
                    logMatrix[row, col] = logMetrics[row, col].SimpleEventLog.ToEventLog();
                }
            }

            return logMatrix;
        }
    }
}
