using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.Commons.Enumerations;
using PMCubeExplorer.ProcessDiscovery.ChangeTreeMiner;
using PMCubeExplorer.ProcessDiscovery.FlexibleHeuristicsMiner;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner;
using PMCubeExplorer.ProcessDiscovery.InductiveMinerV3;
using PMCubeExplorer.ProcessModel.CausalNet;
using PMCubeExplorer.ProcessModel.ChangeTree;
using PMCubeExplorer.ProcessModel.PetriNet;
using PMCubeExplorer.ProcessModel.ProcessMap;
using PMCubeExplorer.ProcessModel.ProcessTree;
using PMCubeExplorer.Tests.DataSelection;
using Xunit;

namespace PMCubeExplorer.Tests.Discovery
{
    public class MinerTests
    {
        /// <summary>
        /// 31 cases: a, then b or c, d and e in either order, f i repeated after g or h.
        /// </summary>
        private static readonly string[] Log = { "a b d e f i*10", "a c e d f i g f i*8", "a b e d f i h f i*7", "a c d e f i*6" };

        private static string Render(IProcessTreeNode node)
        {
            var leaf = node as LeafNode;
            return leaf != null ? leaf.EventName : node.Operator + "(" + string.Join(" ", node.Children.Select(Render)) + ")";
        }

        private static IEnumerable<string> Paths(CTNode node, string prefix)
        {
            var path = prefix + node.label + " ";
            return node.children.Count == 0 ? new[] { path + node.count } : node.children.SelectMany(child => Paths(child, path));
        }

        private static string Bindings(Dictionary<HashSet<string>, int> bindings)
        {
            return string.Join(" ", bindings.Select(binding => string.Join(",", binding.Key.OrderBy(task => task)) + ":" + binding.Value).OrderBy(text => text));
        }

        [Fact]
        public void InductiveMinerFindsTheSequenceChoiceParallelPairAndLoop()
        {
            var cell = LogMetricsTests.Cell(Log);
            Representativity quality;
            var tree = (ProcessTree)MinerPlugins.Mine("Inductive Miner", new InductiveMinerSettings(), cell, out quality);

            // one redo part per end activity, however many activities follow it
            Assert.Equal("Sequence(start a Exclusive Choice(b c) Parallel(d e) Loop(Sequence(f i) Exclusive Choice(g h)) end)", Render(tree.RootNode));
            Assert.Equal(Representativity.Representative, quality);

            // converted by the converter plug-in that PluginManager finds
            var net = (PetriNet)MinerPlugins.Mine("Inductive Miner", new InductiveMinerSettings { IsConvertToPetriNet = true }, cell, out quality);
            Assert.NotNull(net.GetTransition("i"));
        }

        [Fact]
        public void InductiveMinerFiltersACopyOfTheCellsLog()
        {
            var cell = LogMetricsTests.Cell("a b*8", "a c*1", "a d*1");
            var settings = new InductiveMinerSettings { IsFilterEventLogBeforeMining = true, FilterMinRatio = 0.15 };
            Representativity quality;
            var tree = (ProcessTree)MinerPlugins.Mine("Inductive Miner", settings, cell, out quality);

            Assert.Equal("Sequence(start a b end)", Render(tree.RootNode));
            // the cell keeps its 10 cases, enough for a possibly biased model
            Assert.Equal(3, cell.SimpleEventLog.Count);
            Assert.Equal(Representativity.PossiblyBiased, quality);
        }

        [Fact]
        public void InductiveMinerSplitsARareTraceThatCrossesAChoice()
        {
            // "b b d" crosses the choice between b and c d once its rare edges are filtered out
            var cell = LogMetricsTests.Cell("b*10", "c d*10", "b b d*1", "b r c d*5", "c d r b*5");
            Representativity quality;
            var tree = (ProcessTree)MinerPlugins.Mine("Inductive Miner", new InductiveMinerSettings(), cell, out quality);

            Assert.StartsWith("Sequence(start Loop(Exclusive Choice(b Sequence(c d)) r", Render(tree.RootNode));
        }

        [Fact]
        public void ChangeTreeMinerBuildsThePrefixTreeOrTheTreeAfterAnNGram()
        {
            var cell = LogMetricsTests.Cell(Log);
            Representativity quality;
            var tree = (ChangeTree)MinerPlugins.Mine("Change Tree Miner", new ChangeTreeMinerSettings(), cell, out quality);

            Assert.Equal(new[] { "root start a b d e f i end 1", "root start a b e d f i h f i end 1", "root start a c e d f i g f i end 1", "root start a c d e f i end 1" }, Paths(tree.root, ""));
            // a change tree counts no activities
            Assert.Equal(Representativity.PossiblyBiased, quality);

            // the operation mines with a clone of the settings; later edits leave it unchanged
            var settings = new ChangeTreeMinerSettings { UseNGram = true };
            settings.NGramLabels.Add("f");
            settings.NGramLabels.Add("i");
            settings.NGramLabels.Add("g");
            var accepted = settings.Clone();
            settings.NGramLabels.Add("f");
            tree = (ChangeTree)MinerPlugins.Mine("Change Tree Miner", accepted, cell, out quality);
            // "f i g" ends inside the suffix tree's edge "g f i end"
            Assert.Equal(new[] { "root f i end 0" }, Paths(tree.root, ""));

            settings.NGramLabels.Clear();
            settings.NGramLabels.Add("x");
            tree = (ChangeTree)MinerPlugins.Mine("Change Tree Miner", settings, cell, out quality);
            Assert.Empty(tree.root.children);
        }

        [Fact]
        public void FlexibleHeuristicsMinerFindsTheBindingsOfChoiceParallelPairAndLoop()
        {
            Representativity quality;
            var net = (CausalNet)MinerPlugins.Mine("Flexible Heuristics Miner", new FlexibleHeuristicsMinerSettings(), LogMetricsTests.Cell(Log), out quality);

            // b or c after a (d and e reached by long distance dependencies), d and e joined at f
            Assert.Equal("b,d,e:17 c,d,e:14", Bindings(net.OutBindings["a"]));
            Assert.Equal("d,e,g:8 d,e,h:7 d,e:16", Bindings(net.InBindings["f"]));
            Assert.Equal("f:8", Bindings(net.OutBindings["g"]));
            Assert.Equal("end,g:8 end,h:7 end:16", Bindings(net.OutBindings["i"]));
            Assert.Equal(Representativity.Representative, quality);

            // x -> t is below the absolute threshold and far below x's strongest follower u, but close
            // to t's strongest cause y: it stays as an extra cause.
            var causes = (CausalNet)MinerPlugins.Mine("Flexible Heuristics Miner", new FlexibleHeuristicsMinerSettings(), LogMetricsTests.Cell("x u*8", "x t*4", "y t*5"), out quality);
            Assert.Equal("t:4 u:8", Bindings(causes.OutBindings["x"]));
            Assert.Equal("x:4 y:5", Bindings(causes.InBindings["t"]));
        }

        [Fact]
        public void FuzzyMinerKeepsTheSignificantEdgesAndDropsTheParallelPairs()
        {
            var settings = MinerPlugins.FuzzySettings();
            Representativity quality;
            var map = (ProcessMap)MinerPlugins.Mine("Fuzzy Miner", settings, LogMetricsTests.Cell(Log), out quality);

            Assert.Equal("a>b a>c b>d c>e d>f e>f f>i g>f h>f i>end i>g i>h start>a", string.Join(" ", map.Edges.Select(edge => edge.From + ">" + edge.To).OrderBy(text => text)));
            Assert.Equal(Representativity.Representative, quality);
        }
    }
}
