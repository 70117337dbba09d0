/*
 * Holds one row of a level table: key, shown value and description, plus a selection flag for the
 * view. IsSelected is not a data member, so a loaded value starts unselected. ToString gives
 * Value, so a list shows the value text; the AllLevel row has Value "All" and no ID.
 */
using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// One row of a level's table. ID is the primary key as text.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DimensionLevelValue : AbstractMetadataElement
    {
        private string _ID;
        private string _Value;
        private string _Description;
        private bool _IsSelected;

        [DataMember]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; OnPropertyChanged("ID"); }
        }

        [DataMember]
        public string Value
        {
            get { return _Value; }
            set { _Value = value; OnPropertyChanged("Value"); }
        }

        [DataMember]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; OnPropertyChanged("Description"); }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; OnPropertyChanged("IsSelected"); }
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
