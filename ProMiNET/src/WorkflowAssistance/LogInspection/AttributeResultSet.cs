using System.Collections.Generic;

namespace ProMiNET.WorkflowAssistance.LogInspection
{
    /// <summary>
    /// Container for all <see cref="AttributeResult"/> which are contained in an event log, identified by their names.
    /// </summary>
    public class AttributeResultSet : Dictionary<string, AttributeResult>
    {
        /// <summary>
        /// Empty constructor for an <see cref="AttributeResultSet"/>.
        /// </summary>
        public AttributeResultSet()
            : base()
        {
            
        }
    }
}
