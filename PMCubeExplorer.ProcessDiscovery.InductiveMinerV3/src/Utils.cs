/*
 * Reachability and loop tests over dependency-graph nodes and partitions, answered from log
 * metrics keyed by node name, except DirectFollowerExist, which reads each node's own Followers.
 */
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessDiscovery.InductiveMinerV3.Model;
using PMCubeExplorer.ProcessDiscovery.Model;

namespace PMCubeExplorer.ProcessDiscovery.InductiveMinerV3
{
    public static class Utils
    {
        public static bool PathExists(DependencyGraphNode fromNode, DependencyGraphNode toNode, LogMetrics metrics)
        {
            return metrics.DirectOrIndirectFollowers.GetValue(fromNode.Name, toNode.Name) > 0;
        }

        /// <summary>
        /// Tries every pair of nodes from the two partitions and stops at the first reachable pair;
        /// if either partition is empty the result is false.
        /// </summary>
        public static bool PathExists(Partition fromPartition, Partition toPartition, LogMetrics metrics)
        {
            foreach (var fromNode in fromPartition)
            {
                foreach (var toNode in toPartition)
                {
                    if (PathExists(fromNode, toNode, metrics))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True as soon as any follower of a node in fromPartition lies in toPartition; an empty
        /// fromPartition gives false.
        /// </summary>
        public static bool DirectFollowerExist(Partition fromPartition, Partition toPartition)
        {
            foreach (var fromNode in fromPartition)
            {
                foreach (var toNode in fromNode.Followers.Keys)
                {
                    if (toPartition.Contains(toNode))
                        return true;
                }
            }
            return false;
        }

        public static bool Length2LoopExists(DependencyGraphNode node1, DependencyGraphNode node2, LogMetrics metrics)
        {
            // Checks both name orders, so the result does not depend on which node is passed
            // first.
            return metrics.LengthTwoLoops.GetValue(node1.Name, node2.Name) > 0 || metrics.LengthTwoLoops.GetValue(node2.Name, node1.Name) > 0;
        }
    }
}
