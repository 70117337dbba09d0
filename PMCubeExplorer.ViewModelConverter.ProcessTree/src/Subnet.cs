/*
 * Holds the entry and exit graph nodes of a converted subtree, which parent operators connect to.
 */
using PMCubeExplorer.GraphModel;

namespace PMCubeExplorer.ViewModelConverter.ProcessTree
{
    class Subnet
    {
        internal TGraphNode Start { get; set; }
        internal TGraphNode End { get; set; }

        internal Subnet(TGraphNode start, TGraphNode end)
        {
            this.Start = start;
            this.End = end;
        }
    }
}
