/*
 * Counts how far each trace in an event log departs from a process map, and sums deviations and
 * events over all traces, each weighted by that trace's value in the log. First, each event is
 * matched to a map node, either a top-level activity or a cluster holding an activity of that
 * name. Events with no match count as deviations. Then the matched nodes are replayed in order
 * against a growing set of allowed successor nodes. Repeated events inside the cluster just
 * entered count as no deviation.
 */
namespace PMCubeExplorer.ConformanceChecking.ProcessMap
{
    using PMCubeExplorer.Commons;
    using PMCubeExplorer.DataSelection;
    using PMCubeExplorer.ProcessModel;
    using PMCubeExplorer.ProcessModel.ProcessMap;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ProcessMapConformanceChecking : IConformanceCheckingAlgorithm
    {
        public IConformanceCheckingResult CalculateFitness(SimpleEventLog eventLog, IProcessModel processModel)
        {
            var processMap = processModel as ProcessMap;
            if (processMap == null)
            {
                throw new ArgumentException("process model of type ProcessMap required", "processModel");
            }

            var result = new ProcessMapConformanceCheckingResult();

            // calculate numbers
            foreach (var trace in eventLog.Keys)
            {
                // Both totals are multiplied by the trace's log value. For example, a trace of 3
                // events with 1 deviation and value 4 adds 4 deviations and 12 events.
                result.TotalDeviationCount += this.CountDeviations(trace, processMap) * eventLog[trace];
                result.TotalEventCount += trace.Count * eventLog[trace];
            }

            return result;
        }

        private int CountDeviations(SimpleTrace trace, ProcessMap processMap)
        {
            var deviations = 0;
            var activityNodes = new List<Node>();
            var requiredNodes = new HashSet<Node>();
            Cluster traversedCluster = null;

            // identify those nodes belonging to an event
            foreach (var simpleEvent in trace)
            {
                // Events that match no node never reach the flow check, so each adds exactly one
                // deviation.
                var node = GetNodeByEvent(processMap, simpleEvent.Name);
                if (node == null)
                {
                    deviations++;
                    continue;
                }

                activityNodes.Add(node);
            }

            // A trace that is empty or fully unmatched has no flow to check; its deviations equal
            // its unmatched event count.
            if (!activityNodes.Any())
            {
                return deviations;
            }

            // look at the flow of nodes
            var firstActivityNode = activityNodes[0];
            activityNodes.Remove(firstActivityNode);
            if (firstActivityNode is Cluster)
            {
                traversedCluster = firstActivityNode as Cluster;
            }
            // The first matched node has no predecessor, so it is never a deviation; it only seeds
            // the allowed set.
            requiredNodes.AddAll(this.GetSuccessors(firstActivityNode, processMap));
            
            foreach (var activityNode in activityNodes)
            {
                // Allowed nodes build up over the trace: a successor of any earlier node stays
                // allowed until it is matched. For the trace A, X, B with only the edge A→B and X
                // unknown, the result is 1 deviation, from X.
                if (requiredNodes.Contains(activityNode))
                {
                    requiredNodes.Remove(activityNode);
                    requiredNodes.AddAll(this.GetSuccessors(activityNode, processMap));
                    // The cluster is remembered only when the matched node itself is a cluster; a
                    // plain activity resets it.
                    traversedCluster = activityNode is Cluster ? (Cluster)activityNode : null;
                }
                else if (activityNode is Cluster && activityNode != traversedCluster)
                {
                    // we entered an unexpected cluster, that's a deviation
                    deviations++;
                    traversedCluster = activityNode as Cluster;
                    requiredNodes.AddAll(this.GetSuccessors(activityNode, processMap));
                }
                else if (activityNode is Cluster && activityNode == traversedCluster)
                {
                    // still inside the cluster we are traversing, no deviation
                }
                else
                {
                    // An unexpected plain activity still adds its successors, so the replay goes
                    // on from it rather than stopping.
                    deviations++;
                    requiredNodes.AddAll(this.GetSuccessors(activityNode, processMap));
                    traversedCluster = null;
                }
            }

            return deviations;
        }

        private IEnumerable<Node> GetSuccessors(Node node, ProcessMap processMap)
        {
            // Successors are the targets of edges leaving the node. The sequence is lazy and is
            // read by AddAll.
            return processMap.Edges.Where(edge => edge.From == node).Select(edge => edge.To);
        }

        private static Node GetNodeByEvent(ProcessMap processMap, string eventName)
        {
            // A top-level activity name takes precedence. Otherwise the first cluster in order
            // that holds an activity of that name is returned.
            Node node = processMap.Activities.FirstOrDefault(activity => activity.Name == eventName);
            if (node == null)
            {
                foreach (var cluster in processMap.Clusters)
                {
                    if (cluster.Activities.Any(activity => activity.Name == eventName))
                    {
                        return cluster;
                    }
                }
            }
            return node;
        }
    }
}
