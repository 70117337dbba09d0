using System.Collections.Generic;
using System.Runtime.Serialization;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// A single event as a map from attribute to value, plus an optional id.
    /// </summary>
    [DataContract]
    public class Event
    {
        [DataMember]
        public Dictionary<IAttribute, object> Attributes { get; set; }

        [DataMember] public string Id { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Event"/> class.
        /// </summary>
        public Event()
        {
            Attributes = new Dictionary<IAttribute, object>();
        }

        /// <summary>
        /// Gets a custom label using the classifier.
        /// </summary>
        /// <param name="classifier">The classifier.</param>
        /// <returns></returns>
        public string GetLabel(IClassifier classifier)
        {
            // Throws when the event lacks the classifier's attribute; a null value throws as well.
            return Attributes[classifier.Attribute].ToString();
        }

    }
}
