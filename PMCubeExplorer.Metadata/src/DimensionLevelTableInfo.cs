using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// The table of a level: its value and description columns, and the column that points to the
    /// parent level's Id.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DimensionLevelTableInfo : AbstractTableInfo
    {
        private string _Value;
        private string _Description;
        private string _ForeignKeyToParentTable;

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

        [DataMember]
        public string ForeignKeyToParentTable
        {
            get { return _ForeignKeyToParentTable; }
            set { _ForeignKeyToParentTable = value; OnPropertyChanged("ForeignKeyToParentTable"); }
        }
    }
}
