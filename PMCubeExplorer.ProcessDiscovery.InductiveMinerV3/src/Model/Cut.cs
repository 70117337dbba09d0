using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.ProcessDiscovery.Model;

namespace PMCubeExplorer.ProcessDiscovery.InductiveMinerV3.Model
{
    /// <summary>
    /// The partitions into which a cut divides the activities of a log.
    /// </summary>
    public class Cut : List<Partition>
    {
        /// <summary>
        /// A cut divides the log only with at least two non-empty partitions.
        /// </summary>
        public bool IsNonTrivial
        {
            get { return this.Count(partition => partition.Count > 0) >= 2; }
        }

        /// <summary>
        /// One partition holding every node: no cut.
        /// </summary>
        public static Cut CreateTrivial(DependencyGraph graph)
        {
            return new Cut { new Partition(graph.Nodes) };
        }

        public static Cut CreateSingleNodePartitions(DependencyGraph graph)
        {
            Cut cut = new Cut();
            cut.AddRange(graph.Nodes.Select(node => new Partition(node)));
            return cut;
        }
    }
}
