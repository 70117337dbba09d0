/*
 * Collects each dependency-graph node passed to VisitOnce into one partition, which starts empty
 * when the visitor is created.
 */
using PMCubeExplorer.ProcessDiscovery.InductiveMinerV3;
using PMCubeExplorer.ProcessDiscovery.Model;

namespace PMCubeExplorer.ProcessDiscovery.InductiveMinerV3.Model
{
    class XorCutVisitor : OnePassVisitor
    {
        public Partition CurrentPartition { get; private set; }
        public XorCutVisitor()
        {
            CurrentPartition = new Partition();
        }

        protected override void VisitOnce(DependencyGraphNode node)
        {
            CurrentPartition.Add(node);
        }
    }
}
