namespace PMCubeExplorer.ETL.Adapter.BRAVOBEX
{
    /// <summary>
    /// The cell separator of a BRAVOBEX file; the program writes its own files with semicolons.
    /// </summary>
    public enum Delimiter
    {
        Semicolon,
        Comma,
        Tab
    }
}
