namespace PMCubeExplorer.ETL.Adapter
{
    /// <summary>
    /// The options of a data source, each adapter with its own (for example CsvOptions).
    /// </summary>
    public interface IDataSourceOptions
    {
    }
}
