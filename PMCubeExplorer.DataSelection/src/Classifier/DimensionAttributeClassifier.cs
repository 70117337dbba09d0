using System.Runtime.Serialization;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.DataSelection.Classifier
{
    /// <summary>
    /// IsReference keeps a shared Dimension instance as one object through serialization.
    /// </summary>
    [DataContract(IsReference=true)]
    public class DimensionAttributeClassifier : IClassifier
    {
        [DataMember]
        public Dimension Dimension { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DimensionAttributeClassifier" /> class.
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        public DimensionAttributeClassifier(Dimension dimension)
        {
            Dimension = dimension;
        }

        [IgnoreDataMember]
        public string Label
        {
            get
            {
                // The label is the dimension's own name.
                return Dimension.Name;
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
                // Returns the dimension itself as the attribute, so events must be keyed by that
                // same instance or an equal one.
                return Dimension;
            }
        }
    }
}
