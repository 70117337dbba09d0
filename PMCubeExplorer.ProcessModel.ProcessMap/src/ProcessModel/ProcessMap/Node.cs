using System;
using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.ProcessMap
{
    /// <summary>
    /// Represents a node used in a process map. Can either be an activity (<see cref="Activity"/>) or a cluster of activities (<see cref="Cluster"/>).
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public abstract class Node
    {
        /// <summary>
        /// The significance of the node. The significance depends where the node is used (frequency distribution/process map).
        /// </summary>
        [DataMember]
        public double Significance { get; set; }

        /// <summary>
        /// The path frequency of this node.
        /// </summary>
        [DataMember]
        public int Frequency { get; set; }
    }
}
