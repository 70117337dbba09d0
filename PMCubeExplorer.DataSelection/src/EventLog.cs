using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// Cases stay null until assigned, unlike Semantics.
    /// </summary>
    [DataContract]
    public class EventLog
    {
        [DataMember]
        public List<Case> Cases { get; set; }
        [DataMember]
        public Dictionary<IConcept, IAttribute> Semantics { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventLog"/> class.
        /// </summary>
         public EventLog()
        {
            // Maps each concept to the attribute that carries it in this log.
            Semantics = new Dictionary<IConcept, IAttribute>();
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DataSelection.EventLog"/> is empty.
        /// </summary>
        /// <value>
        ///   <c>true</c> if empty; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmpty
        {
            // Throws if Cases was never assigned.
            get { return !Cases.Any(); }
        }

    }
}
