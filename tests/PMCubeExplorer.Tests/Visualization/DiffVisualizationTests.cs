/*
 * Runs the log diff plug-in, found by its display name, on two cells and checks the graph the V3
 * converter makes of its result. Activities, start, end and an empty-named source become nodes,
 * and transitions become edge nodes named "from->to"; each node carries its diff status between
 * the two logs.
 */
using System.Linq;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Diff;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.Tests.DataSelection;
using Xunit;
using static PMCubeExplorer.Tests.Visualization.ViewModelConversionTests;

namespace PMCubeExplorer.Tests.Visualization
{
    /// <summary>
    /// The steps of VisualizationManager's log diff view below their WPF view model.
    /// </summary>
    public class DiffVisualizationTests
    {
        /// <summary>
        /// Lists changed nodes as "identifier=status" in ordinal order, so "c-&gt;end" comes before
        /// "c=" because '-' sorts below '='.
        /// </summary>
        private static string Describe(Graph graph)
        {
            return string.Join(" ", graph.GetAllNodes().Where(node => node.DiffStatus != TGraphNode.DiffStates.Unchanged)
                .Select(node => node.Identifier + "=" + node.DiffStatus).OrderBy(item => item, System.StringComparer.Ordinal));
        }

        [Fact]
        public void LogDiffResultBecomesGraphOfStatesAndTransitions()
        {
            var diff = (ILogDiffAlgorithm)PluginManager.Instance.GetPluginByName<IDiffPlugin>("Log diff comparison").CreateInstance();
            var cell1 = LogMetricsTests.Cell("a b c", "a c");
            var cell2 = LogMetricsTests.Cell("a b");

            var graph = ToGraph(diff.Compare(cell1.SimpleEventLog, cell2.SimpleEventLog));

            Assert.Equal(new[] { "", "a", "b", "c", "end", "start" }, graph.GetAllNodes().Where(node => !node.IsEdge).Select(node => node.Identifier).OrderBy(name => name));
            Assert.Equal("", graph.Source.Identifier);
            // Parts seen only in the first cell ("a c", and c after b) are Deleted; b directly
            // before the end occurs only in the second cell, so it is Added.
            Assert.Equal("a->c=Deleted b->c=Deleted b->end=Added c->end=Deleted c=Deleted", Describe(graph));
            var ab = graph.GetAllNodes().Single(node => node.Identifier == "a->b");
            Assert.True(ab.IsEdge);
            // FollowEdges(false) walks backwards, so an edge node leads back to its source
            // activity and forward to its target.
            Assert.Equal(new[] { "a" }, ab.FollowEdges(false).Select(node => node.Identifier));
            Assert.Equal(new[] { "b" }, ab.FollowEdges(true).Select(node => node.Identifier));
            Assert.Equal("Activity", graph.Source.RepresentationType.Name);
        }
    }
}
