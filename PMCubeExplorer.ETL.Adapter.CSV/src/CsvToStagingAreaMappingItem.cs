using PMCubeExplorer.ETL.UI.Adapter;

namespace PMCubeExplorer.ETL.Adapter.CSV
{
    /// <summary>
    /// CSV文件列映射项对象
    /// </summary>
    public class CsvToStagingAreaMappingItem : DataSourceToStagingAreaMappingItem
    {
        string _CsvColumnName;

        /// <summary>
        /// Header text as read from the file; the editor's list displays it.
        /// </summary>
        public string CsvColumnName
        {
            get { return _CsvColumnName; }
            set
            {
                _CsvColumnName = value;
                OnPropertyChanged("CsvColumnName");
            }
        }

        /// <summary>
        /// The header names the cell that the reader takes for this column.
        /// </summary>
        public override string DataSourceItemName
        {
            get { return CsvColumnName; }
        }
    }
}
