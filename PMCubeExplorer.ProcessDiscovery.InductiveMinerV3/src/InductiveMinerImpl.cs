/*
 * Builds a process tree from an event log by recursive divide and conquer, and can turn the tree
 * into a Petri net. GenerateModel can first drop rare traces from a copy of the log, then hands
 * the log to CalculateProcessTreeRec. Each recursion step builds fresh metrics and a dependency
 * graph, then tries the exclusive, sequence, parallel and loop cuts in that order. The first
 * non-trivial cut picks the operator node, and the log is split into one sublog per partition,
 * which is mined recursively. Each cut starts from seed partitions that MergePartitionsRec joins
 * pairwise under a cut-specific condition; CreateLeaf handles graphs that no cut divides.
 */
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessDiscovery.InductiveMinerV3.Model;
using PMCubeExplorer.ProcessDiscovery.Model;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.Converter;
using PMCubeExplorer.ProcessModel.PetriNet;
using PMCubeExplorer.ProcessModel.ProcessTree;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PMCubeExplorer.ProcessDiscovery.InductiveMinerV3
{
    /// <summary>
    /// Inductive miner configured by InductiveMinerSettings, which supply the trace filter ratio,
    /// the infrequent-behavior threshold and the Petri net conversion switch.
    /// </summary>
    public class InductiveMinerImpl : AbstractMiner<InductiveMinerSettings>
    {
        public InductiveMinerImpl(InductiveMinerSettings settings) : base(settings) { }

        /// <summary>
        /// Only LogMetrics are accepted; any other ILogMetrics type ends in NotSupportedException.
        /// </summary>
        public override IProcessModel GenerateModel(ILogMetrics metrics)
        {
            if (metrics is LogMetrics)
            {
                SimpleEventLog log = ((LogMetrics)metrics).SimpleEventLog;
                if (base.Settings.IsFilterEventLogBeforeMining)
                {
                    // A copy is filtered: the cell's log stays whole for its quality rating and
                    // later operations.
                    log = new SimpleEventLog(log.Semantics);
                    foreach (var variant in ((LogMetrics)metrics).SimpleEventLog)
                    {
                        log.Add(variant.Key, variant.Value);
                    }
                    log.FilterRareTraces(base.Settings.FilterMinRatio);
                }
                // The first pass starts at depth 0 without edge filtering; edge filtering only
                // comes in through CreateLeaf.
                IProcessTreeNode root = this.CalculateProcessTreeRec(log, 0, false);
                ProcessModel.ProcessTree.ProcessTree tree = new ProcessModel.ProcessTree.ProcessTree(root);

                if (base.Settings.IsConvertToPetriNet)
                {
                    // The converter from process tree to Petri net is looked up among the plugins,
                    // and its result is returned in place of the tree.
                    IConverter converter = Commons.Plugin.PluginManager.Instance.GetPlugins<IProcessModelConverterPlugin>().GetConverter(typeof(ProcessModel.ProcessTree.ProcessTree), typeof(PetriNet));
                    return converter.Convert(tree);
                }

                return tree;
            }

            throw new NotSupportedException("unsupported log metrics type: " + metrics.GetType());
        }

        /// <summary>
        /// Each sublog needs its own metrics, because the dependency graph and every cut condition
        /// read the counts of the log currently being mined.
        /// </summary>
        private LogMetrics CalculateMetrics(SimpleEventLog eventLog)
        {
            LogMetrics metrics = new LogMetrics();
            metrics.Init(eventLog);
            return metrics;
        }

        /// <summary>
        /// Fallback model: a loop node whose first child is a leaf with an empty name, followed by
        /// one leaf per graph node, so the activities are kept without any order between them.
        /// </summary>
        private static IProcessTreeNode CreateFlowerModel(DependencyGraph graph)
        {
            LoopNode rootNode = new LoopNode();
            rootNode.Children.Add(new LeafNode(string.Empty));

            foreach (DependencyGraphNode node in graph.Nodes)
            {
                rootNode.Children.Add(new LeafNode(node.Name));
            }

            return rootNode;
        }

        /// <summary>
        /// Returns the subtree for one log. When filterGraph is true, the graph is rebuilt after
        /// weak direct-follows edges are dropped. The metrics object is changed in place by that
        /// filtering, so the cuts below see the filtered counts.
        /// </summary>
        private IProcessTreeNode CalculateProcessTreeRec(SimpleEventLog eventLog, int depth, bool filterGraph)
        {
            LogMetrics eventLogMetrics = this.CalculateMetrics(eventLog);
            DependencyGraph graph = MinerUtil.CreateDependencyGraph(eventLogMetrics);
            if (filterGraph)
            {
                graph = this.FilterInfrequentEdges(graph, eventLogMetrics);
            }

            Cut cut = null;
            IProcessTreeNode resultNode = null;
            List<SimpleEventLog> logs = null;
            // A single activity needs no cut, but CreateLeaf may still replace it by a flower
            // model.
            if (graph.Nodes.Count == 1)
            {
                return this.CreateLeaf(graph, eventLogMetrics, filterGraph);
            }
            else if ((cut = CutXor(graph, eventLogMetrics)) != null && cut.IsNonTrivial)
            {
                logs = this.SplitLog(cut, eventLog, this.SplitXor);
                resultNode = new ExclusiveChoiceNode();
            }
            else if ((cut = this.CutSequence(graph, eventLogMetrics)) != null && cut.IsNonTrivial)
            {
                logs = this.SplitLog(cut, eventLog, this.SplitSequence);
                resultNode = new SequenceNode();
            }
            else if ((cut = this.CutParallel(graph, eventLogMetrics)) != null && cut.IsNonTrivial)
            {
                logs = this.SplitLog(cut, eventLog, this.SplitParallel);
                resultNode = new ParallelNode();
            }
            else if ((cut = this.CutLoop(graph, eventLogMetrics)) != null && cut.IsNonTrivial)
            {
                logs = this.SplitLog(cut, eventLog, this.SplitLoop);
                resultNode = new LoopNode();
            }
            else
            {
                return this.CreateLeaf(graph, eventLogMetrics, filterGraph);
            }

            // Empty sublogs are skipped, so an operator node can end with fewer children than its
            // cut had partitions. Children are mined without filtering, so each child gets its own
            // unfiltered first attempt.
            foreach (SimpleEventLog log in logs)
            {
                if (!log.IsEmpty())
                {
                    IProcessTreeNode node = this.CalculateProcessTreeRec(log, depth + 1, false);
                    resultNode.Children.Add(node);
                }
            }

            return resultNode;
        }

        /// <summary>
        /// For one node, the average trace length decides the result. With a threshold of 0.2, an
        /// average of 1.5 gives 0.5 and so a flower model, while 1.1 gives 0.1 and so a plain leaf.
        /// For several nodes, the same log is mined once more with edge filtering. A graph that
        /// still has no cut after filtering becomes a flower model, which ends the retrying.
        /// </summary>
        private IProcessTreeNode CreateLeaf(DependencyGraph graph, LogMetrics metrics, bool wasInfrequentBehaviorHandled)
        {
            if (graph.Nodes.Count == 1)
            {
                string name = graph.Nodes.ToList()[0].Name;
                double avgTraceLength = metrics.SimpleEventLog.AverageTraceLength();
                if (Math.Abs(1.0 - avgTraceLength) > base.Settings.InfrequentBehaviorThreshold)
                {
                    return CreateFlowerModel(graph);
                }
                else
                {
                    return new LeafNode(name);
                }
            }
            else
            {
                if (!wasInfrequentBehaviorHandled)
                {
                    // The depth of -1 is passed here; filterGraph is true, so the second pass
                    // filters edges before looking for cuts.
                    return this.CalculateProcessTreeRec(metrics.SimpleEventLog, -1, true);
                }
                else
                {
                    return CreateFlowerModel(graph);
                }
            }
        }

        /// <summary>
        /// The cutoff is relative to the strongest direct-follows count. With a maximum of 50 and a
        /// threshold of 0.1, every pair counted below 5 is set to 0 before the graph is rebuilt
        /// from the changed metrics.
        /// </summary>
        private DependencyGraph FilterInfrequentEdges(DependencyGraph graph, LogMetrics metrics)
        {
            double maxValue = metrics.DirectFollowers.MaxValue();
            double infrequentBehaviorThreshold = base.Settings.InfrequentBehaviorThreshold * maxValue;
            foreach (string t1 in metrics.Tasks)
            {
                foreach (string t2 in metrics.Tasks)
                {
                    if (metrics.DirectFollowers.GetValue(t1, t2) < infrequentBehaviorThreshold)
                    {
                        metrics.DirectFollowers.SetValue(t1, t2, 0);
                    }
                }
            }

            return MinerUtil.CreateDependencyGraph(metrics);
        }

        /// <summary>
        /// Seeds a start partition with all start nodes, one singleton per node that is neither
        /// start nor end, and an end partition with all end nodes. These are merged until the
        /// remaining partitions can reach each other in one direction only, and then they are
        /// ordered by the comparer.
        /// </summary>
        private Cut CutSequence(DependencyGraph graph, LogMetrics metrics)
        {
            Cut cut = new Cut();
            Partition startPartition = new Partition();
            Partition endPartition = new Partition();

            cut.Add(startPartition);
            foreach (DependencyGraphNode node in graph.Nodes)
            {
                if (node.IsStartNode)
                {
                    startPartition.Add(node);
                }
                if (node.IsEndNode)
                {
                    endPartition.Add(node);
                }
                if (!node.IsStartNode && !node.IsEndNode)
                {
                    cut.Add(new Partition(node));
                }
            }
            cut.Add(endPartition);

            // A node that is both start and end cannot sit in the first and last parts of a
            // sequence, so no sequence cut is possible.
            if (startPartition.Intersect(endPartition).ToList().Count > 0)
            {
                return Cut.CreateTrivial(graph); //early exit: node in start and end
            }

            this.MergePartitionsRec(cut, metrics, SequenceMergeCondition);

            // The sorted order matters: SplitSequence assigns events by partition index, and
            // children are appended to the sequence node in that order.
            PartitionSequenceComparer comparer = new PartitionSequenceComparer(metrics);
            cut.Sort(comparer);

            return cut;
        }

        /// <summary>
        /// Merges the first pair (i, j) that satisfies cond, with p1 absorbing p2, and then
        /// restarts from scratch, because removing p2 shifts the indices. The process ends when no
        /// ordered pair satisfies cond. Each merge adds one level of recursion, so the depth is
        /// bounded by the number of partitions.
        /// </summary>
        private void MergePartitionsRec(Cut cut, LogMetrics metrics, MergeCondition cond)
        {
            for (int i = 0; i < cut.Count; i++)
            {
                for (int j = 0; j < cut.Count; j++)
                {
                    if (i != j)
                    {
                        Partition p1 = cut[i];
                        Partition p2 = cut[j];
                        if (cond(p1, p2, metrics))
                        {
                            p1.UnionWith(p2);
                            cut.Remove(p2);
                            this.MergePartitionsRec(cut, metrics, cond);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Partitions that reach each other both ways, or neither way, cannot be ordered in a
        /// sequence, so they are joined.
        /// </summary>
        private bool SequenceMergeCondition(Partition p1, Partition p2, LogMetrics metrics)
        {
            return (Utils.PathExists(p1, p2, metrics) && Utils.PathExists(p2, p1, metrics)) ||
                    (!Utils.PathExists(p1, p2, metrics) && !Utils.PathExists(p2, p1, metrics));
        }

        /// <summary>
        /// The body partition holds every start and end node, plus everything reachable from start
        /// nodes that are not also end nodes without passing an end node. Redo partitions are grown
        /// from the followers of each end node. The cut is trivial if any node stays unassigned, or
        /// if a redo partition overlaps the body. The body is placed at index 0, so SplitLoop and
        /// the loop node see it first.
        /// </summary>
        private Cut CutLoop(DependencyGraph graph, LogMetrics metrics)
        {
            Partition startPartition = new Partition(graph.StartNodes.ToList());
            startPartition.UnionWith(graph.EndNodes);

            // Nodes not yet claimed by the body or a redo part; any leftover means the graph is
            // not a loop.
            HashSet<DependencyGraphNode> remainingNodes = new HashSet<DependencyGraphNode>(graph.Nodes);
            foreach (DependencyGraphNode startNode in graph.StartNodes)
            {
                if (!startNode.IsEndNode)
                {
                    foreach (DependencyGraphNode follower in startNode.Followers.Keys)
                    {
                        this.CollectNodesOnPathRec(follower, startPartition, CollectNodesOnMainPathCondition);
                    }
                }
            }
            remainingNodes.ExceptWith(startPartition);

            Cut cut = new Cut();
            foreach (DependencyGraphNode endNode in graph.EndNodes)
            {
                Partition endPartition = new Partition();
                foreach (DependencyGraphNode follower in endNode.Followers.Keys)
                {
                    // Redo parts are collected from the followers of end activities, stopping at
                    // start activities.
                    this.CollectNodesOnPathRec(follower, endPartition, CollectNodesOnBackPathCondition);
                }
                // An end node whose followers all fail the back-path condition adds no redo
                // partition.
                if (endPartition.Count > 0)
                {
                    cut.Add(endPartition);
                    remainingNodes.ExceptWith(endPartition);
                }
            }

            if (remainingNodes.Count > 0)
            {
                return Cut.CreateTrivial(graph); //early exit
            }

            // Redo partitions connected in either direction become one redo part.
            this.MergePartitionsRec(cut, metrics, LoopMergeCondition);

            foreach (Partition partition in cut)
            {
                if (partition.Intersect(startPartition).ToList().Count > 0)
                {
                    return Cut.CreateTrivial(graph);
                }
            }

            // insert start partition at first position
            cut.Insert(0, startPartition);
            return cut;
        }

        /// <summary>
        /// Joins two redo partitions when either can reach the other.
        /// </summary>
        private bool LoopMergeCondition(Partition p1, Partition p2, LogMetrics metrics)
        {
            return Utils.PathExists(p1, p2, metrics) || Utils.PathExists(p2, p1, metrics);
        }

        /// <summary>
        /// Depth-first collection. The Contains check stops cycles, and a node that fails cond is
        /// neither added nor explored past.
        /// </summary>
        private void CollectNodesOnPathRec(DependencyGraphNode currentNode, Partition partition, CollectNodeCondition cond)
        {
            if (!partition.Contains(currentNode) && cond(currentNode))
            {
                partition.Add(currentNode);
                foreach (DependencyGraphNode follower in currentNode.Followers.Keys)
                {
                    this.CollectNodesOnPathRec(follower, partition, cond);
                }
            }
        }

        /// <summary>
        /// Keeps the body walk from crossing into end activities.
        /// </summary>
        private bool CollectNodesOnMainPathCondition(DependencyGraphNode node)
        {
            return !node.IsEndNode;
        }

        /// <summary>
        /// Keeps a redo walk from crossing back into start activities.
        /// </summary>
        private bool CollectNodesOnBackPathCondition(DependencyGraphNode node)
        {
            return !node.IsStartNode;
        }

        /// <summary>
        /// Seeds one partition per start node from XorCutVisitor. Partitions that overlap, or reach
        /// each other both ways, are merged. The cut is never null; whether it is usable depends on
        /// IsNonTrivial.
        /// </summary>
        private Cut CutXor(DependencyGraph graph, LogMetrics metrics)
        {
            Cut cut = new Cut();
            foreach (DependencyGraphNode node in graph.StartNodes)
            {
                XorCutVisitor visitor = new XorCutVisitor();
                node.Accept(visitor);
                cut.Add(visitor.CurrentPartition);
            }

            this.MergePartitionsRec(cut, metrics, XorMergeCondition);

            return cut;
        }

        private bool XorMergeCondition(Partition p1, Partition p2, LogMetrics metrics)
        {
            return !p1.Intersect(p2).IsEmpty()
                    || (Utils.PathExists(p1, p2, metrics) && Utils.PathExists(p2, p1, metrics));
        }

        /// <summary>
        /// Starts from singleton partitions and merges any two that have a node pair not directly
        /// following each other in both directions. The result is then checked so that every
        /// cross-partition pair follows each other both ways.
        /// </summary>
        private Cut CutParallel(DependencyGraph graph, LogMetrics metrics)
        {
            // Two nodes with a length-two loop between them are left to the loop cut rather than
            // split as concurrent.
            if (graph.Nodes.Count == 2 && Utils.Length2LoopExists(graph.Nodes.ToArray()[0], graph.Nodes.ToArray()[1], metrics))
            {
                return Cut.CreateTrivial(graph); //early exit if there are two partitions and a length-two-loop between them
            }

            Cut cut = Cut.CreateSingleNodePartitions(graph);
            this.MergePartitionsRec(cut, metrics, ParallelMergeCondition);

            foreach (Partition p1 in cut)
            {
                foreach (Partition p2 in cut)
                {
                    if (p1 != p2)
                    {
                        foreach (DependencyGraphNode n1 in p1)
                        {
                            foreach (DependencyGraphNode n2 in p2)
                            {
                                if (!(n1.Followers.Keys.Contains(n2)
                                        && n2.Followers.Keys.Contains(n1)))
                                {
                                    return Cut.CreateTrivial(graph);
                                }
                            }
                        }
                    }
                }
            }

            return cut;
        }

        /// <summary>
        /// A single pair of nodes lacking a direct-follows edge in either direction is enough to
        /// merge the two partitions.
        /// </summary>
        private bool ParallelMergeCondition(Partition p1, Partition p2, LogMetrics metrics)
        {
            foreach (DependencyGraphNode n1 in p1)
            {
                foreach (DependencyGraphNode n2 in p2)
                {
                    if (!(n1.Followers.Keys.Contains(n2)
                            && n2.Followers.Keys.Contains(n1)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Each distinct trace is split into one subtrace per partition, and events outside their
        /// partition are trimmed and counted on the console. Each subtrace then goes to the sublog
        /// with the same index.
        /// </summary>
        private List<SimpleEventLog> SplitLog(Cut cut, SimpleEventLog log, SplitFunction split)
        {
            List<SimpleEventLog> splittedLogs = this.InitEventLogList(cut);

            foreach (SimpleTrace currentTrace in log.Keys)
            {
                List<SimpleTrace> splittedTraces = this.InitTraceList(cut);
                split(cut, currentTrace, splittedTraces);

                int deletedEvents = this.AlignSubtracesToPartitions(cut, splittedTraces);
                if (deletedEvents > 0)
                {
                    Console.WriteLine("filtered events: " + deletedEvents);
                }

                AddSplittedTracesToLogs(log, splittedLogs, currentTrace, splittedTraces);
            }

            return splittedLogs;
        }

        /// <summary>
        /// Each non-empty subtrace is added with the original trace's value from the log, so
        /// sublogs keep the weight of the trace they came from.
        /// </summary>
        private static void AddSplittedTracesToLogs(SimpleEventLog log, List<SimpleEventLog> splittedLogs, SimpleTrace currentTrace, List<SimpleTrace> splittedTraces)
        {
            for (int i = 0; i < splittedTraces.Count; i++)
            {
                if (splittedTraces[i].Count > 0)
                {
                    splittedLogs[i].AddTrace(splittedTraces[i], log[currentTrace]);
                }
            }
        }

        /// <summary>
        /// Removes from subtrace i every event that partition i does not contain, and returns how
        /// many were removed in total.
        /// </summary>
        private int AlignSubtracesToPartitions(Cut cut, List<SimpleTrace> splittedTraces)
        {
            int deletedEvents = 0;
            for (int i = 0; i < cut.Count; i++)
            {
                deletedEvents += splittedTraces[i].RemoveAll(e => !cut[i].ContainsEvent(e.Name));
            }
            return deletedEvents;
        }

        /// <summary>
        /// Each event goes to the first partition that contains it; an event found in no partition
        /// is dropped.
        /// </summary>
        private void SplitSequence(Cut cut, SimpleTrace trace, List<SimpleTrace> splittedTraces)
        {
            foreach (SimpleEvent simpleEvent in trace)
            {
                for (int cutIndex = 0; cutIndex < cut.Count; cutIndex++)
                {
                    if (cut[cutIndex].ContainsEvent(simpleEvent.Name))
                    {
                        splittedTraces[cutIndex].Add(simpleEvent);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps, per partition, only the first contiguous run of its events. With partitions {a,b}
        /// and {c} and the trace a b c a b, partition 0 gets range (0,2), giving a b, and partition
        /// 1 gets range (2,1), giving c; the later a b goes nowhere.
        /// </summary>
        private void SplitLoop(Cut cut, SimpleTrace trace, List<SimpleTrace> splittedTraces)
        {
            for (int cutIndex = 0; cutIndex < cut.Count; cutIndex++)
            {
                int firstIndex = trace.FindIndex(e => cut[cutIndex].ContainsEvent(e.Name));
                // When nothing matches, firstIndex is -1, which is not a valid start for
                // FindIndex; 0 is used instead and the result is ignored by the check below.
                int startIndex = firstIndex >= 0 ? firstIndex : 0;
                int lastIndex = trace.FindIndex(startIndex, e => !cut[cutIndex].ContainsEvent(e.Name));

                if (firstIndex >= 0)
                {
                    if (lastIndex >= 0)
                    {
                        splittedTraces[cutIndex].AddRange(trace.GetRange(firstIndex, lastIndex  - firstIndex));
                    }
                    else
                    {
                        // The run reaches the end of the trace, so everything from firstIndex
                        // onward is taken.
                        splittedTraces[cutIndex].AddRange(trace.GetRange(firstIndex, trace.Count - firstIndex));
                    }
                }
            }
        }

        private void SplitXor(Cut cut, SimpleTrace trace, List<SimpleTrace> splittedTraces)
        {
            // The trace goes whole to the partition holding most of its events; on a tie, or when
            // no event matches, the lowest index wins, so index 0 is the fallback. Events outside
            // that partition are dropped from a copy: the trace is a key of the log being split.
            int partionIndex = this.FindPartitionIndexOfTrace(cut, trace);
            SimpleTrace subTrace = trace.Copy();
            subTrace.RemoveAll(e => !cut[partionIndex].ContainsEvent(e.Name));
            // This replaces the empty trace at that index; the other subtraces stay empty and are
            // skipped when sublogs are filled.
            splittedTraces[partionIndex] = subTrace;
        }

        [Obsolete]
        private int FindPartitionIndexOfEvent(Cut cut, string eventName)
        {
            for (int i = 0; i < cut.Count; i++)
            {
                if (cut[i].ContainsEvent(eventName))
                {
                    return i;
                }
            }

            throw new Exception("event " + eventName + " cannot be found in cut");
        }

        /// <summary>
        /// Counts, for each partition, the trace's events it contains; an event in several
        /// partitions counts for each. Counts of {2,3,3} give index 1, because only a strictly
        /// larger count replaces the current best.
        /// </summary>
        private int FindPartitionIndexOfTrace(Cut cut, SimpleTrace trace)
        {
            int[] partitionCounts = new int[cut.Count];
            foreach (SimpleEvent simpleEvent in trace)
            {
                for (int i = 0; i < cut.Count; i++)
                {
                    if (cut[i].ContainsEvent(simpleEvent.Name))
                    {
                        partitionCounts[i]++;
                    }
                }
            }

            int maxIndex = 0;
            int maxValue = 0;
            for (int i = 0; i < partitionCounts.Length; i++)
            {
                if (partitionCounts[i] > maxValue)
                {
                    maxIndex = i;
                    maxValue = partitionCounts[i];
                }
            }
            return maxIndex;
        }

        /// <summary>
        /// Each partition receives its own events in their original order; an event whose name
        /// appears in several partitions is copied to each.
        /// </summary>
        private void SplitParallel(Cut cut, SimpleTrace trace, List<SimpleTrace> splittedTraces)
        {
            for (int i = 0; i < cut.Count; i++)
            {
                IEnumerable<SimpleEvent> subTrace = trace.Where(e => cut[i].ContainsEvent(e.Name));
                splittedTraces[i].AddRange(subTrace);
            }
        }

        /// <summary>
        /// One empty log per partition, index-aligned with the cut, created with null semantics.
        /// </summary>
        private List<SimpleEventLog> InitEventLogList(Cut cut)
        {
            var result = new List<SimpleEventLog>();
            for (int i = 0; i < cut.Count; i++)
            {
                result.Add(new SimpleEventLog((Dictionary<Metadata.Concept.IConcept, Metadata.IAttribute>)null));
            }
            return result;
        }

        /// <summary>
        /// One empty subtrace per partition, index-aligned with the cut, filled by the split
        /// functions.
        /// </summary>
        private List<SimpleTrace> InitTraceList(Cut cut)
        {
            var result = new List<SimpleTrace>();
            for (int i = 0; i < cut.Count; i++)
            {
                result.Add(new SimpleTrace());
            }
            return result;
        }
    }
}
