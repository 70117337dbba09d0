/*
 * Builds all splits in Init by calling GetSplits for each body count from 1 to one less than the
 * trace length, then hands them out in that order through NextSplit.
 */
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.ConformanceChecking.ProcessTree
{
    public partial class DefaultLoopSplitHeursitc : AbstractLoopSplitHeuristic
    {

        private List<List<SimpleTrace>> splits { get; set; }

        /// <summary>
        /// Gives null once the queue is empty; Init must run first, since splits is unset before
        /// it.
        /// </summary>
        public override List<SimpleTrace> NextSplit()
        {
            if (splits.Any())
            {
                List<SimpleTrace> result = splits.First();
                splits.RemoveAt(0);
                return result;
            }
            else
                return null;
        }

        public override void Init(List<HashSet<string>> activitySets, SimpleTrace trace)
        {
            base.Init(activitySets, trace);
            splits = new List<List<SimpleTrace>>();
            // A three-event trace asks GetSplits for one and then two bodies; a trace with one
            // event or none adds nothing.
            for(int numberOfLoopBodies = 1; numberOfLoopBodies < trace.Count; numberOfLoopBodies++)
            {
                splits.AddRange(GetSplits(numberOfLoopBodies));
            }
        }
    }
}
