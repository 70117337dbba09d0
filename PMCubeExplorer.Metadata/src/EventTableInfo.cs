/*
 * Extends the attributed table with what only the event table has: the case link column, the
 * attribute that orders events, a default classifier attribute, the dimension columns and each
 * attribute's aggregation function. OrderingAttribute and DefaultClassifierAttribute are typed as
 * IAttribute, so the KnownType attributes let the serializer write and read a SimpleAttribute or a
 * Dimension there. Only the inherited Attributes are visited, as this class adds no children.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// The event table; CaseId is its column that points to the case table's Id. Events are
    /// ordered by OrderingAttribute; AggregationFunctions gives the SQL function that aggregates an
    /// attribute when events are grouped.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(SimpleAttribute))]
    [KnownType(typeof(Dimension))]
    public class EventTableInfo : AttributedTableInfo, IDimensionAttributable
    {
        private string _CaseId;
        private IAttribute _OrderingAttribute;
        private IAttribute _DefaultClassifierAttribute;
        /// <summary>
        /// Maps a column name to the leaf level it points to; GetColumnNameByDimensionLevel reads
        /// it backwards, taking the first matching pair and giving null when none holds the level.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, DimensionLevel>> _DimensionAttributes = new ObservableCollection<KeyValuePair<string, DimensionLevel>>();
        /// <summary>
        /// Keys are the attribute objects themselves; with references kept, a key read from a file
        /// is the same instance as in Attributes.
        /// </summary>
        private ObservableCollection<KeyValuePair<SimpleAttribute, string>> _AggregationFunctions = new ObservableCollection<KeyValuePair<SimpleAttribute, string>>();

        [DataMember]
        public string CaseId
        {
            get { return _CaseId; }
            set { _CaseId = value; OnPropertyChanged("CaseId"); }
        }

        [DataMember]
        public IAttribute OrderingAttribute
        {
            get { return _OrderingAttribute; }
            set { _OrderingAttribute = value; OnPropertyChanged("OrderingAttribute"); }
        }

        [DataMember]
        public IAttribute DefaultClassifierAttribute
        {
            get { return _DefaultClassifierAttribute; }
            set { _DefaultClassifierAttribute = value; OnPropertyChanged("DefaultClassifierAttribute"); }
        }

        [DataMember]
        public ObservableCollection<KeyValuePair<string, DimensionLevel>> DimensionAttributes
        {
            get { return _DimensionAttributes; }
            set { _DimensionAttributes = value; OnPropertyChanged("DimensionAttributes"); }
        }

        [DataMember]
        public ObservableCollection<KeyValuePair<SimpleAttribute, string>> AggregationFunctions
        {
            get { return _AggregationFunctions; }
            set { _AggregationFunctions = value; OnPropertyChanged("AggregationFunctions"); }
        }
    }
}
