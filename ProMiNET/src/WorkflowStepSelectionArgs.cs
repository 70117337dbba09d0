namespace ProMiNET
{
    /// <summary>
    /// Defines an argument class for delegates that aim to handle selection changes of workflow steps.
    /// </summary>
    public class WorkflowStepSelectionArgs
    {
        /// <summary>
        /// Stores both references as given, without null checks.
        /// </summary>
        public WorkflowStepSelectionArgs(WorkflowStep pNewStep, WorkflowStep pOldStep)
        {
            NewStep = pNewStep;
            OldStep = pOldStep;
        }

        #region properties 

        /// <summary>
        /// Gets the workflow step that is the new selected one.
        /// </summary>
        public WorkflowStep NewStep { get; private set; }

        /// <summary>
        /// Gets the workflow step that is no longer selected.
        /// </summary>
        public WorkflowStep OldStep { get; private set; }

        #endregion
    }
}
