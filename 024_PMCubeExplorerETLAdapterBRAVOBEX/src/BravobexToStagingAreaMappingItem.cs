using PMCubeExplorer.ETL.UI.Adapter;

namespace PMCubeExplorer.ETL.Adapter.BRAVOBEX
{
    /// <summary>
    /// CSV文件列映射项对象
    /// </summary>
    public class BravobexToStagingAreaMappingItem : DataSourceToStagingAreaMappingItem
    {
        string _BravobexColumnName;

        /// <summary>
        /// Header text as read from the file; the editor's list displays it.
        /// </summary>
        public string BravobexColumnName
        {
            get { return _BravobexColumnName; }
            set
            {
                _BravobexColumnName = value;
                OnPropertyChanged("BravobexColumnName");
            }
        }

        /// <summary>
        /// The header names the cell that the reader takes for this column.
        /// </summary>
        public override string DataSourceItemName
        {
            get { return BravobexColumnName; }
        }
    }
}
