namespace ProMiNET.WorkflowAssistance.LogInspection
{     
    /// <summary>
    /// Possible maturity levels are:
    ///     One
    ///     Two
    ///     Three
    ///     Four
    ///     Five
    /// </summary>
    public enum MaturityLevel
    {
        /// <summary>
        /// One has the value 0, not 1; the later levels follow in order.
        /// </summary>
        One,
        Two,
        Three,
        Four,
        Five
    }
}
