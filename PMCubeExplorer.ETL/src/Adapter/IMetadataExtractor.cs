using System.Linq;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.ETL.Adapter
{
    /// <summary>
    /// Plugins must implement this interface if they want to extract metadata from a log source.
    /// </summary>
    public interface IMetadataExtractor
    {       
        /// <summary>
        /// Extract metadata from the datasource.
        /// </summary>
        /// <param name="schema">The schema of the source</param>
        /// <param name="caseId">The attribute identifying a case</param>
        /// <returns>The extracted meta data</returns>
        MetadataContainer ExtractMetadata(IDataSourceSchema schema, IDataSourceAttribute caseId);
    }
}
