namespace PMCubeExplorer.Metadata.UI
{
    /// <summary>
    /// The twin of ExpandAllVisitor: it marks every level and dimension as not selected, and the
    /// TreeView follows through the two-way IsSelected binding.
    /// </summary>
    internal class UnselectAllVisitor : AbstractOnePassMetadataVisitor
    {
        public override void VisitOnce(AbstractMetadataElement elem)
        {
            if (elem is AbstractDimensionLevel)
            {
                ((elem as AbstractDimensionLevel).IsSelected) = false;
            }

            else if (elem is PMCubeExplorer.Metadata.Dimension)
            {
                ((elem as PMCubeExplorer.Metadata.Dimension).IsSelected) = false;
            }
        }
    }
}
