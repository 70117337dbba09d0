/*
 * Contract for splitting a trace into subtraces: Init takes per-child activity sets and the trace,
 * and NextSplit returns a split.
 */
using System.Collections.Generic;
using PMCubeExplorer.DataSelection;



namespace PMCubeExplorer.ConformanceChecking.ProcessTree
{
    public interface ILoopSplitHeuristic
    {
        List<SimpleTrace> NextSplit();
        
        void Init(List<HashSet<string>> activitySets, SimpleTrace trace);
    }
}
