/*
 * A named node of a dependency graph that records weighted links in both directions along with its
 * start and end flags. Reachability is answered by sending a FindPathVisitor through Accept, which
 * walks Followers depth-first.
 */
using PMCubeExplorer.ProcessDiscovery.InductiveMinerV3;
using PMCubeExplorer.ProcessDiscovery.InductiveMinerV3.Visitor;
using PMCubeExplorer.ProcessDiscovery.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PMCubeExplorer.ProcessDiscovery.Model
{
    /// <summary>
    /// This class does not override Equals or GetHashCode, so the sets and dictionaries keyed by
    /// nodes compare them by reference, and two nodes with the same name are distinct keys.
    /// </summary>
    public class DependencyGraphNode
    {

        public String Name { get; set; }

        // followers => number of directly follows
        public Dictionary<DependencyGraphNode, int> Followers { get; set; }

        // predecessors => number of directly follows
        public Dictionary<DependencyGraphNode, int> Predecessors { get; set; }

        public Boolean IsStartNode { get; set; }

        public Boolean IsEndNode { get; set; }

        public DependencyGraphNode(String name)
        {
            Name = name;
            Followers = new Dictionary<DependencyGraphNode, int>();
            Predecessors = new Dictionary<DependencyGraphNode, int>();
        }

        /// <summary>
        /// The result is also true for the node itself, because the visitor checks the start node
        /// first, so a node with no followers still has a path to itself.
        /// </summary>
        public Boolean HasPathTo(DependencyGraphNode node)
        {
            FindPathVisitor visitor = new FindPathVisitor(node);
            Accept(visitor);
            return visitor.PathFound;
        }

        public void Accept(IDependencyGraphNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Produces a form like "a -&gt; {b, c}(S)(E)", with (S) and (E) added only when the
        /// matching flag is set; the follower order is the dictionary's order.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Name).Append(" -> {");
            List<String> followerNames = new List<string>();
            foreach (DependencyGraphNode node in Followers.Keys)
            {
                followerNames.Add(node.Name);
            }
            sb.Append(string.Join(", ", followerNames)).Append("}");
            if (IsStartNode) sb.Append("(S)");
            if (IsEndNode) sb.Append("(E)");
            return sb.ToString();
        }
    }
}
