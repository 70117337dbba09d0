/*
 * Compares two event logs by turning each into a transition graph whose states are named after the
 * most recent activity. Each state and transition is annotated with a per-trace distribution of 1
 * (visited) and 0 (not visited), weighted by how often each trace occurs. Compare runs BuildTS,
 * then AnnotateTransitionSystem with the same log, then Merge and TestAnnotations. Merge pairs
 * elements of the two graphs by name, gives elements seen in only one log an all-zero distribution
 * sized by the other log's cardinality, and TestAnnotations writes a p-value and effect size onto
 * each merged element. Annotations accumulate, so annotating the same graph twice doubles its
 * counts.
 */
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.MergedATS;
using System;
using System.Linq;
using System.Collections.Generic;
using PMCubeExplorer.Commons;

namespace PMCubeExplorer.Diff.LogDiff
{
    public class LogDiffImpl : ILogDiffAlgorithm
    {
        /// <summary>
        /// Each activity name gets exactly one state, and the start state has the empty name. For
        /// example, traces &lt;A,B&gt; and &lt;A,C,B&gt; give states "", A, B, C and transitions
        /// ""-A-&gt;A, A-B-&gt;B, A-C-&gt;C and C-B-&gt;B.
        /// </summary>
        public AnnotatedTransitionSystem BuildTS(SimpleEventLog log)
        {
            var currentState = (State)null;
            var nextState = (State)null;
            var startState = new State(string.Empty);
            var states = new HashSet<State>
            {
                startState
            };
            var transitions = new HashSet<Transition>();
            var cardinality = 0;

            foreach (var trace in log.Keys)
            {
                // The log maps each distinct trace to its frequency, so {<A,B>:3, <A,C,B>:2} gives
                // a cardinality of 5.
                cardinality += log[trace];
                currentState = startState;

                for (var i = 0; i < trace.Count; i++)
                {
                    // Looking states up by name reuses one state per activity, so a repeat such as
                    // <A,A> becomes a self-transition A-A->A.
                    nextState = states.FirstOrDefault(state => state.Name == trace[i].Name);
                    if (nextState == null)
                    {
                        nextState = new State(trace[i].Name);
                        states.Add(nextState);
                    }

                    // From and To are compared by reference, which works here because each name
                    // has a single State instance in this graph.
                    var transition = transitions.FirstOrDefault(t => t.Activity == trace[i].Name && t.From == currentState && t.To == nextState);
                    if (transition == null)
                    {
                        transition = new Transition(currentState, nextState, trace[i].Name);
                        transitions.Add(transition);
                    }

                    currentState = nextState;
                }
            }

            return new AnnotatedTransitionSystem
            {
                States = states,
                Transitions = transitions,
                StartState = startState,
                Cardinality = cardinality
            };
        }

        /// <summary>
        /// With the log {&lt;A,B&gt;:3, &lt;A,C,B&gt;:2}, state C ends with {1:2, 0:3}, transition
        /// A-B-&gt;B with {1:3, 0:2}, and the start state with {1:5}.
        /// </summary>
        public void AnnotateTransitionSystem(AnnotatedTransitionSystem ats, SimpleEventLog log)
        {
            var currentState = (State)null;
            var count = 0;
            var coveredStates = new HashSet<State>();
            var coveredTransitions = new HashSet<Transition>();
            foreach (var trace in log.Keys)
            {
                // Every annotation added for this trace is weighted by its frequency.
                count = log[trace];
                currentState = ats.StartState;
                // Every trace passes the start state.
                currentState.AddAnnotation(1, count);
                coveredStates.Add(currentState);
                foreach (var e in trace)
                {
                    // The walk follows the outgoing transition labelled with the event's activity,
                    // so it expects a graph built from this same log, as Compare does.
                    var t = ats.Transitions.FirstOrDefault(transition => transition.From == currentState && transition.Activity == e.Name);
                    currentState = t.To;
                    // A loop that revisits a state or transition annotates it once per trace.
                    if (coveredTransitions.Add(t))
                    {
                        t.AddAnnotation(1, count);
                    }
                    if (coveredStates.Add(currentState))
                    {
                        currentState.AddAnnotation(1, count);
                    }
                }

                // Every element this trace did not touch gets a 0 with the trace's frequency. Each
                // element therefore receives exactly one entry per trace, and its frequencies sum
                // to the graph's cardinality.
                var uncoveredStates = ats.States.Except(coveredStates);
                foreach (var state in uncoveredStates)
                {
                    state.AddAnnotation(0, count);
                }

                var uncoveredTransitions = ats.Transitions.Except(coveredTransitions);
                foreach (var transition in uncoveredTransitions)
                {
                    transition.AddAnnotation(0, count);
                }

                currentState = null;
                // The covered sets are per trace and must be emptied before the next trace is
                // walked.
                coveredStates.Clear();
                coveredTransitions.Clear();
            }
        }

        /// <summary>
        /// States are paired by name and transitions by endpoint names plus activity. Each pair
        /// keeps both original annotation maps, the first log's map followed by the second's.
        /// </summary>
        public MergedATS Merge(AnnotatedTransitionSystem ats1, AnnotatedTransitionSystem ats2)
        {
            var excOnly1 = new HashSet<State>();
            var common = new HashSet<Tuple<State, State>>();
            var commonIn2 = new HashSet<State>();
            var matchingState = (State)null;

            foreach (var state in ats1.States)
            {
                // Each graph holds at most one state per name, so at most one match exists.
                matchingState = ats2.States.FirstOrDefault(s => state.Name == s.Name);
                if (matchingState != null)
                {
                    commonIn2.Add(matchingState);
                    common.Add(new Tuple<State, State>(state, matchingState));
                }
                else
                {
                    excOnly1.Add(state);
                }
            }

            // Except compares by State.Equals, which uses the name, so this leaves the ats2 states
            // with no same-named state in ats1.
            var excOnly2 = ats2.States.Except(commonIn2);

            var excOnly1T = new HashSet<Transition>();
            var commonIn2T = new HashSet<Transition>();
            var commonT = new HashSet<Tuple<Transition, Transition>>();
            var matchingTransition = (Transition)null;

            foreach (var transition in ats1.Transitions)
            {
                // Matching uses names rather than references because the two graphs hold separate
                // State instances.
                matchingTransition = ats2.Transitions.FirstOrDefault(t => t.From.Name == transition.From.Name && t.To.Name == transition.To.Name && t.Activity == transition.Activity);
                if (matchingTransition != null)
                {
                    commonIn2T.Add(matchingTransition);
                    commonT.Add(new Tuple<Transition, Transition>(transition, matchingTransition));
                }
                else
                {
                    excOnly1T.Add(transition);
                }
            }

            var excOnly2T = ats2.Transitions.Except(commonIn2T);


            var mats = new MergedATS();

            foreach (var pair in common)
            {
                mats.States.Add(new MergedState(pair.Item1.Name, pair.Item1.Annotations, pair.Item2.Annotations));
            }

            foreach (var state in excOnly1)
            {
                // A state absent from the second log counts as unvisited by every one of its
                // traces: with ats2.Cardinality 5 this gives {0:5}.
                var annotation = new Dictionary<double, int>();
                annotation.Add(0, ats2.Cardinality);
                mats.States.Add(new MergedState(state.Name, state.Annotations, annotation));
            }

            foreach (var state in excOnly2)
            {
                var annotation = new Dictionary<double, int>();
                annotation.Add(0, ats1.Cardinality);
                mats.States.Add(new MergedState(state.Name, annotation, state.Annotations));
            }

            foreach (var pair in commonT)
            {
                // Endpoints are resolved to the merged states by name. Every state from both
                // graphs was added above, so each lookup finds one.
                var from = mats.States.First(s => s.Name == pair.Item1.From.Name);
                var to = mats.States.First(s => s.Name == pair.Item1.To.Name);
                mats.Transitions.Add(new MergedTransition(from, to, pair.Item1.Activity, pair.Item1.Annotations, pair.Item2.Annotations));
            }

            foreach (var transition in excOnly1T)
            {
                var from = mats.States.First(s => s.Name == transition.From.Name);
                var to = mats.States.First(s => s.Name == transition.To.Name);
                var annotation = new Dictionary<double, int>();
                annotation.Add(0, ats2.Cardinality);
                mats.Transitions.Add(new MergedTransition(from, to, transition.Activity, transition.Annotations, annotation));
            }

            foreach (var transition in excOnly2T)
            {
                var from = mats.States.First(s => s.Name == transition.From.Name);
                var to = mats.States.First(s => s.Name == transition.To.Name);
                var annotation = new Dictionary<double, int>();
                annotation.Add(0, ats1.Cardinality);
                mats.Transitions.Add(new MergedTransition(from, to, transition.Activity, annotation, transition.Annotations));
            }

            // Both graphs' start states carry the empty name, so this finds the single merged
            // start state.
            mats.StartState = mats.States.FirstOrDefault(s => s.Name == ats1.StartState.Name);
            return mats;
        }

        /// <summary>
        /// Each merged state and transition stores WelchsTTest.TestEqualMeanHypothesis as
        /// StatisticalPValue and MathUtil.CohensD as EffectSize. Both are computed from its two
        /// annotation distributions.
        /// </summary>
        public void TestAnnotations(MergedATS mats)
        {
            foreach (var state in mats.States)
            {
                state.StatisticalPValue = WelchsTTest.TestEqualMeanHypothesis(state.Annotation1, state.Annotation2);
                state.EffectSize = MathUtil.CohensD(state.Annotation1, state.Annotation2);
            }

            foreach (var transition in mats.Transitions)
            {
                transition.StatisticalPValue = WelchsTTest.TestEqualMeanHypothesis(transition.Annotation1, transition.Annotation2);
                transition.EffectSize = MathUtil.CohensD(transition.Annotation1, transition.Annotation2);
            }
        }

        /// <summary>
        /// Builds each graph before annotating it, because annotation only walks existing
        /// transitions, then tests the merged annotations.
        /// </summary>
        public IProcessModel Compare(SimpleEventLog log1, SimpleEventLog log2)
        {
            var ats1 = BuildTS(log1);
            var ats2 = BuildTS(log2);

            AnnotateTransitionSystem(ats1, log1);
            AnnotateTransitionSystem(ats2, log2);

            var mats = Merge(ats1, ats2);
            TestAnnotations(mats);
            return mats;
        }


        /// <summary>
        /// Same display name as LogDiffPlugin reports.
        /// </summary>
        public string Name
        {
            get { return "Log diff comparison"; }
        }
    }
}
