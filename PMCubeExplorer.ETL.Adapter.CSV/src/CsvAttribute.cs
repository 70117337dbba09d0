namespace PMCubeExplorer.ETL.Adapter.CSV
{
    /// <summary>
    /// A column of a CSV file, named by its header.
    /// </summary>
    public class CsvAttribute : IDataSourceAttribute
    {
        public CsvAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
