using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.Commons.Types;

namespace PMCubeExplorer.ProcessModel.ProcessMap
{
    /// <summary>
    /// A ReachabilityMatrix implements a n x n mapping of nodes (where n is the number of nodes) to a boolean value.
    /// If the value of the reachability matrix for a pair of nodes (n[i], n[j]) of size (i, j) is true, then it
    /// can be reached from n[i] to n[j] (by whatever the edges are). This can be used a succinct reprentation of
    /// succession.
    /// </summary>
    public class ReachabilityMatrix : MappedMatrix<Node, bool>
    {
        /// <summary>
        /// Rows and columns are keyed by exactly these nodes.
        /// </summary>
        public ReachabilityMatrix(List<Node> nodes)
            : base(nodes)
        { }

        protected override bool InitValue()
        {
            // Every pair starts as unreachable until a walk marks it.
            return false;
        }
    }
}
