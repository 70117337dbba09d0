/*
 * Helpers that derive task-level relations from an event log. Two methods marked Obsolete walk
 * each case's events through AugmentedEventList. One tallies successor, length-two-loop and
 * per-label event counts into caller-supplied collections, and the other collects the distinct
 * labels. CreateDependencyGraph turns a directly-follows count matrix plus start and end label
 * sets into a DependencyGraph. It first creates one node per task, then links every ordered pair
 * of nodes that has a positive count.
 */
using PMCubeExplorer.Commons.Types;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.ProcessDiscovery.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.ProcessDiscovery
{
    public static class MinerUtil
    {
        /// <summary>
        /// Adds counts into whichever collections are non-null, and a null argument skips that
        /// tally. Labels come from the classifier, so events with equal labels are counted
        /// together.
        /// </summary>
        [Obsolete]
        public static void CountRelations(EventLog eventLog,
            IntTaskMatrix directSuccessorCounting, IntTaskMatrix directOrIndirectSuccessorCounting,
            IntTaskMatrix lengthTwoLoopsCounting,
            Dictionary<String, int> totalEventCount,
            IClassifier classifier)
        {
            // Extract event log
            foreach (Case traceEntry in eventLog.Cases)
            {
                AugmentedEventList eventList = new AugmentedEventList(traceEntry.Events, classifier);
                // For all pair distinct events
                for (int i = 0; i < eventList.Count; i++)
                {
                    String eventName1 = eventList.GetEventByIndex(i).GetLabel(classifier);
                    for (int j = i; j < eventList.Count; j++)
                    {
                        String eventName2 = eventList.GetEventByIndex(j).GetLabel(classifier);
                        if (directSuccessorCounting != null && i == j - 1)
                            directSuccessorCounting.Increment(eventName1, eventName2);

                        // Counts the pattern A B A, where B differs from A, as a length-two loop
                        // keyed (A, B). For labels a, b, a, the pair i=0, j=2 increments (a, b),
                        // while a, a, a increments nothing.
                        if (lengthTwoLoopsCounting != null && (i == j - 2) && (eventName1 == eventName2) &&
                            (eventName1 != eventList.GetEventByIndex(i + 1).GetLabel(classifier)))
                        {
                            String middleEventName = eventList.GetEventByIndex(i + 1).GetLabel(classifier);
                            lengthTwoLoopsCounting.Increment(eventName1, middleEventName);
                        }

                        // Every ordered pair with j >= i is counted, including an event paired
                        // with itself, so a trace a, b adds (a, a), (a, b) and (b, b).
                        if (directOrIndirectSuccessorCounting != null)
                            directOrIndirectSuccessorCounting.Increment(eventName1, eventName2);
                    }
                    // The label must already be a key in totalEventCount, since the indexer read
                    // throws KeyNotFoundException otherwise.
                    if (totalEventCount != null)
                        totalEventCount[eventName1] = totalEventCount[eventName1] + 1;
                }
            }
        }

        /// <summary>
        /// Returns each distinct label across all cases once; the order comes from the HashSet and
        /// is not guaranteed to be the order of first appearance.
        /// </summary>
        [Obsolete]
        public static List<String> CreateTaskList(EventLog eventLog, IClassifier classifier)
        {
            HashSet<String> ts = new HashSet<string>(); // to keep track of the transitions

            // Extract all the transitions
            foreach (Case traceEntry in eventLog.Cases)
            {
                AugmentedEventList eventList = new AugmentedEventList(traceEntry.Events, classifier);
                for (int i = 0; i < eventList.Count; i++)
                {
                    Event eventEntry = eventList.GetEventByIndex(i);
                    if (!ts.Contains(eventEntry.GetLabel(classifier)))
                    {
                        ts.Add(eventEntry.GetLabel(classifier));
                    }
                }
            }
            return ts.ToList();
        }
        
        // Builds a dependency graph
        public static DependencyGraph CreateDependencyGraph(DataSelection.LogMetrics metrics)
        {
            // Uses the metrics' directly-follows matrix together with its start and end event
            // sets.
            return CreateDependencyGraph(metrics.DirectFollowers, metrics.StartEvents, metrics.EndEvents);
        }
        
        /// <summary>
        /// Nodes come only from the matrix keys, so a start or end label that is missing from
        /// taskMatrix.Keys gets no node.
        /// </summary>
        public static DependencyGraph CreateDependencyGraph(IntTaskMatrix taskMatrix, HashSet<String> startEvents, HashSet<String> endEvents)
        {
            DependencyGraph graph = new DependencyGraph();
            
            // Adds nodes
            foreach (String taskName in taskMatrix.Keys)
            {
                DependencyGraphNode node = new DependencyGraphNode(taskName);
                node.IsStartNode = startEvents.Contains(taskName);
                node.IsEndNode = endEvents.Contains(taskName);
                graph.Nodes.Add(node);
            }

            // Adds edges and predecessors
            foreach (DependencyGraphNode node in graph.Nodes)
            {
                // Checks every ordered pair, including a node with itself, so a self-loop with a
                // positive count becomes an edge; for n nodes this takes n² matrix lookups.
                foreach (DependencyGraphNode otherNode in graph.Nodes)
                {
                    int v = taskMatrix.GetValue(node.Name, otherNode.Name);
                    if (v > 0)
                    {
                        // The same count is stored on both ends, so GetValue(a, b) = 3 gives
                        // a.Followers[b] = 3 and b.Predecessors[a] = 3. Each pair is visited once,
                        // so these Add calls never see a duplicate key.
                        node.Followers.Add(otherNode, v);
                        otherNode.Predecessors.Add(node, v);
                    }
                }
            }
            return graph;
        }
    }
}
