using PMCubeExplorer.Database;
using PMCubeExplorer.ETL.Adapter;

namespace PMCubeExplorer.ETL.UI.Adapter
{
    /// <summary>
    /// The import step of ImportDataToStagingAreaWizard: creates the mapping's staging table and
    /// fills it with the reader's rows, chunk by chunk, until the reader is done.
    /// </summary>
    public static class StagingAreaImporter
    {
        public static void Import(IDataSourceReader reader, IDataSourceToStagingAreaMapping mapping, IDBConnectionProvider connection, int chunkSize)
        {
            connection.Connect();
            try
            {
                if (mapping.IsDropTableIfExists)
                {
                    connection.DropTableIfExits(mapping.TableName);
                }
                connection.ExecuteSQL(new SchemaGenerator(connection.Formatter).GenerateSqlStatgingArea(mapping.GetStagingAreaSchema()));
                while (!reader.IsDone)
                {
                    connection.BulkLoad(mapping.TableName, reader.Read(chunkSize, mapping));
                }
            }
            finally
            {
                connection.Disconnect();
            }
        }
    }
}
