using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// A table of the cube: its name and its primary key column.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class AbstractTableInfo : AbstractMetadataElement
    {
        private string _Name;
        private string _Id;

        [DataMember]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; OnPropertyChanged("Name"); }
        }

        [DataMember]
        public string Id
        {
            get { return _Id; }
            set { _Id = value; OnPropertyChanged("Id"); }
        }
    }
}
