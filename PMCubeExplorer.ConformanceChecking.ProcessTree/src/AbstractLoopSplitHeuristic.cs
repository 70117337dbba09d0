/*
 * Base for loop split heuristics: Init stores the activity sets and trace in protected properties,
 * from which subclasses build the splits they hand out through NextSplit.
 */
using System.Collections.Generic;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.ConformanceChecking.ProcessTree
{
    public abstract class AbstractLoopSplitHeuristic : ILoopSplitHeuristic
    {
        protected List<HashSet<string>> ActivitySets { get; set; }
        protected SimpleTrace Trace { get; set; }

        public virtual void Init(List<HashSet<string>> activitySets, SimpleTrace trace)
        {
            ActivitySets = activitySets;
            Trace = trace;
        }

        public abstract List<SimpleTrace> NextSplit();


    }
}
