using System.Linq;
using PMCubeExplorer.EventLogAction;
using PMCubeExplorer.EventLogAction.Filter;
using PMCubeExplorer.Tests.DataSelection;
using Xunit;

namespace PMCubeExplorer.Tests.EventLogAction
{
    public class EventLogActionTests
    {
        /// <summary>
        /// The Filter menu lists the plug-in, and the dialog's DefaultSimpleEventLogOperation (its
        /// Execute names the WPF progress indicator) replaces each cell's log by the action's result.
        /// </summary>
        [Fact]
        public void FilterPluginRemovesTheRareVariantsOfEachCell()
        {
            IEventLogActionPlugin[] plugins = { new RareTracesFilterPlugin() };
            var plugin = plugins.GetPluginsByType(ActionType.Filter).Single();
            Assert.Empty(plugins.GetPluginsByType(ActionType.Aggregation));
            var settings = new RareTracesFilterSettings { MinRatio = 0.3 }.Clone();
            var cells = new[,] { { LogMetricsTests.Cell("a b c*3", "a c b").SimpleEventLog, LogMetricsTests.Cell("a b", "a c*4").SimpleEventLog } };
            var first = cells[0, 0];

            for (int y = 0; y < 2; y++)
            {
                var action = (ISimpleEventLogAction)plugin.CreateAction(settings);
                cells[0, y] = action.Execute(cells[0, y]);
            }

            Assert.Equal("start a b c end", string.Join(" ", cells[0, 0].Keys.Single().Select(e => e.Name)));
            Assert.Equal(3, cells[0, 0].Values.Single());
            Assert.Equal("start a c end", string.Join(" ", cells[0, 1].Keys.Single().Select(e => e.Name)));
            Assert.Same(first.Semantics, cells[0, 0].Semantics);
            // the cell's own log stays for a later run of the operations
            Assert.Equal(4, first.TotalCaseCount());
        }
    }
}
