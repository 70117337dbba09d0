namespace PMCubeExplorer.Commons.Enumerations
{
    /// <summary>
    /// These are comparison operators for strings, and other object types that offer an equals comparison.
    /// </summary>
    public enum ComparisonOperators
    {
        /// <summary>
        /// Equality operators only, for types without an ordering.
        /// </summary>
        Equals,
        NotEquals
    };
}
