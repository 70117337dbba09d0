/*
 * Names a column and its CLR type name; saved by reference, one instance can be an item of
 * Attributes, a key of AggregationFunctions and an ordering attribute, and stays one object after
 * a load.
 */
using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// A plain column of the case or the event table.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SimpleAttribute : AbstractMetadataElement, IAttribute
    {
        private string _Name;
        private string _Type;

        public SimpleAttribute()
        {
        }

        /// <summary>
        /// Sets the field directly, so no PropertyChanged is raised, and leaves Type null.
        /// </summary>
        public SimpleAttribute(string name)
        {
            _Name = name;
        }

        [DataMember]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; OnPropertyChanged("Name"); }
        }

        [DataMember]
        public string Type
        {
            get { return _Type; }
            set { _Type = value; OnPropertyChanged("Type"); }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
