namespace PMCubeExplorer.ETL.Adapter
{
    /// <summary>
    /// An adapter's mapping of its source to the metadata.
    /// </summary>
    public interface IMetadataMapping
    {
    }
}
