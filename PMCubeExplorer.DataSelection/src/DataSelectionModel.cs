/*
 * Holds the user's data-selection settings: two axis dimension levels, levels for filtering cases
 * and events, event aggregation levels, extra case and event filters, and include flags for case
 * and event attributes and dimensions. The constructor creates every collection, so callers can
 * add to them without null checks unless a setter later assigns null. The ObservableCollections
 * report adds and removes on their own. Only the two change flags and the two axis levels raise
 * PropertyChanged. The model is serializable, and subscribers are excluded from serialization.
 */
using System;
using System.Collections.Generic;
using PMCubeExplorer.Metadata;
using System.Collections.ObjectModel;
using PMCubeExplorer.DataSelection.Filter;
using System.ComponentModel;

namespace PMCubeExplorer.DataSelection
{
    [Serializable]
    public class DataSelectionModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The setter raises a notification on every assignment, even when the value does not
        /// change.
        /// </summary>
        private bool _WasCaseSelectionChanged;
        public bool WasCaseSelectionChanged
        {
            get { return _WasCaseSelectionChanged; }
            set { _WasCaseSelectionChanged = value;OnPropertyChanged("WasCaseSelectionChanged"); }
        }

        private bool _WasEventSelectionChanged;
        public bool WasEventSelectionChanged
        {
            get { return _WasEventSelectionChanged; }
            set { _WasEventSelectionChanged = value; OnPropertyChanged("WasEventSelectionChanged"); }
        }

        /// <summary>
        /// Adding or removing items raises CollectionChanged, but replacing a whole collection
        /// through its setter raises nothing.
        /// </summary>
        public ObservableCollection<AbstractDimensionLevel> EventFilterLevels { get; set; }
        public ObservableCollection<AbstractDimensionLevel> EventAggregationLevels { get; set; }

        /// <summary>
        /// The axis level setters notify on each assignment.
        /// </summary>
        private AbstractDimensionLevel _DimensionLevelX;
        public AbstractDimensionLevel DimensionLevelX
        {
            get { return _DimensionLevelX; }
            set { _DimensionLevelX = value; OnPropertyChanged("DimensionLevelX"); }
        }

        private AbstractDimensionLevel _DimensionLevelY;
        public AbstractDimensionLevel DimensionLevelY
        {
            get { return _DimensionLevelY; }
            set { _DimensionLevelY = value; OnPropertyChanged("DimensionLevelY"); }
        }

        public ObservableCollection<AbstractDimensionLevel> CaseFilterLevels { get; set; }

        /// <summary>
        /// Case filters accept any AbstractFilter subtype, while event filters accept only
        /// SimpleAttributeFilter.
        /// </summary>
        public ObservableCollection<AbstractFilter> AdditionalCaseFilters { get; set; }
        
        public ObservableCollection<SimpleAttributeFilter> AdditionalEventFilters { get; set; }

        /// <summary>
        /// These dictionaries map an attribute or dimension to a bool flag. Plain Dictionary raises
        /// no change events, and its indexer throws KeyNotFoundException when reading an absent
        /// key.
        /// </summary>
        public Dictionary<SimpleAttribute, bool> SimpleCaseAttributeProjection { get; set; }
        public Dictionary<Dimension, bool> DimensionCaseAttributeProjection { get; set; }
        public Dictionary<SimpleAttribute, bool> SimpleEventAttributeProjection { get; set; }
        public Dictionary<Dimension, bool> DimensionEventAttributeProjection { get; set; }

        /// <summary>
        /// Every collection starts empty, so no member begins as null.
        /// </summary>
        public DataSelectionModel()
        {
            EventFilterLevels = new ObservableCollection<AbstractDimensionLevel>();
            EventAggregationLevels = new ObservableCollection<AbstractDimensionLevel>();
            CaseFilterLevels = new ObservableCollection<AbstractDimensionLevel>();
            AdditionalCaseFilters = new ObservableCollection<AbstractFilter>();
            AdditionalEventFilters = new ObservableCollection<SimpleAttributeFilter>();

            SimpleCaseAttributeProjection = new Dictionary<SimpleAttribute, bool>();
            DimensionCaseAttributeProjection = new Dictionary<Dimension, bool>();
            SimpleEventAttributeProjection = new Dictionary<SimpleAttribute, bool>();
            DimensionEventAttributeProjection = new Dictionary<Dimension, bool>();
        }

        /// <summary>
        /// NonSerialized on the backing field keeps bound handlers out of serialized data.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the delegate to a local avoids a race between the null check and the call.
        /// </summary>
        protected void OnPropertyChanged(String name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
