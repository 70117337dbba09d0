using System.Collections.Generic;
using System.Runtime.Serialization;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel.PetriNet;

namespace PMCubeExplorer.ConformanceChecking.PetriNet {
    /// <summary>
    /// The result of calculating fitness for a Petri net and an event log.
    /// </summary>
    [DataContract]
    public class PetriNetConformanceCheckingResult : IConformanceCheckingResult {
        /// <summary>
        /// The marking of missing tokens.
        /// </summary>
        [DataMember]
        public Marking MissingTokensTotal { get; private set; }

        /// <summary>
        /// The marking of remaining tokens.
        /// </summary>
        [DataMember]
        public Marking RemainingTokensTotal { get; private set; }

        /// <summary>
        /// The total number of produced tokens.
        /// </summary>
        [DataMember]
        public int ProducedTokensTotal { get; private set; }

        /// <summary>
        /// The total number of consumed tokens.
        /// </summary>
        [DataMember]
        public int ConsumedTokensTotal { get; private set; }

        /// <summary>
        /// The fitness of the event log.
        /// </summary>
        [DataMember]
        public double Fitness { get; private set; }
        
        /// <summary>
        /// The markings are stored as passed; the algorithm creates fresh markings per run, so they
        /// are not shared with a later replay.
        /// </summary>
        public PetriNetConformanceCheckingResult(double fitness, Marking missingTokensTotal,
                                                 Marking remainingTokensTotal, int producedTokensTotal,
                                                 int consumedTokensTotal) {
            Fitness = fitness;
            MissingTokensTotal = missingTokensTotal;
            RemainingTokensTotal = remainingTokensTotal;
            ProducedTokensTotal = producedTokensTotal;
            ConsumedTokensTotal = consumedTokensTotal;
        }

        /// <summary>
        /// Keys are display labels; only "Fitness" lacks the trailing colon. Dictionary.Add would
        /// throw on a duplicate key, so each label must stay unique.
        /// </summary>
        public Dictionary<string, string> ToDictionary() {
            var dict = new Dictionary<string, string>();
            // ToString uses the current culture, so the decimal separator varies by locale; NaN
            // appears when no tokens were consumed or produced.
            dict.Add("Fitness", Fitness.ToString());
            dict.Add("Produced tokens:", ProducedTokensTotal.ToString());
            dict.Add("Consumed tokens:", ConsumedTokensTotal.ToString());
            // Markings are reduced to token counts here; per-place detail stays only in the
            // serialized properties.
            dict.Add("Missing tokens:", MissingTokensTotal.CountTokens().ToString());
            dict.Add("Remaining tokens:", RemainingTokensTotal.CountTokens().ToString());
            return dict;
        }
    }
}
