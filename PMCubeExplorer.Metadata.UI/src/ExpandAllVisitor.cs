/*
 * Sets IsExpanded to true on each dimension and dimension level it visits, so the selection dialog
 * can open the whole tree at start.
 */
namespace PMCubeExplorer.Metadata.UI
{

    internal class ExpandAllVisitor : AbstractOnePassMetadataVisitor
    {
        public override void VisitOnce(AbstractMetadataElement elem)
        {
            // Elements of any other type are left unchanged.
            if (elem is AbstractDimensionLevel)
            {
                ((elem as AbstractDimensionLevel).IsExpanded) = true;
            }

            else if (elem is PMCubeExplorer.Metadata.Dimension)
            {
                ((elem as PMCubeExplorer.Metadata.Dimension).IsExpanded) = true;
            }
        }
    }
}
