/*
 * Runs one query per cell of a two-dimensional preview cube and turns each result into an event
 * log stored in a result cube. For every cell, Execute builds the SQL with SqlCreator3 and fetches
 * the rows on the calling thread. It then hands parsing and result-cell assembly to a background
 * task. It waits for all tasks before returning the logs, the SQL strings and the result cube
 * together. GetClassifierAlias picks the column alias the parser reads the classifier from,
 * choosing a dimension level from the cube's filters and event aggregation levels. Label and
 * ToolTip build the same text from the axis names and CellCount.
 */
using System;
using System.Data;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Linq;
using System.Threading.Tasks;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.Database;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.OlapServer.Sql;
using PMCubeExplorer.Commons.Operation;

namespace PMCubeExplorer.OlapServer
{
  public class DefaultOlapOperation : IOlapOperation, IOperation<Tuple<IDBConnectionProvider, MetadataContainer, IClassifier>, Tuple<EventLog[,], string[,], ResultCube>>
  {
    private PreviewCube DataCube { get; set; }

    public DefaultOlapOperation(PreviewCube cube)
    {
      // The cube is set only here, from a new PreviewCube built from the argument, and every later
      // member reads its cells and axes.
      this.DataCube = new PreviewCube(cube);
    }

    /// <summary>
    /// Executes the operation given in Tuple{IDBConnectionProvider, MetadataContainer, IClassifier} as in parameter and returns the resulting event logs, the executed sql queries and the result cube as Tuple{EventLog[,], string[,], ResultCube}.
    /// </summary>
    /// <param name="inputArgs">Tuple containing IDBConnectionProvider, MetadataContainer, IClassifier.</param>
    /// <returns>Tuple containing EventLog, the used sql statements and the result cube.</returns>
    public Tuple<EventLog[,], string[,], ResultCube> Execute(Tuple<IDBConnectionProvider, MetadataContainer, IClassifier> inputArgs, ProgressIndicator progress)
    {
      // Size of the cell grid; logs, result cells and task slots are all addressed by these two
      // indices.
      int cellsX = DataCube.Cells.GetLength(0);
      int cellsY = DataCube.Cells.GetLength(1);

      /* Create result cube */
      ResultCube resultCube = new ResultCube(this.DataCube);

      EventLog[,] logs = new EventLog[cellsX, cellsY];
      string[,] sqlQueries = new string[DataCube.AxisX.Values.Count, DataCube.AxisY.Values.Count];
      
      // One task slot per cell: CellCount is cellsX * cellsY, and each cell (i, j) fills slot i *
      // cellsY + j. In a 3 x 2 grid, cell (2, 1) lands in slot 5, the last one.
      Task[] tasks = new Task[this.CellCount];

      progress.ReportProgress("Loading cells...");

      for (int i = 0; i < cellsX; i++)
      {
        for (int j = 0; j < cellsY; j++)
        {
          Stopwatch sw = new Stopwatch();
          sw.Start();

          DatabaseFormatter formatter = inputArgs.Item1.Formatter;
          // A new SqlCreator3 per cell; the same instance supplies the query text, its Parameters
          // and the case and event attribute aliases the task later passes to the parser.
          SqlCreator3 sc = new SqlCreator3(inputArgs.Item2, DataCube, formatter, inputArgs.Item3);
          sqlQueries[i, j] = sc.GetEventLogSqlStatement(this.DataCube.Cells[i, j], true);

          string classifierAlias = GetClassifierAlias(inputArgs.Item3, formatter, inputArgs.Item2, this.DataCube);
          // The query runs synchronously here, so database reads happen one cell after another;
          // only parsing and result assembly run in parallel.
          DataTable eventData = inputArgs.Item1.GetDataTable(sqlQueries[i, j], sc.Parameters);
          // Copying the loop counters gives each lambda its own indices; a lambda capturing i or j
          // directly would see the counters' later values when it runs.
          int currentX = i;
          int currentY = j;
          MetadataContainer metadata = inputArgs.Item2;

          // Each task writes only its own [currentX, currentY] entries of logs and
          // resultCube.Cells, so no two tasks write the same slot.
          tasks[currentX * cellsY + currentY] = Task.Factory.StartNew(() =>
          {
            EventLogParser parser = new EventLogParser(metadata, formatter, classifierAlias);
            logs[currentX, currentY] = parser.Parse(eventData, sc.CaseAttributeAliases, sc.EventAttributeAliases);
            resultCube.Cells[currentX, currentY] = new ResultCell(this.DataCube.Cells[currentX, currentY]);
            resultCube.Cells[currentX, currentY].EventLog = logs[currentX, currentY];
            resultCube.Cells[currentX, currentY].Sql = sqlQueries[currentX, currentY];
            sw.Stop();

            // Reports one unit of progress per finished cell, from whichever thread runs the task.
            progress.ReportProgress(1D);
          });
        }
      }

      // Blocks until every cell is parsed; an exception thrown in any task is rethrown here
      // wrapped in an AggregateException.
      Task.WaitAll(tasks);

      return new Tuple<EventLog[,], string[,], ResultCube>(logs, sqlQueries, resultCube);
    }

    public static string GetClassifierAlias(IClassifier classifier, DatabaseFormatter formatter, MetadataContainer metadata, PreviewCube cube)
    {
      // A simple attribute is read from the event table, so its alias pairs the event table name
      // with the attribute name.
      if (classifier is SimpleAttributeClassifier)
      {
        SimpleAttribute attribute = (classifier as SimpleAttributeClassifier).SimpleAttribute;
        return formatter.FormatAlias(metadata.Cube.EventTable.Name, attribute.Name);
      }
      else
      {
        DimensionAttributeClassifier dimensionClassifier = classifier as DimensionAttributeClassifier;
        // Without a matching filter, the classifier is read from the leaf level under the
        // dimension's root.
        DimensionLevel level = dimensionClassifier.Dimension.Root.GetLeafLevel();
        foreach (DimensionFilter filter in cube.Filters.Where(item => item is DimensionFilter).Cast<DimensionFilter>())
        {
          AbstractDimensionLevel filterDimensionLevel = filter.DimensionLevel;
          if (filterDimensionLevel.Dimension == dimensionClassifier.Dimension)
          {
            // Only the first DimensionFilter on the classifier's dimension counts. If the cube
            // also aggregates events on that dimension, the aggregation level wins; otherwise the
            // leaf level below the filter's level is used.
            level = IsClassifierAggregated(dimensionClassifier, cube) ? GetAggregationTargetLevel(dimensionClassifier, cube) : filterDimensionLevel.GetLeafLevel();
            break;
          }
        }
        return formatter.FormatAlias(level.TableInfo.Name, level.TableInfo.Value);
      }
    }

    /// <summary>
    /// True as soon as any event aggregation level belongs to the classifier's dimension.
    /// </summary>
    private static bool IsClassifierAggregated(DimensionAttributeClassifier classifier, PreviewCube cube)
    {
      foreach (AbstractDimensionLevel level in cube.EventAggregationLevels)
      {
        if (level.Dimension == classifier.Dimension)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns the first aggregation level on the classifier's dimension, or null if there is none
    /// or it is not a DimensionLevel; it is called only after IsClassifierAggregated returned true.
    /// </summary>
    private static DimensionLevel GetAggregationTargetLevel(DimensionAttributeClassifier classifier, PreviewCube cube)
    {
      foreach (AbstractDimensionLevel level in cube.EventAggregationLevels)
      {
        if (level.Dimension == classifier.Dimension)
        {
          return level as DimensionLevel;
        }
      }
      return null;
    }

    /// <summary>
    /// Gets the number of cells to execute the statements for.
    /// </summary>
    /// <returns>Number of cells.</returns>
    public int CellCount
    {
      get
      {
        // Gives 0 while the cube or its cells are null; a 4 x 3 grid gives 12.
        if (this.DataCube != null && this.DataCube.Cells != null)
        {
          return this.DataCube.Cells.GetLength(0) * this.DataCube.Cells.GetLength(1);
        }
        return 0;
      }
    }

    /// <summary>
    /// Gets the name of the operation.
    /// </summary>
    /// <returns>Name of operation.</returns>
    public string Label
    {
      get
      {
        // With hypothetical axes this reads like "X: Time.Month / Y: Product.Category (12 cells)".
        return "X: " + this.DataCube.AxisX.Dimension.Name + "." + this.DataCube.AxisX.Name + " / Y: " + this.DataCube.AxisY.Dimension.Name + "." + this.DataCube.AxisY.Name + " (" + this.CellCount + " cells)";
      }
    }

    /// <summary>
    /// Gets the tool tip for the operation.
    /// </summary>
    /// <returns>Tool tip.</returns>
    public string ToolTip
    {
      get
      {
        return "X: " + this.DataCube.AxisX.Dimension.Name + "." + this.DataCube.AxisX.Name + " / Y: " + this.DataCube.AxisY.Dimension.Name + "." + this.DataCube.AxisY.Name + " (" + this.CellCount + " cells)";
      }
    }
  }
}
