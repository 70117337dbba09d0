namespace PMCubeExplorer.DataSelection.Filter
{
    /// <summary>
    /// How the events of a case must meet an event-based case filter: one of them, all of them, or
    /// an aggregate of their values.
    /// </summary>
    public enum FilterKind
    {
        Exists,
        Forall,
        Average,
        Max,
        Min,
        Sum
    }
}
