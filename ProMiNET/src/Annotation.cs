namespace ProMiNET
{
    #region Using Directives
    
    using System;
    
    #endregion

    /// <summary>
    ///     Represents an annotation for a node in a process model.
    /// </summary>
	public class Annotation
	{
        #region Properties
        
        /// <summary>
        ///     Gets or sets the type of the annotation
        /// </summary>
	    public Type AnnotationType { get; set; }
        
        /// <summary>
        ///     Gets or sets an additional remark.
        /// </summary>
        public object Remark { get; set; }

        /// <summary>
        /// Gets or sets the key of the annotation.
        /// </summary>
        public string Key { get; set; }

        #endregion
    }
}
