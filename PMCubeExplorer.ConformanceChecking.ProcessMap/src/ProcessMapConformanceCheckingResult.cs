/*
 * Holds weighted deviation and event totals and derives a fitness ratio from them.
 */
namespace PMCubeExplorer.ConformanceChecking.ProcessMap
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using PMCubeExplorer.DataSelection;

    [DataContract]
    public class ProcessMapConformanceCheckingResult : IConformanceCheckingResult
    {
        [DataMember]
        public int TotalDeviationCount { get; set; }

        [DataMember]
        public int TotalEventCount { get; set; }

        public double Fitness
        {
            // Adding 1 to both parts avoids division by zero: an empty log gives 1/1 = 1. With 10
            // events and 2 deviations, fitness is 9/11 ≈ 0.818. Each event adds at most one
            // deviation, so fitness ranges from 1/(n+1) up to 1.
            get { return (double)(this.TotalEventCount - this.TotalDeviationCount + 1) / (this.TotalEventCount + 1); }
        }

        public Dictionary<string, string> ToDictionary()
        {
            return new Dictionary<string, string>()
            {
                { "Fitness:", this.Fitness.ToString() },
                { "Deviations:", this.TotalDeviationCount.ToString() },
                { "Events:", this.TotalEventCount.ToString() }
            };
        }
    }
}
