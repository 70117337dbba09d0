/*
 * Counts the DimensionLevel elements passed to VisitOnce; Count starts at zero and is never reset,
 * so a reused visitor keeps adding.
 */
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.OlapServer.Visitors
{
    public class CountDimensionLevelsVisitor : AbstractOnePassMetadataVisitor
    {
        public int Count { get; private set; }

        public override void VisitOnce(AbstractMetadataElement elem)
        {
            if (elem is DimensionLevel)
            {
                Count++;
            }
        }
    }
}
