namespace PMCubeExplorer.ETL.Adapter.CSV
{
    /// <summary>
    /// The cell separator of a CSV file; the program writes its own files with semicolons.
    /// </summary>
    public enum Delimiter
    {
        Semicolon,
        Comma,
        Tab
    }
}
