using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using ProMiNET.Logging;
using ProMiNET.Miner.Enums;

namespace ProMiNET
{
    /// <summary>
    /// A workflow is a collection of workflow steps. Furthermore, a workflow contains information about
    /// the workflow name, creation date, processor and a note.
    /// </summary>
    public class Workflow : IList<WorkflowStep>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        #region Private
        /// <summary>
        /// Written through SelectedWorkflowStep, which accepts members of mImpl only, and set to
        /// null by Clear.
        /// </summary>
        private WorkflowStep mSelectedWorkflowStep;
        /// <summary>
        /// The list order is the step order. Predecessor and Successor links are kept in line with
        /// it only through the members of this class.
        /// </summary>
        private readonly List<WorkflowStep> mImpl;
        #endregion

        #region Public
        /// <summary>
        /// Gets or sets a value indicating the current mining type.
        /// For example: DISCOVERY, CONFORMANCE, ANALYSIS, ENHANCEMENT,...
        /// </summary>
        #endregion
        public MiningType SelectedMiningType { get; set; }

        #region Public
        /// <summary>
        /// Gets or sets a currently used perspective.
        /// Possible values are CONTROL_FLOW, ORGANISATION, DATA_FLOW, etc.
        /// </summary>
        #endregion
        public Perspective SelectedPerspective { get; set; }

        #region Public
        /// <summary>
        /// Gets or sets the creation date of the workflow.
        /// </summary>
        #endregion
        public DateTime Date { get; set; }

        #region Public
        /// <summary>
        /// Gets or sets the name of the workflow.
        /// </summary>
        #endregion
        public string Name { get; set; }

        #region Public
        /// <summary>
        /// Gets or sets some user notes.
        /// </summary>
        #endregion
        public string Note { get; set; }

        #region Public
        /// <summary>
        /// Gets or sets the name of the processor that was used to 
        /// create the mentioned output file.
        /// </summary>
        #endregion
        public string Processor { get; set; }

        #region Public
        /// <summary>
        /// Gets or sets the currently selected workflow step.
        /// If the given value is not in the internal list, the old value is used.
        /// </summary>
        /// <param name="value">The new workflow step to select.</param>
        #endregion
        public WorkflowStep SelectedWorkflowStep
        {
            get
            {
                return this.mSelectedWorkflowStep;
            }
            set 
            {
                // Only steps held in this workflow can be selected; any other value leaves the
                // selection as it is and raises no event. Setting a step that is already selected
                // still raises both notifications.
                if (this.Contains(value))
                {
                    WorkflowStep lastSelected = this.mSelectedWorkflowStep;
                    this.mSelectedWorkflowStep = value;
                    // PropertyChanged is raised before StepSelectionChanged, and both after the
                    // field holds the new step.
                    this.NotifyPropertyChanged("SelectedWorkflowStep");
                    this.PublishSelectionChangedEvent(
                        new WorkflowStepSelectionArgs(value, lastSelected));                    
                }
            }
        }

        #region Public
        /// <summary>
        /// Selects the workflow step at the given position.
        /// </summary>
        /// <param name="pStepIndex">The index of the step to select.</param>
        #endregion
        public void SelectWorkflowStepAt(int pStepIndex)
        {
            // An out-of-range index only logs a warning and keeps the current selection. A valid
            // index always passes the setter's Contains check, so it always notifies.
            if (pStepIndex < 0 || pStepIndex >= this.Count)
            {
                LogUtils.Log(
                    LogLevel.Warn,
                    "The given workflow step index to select a workflow step is out of range. " +
                    "No new step has been selected.");
            }
            else
            {
                this.SelectedWorkflowStep = this[pStepIndex];
            }
        }

        #region Public
        /// <summary>
        /// Instantiates a new instance.
        /// </summary>
        #endregion
        public Workflow()
        {
            this.mImpl = new List<WorkflowStep>();
            // A new workflow starts in discovery mining on the control-flow perspective.
            SelectedMiningType = MiningType.Discovery;
            SelectedPerspective = Perspective.ControlFlow;
        }

        #region Public
        /// <summary>
        /// Instantiates a new instance and copies each internal value
        /// and step from the given workflow to the new one. The copied
        /// workflow is detached from the given one.
        /// </summary>
        /// <param name="pWorkflow">The workflow to copy.</param>
        #endregion
        public Workflow(Workflow pWorkflow) : this()
        {
            this.Name = pWorkflow.Name;
            this.Date = pWorkflow.Date;
            this.Processor = pWorkflow.Processor;
            this.Note = pWorkflow.Note;
            // We wanna remember the last selected step to select its copy later.
            int lastSelected = pWorkflow.IndexOf(pWorkflow.SelectedWorkflowStep);
            // We add every step (which itself is copied too) from the given workflow.
            foreach (WorkflowStep step in pWorkflow)
                this.Add(new WorkflowStep(step, false));
            // Finally, we select the 'last selected step' by its index we found earlier.
            this.SelectWorkflowStepAt(lastSelected);
        }

        /// <summary>
        /// Resets predecessor and successor for a given workflow step ignorant of the planned action 
        /// (remove or replace).
        /// Call this method if one wanna remove one workflow step and its predecessor and successor 
        /// should be relinked for supporting the ordered logic of a workflow.
        /// </summary>
        /// <param name="pIdx">The index of the step to remove.</param>
        /// <param name="pIsSelectedItem">
        /// Indicates wheter the step to remove is currently selected. If this is the case
        /// we select its predecessor after the removeal.
        /// </param>
        private void ResetPreAndSuccessorForRemovalAt(int pIdx, bool pIsSelectedItem)
        {
            // Runs before the step leaves mImpl, so the indices still count the step being removed
            // and a neighbour chosen for selection still passes the Contains check. A missing step
            // (index -1) or a list of fewer than two steps leaves links and selection untouched.
            if (pIdx < 0 || this.mImpl.Count < 2)
                return;
            // Middle case, e.g. removing index 2 of 5 links step 1 to step 3 in both directions
            // and, if step 2 was selected, selects step 1.
            if (pIdx > 0 && pIdx < this.mImpl.Count - 1) //case: its in the middle
            {
                this.mImpl[pIdx - 1].Successor = this.mImpl[pIdx + 1]; 
                this.mImpl[pIdx + 1].Predecessor = this.mImpl[pIdx - 1]; 
                if (pIsSelectedItem)
                    this.SelectedWorkflowStep = this.mImpl[pIdx-1];
            }
            else if (pIdx == 0) // case: its the first one
            {
                // Removing the head leaves the old second step as the new head, so it loses its
                // predecessor and takes over the selection.
                this.mImpl[1].Predecessor = null;
                if (pIsSelectedItem)
                    this.SelectedWorkflowStep = this.mImpl[1];
            }
            else if (pIdx == this.mImpl.Count - 1) // case: its the last one
            {
                // pre
                this.mImpl[this.mImpl.Count - 2].Successor = null;
                // select
                if (pIsSelectedItem)
                    this.SelectedWorkflowStep = this.mImpl[this.mImpl.Count - 2];
            }
        }

        #region Public
        /// <summary>
        /// Returns an enumerator for all workflow step instances within this workflow.
        /// We can say that this is a part of the IEnumerable implementation.
        /// </summary>
        /// <returns>Returns an enumerator that iterates through all steps.</returns>
        #endregion
        #region IEnumerable implementation
        public IEnumerator<WorkflowStep> GetEnumerator()
        {
            // We return the enumerator of our internal used collection.
            return this.mImpl.GetEnumerator();
        }
        #endregion
        #region IEnumerable implementation
        /// <summary>
        /// The non-generic enumerator hands out the same list enumerator, so both walk the steps in
        /// order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        #region Public
        /// <summary>
        /// Adds a workflow step to the end of this workflow.
        /// </summary>
        /// <param name="pItem">The workflow step to add.</param>
        #endregion
        #region ICollection implementation
        public void Add(WorkflowStep pItem)
        {
            // The new step is linked to the current tail before it is stored, so the chain stays
            // ordered from head to tail. An empty workflow leaves the first step's links as they
            // are.
            if (this.mImpl.Count > 0)
            {
                // We grap the reference to the last step.
                // Here we suppose that it IS the last step 
                // because everytime we add a new step we
                // link it with the last one already added.
                WorkflowStep lastElement = this.mImpl[this.mImpl.Count - 1];
                // As the new step will be the last one, it gets
                // the current last step as its predecessor.
                pItem.Predecessor = lastElement;
                // and we let last step now know that its successor is
                // the new step which is just about to be added.
                lastElement.Successor = pItem;
            }
            // We add the step to our internal collection.
            this.mImpl.Add(pItem);
            // And publish a collection changed notification.
            this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add, pItem));
            // We always wanna have the newly added item selected.
            this.SelectedWorkflowStep = pItem;
        }
        #endregion

        #region Public
        /// <summary>
        /// Removes all workflow steps from this workflow.
        /// </summary>
        #endregion
        #region ICollection implementation
        public void Clear()
        {
            // We clear the internal collection.
            this.mImpl.Clear();
            // And publish a collection changed notification.
            this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Reset));
            // The Reset notification carries no items, so listeners have to rebuild their view
            // from the now empty list. The setter accepts held steps only, so the selection is
            // dropped here.
            WorkflowStep lastSelected = this.mSelectedWorkflowStep;
            this.mSelectedWorkflowStep = null;
            this.NotifyPropertyChanged("SelectedWorkflowStep");
            this.PublishSelectionChangedEvent(new WorkflowStepSelectionArgs(null, lastSelected));
        }
        #endregion

        #region Public
        /// <summary>
        /// Determines whether a workflow step is in this workflow.
        /// </summary>
        /// <param name="pItem">The workflow step to locate.</param>
        /// <returns>True if the step was found otherwise false.</returns>
        #endregion
        #region ICollection implementation
        public bool Contains(WorkflowStep pItem)
        {
            // We return true if we found the given
            // step in our internal collection; return false otherwise.
            return this.mImpl.Contains(pItem);
        }
        #endregion

        #region Public
        /// <summary>
        /// Copies the elements of the current workflow to an array, starting at a given step index 
        /// within the target array.
        /// </summary>
        /// <param name="pArray">The array to copy into.</param>
        /// <param name="pArrayIndex">The index of the array where to begin.</param>
        #endregion
        #region ICollection implementation
        public void CopyTo(WorkflowStep[] pArray, int pArrayIndex)
        {
            // The array receives the same step instances as the workflow, so changes to them show
            // up in both places.
            this.mImpl.CopyTo(pArray, pArrayIndex);
        }
        #endregion

        #region Public
        /// <summary>
        /// Removes a workflow step from this workflow.
        /// </summary>
        /// <param name="pItem">The workflow step to remove.</param>
        /// <returns>
        /// True if the given step was removed successfully,
        /// otherwise false if the step was not found.
        /// </returns>
        #endregion
        #region ICollection implementation
        public bool Remove(WorkflowStep pItem)
        {
            // The null check has to come first because pItem.Equals is called below.
            if (pItem == null)
                return false;
            // first we need to find the index of the item
            // because we need it later to reset predecessor and successor links.
            int idx = this.mImpl.IndexOf(pItem);
            // Relinking and reselection have to happen before mImpl.Remove, because they read the
            // neighbours by the index the step still holds.
            ResetPreAndSuccessorForRemovalAt(
                idx, 
                pItem.Equals(this.SelectedWorkflowStep));
            // now we can remove the item.
            bool result = this.mImpl.Remove(pItem);
            // and publish the collection changed event.
            this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Remove, pItem, idx));
            // we return the result of the delete attempt
            return result;
        }
        #endregion

        #region Public
        /// <summary>
        /// Gets the number of steps contained in this workflow.
        /// </summary>
        #endregion
        #region ICollection implementation
        public int Count
        {
            get { return this.mImpl.Count; }
        }
        #endregion

        #region Public
        /// <summary>
        /// Returns false. Indicates whether the internal collection of steps is read-only.
        /// </summary>
        #endregion
        #region ICollection implementation
        public bool IsReadOnly
        {
            // Steps can always be added, removed and replaced, so collection-aware callers never
            // see this list as read-only.
            get { return false; }
        }
        #endregion

        #region Public
        /// <summary>
        /// Determines the index of a specific item in this instance.
        /// </summary>
        /// <param name="pItem">The object to locate.</param>
        /// <returns>
        /// The index of the given workflow step if the given step was found within this workflow;
        /// otherwise -1.
        /// </returns>
        #endregion
        #region IList implementation
        public int IndexOf(WorkflowStep pItem)
        {
            return this.mImpl.IndexOf(pItem);
        }
        #endregion

        #region Public
        /// <summary>
        /// Inserts an item to this workflow at the specified index.
        /// </summary>
        /// <param name="pIndex">The index where the new element should be added at.</param>
        /// <param name="pItem">The new element/step to insert.</param>
        #endregion
        #region IList implementation
        public void Insert(int pIndex, WorkflowStep pItem)
        {
            // pIndex must name an existing step. mImpl[pIndex] below throws when pIndex equals
            // Count, so appending goes through Add. At index 0 the new step becomes the head, and
            // only its successor link is set.
            if (pIndex > 0) // is it NOT the head?
            {
                // new predecessor = item before the new spot
                pItem.Predecessor = this.mImpl[pIndex - 1];
                // item before its new successor = new item
                this.mImpl[pIndex - 1].Successor = pItem;
            }
            // item on the new spot is the successor of the new item
            pItem.Successor = this.mImpl[pIndex];
            // new predecessor of the old successor - the new item
            this.mImpl[pIndex].Predecessor = pItem;
            // and finally we insert the new item at the given index
            this.mImpl.Insert(pIndex, pItem);
            // we publish a collection changed event
            this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add, pItem, pIndex));
            // we always wanna have the newly added item selected
            this.SelectedWorkflowStep = pItem;
        }
        #endregion

        #region Public
        /// <summary>
        /// Removes the workflow step at the specified index.
        /// </summary>
        /// <param name="pIndex">The index of the workflow step that we wanna remove.</param>
        #endregion
        #region IList implementation
        public void RemoveAt(int pIndex)
        {
            // we temp save the item to remove
            // so that we can publish it within the collection changed event args
            WorkflowStep item = this.mImpl[pIndex];
            // Reading the item first makes an invalid index throw before any link or selection
            // changes; the relinking then has to precede mImpl.RemoveAt for the same reason as in
            // Remove.
            ResetPreAndSuccessorForRemovalAt(
                pIndex,
                item.Equals(this.SelectedWorkflowStep));
            // now we remove the internal element at the given pos
            this.mImpl.RemoveAt(pIndex);
            // and finally we publish a collection changed notification
            this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Remove, item, pIndex));
        }
        #endregion

        #region Public
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="pIndex">The position index of the element.</param>
        /// <returns>The searched element.</returns>
        #endregion
        #region IList implementation/public accessors
        public WorkflowStep this[int pIndex]
        {
            get
            {
                return this.mImpl[pIndex];
            }
            set
            {
                // we temp save the item whos value will be changed
                // so that we can publish it within the collection changed event args
                WorkflowStep item = this.mImpl[pIndex];
                // we need to reset predecessor and successor links because
                // the new item can have differnet ones...
                item.Predecessor = null;
                // The replaced step is detached completely. The new step takes its neighbours only
                // where they exist, e.g. replacing index 0 sets no predecessor and replacing the
                // last index sets no successor.
                item.Successor = null;
                // greab the values from the old ones and assign them to the new item,
                // and link the neighbours to the new item
                if (pIndex > 0)
                {
                    value.Predecessor = this.mImpl[pIndex - 1];
                    this.mImpl[pIndex - 1].Successor = value;
                }
                // Count is unchanged by a replacement, so Count - 1 is still the last index here.
                if (pIndex < mImpl.Count - 1)
                {
                    value.Successor = this.mImpl[pIndex + 1];
                    this.mImpl[pIndex + 1].Predecessor = value;
                }
                // now we assign the new value to the internal list
                this.mImpl[pIndex] = value;
                // and finally we publish a collection changed notification
                this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Replace, value, item, pIndex));
            }
        }
        #endregion

        #region INotifyCollectionChanged implementation
        /// <summary>
        /// Occurs either if an item was added or an item was removed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Publish a collection changed event.
        /// </summary>
        /// <param name="pNotifyCollectionChangedEventArgs">
        /// The arguments that should be published within the collection changed event.
        /// </param>
        #endregion
        private void PublishCollectionChanged(
            NotifyCollectionChangedEventArgs pNotifyCollectionChangedEventArgs)
        {
            // With no subscribers the event field is null, so the check keeps the call from
            // throwing.
            if (this.CollectionChanged != null)
                this.CollectionChanged(this, pNotifyCollectionChangedEventArgs);
        }

        #region Event handler and publisher
        /// <summary>
        /// Receives the newly selected step together with the previously selected one, which is
        /// null for the first selection.
        /// </summary>
        public delegate void StepSelectionChangedHandler(
            object pSender, WorkflowStepSelectionArgs pArgs);
        public event Workflow.StepSelectionChangedHandler StepSelectionChanged;
        private void PublishSelectionChangedEvent(WorkflowStepSelectionArgs pArgs)
        {
            // With no subscribers the event field is null, so the check keeps the call from
            // throwing.
            if (StepSelectionChanged != null)
                StepSelectionChanged(this, pArgs);
        }
        #endregion

        #region INotifyPropertyChange implementation
        /// <summary>
        /// Occurs if the selected workflow step is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Publish the property changed event.
        /// </summary>
        /// <param name="pPropertyName">The name of the changed property.</param>
        #endregion
        #region Property changed notification method
        private void NotifyPropertyChanged(String pPropertyName)
        {
            // With no subscribers the event field is null, so the check keeps the call from
            // throwing.
            if (PropertyChanged != null)
                this.PropertyChanged(
                    this, new PropertyChangedEventArgs(pPropertyName));
        }
        #endregion
    }
}
