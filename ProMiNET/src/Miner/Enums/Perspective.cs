namespace ProMiNET.Miner.Enums
{
    /// <summary>
    /// Possible perspectives are:
    ///     Control flow
    ///     Organizational
    ///     Case
    ///     Time
    /// </summary>
    public enum Perspective
    {
        /// <summary>
        /// Members take implicit values 0 to 3, so reordering changes their numbers.
        /// </summary>
        ControlFlow,
        Orgnizational,
        Case,
        Time
    }
}
