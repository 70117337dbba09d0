using System.Collections.Generic;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.PetriNet;

namespace PMCubeExplorer.ConformanceChecking.PetriNet {
    /// <summary>
    /// Simple implementation of token-based trace replay.
    /// </summary>
    public class PetriNetConformanceChecking : IConformanceCheckingAlgorithm {
        /// <summary>
        /// The marking of missing tokens of all traces.
        /// </summary>
        private Marking MissingTokensTotal { get; set; }

        /// <summary>
        /// The marking of missing tokens of the currently replayed trace.
        /// </summary>
        private Marking MissingTokensTrace { get; set; }

        /// <summary>
        /// The marking of remaining tokens of all traces.
        /// </summary>
        private Marking RemainingTokensTotal { get; set; }

        /// <summary>
        /// The number of produced tokens of all traces.
        /// </summary>
        private int ProducedTokensTotal { get; set; }

        /// <summary>
        /// The number of consumed tokens of all traces.
        /// </summary>
        private int ConsumedTokensTotal { get; set; }

        /// <summary>
        /// The number of produced tokens of the currently replayed trace.
        /// </summary>
        private int ProducedTokensTrace { get; set; }

        /// <summary>
        /// The number of consumed tokens of the currently replayed trace.
        /// </summary>
        private int ConsumedTokensTrace { get; set; }

        /// <summary>
        /// The names of missing transitions and corresponding event count.
        /// Those are the names of events that could not be matched when replaying traces
        /// and their number.
        /// </summary>
        private Dictionary<string, int> MissingTransitions { get; set; }

        /// <summary>
        /// Replays the specified event log on the specified process model
        /// and counts produced, consumed, remaining, and missing tokens in order
        /// to calculate the fitness of the event log.
        /// </summary>
        /// <param name="eventLog">The event log that is replayed.</param>
        /// <param name="processModel">The process model that is replayed on.</param>
        /// <returns>The result of conformance checking.</returns>
        public IConformanceCheckingResult CalculateFitness(SimpleEventLog eventLog, IProcessModel processModel) {
            // The cast throws InvalidCastException for any model that is not a PetriNet; the
            // plugin advertises PetriNet as its model type so callers pass only that.
            var petriNet = (PMCubeExplorer.ProcessModel.PetriNet.PetriNet) processModel;

            // Totals are reset on every call, so one instance can be reused but not shared by
            // concurrent calls.
            MissingTokensTotal = new Marking();
            RemainingTokensTotal = new Marking();
            ProducedTokensTotal = 0;
            ConsumedTokensTotal = 0;

            MissingTransitions = new Dictionary<string, int>();
            // Each key is a distinct trace variant; its value in the log is the number of cases
            // with that variant, used as a weight after replay.
            foreach (SimpleTrace trace in eventLog.Keys) {
                ProducedTokensTrace = 0;
                ConsumedTokensTrace = 0;
                MissingTokensTrace = new Marking();

                var marking = new Marking();
                // Replay starts with exactly one token on the start place; this token is
                // counted as produced.
                marking.Add(petriNet.StartPlace, 1);
                ProducedTokensTrace++;

                foreach (SimpleEvent @event in trace) {
                    Transition transition = petriNet.GetTransition(@event.Name);
                    if (transition != null) {
                        // Tokens are consumed before production, so a transition whose input and
                        // output share a place needs a token already there.
                        ConsumeTokens(marking, transition);
                        ProduceTokens(marking, transition);
                    } else {
                        // Events with no matching transition leave the marking untouched and only
                        // increase the per-name count.
                        CollectMissingTransition(@event.Name);
                    }
                }

                // Per-trace counts are weighted here, so a variant seen 3 times with 2 missing
                // tokens adds 6 to the total.
                CollectTraceResults(eventLog, petriNet, trace, marking);
            }

            return new PetriNetConformanceCheckingResult(
                CalculateFitness(),
                MissingTokensTotal,
                RemainingTokensTotal,
                ProducedTokensTotal,
                ConsumedTokensTotal);
        }

        /// <summary>
        /// Collects token for a trace that is replayed.
        /// </summary>
        /// <param name="eventLog">The event log that is replayed.</param>
        /// <param name="petriNet">The process model that is replayed.</param>
        /// <param name="trace">The trace that is replayed.</param>
        /// <param name="marking">The remaining tokens after the trace.</param>
        private void CollectTraceResults(SimpleEventLog eventLog, PMCubeExplorer.ProcessModel.PetriNet.PetriNet petriNet, SimpleTrace trace,
            Marking marking) {
            // The final token on the end place is consumed; it is counted in ConsumedTokensTrace
            // whether present or missing, and removed so it does not show up as remaining.
            ConsumedTokensTrace++;
            if (marking.HasToken(petriNet.EndPlace)) {
                marking.RemoveToken(petriNet.EndPlace);
            } else {
                // If the end place is empty the trace did not finish, which counts as one missing
                // token.
                MissingTokensTrace.AddToken(petriNet.EndPlace);
            }

            // Weighting happens after the end-place check so the end-place token is multiplied
            // too.
            MissingTokensTrace.MultiplyWith(eventLog[trace]);
            MissingTokensTotal.MergeWith(MissingTokensTrace);

            // The marking is scaled in place; it is discarded after this call.
            marking.MultiplyWith(eventLog[trace]);
            RemainingTokensTotal.MergeWith(marking);

            ConsumedTokensTotal += ConsumedTokensTrace*eventLog[trace];
            ProducedTokensTotal += ProducedTokensTrace*eventLog[trace];
        }

        /// <summary>
        /// Calculates the fitness from the collected data.
        /// </summary>
        private double CalculateFitness() {
            double missingTokens = MissingTokensTotal.CountTokens();
            double remainingTokens = RemainingTokensTotal.CountTokens();
            double producedTokens = ProducedTokensTotal;
            double consumedTokens = ConsumedTokensTotal;

            // Fitness = ½(1 − m/c) + ½(1 − r/p). Example: m=2, c=10, r=1, p=10 gives (2 − 0.2 −
            // 0.1)/2 = 0.85. With zero consumed or produced tokens the double division yields NaN
            // or infinity rather than throwing.
            double result = (2.0 - missingTokens/consumedTokens - remainingTokens/producedTokens)/2.0;
            return result;
        }

        /// <summary>
        /// Produces tokens when a transition is fired.
        /// </summary>
        /// <param name="marking">The current marking.</param>
        /// <param name="transition">The fired transition.</param>
        private void ProduceTokens(Marking marking, Transition transition) {
            foreach (Place outPlace in transition.OutPlaces) {
                marking.AddToken(outPlace);
                ProducedTokensTrace++;
            }
        }

        /// <summary>
        /// Consumes tokens when a transition is fired and collects missing tokens.
        /// </summary>
        /// <param name="marking">The current marking.</param>
        /// <param name="transition">The fired transition.</param>
        private void ConsumeTokens(Marking marking, Transition transition) {
            foreach (Place inPlace in transition.InPlaces) {
                // A silent path is tried only when the place is empty; if it succeeds it leaves a
                // token here, which is then removed.
                if (marking.HasToken(inPlace) || TryFiredSilentTransition(inPlace, marking)) {
                    marking.RemoveToken(inPlace);
                } else {
                    // A missing token is recorded instead of a removal, so the marking never goes
                    // negative and replay continues.
                    MissingTokensTrace.AddToken(inPlace);
                }
                // Counted as consumed whether the token was present or missing, matching the
                // fitness formula.
                ConsumedTokensTrace++;
            }
        }

        /// <summary>
        /// Inserts a missing transition into the list of missing transitions.
        /// </summary>
        /// <param name="eventName">The name of the transition that appears in the log but not in the model.</param>
        private void CollectMissingTransition(string eventName) {
            if (MissingTransitions.ContainsKey(eventName)) {
                MissingTransitions[eventName]++;
            } else {
                MissingTransitions.Add(eventName, 1);
            }
        }

        /// <summary>
        /// Fires silent transitions to replay the trace.
        /// </summary>
        /// <param name="place">The place at the end of the target silent transition.</param>
        /// <param name="marking">The current marking.</param>
        /// <returns>True if a silent transition could be fired, false otherwise.</returns>
        private bool TryFiredSilentTransition(Place place, Marking marking) {
            foreach (Transition transition in place.InTransitions) {
                // A fresh visited set per candidate means each path search is independent; a
                // failed search may still have fired some silent transitions and changed the
                // marking.
                if (TryFireSilentTransitionRec(transition, marking, new HashSet<Transition>())) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Performs backtracking for silent transitions to find a way
        /// to a transition corresponding to the trace.
        /// </summary>
        /// <param name="transition">The current transition.</param>
        /// <param name="marking">The current marking.</param>
        /// <param name="visited">Set of visited transitions during the recursion.</param>
        /// <returns>True if a transition could be fired, false otherwise.</returns>
        private bool TryFireSilentTransitionRec(Transition transition, Marking marking, HashSet<Transition> visited) {
            // Only silent transitions may be fired without a matching event.
            if (!transition.IsSilent) {
                return false;
            }

            foreach (Place place in transition.InPlaces) {
                if (!marking.HasToken(place)) {
                    bool backtrack = false;
                    foreach (Transition inTransition in place.InTransitions) {
                        // The visited set stops recursion from looping through silent cycles.
                        if (inTransition.IsSilent && !visited.Contains(inTransition)) {
                            visited.Add(inTransition);
                            if (TryFireSilentTransitionRec(inTransition, marking, visited)) {
                                backtrack = true;
                                break;
                            }
                        }
                    }

                    // Any input place that cannot be filled makes this transition unfireable;
                    // tokens produced by earlier recursive firings are not rolled back.
                    if (!backtrack) {
                        return false;
                    }
                }
            }

            // Firing a silent transition counts its consumed and produced tokens like any other,
            // and ConsumeTokens may recurse into further silent searches.
            ConsumeTokens(marking, transition);
            ProduceTokens(marking, transition);
            return true;
        }
    }
}
