/*
 * Edits the event-dimension case filter held in the Filter dependency property. Two combo boxes
 * offer every FilterKind and FilterOperator value, and a button opens a modal dialog that sets the
 * filter's dimension level. Only the cube's event dimensions are offered in that dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.UI;

namespace PMCubeExplorer.MainV3.Controls.Olap
{
    /// <summary>
    /// Interaction logic for EventDimensionCaseFilterControl.xaml
    /// </summary>
    public partial class EventDimensionCaseFilterControl : System.ComponentModel.INotifyPropertyChanged
    {
        private ObservableCollection<Dimension> Dimensions { get; set; }
        
        /// <summary>
        /// Dependency property for filter.
        /// </summary>
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof(EventDimensionCaseFilter),
            typeof(EventDimensionCaseFilterControl), new PropertyMetadata(null));
        /// <summary>
        /// Get or set filter.
        /// </summary>
        public EventDimensionCaseFilter Filter
        {
            get { return (EventDimensionCaseFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        public EventDimensionCaseFilterControl()
        {
            InitializeComponent();

            KindComboBox.ItemsSource = Enum.GetValues(typeof(FilterKind));
            OperatorComboBox.ItemsSource = Enum.GetValues(typeof(FilterOperator));
        }

        private void SelectDimensionLevel_Click(object sender, RoutedEventArgs e)
        {
            // Only event dimensions are passed, so a case dimension level can never be chosen
            // here.
            DimensionLevelSelectionDialog dialog = new DimensionLevelSelectionDialog(ApplicationState.Instance.Metadata.Cube.EventDimensions, false, true);
            // Preselects the filter's current level when one is set, so the dialog opens on it.
            if (Filter.Variable != null)
            {
                dialog.SelectLevel(Filter.Variable);
            }
            dialog.ShowDialog();
            // A null selection keeps the old level; a selection that is not a DimensionLevel sets
            // the variable to null.
            if (dialog.Selection != null)
            {
                Filter.Variable = dialog.Selection as DimensionLevel;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The local copy keeps an unsubscribe between the null check and the call from causing
            // a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
    }
}
