using System.Data;

namespace PMCubeExplorer.ETL.Adapter
{
    /// <summary>
    /// Base of the readers: Read returns chunks of rows until IsDone.
    /// </summary>
    public abstract class AbstractDataSourceReader : IDataSourceReader
    {
        public bool IsDone { get; protected set; }

        public abstract DataTable Read(int chunkSize, IDataSourceToStagingAreaMapping mapping);

        public abstract IDataSourceSchema ReadSchema();

        /// <summary>
        /// An empty table with one text column per column of the mapping's staging table.
        /// </summary>
        protected DataTable InitDataTable(IDataSourceToStagingAreaMapping mapping)
        {
            DataTable table = new DataTable(mapping.TableName);
            foreach (var attribute in mapping.GetStagingAreaSchema()[0])
            {
                table.Columns.Add(attribute.Name);
            }
            return table;
        }
    }
}
