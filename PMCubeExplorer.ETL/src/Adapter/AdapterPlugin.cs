/*
 * Declares the contracts an adapter plugin fulfils to bring a log source into the staging area.
 * The plugin supplies a reader built from a file path and options, an options control, a mapping
 * editor, a file dialog filter and a metadata extractor. The reader's Read takes a chunk size and
 * the mapping the editor produced, and IsDone reports whether it has finished. ReadSchema yields
 * the case id candidates that an extractor works from.
 */
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ETL.UI.Adapter;
using PMCubeExplorer.Database;

namespace PMCubeExplorer.ETL.Adapter
{
    public interface IAdapterPlugin : IPlugin
    {
        
        IDataSourceReader GetReader(string filePath, IDataSourceOptions options);

        string Description { get; }

        IDataSourceToStagingAreaMappingEditor DataSourceToStagingAreaMappingEditorControl { get; }

        string DataSourceFileFilter { get; }

        IDataSourceOptionsControl DataSourceOptionsControl { get; }

        IMetadataExtractor GetMetadataExtractor();
    }

    public interface IDataSourceReader
    {

        System.Data.DataTable Read(int chunkSize, IDataSourceToStagingAreaMapping mapping);

        IDataSourceSchema ReadSchema();

        bool IsDone { get; }
    }

    public interface IDataSourceToStagingAreaMappingEditor
    {
        bool IsInputValid { get; }

        void Init(string filePath, IDataSourceOptions options, DatabaseFormatter formatter);

        IDataSourceToStagingAreaMapping Mapping { get; }

        /// <summary>
        /// The initializer's InitMapping takes the same file path, options and formatter as Init,
        /// so an editor can hand mapping creation to it.
        /// </summary>
        IMappingEditorInitializer Initializer { get; set; }

    }
    public interface IDataSourceToStagingAreaMapping
    {
        StagingArea.SASchema GetStagingAreaSchema();

        string TableName { get; }

        bool IsDropTableIfExists { get; }
    }

    public interface IDataSourceOptionsControl
    {
        IDataSourceOptions Options { get; }
    }

    public interface IDataSourceSchema
    {
        System.Collections.Generic.List<IDataSourceAttribute> CaseIdCandidates(); 
    }

    public interface IDataSourceAttribute
    {
        string Name { get; }
    }  
}
