using System.Linq;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ConformanceChecking;
using PMCubeExplorer.ConformanceChecking.PetriNet;
using PMCubeExplorer.ConformanceChecking.ProcessMap;
using PMCubeExplorer.ConformanceChecking.ProcessTree;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.PetriNet;
using PMCubeExplorer.ProcessModel.ProcessMap;
using PMCubeExplorer.ProcessModel.ProcessTree;
using PMCubeExplorer.Tests.DataSelection;
using Xunit;
using static PMCubeExplorer.Tests.ProcessModel.ProcessTreeToPetriNetConverterTests;
using Net = PMCubeExplorer.ProcessModel.PetriNet.PetriNet;
using Map = PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap;
using Tree = PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree;

namespace PMCubeExplorer.Tests.Conformance
{
    /// <summary>
    /// The fitness operations' Execute names WPF's ProgressIndicator: these tests run its step for
    /// one cell, with the plug-in that the operation finds.
    /// </summary>
    public class ConformanceCheckingTests
    {
        private static readonly string[] Labels = { "start", "a", "b", "c", "end" };

        /// <summary>The operations' step per cell: the plug-in of the model's type checks the model against the cell's log.</summary>
        private static IConformanceCheckingResult Fitness(IProcessModel model, LogMetrics metrics)
        {
            IConformanceCheckingPlugin plugin = PluginManager.Instance.GetPlugins<IConformanceCheckingPlugin>().GetPluginByModel(model);
            return plugin.CreateAlgorithm().CalculateFitness(metrics.SimpleEventLog, model);
        }

        /// <summary>start a b c end in sequence; a silent transition may skip b.</summary>
        private static Net SkippableNet()
        {
            var net = new Net { StartPlace = new Place(), EndPlace = new Place() };
            var places = new[] { net.StartPlace, new Place(), new Place(), new Place(), new Place(), net.EndPlace };
            for (int i = 0; i < Labels.Length; i++)
            {
                var transition = new Transition(Labels[i]);
                Net.LinkNodes(places[i], transition);
                Net.LinkNodes(transition, places[i + 1]);
                net.AddTransition(transition);
            }
            var skip = new Transition(string.Empty);
            Net.LinkNodes(places[2], skip);
            Net.LinkNodes(skip, places[3]);
            net.AddTransition(skip);
            net.AddPlaces(places);
            return net;
        }

        [Fact]
        public void EachCellsModelIsCheckedAgainstItsLogByThePluginOfItsModelType()
        {
            var metrics = LogMetricsTests.Cell("a b c", "a b c", "a c", "b c");

            // Each trace also produces the token on the start place and consumes the one on the end
            // place. Twice start a b c end: 6 tokens consumed and produced each; a c: the silent
            // skip fires, 6 each; b c: b misses the token that a should have left, and the token
            // after start remains: 5 each. Fitness = (2 - 1/23 - 1/23) / 2.
            var net = SkippableNet();
            var replay = (PetriNetConformanceCheckingResult)Fitness(net, metrics);
            Assert.Equal(23, replay.ProducedTokensTotal);
            Assert.Equal(23, replay.ConsumedTokensTotal);
            Assert.Equal(1, replay.MissingTokensTotal[net.GetTransition("b").InPlaces.Single()]);
            Assert.Equal(1, replay.MissingTokensTotal.CountTokens());
            Assert.Equal(1, replay.RemainingTokensTotal[net.GetTransition("a").InPlaces.Single()]);
            Assert.Equal(1, replay.RemainingTokensTotal.CountTokens());
            Assert.Equal(1 - 1.0 / 23, replay.Fitness, 12);

            // start -> a -> b -> c -> end and a -> c: only b after start deviates; 18 events.
            var map = new Map();
            var nodes = Labels.Select(label => new Activity { Name = label }).ToArray();
            map.Activities.UnionWith(nodes);
            for (int i = 0; i < nodes.Length - 1; i++)
            {
                map.Edges.Add(new Edge(nodes[i], nodes[i + 1]));
            }
            map.Edges.Add(new Edge(nodes[1], nodes[3]));
            var deviations = (ProcessMapConformanceCheckingResult)Fitness(map, metrics);
            Assert.Equal(18, deviations.TotalEventCount);
            Assert.Equal(1, deviations.TotalDeviationCount);
            Assert.Equal(18.0 / 19, deviations.Fitness, 12);

            // start -> a -> (b, c) -> end with b and c in one cluster: events that stay in the cluster
            // do not deviate, only b c entering it after start does.
            var clustered = new Map();
            var activities = new[] { new Activity { Name = "start" }, new Activity { Name = "a" }, new Activity { Name = "end" } };
            var cluster = new Cluster();
            cluster.Activities.UnionWith(new[] { new Activity { Name = "b" }, new Activity { Name = "c" } });
            clustered.Activities.UnionWith(activities);
            clustered.Clusters.Add(cluster);
            clustered.Edges.Add(new Edge(activities[0], activities[1]));
            clustered.Edges.Add(new Edge(activities[1], cluster));
            clustered.Edges.Add(new Edge(cluster, activities[2]));
            Assert.Equal(1, ((ProcessMapConformanceCheckingResult)Fitness(clustered, metrics)).TotalDeviationCount);

            // start; a; (silent x b); c; end: b c misses a (1 of 3 expected besides start and end),
            // the other traces fit: (1 + 1 + 1 + 5/6) / 4.
            var sequence = Node<SequenceNode>(new LeafNode("start"), new LeafNode("a"),
                Node<ExclusiveChoiceNode>(new LeafNode(string.Empty), new LeafNode("b")), new LeafNode("c"), new LeafNode("end"));
            var treeResult = (ProcessTreeConformanceCheckingResult)Fitness(new Tree(sequence), metrics);
            Assert.Equal(20, treeResult.TotalConformance.ExpectedEventCount);
            Assert.Equal(1, treeResult.TotalConformance.MissingEvents[sequence.Children[1]]["a"]);
            Assert.Equal(1, treeResult.TotalConformance.MissingEventCount);
            Assert.Equal(0, treeResult.TotalConformance.UnexpectedEventsCount);
            Assert.Equal(23.0 / 24, treeResult.Fitness, 12);
        }

        [Fact]
        public void ProcessTreeCheckChargesEveryEventOnceAndLeavesTheLogAsItWas()
        {
            // start; (a; b); end over start a b a end: the second a comes after b's split and is unexpected.
            var nested = new Tree(Node<SequenceNode>(new LeafNode("start"), Node<SequenceNode>(new LeafNode("a"), new LeafNode("b")), new LeafNode("end")));
            Assert.Equal(1, ((ProcessTreeConformanceCheckingResult)Fitness(nested, LogMetricsTests.Cell("a b a"))).TotalConformance.UnexpectedEventsCount);

            // A leaf as the root gets the log's own trace: start and end are unexpected, the trace stays whole.
            var metrics = LogMetricsTests.Cell("a");
            var leaf = (ProcessTreeConformanceCheckingResult)Fitness(new Tree(new LeafNode("a")), metrics);
            Assert.Equal(2, leaf.TotalConformance.UnexpectedEventsCount);
            Assert.Equal(3, metrics.SimpleEventLog.Keys.Single().Count);

            // start; end expects nothing besides start and end: a is unexpected, nothing is missing.
            Assert.Equal(0.5, Fitness(new Tree(Node<SequenceNode>(new LeafNode("start"), new LeafNode("end"))), LogMetricsTests.Cell("a")).Fitness, 12);
        }

        [Fact]
        public void TheReferenceModelIsCheckedAgainstTheLogOfEveryCellThatHasAModel()
        {
            // CalculateFitnessToSelectedCellOperation: the cell's own model only decides whether
            // the cell is checked; the plug-in is the reference model's.
            var reference = SkippableNet();
            IProcessModel[,] models = { { new Map(), null, new Tree(new LeafNode("a")) } };
            LogMetrics[,] logs = { { LogMetricsTests.Cell("a b c"), LogMetricsTests.Cell("a b c"), LogMetricsTests.Cell("b c") } };

            var results = new IConformanceCheckingResult[1, 3];
            for (int y = 0; y < 3; y++)
            {
                if (models[0, y] != null)
                {
                    results[0, y] = Fitness(reference, logs[0, y]);
                }
            }

            Assert.Equal(1.0, results[0, 0].Fitness);
            Assert.Null(results[0, 1]);
            Assert.Equal(0.8, results[0, 2].Fitness, 12);
            Assert.IsType<PetriNetConformanceCheckingResult>(results[0, 2]);
        }
    }
}
