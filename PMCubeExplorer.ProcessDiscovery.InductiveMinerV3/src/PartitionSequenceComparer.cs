/*
 * Orders partitions by reachability in the log metrics: x sorts before y when some node of x
 * directly or indirectly precedes a node of y. Paths in both directions give -1, because x-to-y is
 * tested first; no path either way gives 0.
 */
using System.Collections.Generic;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessDiscovery.InductiveMinerV3.Model;
using PMCubeExplorer.ProcessDiscovery.Model;

namespace PMCubeExplorer.ProcessDiscovery.InductiveMinerV3
{
    class PartitionSequenceComparer : IComparer<Partition>
    {
        private LogMetrics Metrics { get; set; }
        public PartitionSequenceComparer(LogMetrics metrics)
        {
            Metrics = metrics;
        }
        public int Compare(Partition x, Partition y)
        {
            if (Utils.PathExists(x, y, Metrics))
                return -1;
            if (Utils.PathExists(y, x, Metrics))
                return 1;
            return 0;
        }
    }
}
