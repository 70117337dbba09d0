using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using PMCubeExplorer.ETL.StagingArea;

namespace PMCubeExplorer.ETL.UI.Adapter
{
    /// <summary>
    /// Represents the mapping between a data source to the staging area.
    /// </summary>
    public class DataSourceToStagingAreaMapping
        : ETL.Adapter.IDataSourceToStagingAreaMapping, INotifyPropertyChanged
    {
        #region members
        /// <summary>
        /// Stores the name of the target staging area table.
        /// </summary>
        private string _TableName;

        /// <summary>
        /// Determines whether the target table has to be dropped, if it already exists.
        /// </summary>
        private bool _IsDropTableIfExists;
        

        /// <summary>
        /// Specifies the mapping of each column in the data source to the staging area.
        /// </summary>
        private ObservableCollection<DataSourceToStagingAreaMappingItem> _Items;

        #endregion


        #region properties
        /// <summary>
        /// Gets or sets the name of the target staging area table.
        /// </summary>
        public string TableName
        {
            get { return this._TableName; }
            set
            {
                // Raises PropertyChanged on every assignment, even with an unchanged value.
                // SAMappingEditor listens to this to recompute its validity.
                this._TableName = value;
                this.OnPropertyChanged("TableName");
            }
        }



        /// <summary>
        /// Determines whether the target table has to be dropped, if it already exists.
        /// </summary>
		public bool IsDropTableIfExists
        {
            get { return this._IsDropTableIfExists; }
            set
            {
                this._IsDropTableIfExists = value;
                // Also raises PropertyChanged, so toggling the checkbox re-evaluates the editor's
                // validity too, although only TableName decides it.
                this.OnPropertyChanged("IsDropTableIfExists");
            }
        }
        
        

        /// <summary>
        /// Specifies the mapping of each column in the data source to the staging area.
        /// </summary>
        public ObservableCollection<DataSourceToStagingAreaMappingItem> Items
        {
            get { return this._Items; }
            set
            {
                // Only replacing the whole collection notifies here. Adding or removing items
                // raises CollectionChanged on the collection, not PropertyChanged on this mapping.
                this._Items = value;
                this.OnPropertyChanged("Items");
            }
        }
        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of <see cref="DataSourceToStagingAreaMapping"/>.
        /// </summary>
        public DataSourceToStagingAreaMapping()
        {
            // No handler can be attached yet, so these notifications go nowhere. TableName starts
            // empty, not null, and the editor treats it as invalid until it is filled.
            this.Items = new ObservableCollection<DataSourceToStagingAreaMappingItem>();
            this.TableName = string.Empty;
            this.IsDropTableIfExists = false;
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
            // Without a subscriber the event is null, and raising it would throw
            // NullReferenceException.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #region methods

        /// <summary>
        /// Returns the staging area schema that has been produced by means
        /// of the provided mappings.
        /// </summary>
        public SASchema GetStagingAreaSchema()
        {
			
			// The schema always holds exactly one table, named by TableName even when that is
			// empty. If Items is empty, the table has no attributes.
			var schema = new SASchema();
			var table = new SATable(){Name = TableName};
			schema.Add(table);
            // The selected items' attributes are added in the collection's order, which is the
            // order shown in the editor's list.
            foreach (var item in Items.Where(item => item.IsSelected))
            {
                table.Add(item.DatabaseAttribute);
            }
			return schema;
        }
        #endregion
    }
}
