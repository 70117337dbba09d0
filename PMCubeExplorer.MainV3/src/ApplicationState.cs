/*
 * Holds the application-wide state as one shared instance, created when the type is initialized
 * and reached through Instance. Every setter stores the value and then raises PropertyChanged with
 * the property's name, so bound views and other listeners can react to any assignment. Setters
 * never compare old and new values, so assigning the same value again still raises the event. The
 * instance also listens to its own PropertyChanged: assigning Metadata rebuilds the classifier
 * list from the metadata's event table and event dimensions, picks a selected classifier and
 * records a default-classifier operation. The three event-log action plugin lists are not stored;
 * they are queried from the plugin manager on each read.
 */
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ConformanceChecking;
using PMCubeExplorer.Consolidation;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.Database;
using PMCubeExplorer.Database.Ui;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.Diff;
using PMCubeExplorer.EventLogAction;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.ProcessDiscovery;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.TimeEnhancement;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xceed.Wpf.AvalonDock.Layout;

namespace PMCubeExplorer.MainV3
{
    /// <summary>
    /// Contains global state of the PMCubeExplorer application.
    /// </summary>
    public class ApplicationState : INotifyPropertyChanged
    {
        /// <summary>
        /// Created once by the static initializer; the private constructor keeps other code from
        /// creating a second state object.
        /// </summary>
        private static ApplicationState _Instance = new ApplicationState();

        public static ApplicationState Instance
        {
            get { return _Instance; }
        }

        private ApplicationState()
        {
            // Subscribing here puts this handler first in the invocation list, so when Metadata
            // changes the classifiers are rebuilt before any later subscriber is notified of
            // "Metadata".
            PropertyChanged += HandlePropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local before the null check keeps a subscriber that
            // detaches between the check and the call from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #region

        private bool _IsConnected;

        public bool IsConnected
        {
            get { return _IsConnected; }
            // Raises the notification even when the value is unchanged, like every setter in this
            // class.
            set { _IsConnected = value; OnPropertyChanged("IsConnected"); }
        }

        #endregion

        #region

        private IDatabaseSettings _SelectedDatabaseSettings;

        public IDatabaseSettings SelectedDatabaseSettings
        {
            get { return _SelectedDatabaseSettings; }
            set { _SelectedDatabaseSettings = value; OnPropertyChanged("SelectedDatabaseSettings"); }
        }

        private IDBConnectionProvider _SelectedDatabaseConnection;

        public IDBConnectionProvider SelectedDatabaseConnection
        {
            get { return _SelectedDatabaseConnection; }
            set { _SelectedDatabaseConnection = value; OnPropertyChanged("SelectedDatabaseConnection"); }
        }

        private System.Collections.ObjectModel.ObservableCollection<IDatabasePlugin> _DatabasePlugins;

        public System.Collections.ObjectModel.ObservableCollection<IDatabasePlugin> DatabasePlugins
        {
            get { return _DatabasePlugins; }
            set { _DatabasePlugins = value; OnPropertyChanged("DatabasePlugins"); }
        }

        private DatabaseSettingsContainer _DatabaseSettings;

        public DatabaseSettingsContainer DatabaseSettings
        {
            get { return _DatabaseSettings; }
            set { _DatabaseSettings = value; OnPropertyChanged("DatabaseSettings"); }
        }

        #endregion

        #region

        private MetadataContainer _Metadata;

        public MetadataContainer Metadata
        {
            get { return _Metadata; }
            set { _Metadata = value; OnPropertyChanged("Metadata"); }
        }

        // label catalog persists while metadata is valid
        private Dictionary<IAttribute, IEnumerable<string>> _LabelCatalog;

        public Dictionary<IAttribute, IEnumerable<string>> LabelCatalog
        {
            get { return _LabelCatalog; }
            set { _LabelCatalog = value; OnPropertyChanged("LabelCatalog"); }
        }

        #endregion

        #region

        /// <summary>
        /// The Cube and IsCubeDataLoaded are separate fields, so a cube can be assigned while
        /// IsCubeDataLoaded is still false; callers set each one themselves.
        /// </summary>
        private PreviewCube _Cube;

        public PreviewCube Cube
        {
            get { return _Cube; }
            set { _Cube = value; OnPropertyChanged("Cube"); }
        }

        private bool _IsCubeDataLoaded;

        public bool IsCubeDataLoaded
        {
            get { return _IsCubeDataLoaded; }
            set { _IsCubeDataLoaded = value; OnPropertyChanged("IsCubeDataLoaded"); }
        }

        #endregion

        #region

        private System.Collections.ObjectModel.ObservableCollection<IClassifier> _Classifiers;

        public System.Collections.ObjectModel.ObservableCollection<IClassifier> Classifiers
        {
            get { return _Classifiers; }
            set { _Classifiers = value; OnPropertyChanged("Classifiers"); }
        }

        private IClassifier _SelectedClassifier;

        public IClassifier SelectedClassifier
        {
            get { return _SelectedClassifier; }
            set { _SelectedClassifier = value; OnPropertyChanged("SelectedClassifier"); }
        }

        private bool _IsSelectedClassifierDirty;

        /// <summary>
        /// Currently unused. Intended for lazy evaluation.
        /// </summary>
        public bool IsSelectedClassifierDirty
        {
            get { return _IsSelectedClassifierDirty; }
            set { _IsSelectedClassifierDirty = value; OnPropertyChanged("IsSelectedClassifierDirty"); }
        }

        /// <summary>
        /// Only the "Metadata" name triggers work. The Classifiers and SelectedClassifier
        /// notifications raised inside UpdateClassifiers come back through here and are ignored, so
        /// the rebuild does not recurse.
        /// </summary>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Metadata")
                UpdateClassifiers();
        }


        /// <summary>
        /// Requires Metadata, its Cube and the cube's EventTable to be non-null, because they are
        /// dereferenced without checks. Assigning a null Metadata therefore fails inside the
        /// setter.
        /// </summary>
        private void UpdateClassifiers()
        {
            // A new collection replaces the old one, so listeners see a Classifiers change while
            // it is still empty and then one collection-change event per added item. The old
            // collection is left as it was.
            Classifiers = new System.Collections.ObjectModel.ObservableCollection<IClassifier>();

            // The foreach variable type casts each attribute to SimpleAttribute, so every event
            // table attribute must be of that type or the cast throws.
            foreach (SimpleAttribute attribute in Instance.Metadata.Cube.EventTable.Attributes)
            {
                Classifiers.Add(new SimpleAttributeClassifier(attribute));
            }

            // Dimension classifiers follow the attribute ones. For example, 3 attributes and 2
            // dimensions give 5 classifiers, with indices 0 to 2 for the attributes and 3 to 4 for
            // the dimensions.
            foreach (var dim in Instance.Metadata.Cube.EventDimensions)
                Classifiers.Add(new DimensionAttributeClassifier(dim));

            // Picks the first classifier whose Attribute equals the event table's default
            // classifier attribute under ==. The result is null when none matches.
            SelectedClassifier = Classifiers.FirstOrDefault(item => item.Attribute == Instance.Metadata.Cube.EventTable.DefaultClassifierAttribute);

            // Falls back to index 0, which is the first attribute classifier, or the first
            // dimension classifier when the table has no attributes. An empty list leaves
            // SelectedClassifier null.
            if (SelectedClassifier == null && Classifiers.Count > 0)
                SelectedClassifier = Classifiers[0];

            // Only a non-null selection is recorded. Each Metadata assignment that yields at least
            // one classifier adds another DefaultClassifierOperation to the classifier operation
            // level.
            if (SelectedClassifier != null)
                Operation.OperationManager.Instance.ClassifierOperationLevel.AddOperation(
                    new DataSelection.DefaultClassifierOperation(SelectedClassifier));


        }

        #endregion

        #region

        private System.Collections.ObjectModel.ObservableCollection<IProcessDiscoveryPlugin> _ProcessDiscoveryPlugins;

        public System.Collections.ObjectModel.ObservableCollection<IProcessDiscoveryPlugin> ProcessDiscoveryPlugins
        {
            get { return _ProcessDiscoveryPlugins; }
            set { _ProcessDiscoveryPlugins = value; OnPropertyChanged("ProcessDiscoveryPlugins"); }
        }

        private IProcessDiscoveryPlugin _SelectedProcessDiscoveryPlugin;

        public IProcessDiscoveryPlugin SelectedProcessDiscoveryPlugin
        {
            get { return _SelectedProcessDiscoveryPlugin; }
            set { _SelectedProcessDiscoveryPlugin = value; OnPropertyChanged("SelectedProcessDiscoveryPlugin"); }
        }

        private AbstractMinerSettings _RegisteredSettings;

        public AbstractMinerSettings RegisteredSettings
        {
            get { return _RegisteredSettings; }
            set { _RegisteredSettings = value; OnPropertyChanged("RegisteredSettings"); }
        }

        private bool _IsProcessDiscoverySettingsDirty;

        public bool IsProcessDiscoverySettingsDirty
        {
            get { return _IsProcessDiscoverySettingsDirty; }
            set { _IsProcessDiscoverySettingsDirty = value; OnPropertyChanged("IsProcessDiscoverySettingsDirty"); }
        }

        #endregion

        #region

        /// <summary>
        /// Each read asks the plugin manager again and filters by ActionType. These properties have
        /// no setters, so no change notification is raised for them.
        /// </summary>
        public IEnumerable<IEventLogActionPlugin> FilterPlugins
        {
            get { return PluginManager.Instance.GetPlugins<IEventLogActionPlugin>().GetPluginsByType(ActionType.Filter); }
        }

        public IEnumerable<IEventLogActionPlugin> AggregationPlugins
        {
            get { return PluginManager.Instance.GetPlugins<IEventLogActionPlugin>().GetPluginsByType(ActionType.Aggregation); }
        }

        public IEnumerable<IEventLogActionPlugin> DerivationPlugins
        {
            get { return PluginManager.Instance.GetPlugins<IEventLogActionPlugin>().GetPluginsByType(ActionType.Derivation); }
        }

        #endregion

        #region

        private ResultCube _ResultCube;

        public ResultCube ResultCube
        {
            get { return _ResultCube; }
            set { _ResultCube = value; OnPropertyChanged("ResultCube"); }
        }

        private bool _IsConsolidationDirty;

        public bool IsConsolidationDirty
        {
            get { return _IsConsolidationDirty; }
            set { _IsConsolidationDirty = value; OnPropertyChanged("IsConsolidationDirty"); }
        }


        private IEnumerable<IConsolidationPlugin> _ConsolidationPlugins;

        /// <summary>
        /// Held as a plain IEnumerable, so changes inside the sequence are not reported; only
        /// assigning a new sequence raises the notification.
        /// </summary>
        public IEnumerable<IConsolidationPlugin> ConsolidationPlugins
        {
            get { return _ConsolidationPlugins; }
            set { _ConsolidationPlugins = value; OnPropertyChanged("ConsolidationPlugins"); }
        }

        #endregion

        #region

        /// <summary>
        /// Reference to the <code>LayoutDocument</code> of the matrix surface
        /// </summary>
        private LayoutDocument _MatrixView;

        public LayoutDocument MatrixView
        {
            get { return _MatrixView; }
            set { _MatrixView = value; OnPropertyChanged("MatrixView"); }
        }

        /// <summary>
        /// Temporary reference to the <code>ResultCell</code> of the reference center.
        /// </summary>
        private ResultCell _ReferenceCell;

        public ResultCell ReferenceCell
        {
            get { return _ReferenceCell; }
            set { _ReferenceCell = value; OnPropertyChanged("ReferenceCell"); }
        }

        #endregion

        #region

        private bool _IsProcessDiscoveryViewVisible;

        /// <summary>
        /// The visibility flags are independent: setting one does not change any other, and each
        /// raises only its own property name.
        /// </summary>
        public bool IsProcessDiscoveryViewVisible
        {
            get { return _IsProcessDiscoveryViewVisible; }
            set { _IsProcessDiscoveryViewVisible = value; OnPropertyChanged("IsProcessDiscoveryViewVisible"); }
        }

        private bool _IsClassifierViewVisible;

        public bool IsClassifierViewVisible
        {
            get { return _IsClassifierViewVisible; }
            set { _IsClassifierViewVisible = value; OnPropertyChanged("IsClassifierViewVisible"); }
        }


        private bool _IsHistoryViewVisible;

        public bool IsHistoryViewVisible
        {
            get { return _IsHistoryViewVisible; }
            set { _IsHistoryViewVisible = value; OnPropertyChanged("IsHistoryViewVisible"); }
        }


        private bool _IsRollupViewVisible;

        public bool IsRollupViewVisible
        {
            get { return _IsRollupViewVisible; }
            set { _IsRollupViewVisible = value; OnPropertyChanged("IsRollupViewVisible"); }
        }

        private bool _IsSliceViewVisible;

        public bool IsSliceViewVisible
        {
            get { return _IsSliceViewVisible; }
            set { _IsSliceViewVisible = value; OnPropertyChanged("IsSliceViewVisible"); }
        }


        private bool _IsProjectionViewVisible;

        public bool IsProjectionViewVisible
        {
            get { return _IsProjectionViewVisible; }
            set { _IsProjectionViewVisible = value; OnPropertyChanged("IsProjectionViewVisible"); }
        }

        private bool _IsConsolidationViewVisible;

        public bool IsConsolidationViewVisible
        {
            get { return _IsConsolidationViewVisible; }
            set { _IsConsolidationViewVisible = value; OnPropertyChanged("IsConsolidationViewVisible"); }
        }

        private bool _IsInformationViewVisible;

        public bool IsInformationViewVisible
        {
            get { return _IsInformationViewVisible; }
            set { _IsInformationViewVisible = value; OnPropertyChanged("IsInformationViewVisible"); }
        }

        #endregion

        #region diff tool

        private IDiffPlugin _SelectedDiffPlugin;

        /// <summary>
        /// Like the other selections, this holds only the reference; nothing in this class reacts
        /// to its change.
        /// </summary>
        public IDiffPlugin SelectedDiffPlugin
        {
            get { return _SelectedDiffPlugin; }
            set { _SelectedDiffPlugin = value; OnPropertyChanged("SelectedDiffPlugin"); }
        }

        #endregion
    }
}
