namespace PMCubeExplorer.EventLogAction
{
    /// <summary>
    /// An event log action type.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// A filter action such as a select column action.
        /// </summary>
        Filter,

        /// <summary>
        /// A data aggregation action.
        /// </summary>
        Aggregation,

        /// <summary>
        /// A data derivation action.
        /// </summary>
        Derivation
    }
}
