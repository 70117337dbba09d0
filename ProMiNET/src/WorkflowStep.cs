using System;
using System.Collections.Generic;
using ProMiNET.Logging;

namespace ProMiNET
{
    /// <summary>
    /// Defines a step in the workflow the user takes when mining.
    /// It will contain basic information and the output itself. 
    /// If the value is null, then no output was set for this step.
    /// </summary>
    public class WorkflowStep : IInformation, IComparable, IComparable<WorkflowStep>, IEquatable<WorkflowStep>
    {
        #region Constructor

        /// <summary>
        /// Instantiates a workflow step with a basic name and description, nothing more. 
        /// </summary>
        public WorkflowStep()
        {
            // Description starts empty and OutputType null, which marks a step with no output yet.
            Name = "default workflow step name";
            Description = String.Empty;
            OutputType = null;
        }

        /// <summary>
        /// This constructor defines the step based on <paramref name="pStepType"/> 
        /// and gets information from <paramref name="pServiceInformation"/>.
        /// </summary>
        /// <param name="pStepType">The step type that is linked to the new instantiated step</param>
        /// <param name="pServiceInformation">If the step was performed by a service this parameter takes the information of that service</param>
        public WorkflowStep(WorkflowStepType pStepType, IInformation pServiceInformation)
            : this()
        {
            // Chains to the parameterless constructor first, so Name and Description get their
            // defaults before StepType and ServiceInformation are assigned.
            StepType = pStepType;
            ServiceInformation = pServiceInformation;
        }

        /// <summary>
        /// This constructor defines the step based on <paramref name="pStepType"/> 
        /// and gets information from <paramref name="pOutputType"/>.
        /// </summary>
        /// <param name="pStepType">The step type that is linked to the new instantiated step</param>
        /// <param name="pOutputType">If the step has produced an output this parameter takes the type of that output</param>
        public WorkflowStep(WorkflowStepType pStepType, Type pOutputType)
            : this()
        {
            StepType = pStepType;
            OutputType = pOutputType;
        }

        /// <summary>
        /// This constructor defines the step based on <paramref name="pStepType"/> 
        /// and gets information from <paramref name="pOutputType"/> and <paramref name="pServiceInformation"/>.
        /// </summary>
        /// <param name="pStepType">The step type that is linked to the new instantiated step</param>
        /// <param name="pOutputType">If the step has produced an output this parameter takes the type of that output</param>
        /// <param name="pServiceInformation">If the step was performed by a service this parameter takes the information of that service</param>
        public WorkflowStep(WorkflowStepType pStepType, Type pOutputType, IInformation pServiceInformation)
            : this(pStepType, pOutputType)
        {
            // Chains through the (type, output type) constructor, which itself chains to the
            // defaults.
            ServiceInformation = pServiceInformation;
        }

        /// <summary>
        /// Instantiates a new workflow step based on the information of <paramref name="pWorkflowStep"/>.
        /// If <paramref name="pWithPredecessorAndSuccessor"/> is set to true the whole workflow that has been 
        /// passed is instantiated, otherwise predecessor and/or successor of <paramref name="pWorkflowStep"/> is lost. 
        /// </summary>
        /// <param name="pWorkflowStep">The workflow step to be cloned</param>
        /// <param name="pWithPredecessorAndSuccessor">An indictator whether the whole workflow or only one step should be cloned</param>
        public WorkflowStep(WorkflowStep pWorkflowStep, bool pWithPredecessorAndSuccessor = false)
        {
            // On null a warning is logged and construction stops, so no property is set and Name
            // and Description stay null.
            if (pWorkflowStep == null)
            {
                LogUtils.Log(LogLevel.Warn, "Copy constructor was called with a null value as paramter, instantiation aborted.");
                return;
            }

            // copy values of pWorkflowStep to this workflow step
            Name = pWorkflowStep.Name;
            // Details and Output are assigned by reference, so the copy shares the same dictionary
            // and output object with the source.
            Description = pWorkflowStep.Description;
            Details = pWorkflowStep.Details;

            if (pWithPredecessorAndSuccessor)
            {
                if (pWorkflowStep.Predecessor != null)
                {
                    // Neighbours are copied with false, so only the immediate predecessor and
                    // successor are copied, without their own links. The copies do not point back
                    // to this step.
                    Predecessor = new WorkflowStep(pWorkflowStep.Predecessor, false);
                }
                if (pWorkflowStep.Successor != null)
                {
                    Successor = new WorkflowStep(pWorkflowStep.Successor, false);
                }
            }

            Output = pWorkflowStep.Output;
            OutputType = pWorkflowStep.OutputType;
            ServiceInformation = pWorkflowStep.ServiceInformation;
            StepType = pWorkflowStep.StepType;
        }

        #endregion

        #region associated delegate

        /// <summary>
        /// Defines a delegate type for method that is aimed to handle
        /// the output property change.
        /// </summary>
        /// <param name="pSender">The instance that has invoked the method</param>
        /// <param name="pArgs">This arguments contains information about the event</param>
        public delegate void OutputChangedHandler(Object pSender, OutputChangedArgs pArgs);

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets a name of the workflow step.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a description of the workflow step.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets additional details on the workflow step.
        /// If this value is null, then no additional details exists.
        /// </summary>
        public Dictionary<String, Object> Details { get; set; }

        /// <summary>
        /// Gets or sets the predecessor of the workflow step.
        /// </summary>
        public WorkflowStep Predecessor { get; set; }

        /// <summary>
        /// Gets or set the successor of the workflow step.
        /// </summary>
        public WorkflowStep Successor { get; set; }

        /// <summary>
        /// Gets or sets the output of the service.
        /// </summary>
        public Object Output { get; private set; }

        /// <summary>
        /// Gets or sets information on the service that has generated <see cref="Output"/>.
        /// </summary>
        public IInformation ServiceInformation { get; set; }

        /// <summary>
        /// Gets or sets the type of output that has been generated by the workflow step.
        /// </summary>
        public Type OutputType { get; private set; }

        /// <summary>
        /// Gets or sets the type of the step.
        /// </summary>
        public WorkflowStepType StepType { get; set; }

        /// <summary>
        /// Occurs when the output property has changed, means a value has been set.
        /// </summary>
        public event OutputChangedHandler OutputChanged;

        #endregion

        #region methods

        /// <summary>
        /// Takes a <see cref="WorkflowStepType"/> and collects all workflow steps within own predecessor 
        /// hierarchy that are of the concrete type or equal to it.
        /// </summary>
        /// <param name="pType">Type of workflow steps one is looking for</param>
        /// <param name="pSameTypeSteps">Collection in which matching steps are stored</param>
        public void CollectAllOfType(WorkflowStepType pType, ICollection<WorkflowStep> pSameTypeSteps)
        {
            // A null collection makes this a no-op.
            if (pSameTypeSteps == null)
            {
                return;
            }

            // This step is checked before its predecessors, so matches are added from this step
            // backwards. Successors are never visited.
            if (pType == this.StepType)
            {
                pSameTypeSteps.Add(this);
            }

            if (this.Predecessor != null)
            {
                this.Predecessor.CollectAllOfType(pType, pSameTypeSteps);
            }
        }

        #region Output handling methods

        /// <summary>
        /// The output property is used to define the output given by a service.
        /// Each time this property is set the delegate OutputChanged is invoked.
        /// </summary>
        /// <param name="pOutput">The output to be assigned</param>
        public void SetOutput(Object pOutput)
        {
            object lOldValue = Output;
            // pOutput must not be null, because GetType on null throws before any state changes.
            // The setters are private, so outside the constructors this is the only way to change
            // Output and OutputType.
            OutputType = pOutput.GetType();
            Output = pOutput;

            // The event is raised after both values are set, so handlers read the new Output and
            // OutputType. The old value is null on the first call.
            PublishOutputChanged(new OutputChangedArgs(Output, lOldValue));
        }

        #endregion

        #region workflow step comparison methods

        /// <summary>
        /// Compares relevant properties of workflow step objects.
        /// </summary>
        /// <param name="pOtherStep">The object withs whom the comparison should be made</param>
        /// <returns>true if both steps are similar, false otherwise</returns>
        public bool IsWorkflowStepSimilar(WorkflowStep pOtherStep)
        {
            // check if given argument is null, if true return false
            if (pOtherStep == null)
                return false;

            // check whether steps have same type
            if (this.StepType != pOtherStep.StepType)
                return false;

            // check whether the actual output is assingable to one of own outputs
            if (this.OutputType != null)
            {
                // The other step's output type must be the same type or one derived from it. When
                // this step has no output type, any other type passes.
                if (this.OutputType.IsAssignableFrom(pOtherStep.OutputType) == false)
                    return false;
            }

            // check details
            if (this.Details != null)
            {
                // Only this step's keys are checked, so the other step may carry extra details and
                // still be similar. The relation is therefore not symmetric.
                foreach (KeyValuePair<string, object> lKeyValuePair in this.Details)
                {
                    if (pOtherStep.Details == null || pOtherStep.Details.ContainsKey(lKeyValuePair.Key) == false)  // atm: no details key no similarity
                        return false;
                    else
                        if (lKeyValuePair.Value.Equals(pOtherStep.Details[lKeyValuePair.Key]) == false)  // atm: detla details are considered as dissimilarity
                            return false;
                }
            }

            // check Predecessors
            if (this.Predecessor != null)
            {
                // A missing predecessor on the other side fails only when this side still has one.
                // The other chain may be longer than this one.
                if (pOtherStep.Predecessor == null)  // this step has at least one predecessor (step) in its hierarchy
                    return false;

                // The result for the whole predecessor chain decides similarity. Successors are
                // not compared.
                return this.Predecessor.IsWorkflowStepSimilar(pOtherStep.Predecessor);
            }
            else
                return true;
        }

        #endregion

        #region interface methods

        /// <summary>
        /// Compare own workflow step to <paramref name="pOther"/>.
        /// </summary>
        /// <param name="pOther">Compared workflow step</param>
        /// <returns> 0 if same, some other value means unequal </returns>
        public int CompareTo(WorkflowStep pOther)
        {
            // compare basic aspects of both steps like name, description etc.
            int lBasicComparisonValue = this.CompareBasics(pOther);
            // Order of comparison: basic fields first, then the predecessor chain, then the
            // successor chain. The first non-zero result wins.
            if (lBasicComparisonValue != 0)
                return lBasicComparisonValue;

            // compare predecessor steps
            int lPredecessorSimilarity = ComparePredecessors(this.Predecessor, pOther.Predecessor);
            // ComparePredecessors follows only Predecessor links and CompareSuccessors only
            // Successor links. This keeps a doubly linked chain from looping back and forth.
            if (lPredecessorSimilarity != 0)
                return lPredecessorSimilarity;

            // compare successor steps
            int lSuccessorSimilarity = CompareSuccessors(this.Successor, pOther.Successor);
            if (lSuccessorSimilarity != 0)
                return lSuccessorSimilarity;

            return 0;  // steps are equal
        }

        /// <summary>
        /// Compares only this step's own fields and never follows links. A null other step sorts
        /// below this one.
        /// </summary>
        private int CompareBasics(WorkflowStep pOther)
        {
            // check if given reference is not null
            if (pOther == null)
                return 1;

            // compare step types
            int lStepTypeComparison = (int)this.StepType - (int)pOther.StepType;
            // The difference of the enum values is returned. For example, Export (5) against
            // Import (0) gives 5, so reordering WorkflowStepType changes the results.
            if (lStepTypeComparison != 0)
                return lStepTypeComparison;

            // compare step name
            int lNameComparison = this.Name.CompareTo(pOther.Name);
            if (lNameComparison != 0)
                return lNameComparison;

            // compare step description
            int lDescriptionComparison = this.Description.CompareTo(pOther.Description);
            if (lDescriptionComparison != 0)
                return lDescriptionComparison;

            // compare step details
            if (this.Details == null)
            {
                if (pOther.Details != null)  // one step has empty details, this one does not, return some non zero value
                    return -1;
            }
            else
            {
                if (pOther.Details == null)  // one step has empty details, this one does not, return some non zero value
                    return 1;

                // A difference in count is returned directly. For example, 3 details against 1
                // gives 2.
                if (this.Details.Count != pOther.Details.Count)
                    return this.Details.Count - pOther.Details.Count;

                foreach (KeyValuePair<string, object> lKeyValuePair in this.Details)
                {
                    if (pOther.Details.ContainsKey(lKeyValuePair.Key) == false)  // atm: no details key no similarity
                        return 1;
                    else
                        if (lKeyValuePair.Value.Equals(pOther.Details[lKeyValuePair.Key]) == false)  // atm: delta details are considered as dissimilarity
                            return lKeyValuePair.Value.GetHashCode() - pOther.Details[lKeyValuePair.Key].GetHashCode();
                }
            }

            // compare output type
            if (this.OutputType != pOther.OutputType)
            {
                if (this.OutputType == null || pOther.OutputType == null)
                    return this.OutputType == null ? -1 : 1;
                // A hash code difference gives a non-zero result for different types. Equals
                // relies only on zero versus non-zero.
                return this.OutputType.GetHashCode() - pOther.OutputType.GetHashCode();
            }

            // compare output
            if (this.Output != pOther.Output)
            {
                // Output is typed as object, so != compares references. Equal but distinct output
                // objects count as different.
                if (this.Output == null || pOther.Output == null)
                    return this.Output == null ? -1 : 1;
                return this.Output.GetHashCode() - pOther.Output.GetHashCode();
            }

            return 0;
        }

        private int ComparePredecessors(WorkflowStep pFirstPredecessor, WorkflowStep pSecondPredecessor)
        {
            // check if first predecessors are null 
            if (pFirstPredecessor == null)
            {
                // if the other one is not null, too, then the predecessors are unequal
                if (pSecondPredecessor != null)
                    return -1;
            }
            else
            {
                // The step with the longer predecessor chain compares greater.
                if (pSecondPredecessor == null)  // if the other steps has no predecessor the predecessors are unequal, one is still existent
                    return 1;

                // compare basic aspects
                int lBasicStepComparison = pFirstPredecessor.CompareBasics(pSecondPredecessor);
                if (lBasicStepComparison != 0)
                    return lBasicStepComparison;

                // compare predecessor steps, if existent 
                int lRecursiveStepComparison = ComparePredecessors(pFirstPredecessor.Predecessor, pSecondPredecessor.Predecessor);
                if (lRecursiveStepComparison != 0)
                    return lRecursiveStepComparison;
            }

            return 0;
        }

        private int CompareSuccessors(WorkflowStep pFirstSuccessor, WorkflowStep pSecondSuccessor)
        {
            // check if first successor is null 
            if (pFirstSuccessor == null)
            {
                // if the other one is not null, too, then the successors are unequal
                if (pSecondSuccessor != null)
                    return -1;
            }
            else
            {
                // The step with the longer successor chain compares greater.
                if (pSecondSuccessor == null)  // if the other step has no successor the successors are unequal, one is still existent
                    return 1;

                // compare basic aspects
                int lBasicStepComparison = pFirstSuccessor.CompareBasics(pSecondSuccessor);
                if (lBasicStepComparison != 0)
                    return lBasicStepComparison;

                // compare successor steps, if existent 
                int lRecursiveStepComparison = CompareSuccessors(pFirstSuccessor.Successor, pSecondSuccessor.Successor);
                if (lRecursiveStepComparison != 0)
                    return lRecursiveStepComparison;
            }

            return 0;
        }

        /// <summary>
        /// Returns whether this workflow step is equal to <paramref name="pOther"/>.
        /// <para>Equality is determined by its type, name, desription, details, output, output type and predecessing and succeeding workflow steps</para>
        /// </summary>
        /// <param name="pOther">The other workflow step to compare with this</param>
        /// <returns>true, if this workflow step is equal to <paramref name="pOther"/>, false otherwise</returns>
        public bool Equals(WorkflowStep pOther)
        {
            // Equality uses the full comparison, including both neighbour chains and the output
            // reference.
            return this.CompareTo(pOther) == 0;
        }

        /// <summary>
        /// Compares this workflow step with <paramref name="pObj"/> if the parameter is a workflow step.
        /// </summary>
        /// <param name="pObj">The parameter to compare this work flow step with</param>
        /// <returns>A value greater 0 if this is greater, 0 if this is equal and smaller 0 if this is smaller than <paramref name="pObj"/>, if parameter is not a workflow step 1 is returned</returns>
        public int CompareTo(object pObj)
        {
            if (pObj is WorkflowStep)
            {
                // A null argument fails the is check and falls through to return 1.
                return this.CompareTo(pObj as WorkflowStep);
            }

            return 1;
        }

        #endregion
        #endregion

        #region private methods

        private void PublishOutputChanged(OutputChangedArgs pArgs)
        {
            if (OutputChanged != null)
                OutputChanged(this, pArgs);
        }

        #endregion

        public override string ToString()
        {
            // Only the step type is shown, so steps of the same type print identically.
            return StepType.ToString();
        }
    }
}
