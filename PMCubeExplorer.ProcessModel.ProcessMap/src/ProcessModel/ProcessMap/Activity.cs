using System;
using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.ProcessMap
{
    /// <summary>
    /// Represents a single activity in a process map
    /// </summary>
    [Serializable]
    [DataContract]
    public class Activity : Node
    {
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Returns <see cref="Name"/>.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
