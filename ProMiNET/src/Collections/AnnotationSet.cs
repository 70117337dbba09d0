namespace ProMiNET.Collections
{
    #region Using Directives
    
    
    #endregion
    
    /// <summary>
    ///     Represents a collection of annotations for graph nodes.
    /// </summary>
    public class AnnotationSet : ObservableDictionary<INode, Annotation>
    {
        #region Constructors
        
        /// <summary>
        ///     Initializes a new instance of the <see cref="AnnotationSet" /> class.
        /// </summary>
        public AnnotationSet()
        {
        }
        
        #endregion
    }
}
