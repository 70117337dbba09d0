// ReSharper disable CheckNamespace
namespace ProMiNET.WorkflowAssistance.LogInspection
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Represents a group of parameters for the log analysis
    /// </summary>
    public struct LogAnalysisParameter
    {
        /// <summary>
        /// Minimum number of traces for log
        /// </summary>
        public int LowestTraceCountLimit;
        
        /// <summary>
        /// Minimum number of traces per log's group
        /// </summary>
        public int MinimumTraceCountLimit;

        /// <summary>
        /// Minimum number of events in log's group
        /// </summary>
        public int SemanticExtensionEventMinimum;

        /// <summary>
        /// Name of log's extension
        /// </summary>
        public string SemanticExtensionName;

        /// <summary>
        /// Minimum usable trace to grouped trace ratio limit
        /// </summary>
        public int TraceRatioLimit;

        /// <summary>
        /// Default LogAnalysisParameter constructor. Requires all members' values.
        /// </summary>
        /// <param name="pLowestTraceCountLimit">Minimum number of traces for log</param>
        /// <param name="pMinimumTraceCountLimit">Minimum number of traces per log's group</param>
        /// <param name="pSemanticExtensionEventMinimum">Minimum number of events in log's group</param>
        /// <param name="pSemanticExtensionName">Name of log's extension</param>
        /// <param name="pTraceRatioLimit">Minimum usable trace to grouped trace ratio limit</param>
        public LogAnalysisParameter(int pLowestTraceCountLimit, int pMinimumTraceCountLimit, int pSemanticExtensionEventMinimum, string pSemanticExtensionName, int pTraceRatioLimit)
        {
            this.LowestTraceCountLimit = pLowestTraceCountLimit;
            this.MinimumTraceCountLimit = pMinimumTraceCountLimit;
            this.SemanticExtensionEventMinimum = pSemanticExtensionEventMinimum;
            this.SemanticExtensionName = pSemanticExtensionName;
            this.TraceRatioLimit = pTraceRatioLimit;
        }
    }
}
