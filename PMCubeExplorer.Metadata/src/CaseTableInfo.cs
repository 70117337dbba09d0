using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// The case table; FactId is its column that points to the fact table's Id.
    /// </summary>
    [DataContract(IsReference = true)]
    public class CaseTableInfo : AttributedTableInfo
    {
        private string _FactId;

        [DataMember]
        public string FactId
        {
            get { return _FactId; }
            set { _FactId = value; OnPropertyChanged("FactId"); }
        }
    }
}
