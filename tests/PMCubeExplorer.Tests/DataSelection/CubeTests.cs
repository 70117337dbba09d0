/*
 * Checks that a preview cube can be copied before querying, so that later edits to its axes,
 * cells, filters, aggregation levels and projections leave the copy unchanged. It then checks that
 * a result cube built from the copy takes each cell's label, its counts and the process model.
 */
using System.Linq;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.MainV3.Commands;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ChangeTree;
using Xunit;
using static PMCubeExplorer.Tests.Metadata.MetadataManagerTests;

namespace PMCubeExplorer.Tests.DataSelection
{
    public class CubeTests
    {
        [Fact]
        public void TheOlapQueryWorksOnASnapshotOfThePreviewCubeAndFillsAResultCellPerCell()
        {
            var region = new Dimension { Name = "Region" };
            var country = Level(region, region.Root, "Country", "DE", "FR");
            var city = Level(region, country, "City", "Berlin", "Munich", "Paris");
            var product = new Dimension { Name = "Product" };

            // UpdateCells builds a 3 by 1 grid from the three cities on x and the product
            // dimension's root on y, which gives the labels "Berlin, All" and so on.
            var cube = new PreviewCube { AxisX = city, AxisY = product.Root };
            DataSelectionCommands.UpdateCells(cube);
            cube.Filters.Add(new DimensionFilter { DimensionLevel = country });
            cube.EventAggregationLevels.Add(country);
            cube.ProjectionMap.Add(new ProjectionPair(region, true));
            cube.ProjectionMap.Add(new ProjectionPair(new SimpleAttribute("priority"), false));

            // DefaultOlapOperation queries a copy: what the user changes next leaves it as it was
            var snapshot = new PreviewCube(cube);
            cube.AxisX = country;
            DataSelectionCommands.UpdateCells(cube);
            cube.Filters.Clear();
            cube.EventAggregationLevels.Clear();
            cube.ProjectionMap.Clear();

            // The copy kept the city axis and its own cell grid, filter, aggregation level and two
            // projection pairs, although the source lists were cleared.
            Assert.Same(city, snapshot.AxisX);
            Assert.Equal(new[] { "Berlin, All", "Munich, All", "Paris, All" }, snapshot.Cells.Cast<PreviewCell>().Select(c => c.Label));
            Assert.Single(snapshot.Filters);
            Assert.Single(snapshot.EventAggregationLevels);
            Assert.Equal(2, snapshot.ProjectionMap.Count);

            var result = new ResultCube(snapshot);
            for (int x = 0; x < 3; x++)
            {
                // Each cell gets a log of two cases, a b c and a c, so it has 2 cases and 3 + 2 =
                // 5 events.
                result.Cells[x, 0] = new ResultCell(snapshot.Cells[x, 0]) { EventLog = LogMetricsTests.Log("a b c", "a c") };
            }
            var models = new IProcessModel[3, 1];
            // Only the middle cell has a model; the others stay null.
            models[1, 0] = new ChangeTree();
            result.SetProcessModels(models);

            Assert.Equal("Munich, All", result.Cells[1, 0].Label);
            Assert.Equal(2, result.Cells[1, 0].CaseCount);
            Assert.Equal(5, result.Cells[1, 0].EventCount);
            // The model type comes from the one non-null model; the null entries do not prevent
            // it.
            Assert.Equal(typeof(ChangeTree), result.GetProcessModelType());
        }
    }
}
