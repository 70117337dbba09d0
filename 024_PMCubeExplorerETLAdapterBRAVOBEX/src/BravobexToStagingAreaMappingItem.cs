using System;
using System.ComponentModel;

namespace PMCubeExplorer.ETL.Adapter.BRAVOBEX
{
    /// <summary>
    /// CSV文件列映射项对象
    /// </summary>
    public class BravobexToStagingAreaMappingItem : INotifyPropertyChanged
    {
        string _BravobexColumnName;
        PMCubeExplorer.ETL.DatabaseAttribute _DatabaseAttribute;
        bool _IsSelected;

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
        /// Target text column for this header. The editor edits its Name and shows its Type
        /// read-only; replacing the whole attribute raises a notification so those text boxes
        /// rebind.
        /// </summary>
        public PMCubeExplorer.ETL.DatabaseAttribute DatabaseAttribute
        {
            get { return _DatabaseAttribute; }
            set
            {
                _DatabaseAttribute = value;
                OnPropertyChanged("DatabaseAttribute");
            }
        }

        /// <summary>
        /// Bound to the editor's "Import column" checkbox for the selected list entry; the editor
        /// sets it true for every column it creates.
        /// </summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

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
    }
}
