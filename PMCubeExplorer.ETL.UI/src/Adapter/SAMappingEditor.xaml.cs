using System.ComponentModel;
using System.Linq;
using System.Windows;
using PMCubeExplorer.ETL.Adapter;
using System.Windows.Controls;
using PMCubeExplorer.Database;

namespace PMCubeExplorer.ETL.UI.Adapter
{
    /// <summary>
    /// Represents a user control that provides mapping of a data source to the staging area.
    /// </summary>
    public partial class SAMappingEditor 
        : UserControl,
          INotifyPropertyChanged,
          IDataSourceToStagingAreaMappingEditor
    {
        #region members
        
        /// <summary>
        /// Implements the storage for <see cref="Initializer"/>.
        /// </summary>
        private IMappingEditorInitializer _Initializer;

        /// <summary>
        /// Implements the storage for <see cref="DataSourceMapping"/>.
        /// </summary>
        private DataSourceToStagingAreaMapping _DataSourceMapping;

        /// <summary>
        /// Identifies the <see cref="IsInputValid"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsInputValidProperty =
            DependencyProperty.Register(
                "IsInputValid",
                typeof(bool),
                typeof(SAMappingEditor),
                new PropertyMetadata(false));
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the initializer for the mapping editor.
        /// </summary>
        public IMappingEditorInitializer Initializer
        {
            get { return this._Initializer; }
            set 
            {
                this._Initializer = value;
                this.OnPropertyChanged("Initializer");
            }
        }
        
        /// <summary>
        /// Gets or sets the mapping from an data source to the staging area schema.
        /// </summary>
        public DataSourceToStagingAreaMapping DataSourceMapping
        {
            get { return this._DataSourceMapping; }
            set
            {
                this._DataSourceMapping = value;
                this.OnPropertyChanged("DataSourceMapping");
            }
        }

        /// <summary>
        /// Implements the <see cref="IDataSourceToStagingAreaMappingEditor.Mapping"/>
        /// </summary>
        public IDataSourceToStagingAreaMapping Mapping
        {
            // Returns null until Init has run with an Initializer set.
            get 
            { 
                return this.DataSourceMapping; 
            }
        }
        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of <see cref="SAMappingEditor"/>.
        /// </summary>
        public SAMappingEditor()
        {
			// InitializeComponent must run first, because the named controls used by
			// InitDataContext are null until the XAML is loaded.
			InitializeComponent();
            InitDataContext();
            
		}

        private void InitDataContext()
        {
            // DataContext is set on the three controls rather than on the UserControl itself, so
            // the control keeps the context inherited from its parent. Their bindings start at
            // DataSourceMapping, and they refresh because that setter raises PropertyChanged.
            this.DataSourceColumnsListBox.DataContext = this;
            this.TableNameTextBox.DataContext = this;
            this.DropTableCheckBox.DataContext = this;
        }

        /// <summary>
        /// Initializes the editor with a mapping created by the <see cref="Initializer"/>.
        /// </summary>
        /// <param name="filePath">The path of the data source file.</param>
        /// <param name="options">The data source options.</param>
        /// <param name="formatter">The database formatter.</param>
        public void Init(string filePath, IDataSourceOptions options, DatabaseFormatter formatter)
        {
            // Without an Initializer, Init does nothing: DataSourceMapping stays null and
            // IsInputValid keeps its default of false.
            if (this.Initializer != null)
            {
                // The cast throws InvalidCastException if the initializer returns any other
                // IDataSourceToStagingAreaMapping type.
                this.DataSourceMapping = (DataSourceToStagingAreaMapping)this.Initializer.InitMapping(filePath, options, formatter);
                // IsInputValid is recomputed only when the mapping later raises PropertyChanged,
                // not at this assignment.
                this.DataSourceMapping.PropertyChanged += this.ViewModel_PropertyChanged;
            }
        }
        #endregion


        #region event handling
        protected void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs on any mapping property change. A name made only of whitespace still counts as
            // valid.
            this.IsInputValid = !string.IsNullOrEmpty(this.DataSourceMapping.TableName);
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
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        /// <summary>
        /// Stored as a dependency property so it can act as a binding source. Its registered
        /// default is false.
        /// </summary>
        public bool IsInputValid
        {
            get { return (bool)this.GetValue(IsInputValidProperty); }
            set { this.SetValue(IsInputValidProperty, value); }
        }
    }
}
