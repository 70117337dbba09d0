/*
 * Defines the callback that AbstractMetadataElement.Accept calls for each element it walks.
 */
namespace PMCubeExplorer.Metadata
{
    public interface IMetadataVisitor
    {
        void Visit(AbstractMetadataElement elem);
    }
}
