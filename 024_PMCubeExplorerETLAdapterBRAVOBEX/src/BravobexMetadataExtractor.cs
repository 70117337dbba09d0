using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.ETL.Adapter.BRAVOBEX
{
    /// <summary>
    /// Adds no members; all extraction behaviour comes from AbstractMetadataExtractor.
    /// </summary>
    public class BravobexMetadataExtractor : AbstractMetadataExtractor
    {
    }
}
