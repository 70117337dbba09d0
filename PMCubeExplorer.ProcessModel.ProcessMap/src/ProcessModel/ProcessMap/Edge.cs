using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace PMCubeExplorer.ProcessModel.ProcessMap
{
    /// <summary>
    /// A edge represents a path from node <see cref="From"/> to <see cref="To"/> in a process map.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class Edge
    {
        /// <summary>
        /// Significance and Correlation are carried over by ProcessMap.RelinkEdges when an edge is
        /// rebuilt. The duration statistics and Durations are not carried over.
        /// </summary>
        [DataMember]
        public double Significance { get; set; }

        [DataMember]
        public double Correlation { get; set; }

        /// <summary>
        /// The path frequency for the path represented by this edge.
        /// </summary>
        [DataMember]
        public int Frequency { get; set; }

        /// <summary>
        /// The activity from which this path represented by this edge initially starts.
        /// </summary>
        [DataMember]
        public Node From { get; set; }

        /// <summary>
        /// The activity where this path represented by this edge terminates.
        /// </summary>
        [DataMember]
        public Node To { get; set; }

        /// <summary>
        /// The mean duration of this path. This value is only a valid value if this edge represents a final path and no path between.
        /// </summary>
        [DataMember]
        public TimeSpan MeanDuration { get; set; }

        /// <summary>
        /// The median duration of this path. This value is only a valid value if this edge represents a final path and no path between.
        /// </summary>
        [DataMember]
        public TimeSpan MedianDuration { get; set; }

        /// <summary>
        /// The lower quantile for the durations of this path. This value is only a valid value if this edge represents a final path and no path between.
        /// </summary>
        [DataMember]
        public TimeSpan LowerQuantileDuration { get; set; }

        /// <summary>
        /// The upper quantile for the durations of this path. This value is only a valid value if this edge represents a final path and no path between.
        /// </summary>
        [DataMember]
        public TimeSpan UpperQuantileDuration { get; set; }

        /// <summary>
        /// The minimum duration of this path. This value is only a valid value if this edge represents a final path and no path between.
        /// </summary>
        [DataMember]
        public TimeSpan MinDuration { get; set; }

        /// <summary>
        /// The maximum duration of this path. This value is only a valid value if this edge represents a final path and no path between.
        /// </summary>
        [DataMember]
        public TimeSpan MaxDuration { get; set; }

        /// <summary>
        /// The number of cases which belongto the lowest group when grouping them into frequencies.
        /// </summary>
        [DataMember]
        public int LowerQuantileThreshold { get; set; }

        /// <summary>
        /// The number of cases which belongs to the upper group when grouping them into frequencies.
        /// </summary>
        [DataMember]
        public int UpperQuantileThreshold { get; set; }

        /// <summary>
        /// List of durations of the cases following this edge. This value is only a valid value if this edge represents a final path and no path between.
        /// </summary>
        [DataMember]
        public IEnumerable<TimeSpan> Durations { get; set; }

        /// <summary>
        /// Initializes a new instance of an edge conecting the given activies.
        /// </summary>
        /// <param name="from">The activity wether this edge originates.</param>
        /// <param name="to">The activity where this edge terminates.</param>
        public Edge(Node from, Node to)
        {
            // Only the endpoints are set here. Every other member keeps its default, so Durations
            // stays null and the TimeSpans stay zero until a caller fills them.
            From = from;
            To = to;
        }

        /// <summary>
        /// Creates a string representation of this edge by using the expression "<see cref="From"/> ==> <see cref="To"/>".
        /// </summary>
        /// <returns>Returns a string representation of this edge (format "<see cref="From"/> ==> <see cref="To"/>".).</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Throws if From or To is null.
            sb.Append(From.ToString()).Append(" ==> ").Append(To.ToString());
            return sb.ToString();
        }
    }
}
