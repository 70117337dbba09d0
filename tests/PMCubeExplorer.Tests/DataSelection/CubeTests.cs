using System.Linq;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ChangeTree;
using Xunit;

namespace PMCubeExplorer.Tests.DataSelection
{
    public class CubeTests
    {
        private static DimensionLevel Level(Dimension dimension, AbstractDimensionLevel parent, string name, params string[] values)
        {
            var level = new DimensionLevel(dimension) { Name = name };
            parent.AddChild(level);
            foreach (var value in values)
            {
                level.Values.Add(new DimensionLevelValue { ID = (level.Values.Count + 1).ToString(), Value = value });
            }
            return level;
        }

        /// <summary>
        /// The grid the main program lays out for the cube's axes: one cell per pair of axis values.
        /// </summary>
        private static void LayOutCells(PreviewCube cube)
        {
            cube.Cells = new PreviewCell[cube.AxisX.Values.Count, cube.AxisY.Values.Count];
            for (int x = 0; x < cube.AxisX.Values.Count; x++)
                for (int y = 0; y < cube.AxisY.Values.Count; y++)
                    cube.Cells[x, y] = new PreviewCell { ValueX = cube.AxisX.Values[x], ValueY = cube.AxisY.Values[y] };
        }

        [Fact]
        public void TheOlapQueryWorksOnASnapshotOfThePreviewCubeAndFillsAResultCellPerCell()
        {
            var region = new Dimension { Name = "Region" };
            var country = Level(region, region.Root, "Country", "DE", "FR");
            var city = Level(region, country, "City", "Berlin", "Munich", "Paris");
            var product = new Dimension { Name = "Product" };
            var priority = new SimpleAttribute("priority");

            var cube = new PreviewCube { AxisX = city, AxisY = product.Root };
            LayOutCells(cube);
            cube.Filters.Add(new DimensionFilter { DimensionLevel = country });
            cube.EventAggregationLevels.Add(country);
            cube.ProjectionMap.Add(new ProjectionPair(region, true));
            cube.ProjectionMap.Add(new ProjectionPair(priority, false));
            cube.Cells[0, 0].PreviewCaseCount = 4;
            Assert.Equal("", cube.Cells[0, 0].CountPreview);
            cube.Cells[0, 0].PreviewEventCount = 13;
            Assert.Equal("(cases: 4, events: 13)", cube.Cells[0, 0].CountPreview);
            Assert.Equal(new[] { true, false }, cube.ProjectionMap.Select(pair => pair.IsDimension));

            var snapshot = new PreviewCube(cube);
            cube.AxisX = country;
            LayOutCells(cube);
            cube.Filters.Clear();
            cube.EventAggregationLevels.Clear();

            Assert.Equal(2, cube.Cells.GetLength(0));
            Assert.Same(city, snapshot.AxisX);
            Assert.Equal(new[] { "Berlin, All", "Munich, All", "Paris, All" }, snapshot.Cells.Cast<PreviewCell>().Select(c => c.Label));
            Assert.Single(snapshot.Filters);
            Assert.Single(snapshot.EventAggregationLevels);
            Assert.Equal(2, snapshot.ProjectionMap.Count);

            var result = new ResultCube(snapshot);
            for (int x = 0; x < 3; x++)
            {
                result.Cells[x, 0] = new ResultCell(snapshot.Cells[x, 0]) { EventLog = LogMetricsTests.Log("a b c", "a c") };
            }
            var models = new IProcessModel[3, 1];
            models[1, 0] = new ChangeTree();
            result.SetProcessModels(models);

            Assert.Equal("Munich, All", result.Cells[1, 0].Label);
            Assert.Equal(2, result.Cells[1, 0].CaseCount);
            Assert.Equal(5, result.Cells[1, 0].EventCount);
            Assert.True(result.Cells[1, 0].IsVisible);
            Assert.Equal(typeof(ChangeTree), result.GetProcessModelType());
        }
    }
}
