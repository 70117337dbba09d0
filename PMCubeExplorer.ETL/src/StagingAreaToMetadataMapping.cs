using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using PMCubeExplorer.ETL.StagingArea;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.ETL
{
    /// <summary>
    /// Maps the columns of the staging tables to the cube's metadata: one item per table and per
    /// column, each column unselected and without target at first.
    /// </summary>
    public class StagingAreaToMetadataMapping
    {
        public MetadataContainer Metadata { get; private set; }

        public ObservableCollection<StagingAreaToMetadataMappingTableItem> Tables { get; private set; }

        public StagingAreaToMetadataMapping(SASchema schema, MetadataContainer metadata)
        {
            Metadata = metadata;
            Tables = new ObservableCollection<StagingAreaToMetadataMappingTableItem>(schema.Select(table => new StagingAreaToMetadataMappingTableItem
            {
                StagingAreaTable = table,
                ColumnMappings = new ObservableCollection<StagingAreaToMetadataMappingColumnItem>(table.Select(column => new StagingAreaToMetadataMappingColumnItem { StagingAreaColumn = column }))
            }));
        }
    }

    public class StagingAreaToMetadataMappingTableItem
    {
        public SATable StagingAreaTable { get; set; }

        public ObservableCollection<StagingAreaToMetadataMappingColumnItem> ColumnMappings { get; set; }
    }

    public class StagingAreaToMetadataMappingColumnItem : INotifyPropertyChanged
    {
        public DatabaseAttribute StagingAreaColumn { get; set; }

        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; OnPropertyChanged("IsSelected"); }
        }

        private ITargetMetadataItem _TargetMetadataAttribute;
        /// <summary>
        /// The target of the column, null while it is unmapped.
        /// </summary>
        public ITargetMetadataItem TargetMetadataAttribute
        {
            get { return _TargetMetadataAttribute; }
            set { _TargetMetadataAttribute = value; OnPropertyChanged("TargetMetadataAttribute"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// Maps a column to a dimension or a simple attribute of the metadata.
    /// </summary>
    public class StagingAreaToMetadataMappingTargetItem : ITargetMetadataItem
    {
        public IAttribute Attribute { get; set; }
    }
}
