namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// A column of the cube that a case or an event carries: a simple attribute or a dimension.
    /// Type is the CLR type's full name, for example "System.String".
    /// </summary>
    public interface IAttribute
    {
        string Name { get; set; }
        string Type { get; set; }
    }
}
