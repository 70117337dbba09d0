/*
 * Holds a process tree check's outcome: the overall fitness, each trace's Conformance and their
 * frequency-scaled total, serialized as a data contract, plus a label-to-text view for display.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PMCubeExplorer.Commons;
using PMCubeExplorer.DataSelection;



namespace PMCubeExplorer.ConformanceChecking.ProcessTree
{
    /// <summary>
    /// IsReference makes the data contract serializer keep object identity for instances of this
    /// type instead of writing a copy each time one appears.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ProcessTreeConformanceCheckingResult : IConformanceCheckingResult
    {
        [DataMember]
        public double Fitness { get; private set; }

        [DataMember]
        public Dictionary<SimpleTrace, Conformance> TraceConformances { get; private set; }
        
        [DataMember]
        public Conformance TotalConformance { get; set; }
        
        public ProcessTreeConformanceCheckingResult(double fitness, Dictionary<SimpleTrace, Conformance> traceConformances, Conformance totalConformance)
        {
            Fitness = fitness;
            TraceConformances = traceConformances;
            TotalConformance = totalConformance;
        }

        /// <summary>
        /// The three counts come from TotalConformance, so it must be set before this is called.
        /// </summary>
        public Dictionary<string, string> ToDictionary()
        {
            return new Dictionary<string, string> {
                {"Fitness:", StringUtil.FormatPercent(Fitness, 1)},
                {"Expected events:", TotalConformance.ExpectedEventCount.ToString()},
                {"Missing events:", TotalConformance.MissingEventCount.ToString()},
                {"Unexpected events:", TotalConformance.UnexpectedEventsCount.ToString()}
            };
        }
    }
}
