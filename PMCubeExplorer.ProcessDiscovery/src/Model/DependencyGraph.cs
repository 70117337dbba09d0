/*
 * Holds the set of dependency graph nodes and offers filtered views of the start and end nodes,
 * lookup by name and a text dump.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PMCubeExplorer.ProcessDiscovery.Model
{
    public class DependencyGraph
    {
        public HashSet<DependencyGraphNode> Nodes { get; set; }

        /// <summary>
        /// A lazy filter that is re-evaluated on each enumeration, so it reflects flags changed
        /// after the property was read.
        /// </summary>
        public IEnumerable<DependencyGraphNode> StartNodes
        {
            get
            {
                return Nodes.Where(node => node.IsStartNode);
            }
        }

        public IEnumerable<DependencyGraphNode> EndNodes
        {
            get
            {
                return Nodes.Where(node => node.IsEndNode);
            }
        }

        public DependencyGraph()
        {
            Nodes = new HashSet<DependencyGraphNode>(); 

        }


        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Each node is preceded by a newline, so a non-empty result starts with one and an
            // empty graph gives an empty string.
            foreach (DependencyGraphNode node in Nodes) {
                sb.Append("\n").Append(node.ToString());
            }
            return sb.ToString();
        }


        /// <summary>
        /// Returns null when no node has the name and throws InvalidOperationException when several
        /// nodes share it.
        /// </summary>
        public DependencyGraphNode GetNodeByName(String name)
        {
            return Nodes.SingleOrDefault(node => node.Name == name);
        }
    }
}
