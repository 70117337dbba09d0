/*
 * Builds a staging-area mapping from a source file, its options and a database formatter; mapping
 * editors hold one as their Initializer.
 */
using PMCubeExplorer.ETL.Adapter;
using PMCubeExplorer.Database;

namespace PMCubeExplorer.ETL.UI.Adapter
{
    public interface IMappingEditorInitializer
    {
        IDataSourceToStagingAreaMapping InitMapping(string filePath, IDataSourceOptions options, DatabaseFormatter formatter);
    }
}
