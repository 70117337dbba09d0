/*
 * Contract for adapters that open a data source file with given options and hand back a reader.
 */
using PMCubeExplorer.Metadata;
using System;

namespace PMCubeExplorer.ETL.Adapter
{
    public interface IDataSourceAdapter
    {
        [Obsolete]
        void ImportToStagingArea(String filePath, IDataSourceToStagingAreaMapping mapping);
        IDataSourceReader GetReader(String filePath, IDataSourceOptions options);
    }
}
