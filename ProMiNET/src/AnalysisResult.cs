namespace ProMiNET
{
    #region Using Directives
    
    using System;
    
    using ProMiNET.Collections;
    using XesNet.Model;
    
    #endregion
    
    /// <summary>
    ///     Represents the result of an analysis consisting of input, output and a visualization context.
    /// </summary>
    public class AnalysisResult
    {
        #region Properties
        
        /// <summary>
        ///     Gets or sets the node annotations.
        /// </summary>
        public AnnotationSet Annotations { get; set; }
        
        /// <summary>
        ///     Gets or sets the date.
        /// </summary>
        public DateTime Date { get; set; }
        
        /// <summary>
        ///     Gets or sets the event log.
        /// </summary>
        public IXLog EventLog { get; set; }
        
        /// <summary>
        ///     Gets or sets a note or explanation of the analysis parameters.
        /// </summary>
        public string Note { get; set; }
        
        /// <summary>
        ///     Gets or sets the original model.
        /// </summary>
        public IProcessModel OriginalModel { get; set; }
        
        /// <summary>
        ///     Gets or sets the result model.
        /// </summary>
        public IProcessModel ResultModel { get; set; }
        
        /// <summary>
        ///     Gets or sets the title of the result.
        /// </summary>
        public string Title { get; set; }
        
        /// <summary>
        ///     Gets or sets the type of result visualization suited for this result.
        /// </summary>
        public Type VisualizationType { get; set; }
        
        #endregion
    }
}
