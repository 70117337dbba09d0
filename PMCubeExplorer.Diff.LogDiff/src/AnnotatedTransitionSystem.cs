/*
 * Holds the transition graph built from one event log: its start state, state and transition sets,
 * and Cardinality, which BuildTS sets to the log's total trace count.
 */
using System.Collections.Generic;

namespace PMCubeExplorer.Diff.LogDiff
{
    public class AnnotatedTransitionSystem
    {
        public State StartState { get; set; }

        public HashSet<State> States { get; set; }

        public HashSet<Transition> Transitions { get; set; }

        public int Cardinality { get; set; }

        public AnnotatedTransitionSystem()
        {
            States = new HashSet<State>();
            Transitions = new HashSet<Transition>();
        }
    }
}
