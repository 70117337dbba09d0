/*
 * Builds the preview grid of a cube from two axis dimension levels and fills each grid cell with
 * case and event counts read from the database. The UpdateCells overloads all end in the
 * three-argument version, which picks the values of each axis, creates one PreviewCell per pair of
 * values and replaces cube.Cells. Pivot swaps the axes and rebuilds the grid the same way. The
 * whole-cube PreviewCount reads ApplicationState.Instance.Cube.Cells, so a grid must already
 * exist; each cell then costs two queries, and ReadCountFromDataTable turns each single-value
 * result into an int.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.Commons.UI.Controls;
using System.Data;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Commons;

namespace PMCubeExplorer.MainV3.Commands {
    public static class DataSelectionCommands {

      internal static void UpdateCells() {
        UpdateCells(ApplicationState.Instance.Cube);
      }

      public static void UpdateCells(PreviewCube cube){
        UpdateCells(cube, cube.AxisX, cube.AxisY);
      }

      /// <summary>
      /// Rebuilds the cell grid from the values of the two axis levels. A dimension filter that has
      /// at least one selected (ticked) value limits its axis to those values.
      /// </summary>
      public static void UpdateCells(PreviewCube cube, AbstractDimensionLevel axisX, AbstractDimensionLevel axisY) {
        
        // The filter for an axis is found by reference equality with the axis level, and the first
        // match wins; if no DimensionFilter matches, filterX stays null and the axis keeps all its
        // values.
        DimensionFilter filterX = cube.Filters.FirstOrDefault(filter => filter is DimensionFilter && ((DimensionFilter)filter).DimensionLevel == axisX) as DimensionFilter;
        DimensionFilter filterY = cube.Filters.FirstOrDefault(filter => filter is DimensionFilter && ((DimensionFilter)filter).DimensionLevel == axisY) as DimensionFilter;

        IEnumerable<DimensionLevelValue> valuesAxisX = null;
        IEnumerable<DimensionLevelValue> valuesAxisY = null;
        // A filter with nothing ticked does not restrict the axis: with 5 values and 2 ticked the
        // axis has 2 entries, but with 0 ticked it has all 5.
        if (filterX != null && filterX.DimensionLevel.Values.Any(value => value.IsSelected)) {
          valuesAxisX = filterX.DimensionLevel.Values.Where(value => value.IsSelected); 
        }
        else {
          valuesAxisX = axisX.Values;  
        }

        if (filterY != null && filterY.DimensionLevel.Values.Any(value => value.IsSelected)) {
          valuesAxisY = filterY.DimensionLevel.Values.Where(value => value.IsSelected); 
        }
        else {
          valuesAxisY = axisY.Values;  
        }

        // The Where results are lazy, so Count enumerates them here; an axis with no values gives
        // a length of 0, an empty array and no cells.
        var xLength = valuesAxisX.Count();
        var yLength = valuesAxisY.Count();

        PreviewCell[,] cells = new PreviewCell[xLength, yLength];

        for (int i = 0; i < xLength; i++) {
          for (int j = 0; j < yLength; j++) {
            cells[i,j] = new PreviewCell();
            // Index i follows the order of valuesAxisX and j follows valuesAxisY, so cells[i,j]
            // pairs the i-th X value with the j-th Y value.
            cells[i,j].ValueX = valuesAxisX.ToList()[i];
            cells[i,j].ValueY = valuesAxisY.ToList()[j];
          }        
        }


        // The whole array is replaced, so counts stored in earlier cells are not carried over.
        cube.Cells = cells;
      }

      /// <summary>
      /// Swaps the axes and lays the cells out again.
      /// </summary>
      public static void Pivot(PreviewCube cube) {
        // After the swap, UpdateCells reads the new AxisX and AxisY, so a 3 by 4 grid becomes 4 by
        // 3, and each filter still applies to its own level.
        var temp = cube.AxisX;
        cube.AxisX = cube.AxisY;
        cube.AxisY = temp;
        UpdateCells(cube);
      }

      public static void PreviewCount(ProgressIndicator progress){
        int xLength = ApplicationState.Instance.Cube.Cells.GetLength(0);
        int yLength = ApplicationState.Instance.Cube.Cells.GetLength(1);
        // Each cell reports progress twice, once per count, so a 3 by 4 grid sets a total of 3 * 4
        // * 2 = 24 steps.
        progress.Reset(xLength * yLength * 2);

        progress.ReportProgress("Counting cases and events...");
        progress.Execute(() => {
          for (int i = 0; i < xLength; i++) {
            for (int j = 0; j < yLength; j++) {
                PreviewCount(ApplicationState.Instance.Cube.Cells[i, j], progress);
            }
          }
        },false);    
      }



      public static void PreviewCount(PreviewCell cell, ProgressIndicator progress) {

        // The Parameters passed to GetDataTable are read from the same creator that built the
        // statement, so each statement is paired with its own parameters.
        var sqlDirector = new OlapServer.Sql.SqlCreator3(ApplicationState.Instance.Metadata, ApplicationState.Instance.Cube,ApplicationState.Instance.SelectedDatabaseConnection.Formatter,ApplicationState.Instance.SelectedClassifier);
          var sql1 = sqlDirector.GetNumberOfCasesStatement(cell);
          DataTable dataTable1 = ApplicationState.Instance.SelectedDatabaseConnection.GetDataTable(sql1, sqlDirector.Parameters);
          cell.PreviewCaseCount = ReadCountFromDataTable(dataTable1);
          progress.ReportProgress(1);

          // A new creator is built for the event statement, so the Parameters below belong to the
          // event query and not to the case query.
          sqlDirector = new OlapServer.Sql.SqlCreator3(ApplicationState.Instance.Metadata, ApplicationState.Instance.Cube, ApplicationState.Instance.SelectedDatabaseConnection.Formatter,ApplicationState.Instance.SelectedClassifier);
          var sql2 = sqlDirector.GetNumberOfEventsStatement(cell);
          DataTable dataTable2 = ApplicationState.Instance.SelectedDatabaseConnection.GetDataTable(sql2, sqlDirector.Parameters);
          cell.PreviewEventCount = ReadCountFromDataTable(dataTable2);
          progress.ReportProgress(1);
      }


      /// <summary>
      /// Expects exactly one row and reads its first column. The type comes from the formatter, and
      /// a decimal or long is cast down to int.
      /// </summary>
      internal static int ReadCountFromDataTable(System.Data.DataTable data){
        // The expected type comes from the formatter and not from the column's DataType, so
        // Field<T> throws an InvalidCastException if the two differ; a decimal outside the int
        // range throws an OverflowException on the cast.
        if (data.Rows.Count == 1) {
          var countColumn = data.Columns[0];
          var type = ApplicationState.Instance.SelectedDatabaseConnection.Formatter.CountResultType();
          if (type == typeof(decimal)){
            return (int)data.Rows[0].Field<decimal>(countColumn);
          }
          else if (type == typeof(int)){
            return data.Rows[0].Field<int>(countColumn);
          }
          else if (type == typeof(long)){
            return (int)data.Rows[0].Field<long>(countColumn);
          }
          else {
            // Any count type other than decimal, int or long throws, as does a row count other than one.
            throw new Exception("unexpected type: " + type);
          }
        }
        else {
          throw new Exception("unexpected number of rows returned: " + data.Rows.Count);
        }      
      }
    }
}
