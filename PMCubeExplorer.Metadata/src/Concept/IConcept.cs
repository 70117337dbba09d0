namespace PMCubeExplorer.Metadata.Concept
{
    /// <summary>
    /// A meaning that an attribute of the cube can carry, such as the time of an event.
    /// </summary>
    public interface IConcept
    {
        string Name { get; }
    }
}
