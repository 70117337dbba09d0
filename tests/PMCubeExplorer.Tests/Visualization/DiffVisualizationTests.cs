using System.Linq;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Diff;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.Tests.DataSelection;
using Xunit;
using Model = PMCubeExplorer.ProcessModel.ProcessMap;
using static PMCubeExplorer.Tests.Visualization.ViewModelConversionTests;

namespace PMCubeExplorer.Tests.Visualization
{
    /// <summary>
    /// The steps of VisualizationManager's model and log diff views below their WPF view model.
    /// </summary>
    public class DiffVisualizationTests
    {
        private static Model.ProcessMap Map(params string[] activities)
        {
            var map = new Model.ProcessMap();
            foreach (var name in activities)
                map.Activities.Add(new Model.Activity { Name = name[0].ToString(), Frequency = name.Length });
            var nodes = map.Activities.ToList();
            for (int i = 1; i < nodes.Count; i++)
                map.Edges.Add(new Model.Edge(nodes[i - 1], nodes[i]));
            map.StartNodes.Add(nodes[0]);
            return map;
        }

        private static string Describe(Graph graph)
        {
            return string.Join(" ", graph.GetAllNodes().Where(node => node.DiffStatus != TGraphNode.DiffStates.Unchanged)
                .Select(node => node.Identifier + "=" + node.DiffStatus).OrderBy(item => item, System.StringComparer.Ordinal));
        }

        [Fact]
        public void ModelDiffOfTwoProcessMapsMarksAddedAndDeletedNodes()
        {
            var diff = (IModelDiffAlgorithm)PluginManager.Instance.GetPluginByName<IDiffPlugin>(PMCubeExplorer.Diff.Properties.Settings.Default.DefaultDiffPlugin).CreateInstance();
            // C is gone and D is new; B is seen more often, which counts only when the graph model's
            // DiffAdditionalData setting (off, and shown nowhere) compares the nodes' data
            var graph1 = ToGraph(Map("A", "B", "C"));
            var graph2 = ToGraph(Map("A", "BB", "D"));

            var merged = diff.ApplyChangeLog(graph1, graph2, diff.Compare(graph1, graph2));
            Assert.Equal("B->C=Deleted B->D=Added C=Deleted D=Added", Describe(merged));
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
            Assert.Equal("a->c=Deleted b->c=Deleted b->end=Added c->end=Deleted c=Deleted", Describe(graph));
            var ab = graph.GetAllNodes().Single(node => node.Identifier == "a->b");
            Assert.True(ab.IsEdge);
            Assert.Equal(new[] { "a" }, ab.FollowEdges(false).Select(node => node.Identifier));
            Assert.Equal(new[] { "b" }, ab.FollowEdges(true).Select(node => node.Identifier));
            Assert.Equal("Activity", graph.Source.RepresentationType.Name);
        }
    }
}
