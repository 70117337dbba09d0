using System.Collections.Generic;

namespace PMCubeExplorer.ProcessModel.ProcessMap
{
    /// <summary>
    /// Compares two edges by checking whether the edges represent the same path in the process map.
    /// </summary>
    public class EdgeEqualityComparer : IEqualityComparer<Edge>
    {
        /// <summary>
        /// Checks whether two edges represent the same path in the process map.
        /// </summary>
        /// <param name="x">Edge one.</param>
        /// <param name="y">Edge two.</param>
        /// <returns>Returns true if the edges represent the same path in the process map. False otherwise.</returns>
        public bool Equals(Edge x, Edge y)
        {
            // Edges with the same From and To count as the same path, whatever their frequencies
            // or durations. Throws if either edge is null.
            return x.From == y.From && x.To == y.To;
        }

        /// <summary>
        /// Computes the hash of an edge.
        /// </summary>
        /// <param name="obj">Edge to compute the hash for.</param>
        /// <returns>Returns the hashcode of the edge.</returns>
        public int GetHashCode(Edge obj)
        {
            return obj.GetHashCode();
        }
    }
}
