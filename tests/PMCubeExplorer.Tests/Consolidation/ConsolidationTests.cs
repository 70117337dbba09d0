/*
 * Checks clustering consolidation from start to end. The private Cluster helper repeats the
 * consolidator's steps on a grid of models. The single test feeds it process trees and process
 * maps with the same structure, then checks the distance matrix, the one DBSCAN cluster, its
 * representative and the outlier. It also checks that a parallel and a sequential loop body come
 * out at distance zero. Finally it checks that ClusterExporter writes the cluster listing and the
 * distance matrix to a .txt and a .csv file, labelled by the cells of a 2×2 preview cube.
 */
using System;
using System.IO;
using System.Linq;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Consolidation.ClusteringConsolidation;
using PMCubeExplorer.Consolidation.ClusteringConsolidation.Clustering;
using PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.MainV3.Commands;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ProcessMap;
using PMCubeExplorer.ProcessModel.ProcessTree;
using Xunit;
using static PMCubeExplorer.Tests.Metadata.MetadataManagerTests;
using static PMCubeExplorer.Tests.ProcessModel.ProcessTreeToPetriNetConverterTests;
using Map = PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap;
using Tree = PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree;

namespace PMCubeExplorer.Tests.Consolidation
{
    public class ConsolidationTests
    {
        /// <summary>
        /// The steps of ClusteringConsolidator.Consolidate (which names WPF's Application to hand
        /// the result to the dialog): the metric plug-in of the models' type, the distance matrix,
        /// DBSCAN with the settings' Eps and MinPoints, and the most central model of each cluster.
        /// </summary>
        private static ClusteringResult Cluster(IProcessModel[,] models, ClusteringConsolidationSettings settings)
        {
            // The metric plug-in is chosen by the runtime type of the model in cell [0,0], so the
            // grid is expected to hold models of a single type; Init receives the whole grid
            // before any Distance call.
            var metric = PluginManager.Instance.GetPlugins<ICausalBehaviouralProfileMetricPlugin>().GetPlugin(models[0, 0].GetType()).CreateMetric();
            metric.Init(models);
            // The assertions below read list index 2 as models[1,0] and index 3 as models[1,1], so
            // they rely on this flattening going row by row.
            var list = MatrixUtil.ToList(models);
            var distances = new double[list.Count, list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < list.Count; j++)
                {
                    // The diagonal is set to 0 without asking the metric, and the metric is asked
                    // for both orders of each pair.
                    distances[i, j] = i == j ? 0 : metric.Distance(list[i], list[j]);
                }
            }
            // With Eps 0.25 the first two models (distance 0) and the third (2/9 ≈ 0.222 from
            // each) fall within reach, while the fourth (0.9375 away) is left as an outlier.
            var result = new Dbscan(settings.Eps, settings.MinPoints).Cluster(list, distances);
            result.DistanceMatrix = distances;
            result.AllModels = list;
            // models[0,0] and models[0,1] have identical distance rows (0, 0, 2/9, 0.9375), so the
            // single expected representative models[0,0] depends on how the selection settles that
            // tie.
            result.Representatives.AddRange(new MinAverageDistanceSelection(distances, list).SelectRepresentatives(result));
            return result;
        }

        /// <summary>
        /// Each edge string is read character by character, one activity per character. A node
        /// already in the map is reused through GetNodeByEventName, so "ab", "bc" gives activities
        /// a, b, c with edges a→b and b→c.
        /// </summary>
        private static Map Map(string label, params string[] edges)
        {
            var map = new Map { Label = label };
            foreach (var edge in edges)
            {
                // Only the first two characters become the edge's ends.
                var nodes = edge.Select(name => map.GetNodeByEventName(name.ToString()) ?? new Activity { Name = name.ToString() }).ToArray();
                map.Activities.UnionWith(nodes.Cast<Activity>());
                map.Edges.Add(new Edge(nodes[0], nodes[1]));
            }
            return map;
        }

        [Fact]
        public void ClustersTheCellsModelsByBehaviouralProfileKeepsRepresentativesAndOutliersAndExportsThem()
        {
            // a; b; c twice, a; (b x c) differs in the b/c pair (2 of 9 pairs), a; d shares only a.
            IProcessModel[,] trees =
            {
                { new Tree(Node<SequenceNode>(new LeafNode("a"), new LeafNode("b"), new LeafNode("c"))),
                  new Tree(Node<SequenceNode>(new LeafNode("a"), new LeafNode("b"), new LeafNode("c"))) },
                { new Tree(Node<SequenceNode>(new LeafNode("a"), Node<ExclusiveChoiceNode>(new LeafNode("b"), new LeafNode("c")))),
                  new Tree(Node<SequenceNode>(new LeafNode("a"), new LeafNode("d"))) }
            };
            // The maps mirror the trees: m1 and m2 are a→b→c, m3 branches a→b and a→c as the
            // choice, and m4 is a→d.
            IProcessModel[,] maps = { { Map("m1", "ab", "bc"), Map("m2", "ab", "bc") }, { Map("m3", "ab", "ac"), Map("m4", "ad") } };
            var settings = new ClusteringConsolidationSettings { Eps = 0.25 };

            // Both model kinds must give the same distances, cluster, representative and outlier.
            foreach (var models in new[] { trees, maps })
            {
                var result = Cluster(models, settings);
                Assert.Equal(2.0 / 9, result.DistanceMatrix[0, 2], 12);
                Assert.Equal(1 - 1.0 / 16, result.DistanceMatrix[0, 3], 12);
                Assert.Equal(new[] { models[0, 0], models[0, 1], models[1, 0] }, result.Clusters.Single());
                Assert.Equal(new[] { models[0, 0] }, result.Representatives);
                Assert.Equal(new[] { models[1, 1] }, result.Outliers);
            }

            // Parallel tasks always occur together, as in a sequence: looped, both bodies have the same profile.
            var loops = new IProcessModel[,] { { new Tree(Node<LoopNode>(Node<ParallelNode>(new LeafNode("b"), new LeafNode("c")), new LeafNode(string.Empty))),
                new Tree(Node<LoopNode>(Node<SequenceNode>(new LeafNode("b"), new LeafNode("c")), new LeafNode(string.Empty))) } };
            // The loop comparison is made on a separate 1×2 grid.
            Assert.Equal(0, Cluster(loops, settings).DistanceMatrix[0, 1]);

            // a cell's model carries the cell's label (the discovery stage hands the models to the result cube)
            var region = new Dimension { Name = "Region" };
            var product = new Dimension { Name = "Product" };
            var cube = new PreviewCube { AxisX = Level(region, region.Root, "Country", "DE", "FR"), AxisY = Level(product, product.Root, "Kind", "Book", "Game") };
            // The cube's cells must be filled before ResultCell wraps each one.
            DataSelectionCommands.UpdateCells(cube);
            var resultCube = new ResultCube(cube);
            MatrixUtil.IterateSimultanously(resultCube.Cells, cube.Cells, (target, source, x, y) => target[x, y] = new ResultCell(source[x, y]));
            // In the listing, the trees' grid positions map to the cube's cells: DE, Book; DE,
            // Game; FR, Book; FR, Game.
            resultCube.SetProcessModels(trees);
            var treeResult = Cluster(trees, settings);
            // A unique base name is used; the exporter adds .txt and .csv, and the finally block
            // removes both.
            var file = Path.Combine(Path.GetTempPath(), "pmc-clusters-" + Guid.NewGuid().ToString("N"));
            try
            {
                ClusterExporter.ExportClusterInfo(file, treeResult);
                // A cluster line names its representative in parentheses, members are
                // tab-indented, and a blank line precedes the Outliers section.
                Assert.Equal(new[] { "Cluster 0: (DE, Book)", "\tDE, Book", "\tDE, Game", "\tFR, Book", "", "Outliers", "\tFR, Game" }, File.ReadAllLines(file + ".txt"));
                var matrix = File.ReadAllLines(file + ".csv");
                Assert.Equal(";DE, Book;DE, Game;FR, Book;FR, Game", matrix[0]);
                // Row 2 is DE, Game (models[0,1]). The expected numbers are built by the same
                // string concatenation of doubles, so the test sets no number format of its own.
                Assert.Equal("DE, Game;" + 0.0 + ";" + 0.0 + ";" + 2.0 / 9 + ";" + (1 - 1.0 / 16), matrix[2]);

                // Outliers-only mode selects no representatives: the cluster line names none.
                treeResult.Representatives.Clear();
                ClusterExporter.ExportClusterInfo(file, treeResult);
                Assert.Equal("Cluster 0:", File.ReadLines(file + ".txt").First());
            }
            finally
            {
                // File.Delete does not throw for a missing file, so cleanup also works when the
                // export failed before writing.
                File.Delete(file + ".txt");
                File.Delete(file + ".csv");
            }
        }
    }
}
