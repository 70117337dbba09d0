using System.Linq;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.Converter;
using PMCubeExplorer.ProcessModel.Converter.ProcessTreeToPetriNetConverter;
using PMCubeExplorer.ProcessModel.ProcessTree;
using Xunit;
using Net = PMCubeExplorer.ProcessModel.PetriNet.PetriNet;
using Tree = PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree;

namespace PMCubeExplorer.Tests.ProcessModel
{
    public class ProcessTreeToPetriNetConverterTests
    {
        /// <summary>A process tree node of type T over the children.</summary>
        internal static T Node<T>(params IProcessTreeNode[] children) where T : AbstractProcessTreeNode, new()
        {
            var node = new T();
            node.Children.AddRange(children);
            return node;
        }

        [Fact]
        public void ConvertsSequenceChoiceParallelAndLoopIntoAPetriNet()
        {
            // a; (b x c); (d + e); loop(f, redo g)
            var tree = new Tree(Node<SequenceNode>(new LeafNode("a"),
                Node<ExclusiveChoiceNode>(new LeafNode("b"), new LeafNode("c")),
                Node<ParallelNode>(new LeafNode("d"), new LeafNode("e")),
                Node<LoopNode>(new LeafNode("f"), new LeafNode("g"))));
            var converter = new IProcessModelConverterPlugin[] { new ProcessTreeToPetriNetConverterPlugin() }
                .GetConverter(typeof(Tree), typeof(Net));

            var net = (Net)converter.Convert(tree);

            // 7 labelled and 6 silent transitions (a split and a join for each of choice,
            // parallel and loop); places: start, end, 3 in the sequence, 2 + 4 + 2 in the blocks.
            Assert.Equal(13, net.Transitions.Count);
            Assert.Equal(6, net.Transitions.Count(t => t.IsSilent));
            Assert.Equal(13, net.Places.Count);
            Assert.Equal(7, net.NumberOfActivities);
            Assert.Equal("abcdefg", string.Concat(net.UniqueEventIdentfiers.OrderBy(n => n)));
            Assert.Same(net.GetTransition("a"), net.StartPlace.OutTransitions.Single());
            Assert.Empty(net.StartPlace.InTransitions);
            Assert.Empty(net.EndPlace.OutTransitions);

            // The choice shares one place for both branches; the parallel split marks two.
            var choicePlace = net.GetTransition("b").InPlaces.Single();
            Assert.Same(choicePlace, net.GetTransition("c").InPlaces.Single());
            Assert.True(choicePlace.InTransitions.Single().IsSilent);
            var parallelSplit = net.GetTransition("d").InPlaces.Single().InTransitions.Single();
            Assert.True(parallelSplit.IsSilent);
            Assert.Equal(2, parallelSplit.OutPlaces.Count);
            Assert.Same(parallelSplit, net.GetTransition("e").InPlaces.Single().InTransitions.Single());

            // The redo g leads from after the body f back to before it; the loop's exit ends the net.
            var g = net.GetTransition("g");
            Assert.Same(net.GetTransition("f").OutPlaces.Single(), g.InPlaces.Single());
            Assert.Same(net.GetTransition("f").InPlaces.Single(), g.OutPlaces.Single());
            Assert.True(net.EndPlace.InTransitions.Single().IsSilent);
        }
    }
}
