using System.ComponentModel;

using PMCubeExplorer.ETL;

namespace PMCubeExplorer.ETL.UI.Adapter
{
    /// <summary>
    /// Represents the mapping information for a single column.
    /// </summary>
    public abstract class DataSourceToStagingAreaMappingItem
        : INotifyPropertyChanged
    {
        #region properties


        /// <summary>
        /// Implements the storage for <see cref="DataSourceColumnName"/>.
        /// </summary>
        private string _DataSourceColumnName;

        /// <summary>
        /// Implements the storage for <see cref="DatabaseAttribute"/>.
        /// </summary>
        private DatabaseAttribute _DatabaseAttribute;

        /// <summary>
        /// Gets the name of the item in the data source that corresponds to this
        /// database attribute.
        /// </summary>
        public abstract string DataSourceItemName { get; }

        /// <summary>
        /// Gets the name of the data source column which column content is mapped to the 
        /// <see cref="DatabaseAttribute"/>.
        /// </summary>
        public string DataSourceColumnName
        {
            get 
            {
                return this._DataSourceColumnName; 
            }
            set 
            {
                // No equality check is made, so every assignment notifies listeners.
                this._DataSourceColumnName = value;
                this.OnPropertyChanged("DataSourceColumnName");
            }
        }



        /// <summary>
        /// Gets the definition of the corresponding database attribute.
        /// </summary>
        public DatabaseAttribute DatabaseAttribute
        {
            get 
            {
                return this._DatabaseAttribute;
            }
            set 
            {
                // Only replacing the attribute object notifies here. The editor binds
                // DatabaseAttribute.Name and DatabaseAttribute.Type directly, and those edits do
                // not raise this item's PropertyChanged.
                this._DatabaseAttribute = value;
                this.OnPropertyChanged("DatabaseAttribute");
            }
        }



        /// <summary>
        /// Backed by the per-row checkbox in SAMappingEditor's list, which is bound to IsSelected.
        /// </summary>
        private bool _IsSelected;

        /// <summary>
        /// Determines whether the current item is selected for importing.
        /// </summary>
        public bool IsSelected
        {
            get { return this._IsSelected; }
            set
            {
                // Notifies on every assignment, so the bound checkbox and any other listener see
                // programmatic changes as well.
                this._IsSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

        #endregion

        #region INotifyPropertyChanged members
        /// <summary>
        /// Occurs, if a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Sends a <see cref="PropertyChanged"/>-notification.
        /// </summary>
        /// <param name="name">Name of the changed property.</param>
        protected void OnPropertyChanged(string name)
        {
            // With no subscriber the event is null, and raising it would throw
            // NullReferenceException.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
