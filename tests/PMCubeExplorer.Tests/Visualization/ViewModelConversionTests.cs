using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ViewModelConverter;
using PMCubeExplorer.ViewModelConverter.ChangeTree;
using PMCubeExplorer.ViewModelConverter.MergedATS;
using PMCubeExplorer.ViewModelConverter.ProcessMap;
using PMCubeExplorer.VisualizationV3.ViewModel;
using Xunit;
using Model = PMCubeExplorer.ProcessModel.ProcessMap;

namespace PMCubeExplorer.Tests.Visualization
{
    public class ViewModelConversionTests
    {
        private static readonly IViewModelConverterPlugin[] Plugins =
        {
            new ChangeTreeViewModelConverterPlugin(), new ProcessMapViewModelConverterPlugin(), new MergedATSViewModelConverterPlugin()
        };

        /// <summary>
        /// VisualizationManager's conversion: the V3 converter of the plug-in found for the model's
        /// type. It runs as its source linked into the tests (its WPF node classes cannot load here).
        /// </summary>
        internal static Graph ToGraph(IProcessModel model)
        {
            var converter = Plugins.GetPluginByModelType(model.GetType()).CreateConverterV3();
            var linked = typeof(ViewModelConversionTests).Assembly.GetType(converter.GetType().FullName);
            return ((IProcessModelConverter)Activator.CreateInstance(linked)).ConvertToGraph(model, new Dictionary<object, TGraphNode>());
        }

        private static string Name(Model.Node node)
        {
            return node is Model.Activity ? ((Model.Activity)node).Name : "Cluster 1";
        }

        [Fact]
        public void ProcessMapBecomesGraphWithSignificanceFrequencyAndDurations()
        {
            var map = HandMadeMap();
            var graph = ToGraph(map);

            var nodes = graph.GetAllNodes().ToDictionary(node => node.Identifier);
            Assert.Equal(map.Activities.Count + map.Clusters.Count + map.Edges.Count, nodes.Count);
            Assert.Equal(typeof(Model.ProcessMap), graph.OriginalProcessModelType);
            Assert.Same(nodes[Name(map.StartNodes.First())], graph.Source);
            foreach (var activity in map.Activities)
            {
                var node = nodes[activity.Name];
                Assert.Equal("Activity", node.RepresentationType.Name);
                Assert.Equal(activity.Significance, node.Data[Keys.Significance]);
                Assert.Equal(activity.Frequency, node.Data[Keys.Frequency]);
            }
            foreach (var cluster in map.Clusters)
            {
                var node = nodes["Cluster 1"];
                Assert.Equal(cluster.Activities.Average(activity => activity.Significance), (double)node.Data[Keys.Significance], 9);
                Assert.Equal(cluster.Activities.Average(activity => activity.Frequency), (double)node.Data[Keys.Frequency], 9);
                Assert.Equal(cluster.Activities.Count, node.Data[Keys.ActivityCount]);
            }
            foreach (var edge in map.Edges)
            {
                var node = nodes[Name(edge.From) + "->" + Name(edge.To)];
                Assert.True(node.IsEdge);
                Assert.Equal(new[] { nodes[Name(edge.From)] }, node.FollowEdges(false));
                Assert.Equal(new[] { nodes[Name(edge.To)] }, node.FollowEdges(true));
                Assert.Equal(edge.Significance, node.Data[Keys.Significance]);
                Assert.Equal(edge.Correlation, node.Data[Keys.Correlation]);
                Assert.Equal(edge.Frequency, node.Data[Keys.Frequency]);
                Assert.Equal(edge.MeanDuration, node.Data[Keys.MeanDuration]);
                Assert.Equal(edge.MedianDuration, node.Data[Keys.MedianDuration]);
                Assert.Equal(edge.MaxDuration, node.Data[Keys.MaxDuration]);
                Assert.Equal(edge.Durations ?? new TimeSpan[0], (IEnumerable<TimeSpan>)node.Data[Keys.Durations]);
                Assert.Equal(map.HasTimePerspective ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed, node.Data[Keys.TimePerspectiveVisibility]);
            }
        }

        private static Model.ProcessMap HandMadeMap()
        {
            var map = new Model.ProcessMap { HasTimePerspective = true };
            var a = new Model.Activity { Name = "A", Significance = 0.9, Frequency = 4 };
            var b = new Model.Activity { Name = "B", Significance = 0.5, Frequency = 2 };
            var cluster = new Model.Cluster();
            cluster.Activities.Add(new Model.Activity { Name = "C", Significance = 0.2, Frequency = 1 });
            cluster.Activities.Add(new Model.Activity { Name = "D", Significance = 0.4, Frequency = 4 });
            map.Activities.Add(a);
            map.Activities.Add(b);
            map.Clusters.Add(cluster);
            map.StartNodes.Add(a);
            map.Edges.Add(new Model.Edge(a, b) { Significance = 0.7, Correlation = 0.3, Frequency = 2, MeanDuration = TimeSpan.FromMinutes(2), Durations = new[] { TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(3) } });
            map.Edges.Add(new Model.Edge(b, cluster) { Significance = 0.4, Correlation = 0.6, Frequency = 1 });
            return map;
        }
    }
}
