using System.Collections.Generic;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessDiscovery.InductiveMinerV3.Model;
using PMCubeExplorer.ProcessDiscovery.Model;

namespace PMCubeExplorer.ProcessDiscovery.InductiveMinerV3
{
    /// <summary>
    /// Puts the events of a trace into the sub-traces of the cut's partitions, one per partition.
    /// </summary>
    public delegate void SplitFunction(Cut cut, SimpleTrace trace, List<SimpleTrace> splittedTraces);

    /// <summary>
    /// True when two partitions of a cut must become one.
    /// </summary>
    public delegate bool MergeCondition(Partition p1, Partition p2, LogMetrics metrics);

    /// <summary>
    /// True when a node reached on a path joins the partition being collected.
    /// </summary>
    public delegate bool CollectNodeCondition(DependencyGraphNode node);
}
