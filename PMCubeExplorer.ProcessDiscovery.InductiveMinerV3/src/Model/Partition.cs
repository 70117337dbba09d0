/*
 * A set of dependency graph nodes that a cut groups together. It is built empty, from one node, or
 * from a sequence in which a duplicate node is kept once.
 */
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.ProcessDiscovery.Model;

namespace PMCubeExplorer.ProcessDiscovery.InductiveMinerV3.Model
{
    /// <summary>
    /// A set of activities (dependency graph nodes) of a cut.
    /// </summary>
    public class Partition : HashSet<DependencyGraphNode>
    {
        public Partition()
        {
        }

        public Partition(DependencyGraphNode node)
        {
            Add(node);
        }

        public Partition(IEnumerable<DependencyGraphNode> nodes) : base(nodes)
        {
        }

        /// <summary>
        /// Matches on node name rather than node identity, checking nodes one by one until a match.
        /// </summary>
        public bool ContainsEvent(string name)
        {
            return this.Any(node => node.Name == name);
        }
    }
}
