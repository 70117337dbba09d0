using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// Serialized as a data contract; Events and Attributes are created empty so a new case never
    /// holds null collections.
    /// </summary>
    [DataContract]
    public class Case
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember] 
        public List<Event> Events { get; set; }
        [DataMember] 
        public Dictionary<IAttribute, object> Attributes { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Case"/> class.
        /// </summary>
        public Case()
        {
            Events = new List<Event>();
            Attributes = new Dictionary<IAttribute, object>();
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Joins each event's ToString; Event does not override it, so this shows type names.
            return string.Join(", ", Events);
        }

        /// <summary>
        /// Maps the current case to a simple trace.
        /// </summary>
        /// <param name="classifier">The classifier.</param>
        /// <returns></returns>
        public SimpleTrace ToSimpleTrace(IClassifier classifier)
        {
            SimpleTrace result = new SimpleTrace();
            // The trace is built from this single case, so each simple event receives exactly one
            // event.
            result.AddCase(this);

            foreach (var evt in Events)
            {
                // Every event must carry the classifier's attribute, or the dictionary lookup
                // throws.
                var simpleEvent = new SimpleEvent(evt.Attributes[classifier.Attribute].ToString());
                simpleEvent.AddEvent(evt);
                result.Add(simpleEvent);
            }

            return result;
        }
    }
}
