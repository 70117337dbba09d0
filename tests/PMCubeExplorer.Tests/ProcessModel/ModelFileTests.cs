/*
 * Saves one model of each kind through the process-model plug-in for its file extension and reads
 * it back, checking that structure, counts, labels and object links survive. SaveAndLoad holds the
 * lookup, temporary file and label check shared by all five models, while the test method builds
 * each model and checks its kind-specific contents.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.CausalNet;
using PMCubeExplorer.ProcessModel.ChangeTree;
using PMCubeExplorer.ProcessModel.PetriNet;
using PMCubeExplorer.ProcessModel.ProcessMap;
using PMCubeExplorer.ProcessModel.ProcessTree;
using PMCubeExplorer.Tests.DataSelection;
using Xunit;
using Net = PMCubeExplorer.ProcessModel.PetriNet.PetriNet;
using Map = PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap;
using Tree = PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree;
using Causal = PMCubeExplorer.ProcessModel.CausalNet.CausalNet;

namespace PMCubeExplorer.Tests.ProcessModel
{
    public class ModelFileTests
    {
        /// <summary>
        /// Only models whose plug-in is listed here can be looked up by extension.
        /// </summary>
        private static readonly IProcessModelPlugin[] Plugins =
        {
            new PetriNetProcessModelPlugin(), new ProcessMapProcessModelPlugin(),
            new ProcessTreeProcessModelPlugin(), new CausalNetProcessModelPlugin(), new ChangeTreePlugin()
        };

        /// <summary>Saves the model through the plug-in of the extension and reads it back.</summary>
        private static T SaveAndLoad<T>(T model, string extension) where T : class, IProcessModel
        {
            var plugin = Plugins.GetPluginByFileExtension(extension);
            // The plug-in's model type must be exactly T, not a base or derived type.
            Assert.Equal(typeof(T), plugin.ModelType);
            // Appending the extension gives the plug-in a path ending in the extension it handles.
            var file = Path.GetTempFileName() + extension;
            try
            {
                // The label, with parentheses and a comma, is set on the caller's model, so the
                // caller's object is changed too.
                model.Label = "cell (1, 2)";
                plugin.Serialize(file, model);
                var loaded = (T)plugin.Deserialize(file);
                // The loaded model must be a new object, not the instance that was saved.
                Assert.NotSame(model, loaded);
                Assert.Equal("cell (1, 2)", loaded.Label);
                return loaded;
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void EachModelPluginSavesAModelAndReadsItBack()
        {
            var net = new Net { StartPlace = new Place(), EndPlace = new Place() };
            var a = new Transition("a");
            Net.LinkNodes(net.StartPlace, a);
            Net.LinkNodes(a, net.EndPlace);
            net.AddPlaces(new[] { net.StartPlace, net.EndPlace });
            net.AddTransition(a);
            var loadedNet = SaveAndLoad(net, ".pn");
            // Only the start and end places were added, so two places must come back.
            Assert.Equal(2, loadedNet.Places.Count);
            // Links are rebuilt between the loaded net's own objects, so the transition reached
            // from the start place is the one found by name.
            Assert.Same(loadedNet.GetTransition("a"), loadedNet.StartPlace.OutTransitions.Single());
            Assert.Same(loadedNet.EndPlace, loadedNet.GetTransition("a").OutPlaces.Single());

            var map = new Map();
            var x = new Activity { Name = "x", Frequency = 3 };
            var y = new Activity { Name = "y" };
            map.Activities.UnionWith(new[] { x, y });
            map.StartNodes.Add(x);
            // Only x is a start node; y keeps its default frequency while the edge and x both
            // carry 3.
            map.Edges.Add(new Edge(x, y) { Frequency = 3 });
            var loadedMap = SaveAndLoad(map, ".pm");
            var edge = loadedMap.Edges.Single();
            Assert.Same(loadedMap.GetNodeByEventName("x"), edge.From);
            Assert.Same(loadedMap.StartNodes.Single(), edge.From);
            Assert.Equal(3, edge.From.Frequency);
            Assert.Equal("y", ((Activity)edge.To).Name);

            var tree = new Tree(ProcessTreeToPetriNetConverterTests.Node<SequenceNode>(new LeafNode("a"),
                ProcessTreeToPetriNetConverterTests.Node<LoopNode>(new LeafNode("b"), new LeafNode("c"))));
            // Trees are compared by the printed form of their roots rather than by node identity.
            Assert.Equal(tree.RootNode.ToString(0), SaveAndLoad(tree, ".pt").RootNode.ToString(0));

            // A net over tasks s and e with start s and end e; both bindings carry the weight 2
            // checked after loading.
            var causal = new Causal(new[] { "s", "e" }, "s", "e");
            causal.AddOutgoingBinding("s", new HashSet<string> { "e" }, 2);
            causal.AddIncomingBinding("e", new HashSet<string> { "s" }, 2);
            var loadedCausal = SaveAndLoad(causal, ".cn");
            Assert.Equal(causal.ToString(), loadedCausal.ToString());
            Assert.Equal("e", loadedCausal.EndTask);
            Assert.Equal(2, loadedCausal.OutBindings["s"].Single().Value);

            // the change tree miner's shared prefix "a" and the case counts of its leaves; the traces
            // behind a node (next_instances) are not saved
            var changeTree = new ChangeTree();
            var prefix = new CTNode("a");
            // next_instances is filled before saving so that the null after loading shows it is
            // not written.
            prefix.next_instances.AddRange(LogMetricsTests.Cell("a b", "a b", "a c").SimpleEventLog.Keys);
            changeTree.root.children.Add(prefix);
            prefix.children.Add(new CTNode("b") { count = 2 });
            prefix.children.Add(new CTNode("c") { count = 1 });
            var loadedPrefix = SaveAndLoad(changeTree, ".ct").root.children.Single();
            // Children come back in their saved order with their case counts.
            Assert.Equal(new[] { "b:2", "c:1" }, loadedPrefix.children.Select(node => node.label + ":" + node.count));
            Assert.Null(loadedPrefix.next_instances);
        }
    }
}
