/*
 * Edits the event-attribute case filter held in the Filter dependency property. Two combo boxes
 * offer every FilterKind and FilterOperator value, and a third offers the attributes of the cube's
 * event and case tables. That third list is rebuilt on each visibility change while the control is
 * visible and metadata with a cube is loaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.MainV3.Controls.Olap
{
    /// <summary>
    /// Interaction logic for EventAttributeCaseFilterControl.xaml
    /// </summary>
    public partial class EventAttributeCaseFilterControl : System.ComponentModel.INotifyPropertyChanged
    {
        private ObservableCollection<SimpleAttribute> SimpleEventAttributes { get; set; }
        
        /// <summary>
        /// Dependency property for filter.
        /// </summary>
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof(EventAttributeCaseFilter),
            typeof(EventAttributeCaseFilterControl), new PropertyMetadata(null));
        /// <summary>
        /// Get or set filter.
        /// </summary>
        public EventAttributeCaseFilter Filter
        {
            get { return (EventAttributeCaseFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        public EventAttributeCaseFilterControl()
        {
            InitializeComponent();

            // Enum.GetValues returns every member of the enum, so added kinds or operators show up
            // with no change here.
            KindComboBox.ItemsSource = Enum.GetValues(typeof(FilterKind));
            OperatorComboBox.ItemsSource = Enum.GetValues(typeof(FilterOperator));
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

        private void userControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Tests the Visibility property rather than the event's new value, and needs loaded
            // metadata with a cube because both attribute tables are read from it.
            if (this.Visibility == System.Windows.Visibility.Visible && ApplicationState.Instance.Metadata != null && ApplicationState.Instance.Metadata.Cube != null)
            {
                // Union yields an attribute found in both tables only once.
                var simpleAttributes = ApplicationState.Instance.Metadata.Cube.EventTable.Attributes.Union(ApplicationState.Instance.Metadata.Cube.CaseTable.Attributes);
                
                // Replacing the items source drops any selection, so the filter's current variable
                // is selected again right after, when a filter is set.
                this.VariableComboBox.ItemsSource = new ObservableCollection<SimpleAttribute>(simpleAttributes);
                if (Filter != null)
                {
                    this.VariableComboBox.SelectedItem = Filter.Variable;
                }
            }
        }
    }
}
