namespace PMCubeExplorer.ETL.Adapter.BRAVOBEX
{
    /// <summary>
    /// A column of a BRAVOBEX file, named by its header.
    /// </summary>
    public class BravobexAttribute : IDataSourceAttribute
    {
        public BravobexAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
