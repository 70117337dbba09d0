using System.Runtime.Serialization;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.DataSelection.Classifier
{
    /// <summary>
    /// IsReference keeps a shared attribute instance as one object through serialization.
    /// </summary>
    [DataContract(IsReference=true)]
    public class SimpleAttributeClassifier : IClassifier
    {
        [DataMember]
        public SimpleAttribute SimpleAttribute { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleAttributeClassifier" /> class.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        public SimpleAttributeClassifier(SimpleAttribute attribute)
        {
            SimpleAttribute = attribute;
        }

        [IgnoreDataMember]
        public string Label
        {
            get
            {
                // The label is the attribute's own name.
                return SimpleAttribute.Name;
            }
        }
        /// <summary>
        /// Gets the attribute that classifies according to this instance.
        /// </summary>
        /// <value>
        /// The attribute.
        /// </value>
        [IgnoreDataMember]
        public IAttribute Attribute
        {
            get
            {
                // Events must be keyed by this same attribute, or an equal one, for labeling to
                // find a value.
                return SimpleAttribute;
            }
        }
    }
}
