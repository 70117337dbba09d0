/*
 * Visitor that sets PathFound when the traversal reaches the given destination node, compared by
 * reference. The walk does not stop once the destination is found and still covers every reachable
 * node.
 */
using PMCubeExplorer.ProcessDiscovery.Model;
using System;

namespace PMCubeExplorer.ProcessDiscovery.InductiveMinerV3.Visitor
{
    class FindPathVisitor : OnePassVisitor
    {

        private DependencyGraphNode DestinationNode { get; set; }
        public Boolean PathFound { get; private set; }

        public FindPathVisitor(DependencyGraphNode destinationNode)
        {
            DestinationNode = destinationNode;
        }

        protected override void VisitOnce(DependencyGraphNode node)
        {
            if (node == DestinationNode)
            {
                PathFound = true;
            }
        }
    }
}
