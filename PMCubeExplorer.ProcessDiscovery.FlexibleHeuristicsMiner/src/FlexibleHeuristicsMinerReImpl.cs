/*
 * Mines a causal net from log metrics in three stages. It selects direct-follower relations from
 * dependency measures using several thresholds. It builds a dependency graph from those relations
 * and adds long-distance edges to it. It then replays each distinct trace to record output and
 * input bindings on the net. The eight relation sets are instance state: Init must run before
 * MineDependencyGraph, and the Collect steps must keep their order because later steps read sets
 * filled by earlier ones.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Types;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessDiscovery.Model;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.CausalNet;

namespace PMCubeExplorer.ProcessDiscovery.FlexibleHeuristicsMiner
{
    /// <summary>
    /// Miner whose settings carry the thresholds read by the Collect steps and by the long-distance
    /// stage.
    /// </summary>
    public class FlexibleHeuristicsMinerReImpl : AbstractMiner<FlexibleHeuristicsMinerSettings>
    {
        public FlexibleHeuristicsMinerReImpl(FlexibleHeuristicsMinerSettings settings)
            : base(settings)
        {
        }

        /// <summary>
        /// Self pairs (a, a) whose direct-follower dependency reaches the length-one threshold.
        /// </summary>
        private HashSet<Tuple<string, string>> LengthOneLoopConnections { get; set; }

        /// <summary>
        /// Ordered pairs (a, b) passing the length-two threshold, kept only when neither a nor b is
        /// already a length-one loop.
        /// </summary>
        private HashSet<Tuple<string, string>> LengthTwoLoopConnections { get; set; }

        /// <summary>
        /// One (task, best follower) pair per task; pairs marked non-necessary are removed before
        /// the extra-follower step reads this set.
        /// </summary>
        private HashSet<Tuple<string, string>> StrongestFollowerConnections { get; set; }

        /// <summary>
        /// One (best cause, task) pair per task, stored in cause-to-task direction like every other
        /// set here.
        /// </summary>
        private HashSet<Tuple<string, string>> StrongestCauseConnections { get; set; }

        /// <summary>
        /// Strongest-follower pairs found redundant between length-two loop members; only used to
        /// shrink StrongestFollowerConnections.
        /// </summary>
        private HashSet<Tuple<string, string>> NonNecessaryFollowerConnections { get; set; }

        /// <summary>
        /// Cause-side counterpart of NonNecessaryFollowerConnections, subtracted from
        /// StrongestCauseConnections.
        /// </summary>
        private HashSet<Tuple<string, string>> NonNecessaryCauseConnections { get; set; }

        /// <summary>
        /// Follower pairs accepted by the absolute threshold or by being close enough to the task's
        /// strongest follower.
        /// </summary>
        private HashSet<Tuple<string, string>> ExtraFollowerConnections { get; set; }

        /// <summary>
        /// Cause pairs accepted by the absolute threshold or by being close enough to the task's
        /// strongest cause.
        /// </summary>
        private HashSet<Tuple<string, string>> ExtraCauseConnections { get; set; }

        /// <summary>
        /// Only LogMetrics input is handled; any other metrics type raises NotSupportedException.
        /// </summary>
        public override IProcessModel GenerateModel(ILogMetrics metrics)
        {
            LogMetrics lMetrics = metrics as LogMetrics;
            if (lMetrics != null)
            {
                // Resets every relation set so a reused miner does not carry pairs over from an
                // earlier log.
                Init();

                DependencyMeasures measures = new DependencyMeasures();
                measures.Init(lMetrics);
                DependencyGraph graph = MineDependencyGraph(lMetrics, measures);
                // First() throws if the graph has no start or end node, so the graph must contain
                // at least one of each.
                CausalNet resultNet = new CausalNet(lMetrics.Tasks, graph.StartNodes.First().Name, graph.EndNodes.First().Name);
                resultNet.TaskFrequencies = lMetrics.EventCount;
                // Runs after the net is created but before bindings are mined, so long-distance
                // edges added to the graph also receive bindings.
                MineLongDistanceDependencies(lMetrics, measures, graph);
                MineSplitsAndJoins(lMetrics, graph, resultNet);

                if (Settings.ConvertToPetriNet)
                {
                    throw new NotImplementedException();
                }

                return resultNet;
            }
            else
            {
                throw new NotSupportedException("unsupported log metrics type: " + metrics.GetType());
            }
        }

        /// <summary>
        /// Adds an edge task1 -&gt; task2 for each pair whose long-distance dependency reaches the
        /// threshold. The edge is added only when no edge exists in either direction and task1 can
        /// reach an end node without passing task2. Its weight on both sides is the
        /// direct-or-indirect follower count from the log.
        /// </summary>
        private void MineLongDistanceDependencies(LogMetrics metrics, DependencyMeasures dependencyMeasures, DependencyGraph graph)
        {
            foreach (var task1 in metrics.Tasks)
            {
                foreach (var task2 in metrics.Tasks)
                {
                    if (dependencyMeasures.LongDistanceDependency.GetValue(task1, task2) >= Settings.LongDistanceThreshold)
                    {
                        DependencyGraphNode node1 = graph.GetNodeByName(task1);
                        DependencyGraphNode node2 = graph.GetNodeByName(task2);
                        // For task1 == task2 the path search starts on the node to avoid and
                        // returns false, so self edges are never added here.
                        if (node1 != null && node2 != null &&
                            FindBypassingPathRec(node1, task2, new HashSet<DependencyGraphNode>())
                            && !node1.Followers.ContainsKey(node2)
                            && !node2.Followers.ContainsKey(node1))
                        {
                            // we have found a long distance dependency and assign it as indirect follower
                            node1.Followers.Add(node2, metrics.DirectOrIndirectFollowers.GetValue(task1, task2));
                            // Predecessors is filled in step with Followers so the input-binding
                            // pass in MineSplitsAndJoins sees the new edge.
                            node2.Predecessors.Add(node1, metrics.DirectOrIndirectFollowers.GetValue(task1, task2));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search for a path from node to any end node that never touches taskToPassBy.
        /// The visited set only guards the current path against cycles.
        /// </summary>
        private bool FindBypassingPathRec(DependencyGraphNode node, string taskToPassBy, HashSet<DependencyGraphNode> visited)
        {
            if (visited.Contains(node))
            {	// revisited the same node: not found in this branch
                return false;
            }
            if (node.Name == taskToPassBy)
            {	// reached the task we are supposed to avoid: not found in this branch
                return false;
            }
            if (node.IsEndNode)
            {	// reached the end of the graph - found a bypassing path
                return true;
            }

            visited.Add(node);
            foreach (DependencyGraphNode child in node.Followers.Keys)
            {	// explore children
                // Each child gets its own copy of visited, so a node reached and rejected through
                // one branch can still be explored through another.
                bool found = FindBypassingPathRec(child, taskToPassBy, new HashSet<DependencyGraphNode>(visited));
                if (found)
                {	// found in this branch - propagate up
                    return true;
                }
            }

            // no path found
            return false;
        }

        /// <summary>
        /// Replays each distinct trace alone to find, for every graph node, which of its followers
        /// and predecessors took part in that trace. Each such set is added to the net once per
        /// trace, weighted by that trace's multiplicity.
        /// </summary>
        private static void MineSplitsAndJoins(LogMetrics metrics, DependencyGraph graph, CausalNet cNet)
        {
            foreach (SimpleTrace trace in metrics.SimpleEventLog.Keys)
            {
                int multiplicity = metrics.SimpleEventLog[trace];
                SimpleEventLog eventLog = new SimpleEventLog(metrics.SimpleEventLog.Semantics);
                eventLog.Add(trace, multiplicity);
                LogMetrics m = new LogMetrics();
                // Metrics built over a log holding only this trace, so follower counts reflect
                // this trace alone.
                m.Init(eventLog);

                // add a reversed trace too in order to obtain input bindings
                SimpleTrace reverseTrace = trace.Copy();
                // In the reversed trace a predecessor that occurred before the task now follows
                // it, so the same follower test yields input bindings.
                reverseTrace.Reverse();
                SimpleEventLog reverseEventLog = new SimpleEventLog(metrics.SimpleEventLog.Semantics);
                reverseEventLog.Add(reverseTrace, multiplicity);
                LogMetrics m2 = new LogMetrics();
                m2.Init(reverseEventLog);

                foreach (DependencyGraphNode task in graph.Nodes)
                {
                    HashSet<string> ofs = new HashSet<string>();
                    HashSet<string> ifs = new HashSet<string>();
                    foreach (DependencyGraphNode follower in task.Followers.Keys)
                    {
                        // A follower joins the output binding when it occurs anywhere after the
                        // task in this trace, directly or not. Example: in trace a b c with graph
                        // edges a->b and a->c, a gets output binding {b, c}.
                        if (m.Tasks.Contains(task.Name) && m.Tasks.Contains(follower.Name)
                            && m.DirectOrIndirectFollowers.GetValue(task.Name, follower.Name) > 0)
                        {
                            ofs.Add(follower.Name);
                        }
                    }
                    if (ofs.Any())
                    {
                        cNet.AddOutgoingBinding(task.Name, ofs, multiplicity);
                    }

                    foreach (DependencyGraphNode predecessor in task.Predecessors.Keys)
                    {
                        // Uses the reversed-trace metrics: the predecessor must follow the task in
                        // m2, meaning it preceded the task in the original trace.
                        if (m2.Tasks.Contains(task.Name) && m2.Tasks.Contains(predecessor.Name)
                            && m2.DirectOrIndirectFollowers.GetValue(task.Name, predecessor.Name) > 0)
                        {
                            ifs.Add(predecessor.Name);
                        }
                    }
                    if (ifs.Any())
                    {
                        cNet.AddIncomingBinding(task.Name, ifs, multiplicity);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the eight empty relation sets that the Collect methods fill and
        /// CreateFilteredDirectFollowerMatrix merges.
        /// </summary>
        protected void Init()
        {
            LengthOneLoopConnections = new HashSet<Tuple<string, string>>();
            LengthTwoLoopConnections = new HashSet<Tuple<string, string>>();
            StrongestFollowerConnections = new HashSet<Tuple<string, string>>();
            StrongestCauseConnections = new HashSet<Tuple<string, string>>();
            NonNecessaryFollowerConnections = new HashSet<Tuple<string, string>>();
            NonNecessaryCauseConnections = new HashSet<Tuple<string, string>>();
            ExtraFollowerConnections = new HashSet<Tuple<string, string>>();
            ExtraCauseConnections = new HashSet<Tuple<string, string>>();
        }

        /// <summary>
        /// Fills the relation sets and turns their union into a graph. Length-one loops are needed
        /// by the length-two step, and length-two loops are needed by the non-necessary steps.
        /// </summary>
        private DependencyGraph MineDependencyGraph(LogMetrics metrics, DependencyMeasures dependencyMeasures)
        {
            CollectLengthOneLoopConnections(dependencyMeasures);

            CollectLengthTwoLoopConnections(dependencyMeasures);

            CollectStrongestFollowerConnections(dependencyMeasures);

            CollectStrongestCauseConnections(dependencyMeasures);

            CollectNonNecessaryFollowerConnections(dependencyMeasures);
            // Removing non-necessary pairs before the extra steps run matters, because those steps
            // compare against the reduced strongest sets.
            StrongestFollowerConnections.ExceptWith(NonNecessaryFollowerConnections);

            CollectNonNecessaryCauseConnections(dependencyMeasures);
            StrongestCauseConnections.ExceptWith(NonNecessaryCauseConnections);

            CollectExtraFollowerConnections(dependencyMeasures);

            CollectExtraCauseConnections(dependencyMeasures);

            // Only pairs kept in some relation set get their counts carried into the matrix that
            // the graph is built from.
            IntTaskMatrix filteredDirectFollowerMatrix = CreateFilteredDirectFollowerMatrix(metrics);

            var graph = MinerUtil.CreateDependencyGraph(filteredDirectFollowerMatrix, metrics.StartEvents, metrics.EndEvents);

            return graph;
        }

        /// <summary>
        /// Checks the diagonal of the direct-follower dependency only.
        /// </summary>
        private void CollectLengthOneLoopConnections(DependencyMeasures measures)
        {
            foreach (var task in measures.Tasks)
            {
                if (measures.DirectFollowerDependency.GetValue(task, task) >= Settings.LengthOneThreshold)
                {
                    LengthOneLoopConnections.Add(new Tuple<string, string>(task, task));
                }
            }
        }

        private void CollectLengthTwoLoopConnections(DependencyMeasures measures)
        {
            foreach (var task1 in measures.Tasks)
            {
                foreach (var task2 in measures.Tasks)
                {
                    // A pair is dropped when either task already loops on itself, so a task with a
                    // length-one loop never appears in a length-two pair.
                    if (measures.LengthTwoLoopDependency.GetValue(task1, task2) >= Settings.LengthTwoThreshold
                        && !LengthOneLoopConnections.Contains(new Tuple<string, string>(task1, task1))
                        && !LengthOneLoopConnections.Contains(new Tuple<string, string>(task2, task2)))
                    {
                        LengthTwoLoopConnections.Add(new Tuple<string, string>(task1, task2));
                    }
                }
            }
        }

        /// <summary>
        /// Picks, for each task, the follower with the highest direct-follower dependency,
        /// excluding itself and the end event as candidates.
        /// </summary>
        private void CollectStrongestFollowerConnections(DependencyMeasures measures)
        {
            foreach (string task1 in measures.Tasks)
            {
                double maxDegree = 0.0;
                string maxFollower = null;
                foreach (string task2 in measures.Tasks)
                {
                    if (task1 != task2 && task2 != AugmentedEventList.EndEventName)
                    {
                        double degree = measures.DirectFollowerDependency.GetValue(task1, task2);
                        // Starting at 0.0 with >= means a zero degree is accepted and ties go to
                        // the later task in iteration order. Example: degrees 0.3, 0.7, 0.7 pick
                        // the second 0.7. A task whose candidates all score below zero gets no
                        // strongest follower.
                        if (degree >= maxDegree)
                        {
                            maxDegree = degree;
                            maxFollower = task2;
                        }
                    }
                }
                // Null when no candidate was eligible or all candidate degrees were negative.
                if (maxFollower != null)
                {
                    StrongestFollowerConnections.Add(new Tuple<string, string>(task1, maxFollower));
                }
            }
        }

        /// <summary>
        /// Mirror of CollectStrongestFollowerConnections: reads the dependency from each candidate
        /// into task1, excluding itself and the start event.
        /// </summary>
        private void CollectStrongestCauseConnections(DependencyMeasures measures)
        {
            foreach (string task1 in measures.Tasks)
            {
                double maxDegree = 0.0;
                string maxCause = null;
                foreach (string task2 in measures.Tasks)
                {
                    if (task2 != task1 && task2 != AugmentedEventList.StartEventName)
                    {
                        double degree = measures.DirectFollowerDependency.GetValue(task2, task1);
                        if (degree >= maxDegree)
                        {
                            maxDegree = degree;
                            maxCause = task2;
                        }
                    }
                }
                if (maxCause != null)
                {
                    StrongestCauseConnections.Add(new Tuple<string, string>(maxCause, task1));
                }
            }
        }

        /// <summary>
        /// Compares every ordered pair of strongest follower connections whose sources form a
        /// length-two loop.
        /// </summary>
        private void CollectNonNecessaryFollowerConnections(DependencyMeasures measures)
        {
            // Both loops run over the follower set, keyed on the sources Item1. The result is taken
            // out of StrongestFollowerConnections.
            foreach (Tuple<string, string> strongestFollowerConnection1 in StrongestFollowerConnections)
            {
                foreach (Tuple<string, string> strongestFollowerConnection2 in StrongestFollowerConnections)
                {
                    Tuple<string, string> loop = new Tuple<string, string>(strongestFollowerConnection1.Item1, strongestFollowerConnection2.Item1);
                    if (LengthTwoLoopConnections.Contains(loop))
                    {
                        double b = measures.DirectFollowerDependency.GetValue(strongestFollowerConnection2.Item1, strongestFollowerConnection2.Item2);
                        double p = measures.DirectFollowerDependency.GetValue(strongestFollowerConnection1.Item1, strongestFollowerConnection1.Item2);
                        // Marks connection1 when connection2's degree exceeds it by less than the
                        // relative threshold, or does not exceed it at all. Example: b = 0.90, p =
                        // 0.85, threshold 0.1 gives 0.05 < 0.1, so connection1 is marked.
                        if (b - p < Settings.RelativeToBestThreshold)
                        {
                            NonNecessaryFollowerConnections.Add(strongestFollowerConnection1);
                        }
                    }
                }
            }
        }

        private void CollectNonNecessaryCauseConnections(DependencyMeasures measures)
        {
            foreach (Tuple<string, string> strongestCauseConnection1 in StrongestCauseConnections)
            {
                foreach (Tuple<string, string> strongestCauseConnection2 in StrongestCauseConnections)
                {
                    // Here the loop is formed by the target tasks (Item2), since each cause
                    // connection is keyed on the task being caused.
                    Tuple<string, string> loop = new Tuple<string, string>(strongestCauseConnection1.Item2, strongestCauseConnection2.Item2);
                    if (LengthTwoLoopConnections.Contains(loop))
                    {
                        double b = measures.DirectFollowerDependency.GetValue(strongestCauseConnection2.Item1, strongestCauseConnection2.Item2);
                        double p = measures.DirectFollowerDependency.GetValue(strongestCauseConnection1.Item1, strongestCauseConnection1.Item2);
                        if (b - p < Settings.RelativeToBestThreshold)
                        {
                            NonNecessaryCauseConnections.Add(strongestCauseConnection1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tests every ordered pair, including self pairs and pairs into the end event; these
        /// candidates were not excluded as they were in the strongest-follower step.
        /// </summary>
        private void CollectExtraFollowerConnections(DependencyMeasures dependencyMeasures)
        {
            foreach (var task1 in dependencyMeasures.Tasks)
            {
                foreach (var task2 in dependencyMeasures.Tasks)
                {
                    double ab = dependencyMeasures.DirectFollowerDependency.GetValue(task1, task2);
                    if (ab >= Settings.AbsoluteDependencyThreshold)
                    {
                        ExtraFollowerConnections.Add(new Tuple<string, string>(task1, task2));
                    }
                    else
                    {
                        foreach (Tuple<string, string> strongestFollowerConnection in StrongestFollowerConnections)
                        {
                            if (strongestFollowerConnection.Item1 == task1 && strongestFollowerConnection.Item2 != task2)
                            {
                                double ad = dependencyMeasures.DirectFollowerDependency.GetValue(strongestFollowerConnection.Item1, strongestFollowerConnection.Item2);
                                // Accepts a weaker follower that lies within the relative
                                // threshold of the task's remaining strongest follower. Example:
                                // ad = 0.90, ab = 0.85, threshold 0.1 gives 0.05 < 0.1, so (task1,
                                // task2) is added.
                                if (ad - ab < Settings.RelativeToBestThreshold)
                                {
                                    ExtraFollowerConnections.Add(new Tuple<string, string>(task1, task2));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cause-side counterpart of CollectExtraFollowerConnections: ab is the dependency from
        /// task2 into task1, and accepted pairs are stored as (task2, task1).
        /// </summary>
        private void CollectExtraCauseConnections(DependencyMeasures dependencyMeasures)
        {
            foreach (var task1 in dependencyMeasures.Tasks)
            {
                foreach (var task2 in dependencyMeasures.Tasks)
                {
                    double ab = dependencyMeasures.DirectFollowerDependency.GetValue(task2, task1);
                    if (ab >= Settings.AbsoluteDependencyThreshold)
                    {
                        ExtraCauseConnections.Add(new Tuple<string, string>(task2, task1));
                    }
                    else
                    {
                        foreach (Tuple<string, string> strongestCauseConnection in StrongestCauseConnections)
                        {
                            // Compares only against the strongest cause of task1, and skips the
                            // case where task2 already is that cause.
                            if (strongestCauseConnection.Item2 == task1 && strongestCauseConnection.Item1 != task2)
                            {

                                var d = dependencyMeasures.DirectFollowerDependency.GetValue(strongestCauseConnection.Item1, strongestCauseConnection.Item2);
                                if (d - ab < Settings.RelativeToBestThreshold)
                                {
                                    ExtraCauseConnections.Add(new Tuple<string, string>(task2, task1));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges all kept relation sets; the HashSet union removes pairs chosen by more than one
        /// rule.
        /// </summary>
        private IntTaskMatrix CreateFilteredDirectFollowerMatrix(LogMetrics metrics)
        {
            HashSet<Tuple<string, string>> filteredTaskRelations = new HashSet<Tuple<string, string>>();
            filteredTaskRelations.UnionWith(LengthOneLoopConnections);
            filteredTaskRelations.UnionWith(LengthTwoLoopConnections);
            filteredTaskRelations.UnionWith(StrongestFollowerConnections);
            filteredTaskRelations.UnionWith(StrongestCauseConnections);
            filteredTaskRelations.UnionWith(ExtraFollowerConnections);
            filteredTaskRelations.UnionWith(ExtraCauseConnections);

            IntTaskMatrix filteredDirectFollowerMatrix = new IntTaskMatrix(metrics.Tasks);
            foreach (var filteredTaskRelation in filteredTaskRelations)
            {
                // Copies the raw direct-follower count from the log, not the dependency measure,
                // so the graph carries observed frequencies.
                int followerCount = metrics.DirectFollowers.GetValue(filteredTaskRelation.Item1, filteredTaskRelation.Item2);
                filteredDirectFollowerMatrix.SetValue(filteredTaskRelation.Item1, filteredTaskRelation.Item2, followerCount);
            }

            return filteredDirectFollowerMatrix;
        }
    }
}
