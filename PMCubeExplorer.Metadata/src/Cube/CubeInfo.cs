/*
 * Holds the whole cube layout: one fact, case and event table and the two lists of dimensions,
 * each raising PropertyChanged when replaced. The fields start with empty objects, so a new cube
 * has tables and lists to bind to before any file is loaded; on load the data contract serializer
 * sets them from the file instead. GetChildElements is the path a visitor takes from the cube down
 * to its parts.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata.Cube
{
    /// <summary>
    /// The cube: fact, case and event table, with the case and the event dimensions.
    /// </summary>
    [DataContract(IsReference = true)]
    public class CubeInfo : AbstractMetadataElement
    {
        private FactTableInfo _FactTable = new FactTableInfo();
        private CaseTableInfo _CaseTable = new CaseTableInfo();
        private EventTableInfo _EventTable = new EventTableInfo();
        private ObservableCollection<Dimension> _CaseDimensions = new ObservableCollection<Dimension>();
        private ObservableCollection<Dimension> _EventDimensions = new ObservableCollection<Dimension>();

        [DataMember]
        public FactTableInfo FactTable
        {
            get { return _FactTable; }
            set { _FactTable = value; OnPropertyChanged("FactTable"); }
        }

        [DataMember]
        public CaseTableInfo CaseTable
        {
            get { return _CaseTable; }
            set { _CaseTable = value; OnPropertyChanged("CaseTable"); }
        }

        [DataMember]
        public EventTableInfo EventTable
        {
            get { return _EventTable; }
            set { _EventTable = value; OnPropertyChanged("EventTable"); }
        }

        [DataMember]
        public ObservableCollection<Dimension> CaseDimensions
        {
            get { return _CaseDimensions; }
            set { _CaseDimensions = value; OnPropertyChanged("CaseDimensions"); }
        }

        [DataMember]
        public ObservableCollection<Dimension> EventDimensions
        {
            get { return _EventDimensions; }
            set { _EventDimensions = value; OnPropertyChanged("EventDimensions"); }
        }

        /// <summary>
        /// Dimensions come before tables, case before event, so a visitor sees every dimension tree
        /// before any table; a table set to null is skipped by Accept, but a null dimension list
        /// makes Concat throw.
        /// </summary>
        protected override IEnumerable<AbstractMetadataElement> GetChildElements()
        {
            return CaseDimensions.Concat(EventDimensions).Concat(new AbstractMetadataElement[] { FactTable, CaseTable, EventTable });
        }
    }
}
