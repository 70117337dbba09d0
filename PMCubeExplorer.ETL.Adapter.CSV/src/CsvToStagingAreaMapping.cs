/*
 * Holds the user's choices for loading a CSV file into the staging area: the target table name,
 * whether an existing table is dropped, and one mapping item per CSV column. Each setter raises
 * PropertyChanged, which the editor listens to for validation. GetStagingAreaSchema turns the
 * current state into a single-table schema holding only the selected columns' attributes.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using PMCubeExplorer.ETL.StagingArea;

namespace PMCubeExplorer.ETL.Adapter.CSV
{
    /// <summary>
    /// Maps CSV file to Staging Area table schema
    /// </summary>
    public class CsvToStagingAreaMapping : IDataSourceToStagingAreaMapping, INotifyPropertyChanged
    {
        string _TableName;
        bool _IsDropTableIfExists;
        ObservableCollection<CsvToStagingAreaMappingItem> _Items;

        public string TableName
        {
            get { return _TableName; }
            set
            {
                _TableName = value;
                OnPropertyChanged("TableName");
            }
        }

        /// <summary>
        /// 是否删除已有表
        /// </summary>
        public bool IsDropTableIfExists
        {
            get { return _IsDropTableIfExists; }
            set
            {
                _IsDropTableIfExists = value;
                OnPropertyChanged("IsDropTableIfExists");
            }
        }

        /// <summary>
        /// CSV 文件列映射对象列表
        /// </summary>
        public ObservableCollection<CsvToStagingAreaMappingItem> Items
        {
            get { return _Items; }
            set
            {
                // Replacing the collection raises Items, but adds and removes inside it are
                // reported only by the ObservableCollection itself.
                _Items = value;
                OnPropertyChanged("Items");
            }
        }

        #region constructor
        public CsvToStagingAreaMapping()
        {
            // A fresh instance has an empty collection, an empty name and false, so
            // GetStagingAreaSchema on it yields one table with an empty name and no attributes.
            Items = new ObservableCollection<CsvToStagingAreaMappingItem>();
            TableName = string.Empty;
            IsDropTableIfExists = false;
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region IDataSourceToStagingAreaMapping 成员


        /// <summary>
        /// Builds a schema holding exactly one table, named TableName, with one attribute per
        /// selected item in Items order.
        /// </summary>
        public SASchema GetStagingAreaSchema()
        {
            var schema = new SASchema();

            SATable table = new SATable();
            table.Name = TableName;

            schema.Add(table);
            // Unselected items are skipped and order is kept; for example three columns with the
            // second deselected give a table with the first and third attributes.
            foreach (var item in Items.Where(item => item.IsSelected))
            {
                table.Add(item.DatabaseAttribute);
            }

            return schema;
        }

        #endregion
    }
}
