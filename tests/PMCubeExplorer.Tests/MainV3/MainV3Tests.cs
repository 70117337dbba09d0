using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.ConformanceChecking;
using PMCubeExplorer.ConformanceChecking.ProcessMap;
using PMCubeExplorer.Consolidation;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.Database;
using PMCubeExplorer.Database.PostgreSql;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.MainV3;
using PMCubeExplorer.MainV3.Commands;
using PMCubeExplorer.MainV3.Import;
using PMCubeExplorer.MainV3.Operation;
using PMCubeExplorer.MainV3.Operation.Classifier;
using PMCubeExplorer.MainV3.Operation.Conformance;
using PMCubeExplorer.MainV3.Operation.Consolidation;
using PMCubeExplorer.MainV3.Operation.EventLog;
using PMCubeExplorer.MainV3.Operation.ProcessModel;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ChangeTree;
using PMCubeExplorer.Tests.Database;
using PMCubeExplorer.Tests.DataSelection;
using PMCubeExplorer.Tests.Discovery;
using Xunit;
using static PMCubeExplorer.Tests.Metadata.MetadataManagerTests;

namespace PMCubeExplorer.Tests.MainV3
{
    /// <summary>
    /// The main program's own logic below its windows (ApplicationState is one for the whole run:
    /// these tests run one after another).
    /// </summary>
    public class MainV3Tests
    {
        private static string[] Labels(PreviewCube cube)
        {
            return cube.Cells.Cast<PreviewCell>().Select(cell => cell.Label).ToArray();
        }

        [Fact]
        public void AxesFromDimensionLevelsPivotDrillDownRollUpAndFiltersGiveTheCellGrid()
        {
            var region = new Dimension { Name = "Region" };
            var country = Level(region, region.Root, "Country", "DE", "FR");
            var city = Level(region, country, "City", "Berlin", "Munich", "Paris");
            var product = new Dimension { Name = "Product" };
            var kind = Level(product, product.Root, "Kind", "Book", "Game");

            // connecting puts the roots of the first two case dimensions on the axes
            var cube = new PreviewCube { AxisX = region.Root, AxisY = product.Root };
            DataSelectionCommands.UpdateCells(cube, cube.AxisX, cube.AxisY);
            Assert.Equal(new[] { "All, All" }, Labels(cube));

            // drill down: the roll-up pane sets a finer level and lays the cells out again
            cube.AxisX = city;
            cube.AxisY = kind;
            DataSelectionCommands.UpdateCells(cube);
            Assert.Equal(new[] { "Berlin, Book", "Berlin, Game", "Munich, Book", "Munich, Game", "Paris, Book", "Paris, Game" }, Labels(cube));

            DataSelectionCommands.Pivot(cube);
            Assert.Equal(new[] { 2, 3 }, new[] { cube.Cells.GetLength(0), cube.Cells.GetLength(1) });
            Assert.Equal("Game, Munich", cube.Cells[1, 1].Label);

            // roll up
            cube.AxisY = country;
            DataSelectionCommands.UpdateCells(cube);
            Assert.Equal(new[] { "Book, DE", "Book, FR", "Game, DE", "Game, FR" }, Labels(cube));

            // a dimension filter on an axis level keeps the values ticked in the slice pane (none: all)
            cube.Filters.Add(new DimensionFilter { DimensionLevel = country });
            DataSelectionCommands.UpdateCells(cube);
            Assert.Equal(4, cube.Cells.Length);
            country.Values[1].IsSelected = true;
            DataSelectionCommands.UpdateCells(cube);
            Assert.Equal(new[] { "Book, FR", "Game, FR" }, Labels(cube));
        }

        /// <summary>
        /// A queued model operation. No operation runs here: IOperation.Execute names WPF's
        /// ProgressIndicator, which cannot load without WPF, so the stages below run without one.
        /// </summary>
        private class QueuedModelOperation : IProcessModelOperation
        {
            public QueuedModelOperation(string label) { Label = label; }

            public IProcessModel[,] Execute(IProcessModel[,] models, ProgressIndicator progress) { throw new NotSupportedException(); }

            public string Label { get; private set; }

            public string ToolTip { get { return Label; } }
        }

        [Fact]
        public void AStageRunsItsSuccessorsAndUndoRedoMoveItsCurrentOperation()
        {
            // the UI-thread runner, which the History pane's bound Operations collection needs
            var onUiThread = false;
            OperationLevelBase.RunOnUiThread = action => { onUiThread = true; action(); onUiThread = false; };
            var result = new ResultCube(new PreviewCube { Cells = new PreviewCell[2, 1] });
            result.Cells[0, 0] = new ResultCell();
            result.Cells[1, 0] = new ResultCell();
            ApplicationState.Instance.ResultCube = result;
            try
            {
                var logs = new EventLogOperationLevel(() => 2);
                var conformance = new ConformanceCheckingOperationLevel(() => 2);
                var models = new ProcessModelOperationLevel(() => 2);
                var consolidation = new ConsolidationOperationLevel(() => 2);
                logs.Successors.Add(conformance);
                conformance.Successors.Add(models);
                models.Successors.Add(consolidation);
                var state = new OperationState
                {
                    OlapOperationState = new[,] { { LogMetricsTests.Log("a b") }, { LogMetricsTests.Log("a c") } },
                    EnhancementState = new IProcessModel[,] { { new ChangeTree() }, { null } }
                };

                // the event-log stage (no operations: the OLAP logs as they are) runs every later stage
                logs.Execute(state);
                Assert.Same(state.OlapOperationState[1, 0], result.Cells[1, 0].EventLog);
                Assert.Same(state.EnhancementState, state.ProcessModelState);
                Assert.Same(state.EnhancementState[0, 0], result.Cells[0, 0].ProcessModel);

                // an operation added on a worker thread, as the OLAP button and the connect do, reaches Operations on the UI thread
                models.Operations.CollectionChanged += (sender, e) => Assert.True(onUiThread);
                Task.Run(() => models.AddOperation(new QueuedModelOperation("first"))).Wait();
                Assert.Equal(0, models.CurrentOpIndex);
                Assert.Equal(2 * 1, models.GetMaxProgress(2));
                consolidation.AddOperation(new ClearConsolidationOperation());
                Assert.Equal(2 + 2, models.GetMaxProgress(2));
                conformance.AddOperation(new CalculateFitnessOperation());
                // as the fitness check and the consolidation leave the first cell
                result.Cells[0, 0].ConformanceCheckingResult = new ProcessMapConformanceCheckingResult();
                result.Cells[0, 0].IsVisible = false;

                // undoing the only consolidation shows every cell again
                consolidation.Undo(state);
                Assert.True(result.Cells[0, 0].IsVisible);

                // undo back to no operation runs the stage (models as enhanced) and its successors again
                state.ProcessModelState = null;
                models.Undo(state);
                Assert.Equal(-1, models.CurrentOpIndex);
                Assert.Same(state.EnhancementState, state.ProcessModelState);
                Assert.Null(models.CurrentOp);
                models.Undo(state);
                Assert.Equal(-1, models.CurrentOpIndex);

                // undoing the only fitness check leaves no fitness
                conformance.Undo(state);
                Assert.Null(result.Cells[0, 0].ConformanceCheckingResult);

                // a new operation replaces the undone ones; redo stops at the last one
                models.AddOperation(new QueuedModelOperation("second"));
                Assert.Equal(new[] { "second" }, models.Operations.Select(op => op.Label));
                models.Redo(state);
                Assert.Equal(0, models.CurrentOpIndex);

                // a stage that needs an operation keeps its first one
                var classifiers = new ClassifierOperationLevel(() => 2);
                classifiers.AddOperation(new DefaultClassifierOperation(new SimpleAttributeClassifier(LogMetricsTests.Activity)));
                classifiers.Undo(state);
                Assert.Equal(0, classifiers.CurrentOpIndex);
            }
            finally
            {
                ApplicationState.Instance.ResultCube = null;
            }
        }

        [Fact]
        public void MinerSettingsFileIsReadAsThePluginsSettingsType()
        {
            // the fuzzy miner's settings hold metric plug-ins: the Serializer takes every plug-in's known types
            var plugin = MinerPlugins.Get("Fuzzy Miner");
            var settings = MinerPlugins.FuzzySettings();
            settings.EdgeCutoff = 0.35;
            var file = Path.GetTempFileName();
            try
            {
                // what the settings exporter writes
                Assert.True(Serializer.Serialize(file, settings));
                var loaded = Assert.IsType<FuzzyMinerSettings>(MinerSettingsImporter.Read(plugin, file));
                Assert.Equal(0.35, loaded.EdgeCutoff);
                Assert.Equal(new[] { "Frequency Significance", "Frequency Significance", "Proximity Correlation" },
                    new IMetricPlugin[] { loaded.UnarySignificance, loaded.BinarySignificance, loaded.BinaryCorrelation }.Select(metric => metric.Name));

                File.WriteAllText(file, "<not settings");
                Assert.Null(MinerSettingsImporter.Read(plugin, file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PreviewCountReadsTheServersCountType()
        {
            var plugin = TestDatabase.PluginOf(typeof(PostgreSqlConnectionProviderPlugin));
            ApplicationState.Instance.SelectedDatabaseConnection = plugin.BuildConnectionProvider((IDatabaseSettings)Activator.CreateInstance(plugin.SettingsType));
            try
            {
                // PostgreSQL's (and MySQL's) COUNT is 64-bit
                var table = new DataTable();
                table.Columns.Add("count", typeof(long));
                table.Rows.Add(7L);
                Assert.Equal(7, DataSelectionCommands.ReadCountFromDataTable(table));
            }
            finally
            {
                ApplicationState.Instance.SelectedDatabaseConnection = null;
            }
        }
    }
}
