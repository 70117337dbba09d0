/*
 * Checks that a Workflow links consecutive steps as predecessor and successor, selects each newly
 * added step, keeps its selection when given a step it does not hold, relinks a neighbour when a
 * step is replaced, and clears its selection on Clear.
 */
using System.Collections.Generic;
using ProMiNET;
using Xunit;

namespace PMCubeExplorer.Tests.Xes
{
    public class WorkflowTests
    {
        [Fact]
        public void WorkflowLinksSelectsAndClearsItsSteps()
        {
            var workflow = new Workflow();
            var selections = new List<WorkflowStep>();
            workflow.StepSelectionChanged += (sender, args) => selections.Add(args.NewStep);
            var import = new WorkflowStep(WorkflowStepType.Import, typeof(string));
            var mining = new WorkflowStep(WorkflowStepType.Mining, typeof(int));

            workflow.Add(import);
            workflow.Add(mining);
            Assert.Same(import, mining.Predecessor);
            Assert.Same(mining, import.Successor);
            Assert.Same(mining, workflow.SelectedWorkflowStep);
            workflow.SelectWorkflowStepAt(0);
            // This step was never added, so the selection stays on import.
            workflow.SelectedWorkflowStep = new WorkflowStep(WorkflowStepType.Export, typeof(int));
            Assert.Same(import, workflow.SelectedWorkflowStep);
            // the neighbour of a replaced step links to its replacement
            var replacement = new WorkflowStep(WorkflowStepType.Import, typeof(long));
            workflow[0] = replacement;
            Assert.Same(replacement, mining.Predecessor);
            workflow.Clear();
            Assert.Empty(workflow);
            Assert.Null(workflow.SelectedWorkflowStep);
            // The four events come from the two adds, the selection at index 0 and the clear; the
            // foreign step and the replacement at index 0 record none.
            Assert.Equal(new[] { import, mining, import, null }, selections);
        }
    }
}
