namespace ProMiNET
{
    /// <summary>
    /// A step in the workflow may conclude the following types:
    ///     Import
    ///     Mining
    ///     Visualization
    ///     Modification
    ///     LogCombination
    ///     Export
    /// </summary>
    public enum WorkflowStepType
    {
        /// <summary>
        /// CompareBasics subtracts these implicit values (0 to 5), so member order affects
        /// comparison.
        /// </summary>
        Import,
        Mining,
        Visualization,
        Modification,
        LogCombination,
        Export,
        Normal
    }
}
