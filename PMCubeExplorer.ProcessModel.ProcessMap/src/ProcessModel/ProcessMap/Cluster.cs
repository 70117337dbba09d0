using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace PMCubeExplorer.ProcessModel.ProcessMap
{
    /// <summary>
    /// A Cluster is an aggregation of activities. Can be used as an event node in a process map.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cluster : Node
    {
        [DataMember]
        public HashSet<Activity> Activities { get; set; }

        /// <summary>
        /// Constructur for a new cluster. Initially this cluster is empty.
        /// </summary>
        public Cluster()
        {
            Activities = new HashSet<Activity>();
        }

        /// <summary>
        /// Returns the names of all activities this cluster groups separated by " | ", enclosed in "Cluster (...)".
        /// </summary>
        /// <returns>Returns the names of all activities this cluster groups separated by " | ", enclosed in "Cluster (...)".</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Cluster (").Append(String.Join(" | ", Activities)).Append(")");
            return sb.ToString();
        }
    }
}
