/*
 * Checks the diff plug-ins that PluginManager finds. The two model diffs compare small hand-built
 * graphs and merge them into one graph whose nodes carry a diff state. The log diff merges the
 * transition systems of two cells' event logs, with case counts per cell, p-values and effect
 * sizes. Graph builds the input graphs, and State and Describe turn nodes or changes into one
 * sorted string, so the assertions do not depend on the order the algorithms return them in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Diff;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel.MergedATS;
using PMCubeExplorer.Tests.DataSelection;
using Xunit;

namespace PMCubeExplorer.Tests.Diff
{
    public class DiffTests
    {
        /// <summary>
        /// A graph as the process map converter makes it: a node per activity ("name:type" for
        /// another type) and an edge node "x->y" linked between its ends.
        /// </summary>
        private static Graph Graph(string activities, params string[] edges)
        {
            // Each space-separated item becomes a node, and an item without a colon gets the type
            // Activity, so "C:Cluster" is node C of type Cluster.
            var nodes = activities.Split(' ').Select(item => item.Split(':'))
                .Select(item => new TGraphNode(item[0], item.Length > 1 ? item[1] : "Activity")).ToList();
            var links = new List<Tuple<TGraphNode, TGraphNode>>();
            foreach (var identifier in edges)
            {
                // Both ends are looked up by identifier among the nodes built so far, and First
                // throws if an edge names an activity that is not in the list.
                var ends = identifier.Split("->").Select(end => nodes.First(node => node.Identifier == end)).ToList();
                var edge = new TGraphNode(identifier, "Edge") { IsEdge = true };
                nodes.Add(edge);
                // The edge is a node of its own between its ends: one link runs from the source to
                // the edge and one from the edge to the target.
                links.Add(Tuple.Create(ends[0], edge));
                links.Add(Tuple.Create(edge, ends[1]));
            }
            // The first activity becomes the graph's start node.
            return new Graph("g", nodes, links, nodes[0], typeof(object));
        }

        [Fact]
        public void EachModelDiffPluginGivesTheChangesAndTheMergedGraph()
        {
            // the program's plug-ins (DiffCommands.InitPlugins picks the default one by the setting)
            var plugins = PluginManager.Instance.GetPlugins<IDiffPlugin>().ToList();
            // Three diff plug-ins are expected, and the two tests reach all three by name.
            Assert.Equal(3, plugins.Count);
            Assert.Equal("Better Snapshot", plugins.GetPluginByName(PMCubeExplorer.Diff.Properties.Settings.Default.DefaultDiffPlugin).Name);

            foreach (var name in new[] { "Better Snapshot", "Snapshot" })
            {
                var g1 = Graph("A B C", "A->B", "B->C");
                // From g1 to g2, B is gone, C keeps its identifier but its type changes to
                // Cluster, D is new, and both of g1's edges are replaced.
                var g2 = Graph("A C:Cluster D", "A->C", "C->D");
                var diff = (IModelDiffAlgorithm)plugins.GetPluginByName(name).CreateInstance();

                var changes = diff.Compare(g1, g2);
                // Ordinal order puts "B->C=Deleted" before "B=Deleted", because '-' sorts below
                // '='.
                Assert.Equal("A->B=Deleted A->C=Added B->C=Deleted B=Deleted C->D=Added C=Changed D=Added", Describe(changes.Select(change => change.Key.Identifier + "=" + change.Value)));

                var merged = diff.ApplyChangeLog(g1, g2, changes);
                Assert.Equal("A->C=Added A=Unchanged C->D=Added C=Changed D=Added", Describe(merged.GetExistingNodes().Select(State)));
                // C is filtered out, so this check holds whether or not the changed node is also
                // listed among the deprecated ones.
                Assert.Equal("A->B=Deleted B->C=Deleted B=Deleted", Describe(merged.GetDeprecatedNodes().Where(node => node.Identifier != "C").Select(State)));
                Assert.Equal("Cluster", merged.GetExistingElement("C").Type);
                Assert.Contains(merged.GetExistingElement("A->C"), merged.GetExistingElement("A").GetOutgoing());
                // Same checks identity: the merged C links to the merged edge object itself, not
                // to an equal copy.
                Assert.Same(merged.GetExistingElement("C->D"), merged.GetExistingElement("C").GetOutgoing().Single());
                // the compared graphs stay as they were
                Assert.All(g1.GetAllNodes().Concat(g2.GetAllNodes()), node => Assert.Equal(TGraphNode.DiffStates.Unchanged, node.DiffStatus));
                Assert.Equal("C->D", g2.GetExistingElement("C").GetOutgoing().Single().Identifier);
            }
        }

        private static string State(TGraphNode node)
        {
            return node.Identifier + "=" + node.DiffStatus;
        }

        private static string Describe(IEnumerable<string> states)
        {
            // Ordinal sorting fixes one order for the strings, whatever order the diff yields them
            // in.
            return string.Join(" ", states.OrderBy(item => item, StringComparer.Ordinal));
        }

        [Fact]
        public void LogDiffMergesTheTransitionSystemsOfTwoCellsWithPValuesAndEffectSizes()
        {
            // The log diff compares the SimpleEventLog of each cell and returns the merged
            // transition system.
            var diff = (ILogDiffAlgorithm)PluginManager.Instance.GetPluginByName<IDiffPlugin>("Log diff comparison").CreateInstance();
            // Cell one has four cases and cell two has two; b directly follows a in three of cell
            // one's cases and in none of cell two's.
            var cell1 = LogMetricsTests.Cell("a@0 b@10 c@40", "a@0 b@30 c@40", "a@0 b@5 c@6", "a@0 c@9");
            var cell2 = LogMetricsTests.Cell("a@0 c@50 b@60", "a@0 c@90");

            var merged = (MergedATS)diff.Compare(cell1.SimpleEventLog, cell2.SimpleEventLog);

            Assert.Equal(new[] { "", "a", "b", "c", "end", "start" }, merged.States.Select(state => state.Name).OrderBy(name => name));
            Assert.Equal(8, merged.Transitions.Count);
            // every case passes the start state; an annotation maps 1 (passed) and 0 to numbers of cases
            Assert.Equal(new Dictionary<double, int> { { 1, 4 } }, merged.StartState.Annotation1);
            Assert.Equal(new Dictionary<double, int> { { 1, 2 } }, merged.StartState.Annotation2);
            var ab = merged.Transitions.Single(t => t.From.Name == "a" && t.Activity == "b");
            Assert.Equal(new Dictionary<double, int> { { 1, 3 }, { 0, 1 } }, ab.Annotation1);
            Assert.Equal(new Dictionary<double, int> { { 0, 2 } }, ab.Annotation2);
            Assert.Equal(0.058, ab.StatisticalPValue, 3);
            // Pass rates are 3/4 against 0/2: the difference is 0.75, the pooled sample variance
            // is (0.75 + 0)/(4 + 2 − 2) = 0.1875, and 0.75/√0.1875 = √3.
            Assert.Equal(Math.Sqrt(3), ab.EffectSize, 6);
            // a transition of the second cell only: none of the first cell's four cases took it
            var cb = merged.Transitions.Single(t => t.From.Name == "c" && t.Activity == "b");
            Assert.Equal(new Dictionary<double, int> { { 0, 4 } }, cb.Annotation1);
            Assert.Equal(new Dictionary<double, int> { { 1, 1 }, { 0, 1 } }, cb.Annotation2);
            // Pass rates are 0/4 against 1/2: the difference is −0.5, the pooled variance is (0 +
            // 0.5)/4 = 0.125, and −0.5/√0.125 = −√2.
            Assert.Equal(-Math.Sqrt(2), cb.EffectSize, 6);
            var b = merged.States.Single(state => state.Name == "b");
            // State b is passed by 3 of 4 cases and by 1 of 2 ("a c b"): the difference is 0.25,
            // and (0.75 + 0.5)/4 = 0.3125 is the pooled variance.
            Assert.Equal(0.25 / Math.Sqrt(0.3125), b.EffectSize, 6);
            // Only a range is checked for this p-value.
            Assert.InRange(b.StatisticalPValue, 0.1, 1);

            // a loop passes state a and the transition a -> b twice, the case counts once
            var looped = (MergedATS)diff.Compare(LogMetricsTests.Cell("a b a b").SimpleEventLog, cell2.SimpleEventLog);
            Assert.Equal(new Dictionary<double, int> { { 1, 1 } }, looped.States.Single(state => state.Name == "a").Annotation1);
            Assert.Equal(new Dictionary<double, int> { { 1, 1 } }, looped.Transitions.Single(t => t.From.Name == "a" && t.Activity == "b").Annotation1);
        }
    }
}
