using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.ProcessModel.MergedATS
{
    /// <summary>
    /// The annotated transition systems of two event logs merged into one: the result of the log
    /// diff. Its states and transitions carry both logs' annotations and the test of their difference.
    /// </summary>
    public class MergedATS : AbstractProcessModel
    {
        public HashSet<MergedState> States { get; set; }

        public HashSet<MergedTransition> Transitions { get; set; }

        public MergedState StartState { get; set; }

        public MergedATS()
        {
            States = new HashSet<MergedState>();
            Transitions = new HashSet<MergedTransition>();
        }

        /// <summary>
        /// True when a state can be reached again from itself.
        /// </summary>
        public override bool HasLoops()
        {
            foreach (var state in States)
            {
                var reached = new HashSet<MergedState>();
                var open = new Stack<MergedState>(new[] { state });
                while (open.Count > 0)
                {
                    var current = open.Pop();
                    foreach (var next in Transitions.Where(t => t.From == current).Select(t => t.To))
                    {
                        if (next == state)
                            return true;
                        if (reached.Add(next))
                            open.Push(next);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A transition system has no parallel construct: it interleaves the activities.
        /// </summary>
        public override bool HasParallelism()
        {
            return false;
        }

        public override int NumberOfEventNodes()
        {
            return Transitions.Count;
        }

        public override HashSet<string> UniqueEventIdentfiers
        {
            get { return new HashSet<string>(Transitions.Select(t => t.Activity)); }
        }

        public override int NumberOfActivities
        {
            get { return UniqueEventIdentfiers.Count; }
        }
    }
}
