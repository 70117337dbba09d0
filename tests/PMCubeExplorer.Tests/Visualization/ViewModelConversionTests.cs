/*
 * Checks that a fuzzy-mined process map, annotated with edge durations, converts into the generic
 * graph the visualization works on. ToGraph finds the converter through the plug-in for the
 * model's type, builds the class of the same name compiled into the test assembly, and fills a
 * mapping from each model object to its graph node. The test uses that mapping to compare every
 * activity, cluster and edge with its node's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ViewModelConverter;
using PMCubeExplorer.Commons.Enumerations;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner;
using PMCubeExplorer.Tests.DataSelection;
using PMCubeExplorer.Tests.Discovery;
using PMCubeExplorer.TimeEnhancement;
using PMCubeExplorer.VisualizationV3.ViewModel;
using Xunit;
using Model = PMCubeExplorer.ProcessModel.ProcessMap;

namespace PMCubeExplorer.Tests.Visualization
{
    public class ViewModelConversionTests
    {
        /// <summary>
        /// VisualizationManager's conversion: the V3 converter of the plug-in found for the model's
        /// type. It runs as its source linked into the tests (its WPF node classes cannot load here).
        /// </summary>
        internal static Graph ToGraph(IProcessModel model, Dictionary<object, TGraphNode> mapping = null)
        {
            var plugins = PluginManager.Instance.GetPlugins<IViewModelConverterPlugin>();
            var converter = plugins.GetPluginByModelType(model.GetType()).CreateConverterV3();
            // Only the plug-in converter's type name is used: the class with that full name in
            // this assembly is built instead, so it must exist here and have a public
            // parameterless constructor.
            var linked = typeof(ViewModelConversionTests).Assembly.GetType(converter.GetType().FullName);
            // Without a mapping, a fresh dictionary is passed, so callers that need no
            // object-to-node lookup can leave it out.
            return ((IProcessModelConverter)Activator.CreateInstance(linked)).ConvertToGraph(model, mapping ?? new Dictionary<object, TGraphNode>());
        }

        /// <summary>
        /// A cell's process map as the program makes it: mined by the fuzzy miner, then given the
        /// edges' durations by the time enhancement plug-in of its type.
        /// </summary>
        private static Model.ProcessMap MinedMap()
        {
            var settings = MinerPlugins.FuzzySettings();
            // The number after "*" is the number of copies of a trace: 11 cases start with a, and
            // in 8 of them b directly follows a.
            var cell = LogMetricsTests.Cell("a b c d*6", "a c b d*3", "a b d*2", "a e d");
            Representativity quality;
            var map = (Model.ProcessMap)MinerPlugins.Mine("Fuzzy Miner", settings, cell, out quality);
            // Annotates map itself rather than a clone, so the edges the test reads carry the
            // durations.
            PluginManager.Instance.GetPlugins<ITimeEnhancementPlugin>().GetPluginByType(map.GetType()).BuildTimeEnhancement()
                .AnnotateEdgeDuration(map, cell.SimpleEventLog, 25, 75, new SimpleAttributeClassifier(LogMetricsTests.Activity));
            return map;
        }

        [Fact]
        public void FuzzyMinedProcessMapBecomesGraphWithSignificanceFrequencyAndDurations()
        {
            var map = MinedMap();
            var mapping = new Dictionary<object, TGraphNode>();
            var graph = ToGraph(map, mapping);

            // Activities, clusters and edges each become one node, so the node count is their sum.
            Assert.Equal(map.Activities.Count + map.Clusters.Count + map.Edges.Count, graph.GetAllNodes().Count);
            Assert.Equal(typeof(Model.ProcessMap), graph.OriginalProcessModelType);
            // The graph's source is the node mapped from the map's first start node.
            Assert.Same(mapping[map.StartNodes.First()], graph.Source);
            foreach (var activity in map.Activities)
            {
                var node = mapping[activity];
                Assert.Equal(activity.Name, node.Identifier);
                Assert.Equal("Activity", node.RepresentationType.Name);
                Assert.Equal(activity.Significance, node.Data[Keys.Significance]);
                Assert.Equal(activity.Frequency, node.Data[Keys.Frequency]);
            }
            foreach (var cluster in map.Clusters)
            {
                var node = mapping[cluster];
                // A cluster's node holds its members' mean significance and frequency, compared to
                // 9 decimal places.
                Assert.Equal(cluster.Activities.Average(activity => activity.Significance), (double)node.Data[Keys.Significance], 9);
                Assert.Equal(cluster.Activities.Average(activity => activity.Frequency), (double)node.Data[Keys.Frequency], 9);
                Assert.Equal(cluster.Activities.Count, node.Data[Keys.ActivityCount]);
            }
            Assert.NotEmpty(map.Edges);
            foreach (var edge in map.Edges)
            {
                var node = mapping[edge];
                Assert.True(node.IsEdge);
                // An edge node has exactly one node behind it and one ahead, the nodes of its From
                // and To.
                Assert.Equal(new[] { mapping[edge.From] }, node.FollowEdges(false));
                Assert.Equal(new[] { mapping[edge.To] }, node.FollowEdges(true));
                Assert.Equal(edge.Significance, node.Data[Keys.Significance]);
                Assert.Equal(edge.Correlation, node.Data[Keys.Correlation]);
                Assert.Equal(edge.Frequency, node.Data[Keys.Frequency]);
                Assert.Equal(edge.MeanDuration, node.Data[Keys.MeanDuration]);
                Assert.Equal(edge.MedianDuration, node.Data[Keys.MedianDuration]);
                Assert.Equal(edge.UpperQuantileDuration, node.Data[Keys.UpperPercentileDuration]);
                // An edge with no durations is shown as an empty sequence.
                Assert.Equal(edge.Durations ?? new TimeSpan[0], (IEnumerable<TimeSpan>)node.Data[Keys.Durations]);
                Assert.Equal(System.Windows.Visibility.Visible, node.Data[Keys.TimePerspectiveVisibility]);
            }
            var ab = mapping[map.Edges.Single(edge => edge.From.ToString() == "a" && edge.To.ToString() == "b")];
            Assert.Equal(8, ab.Data[Keys.Frequency]);
            // a to b takes a minute in 8 cases and two minutes in the 3 with c between them
            Assert.Equal(TimeSpan.FromMinutes(14.0 / 11), ab.Data[Keys.MeanDuration]);
        }
    }
}
