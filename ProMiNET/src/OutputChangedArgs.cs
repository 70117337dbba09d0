using System;

namespace ProMiNET
{
    #region WorkflowStep arguments

    /// <summary>
    /// Defines an argument class used for the workflow step delegates.
    /// </summary>
    public class OutputChangedArgs
    {
        /// <summary>
        /// SetOutput passes the previous Output as pOldValue. That value is null when no output was
        /// set before.
        /// </summary>
        public OutputChangedArgs(Object pNewValue, Object pOldValue)
        {
            NewValue = pNewValue;
            OldValue = pOldValue;
        }

        #region properties

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public Object NewValue { get; private set; }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        public Object OldValue { get; private set; }

        #endregion
    }

    #endregion
}
