/*
 * Empty XES implementation of IMetadataMapping with no members of its own.
 */
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.ETL.Adapter.XES
{
    public class XESMetadataMapping : IMetadataMapping
    {
    }
}
