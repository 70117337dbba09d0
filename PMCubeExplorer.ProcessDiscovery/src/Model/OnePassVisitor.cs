/*
 * Base visitor that walks a node and everything reachable through Followers depth-first, calling
 * VisitOnce on each node at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.ProcessDiscovery.Model
{
    public abstract class OnePassVisitor : IDependencyGraphNodeVisitor
    {
        protected HashSet<DependencyGraphNode> Visited { get; private set; }

        public OnePassVisitor()
        {
            Visited = new HashSet<DependencyGraphNode>();
        }

        /// <summary>
        /// Marking the node before recursing keeps cycles from looping forever; because Visited
        /// persists, a reused instance skips nodes seen in earlier calls.
        /// </summary>
        public void Visit(DependencyGraphNode node)
        {
            if (!Visited.Contains(node))
            {
                Visited.Add(node);
                VisitOnce(node);
                foreach (DependencyGraphNode node2 in node.Followers.Keys)
                {
                    node2.Accept(this);
                }
            }
        }

        protected abstract void VisitOnce(DependencyGraphNode node);
    }
}
