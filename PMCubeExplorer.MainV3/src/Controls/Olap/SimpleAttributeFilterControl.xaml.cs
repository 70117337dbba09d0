/*
 * Shows a filter editor whose variable list is filled from the loaded cube's metadata each time
 * the control becomes visible, and whose operator list holds every FilterOperator value. The
 * Filter dependency property carries the edited filter, and its Variable is selected in the
 * variable list once that list is rebuilt.
 */
namespace PMCubeExplorer.MainV3.Controls.Olap
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using PMCubeExplorer.DataSelection.Filter;
    using PMCubeExplorer.Metadata;

    /// <summary>
    /// Interaction logic for SimpleAttributeFilterControl.xaml
    /// </summary>
    public partial class SimpleAttributeFilterControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults to null, so the visibility handler skips selecting a variable until a filter is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty FilterProperty = DependencyProperty
            .Register(
                "Filter", typeof(SimpleAttributeFilter), typeof(SimpleAttributeFilterControl), new PropertyMetadata(null));

        private ObservableCollection<SimpleAttribute> SimpleCaseAttributes { get; set; }

        public SimpleAttributeFilter Filter
        {
            get { return (SimpleAttributeFilter) GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        public SimpleAttributeFilterControl()
        {
            InitializeComponent();
            // Filled once here because the enum values never change, unlike the variable list.
            OperatorComboBox.ItemsSource = System.Enum.GetValues(typeof(FilterOperator));
        }

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion // PropertyChanged

        private void userControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on every visibility change, but rebuilds only when Visibility is Visible and
            // both Metadata and Cube are set; otherwise the earlier list stays in place.
            if (Visibility == Visibility.Visible
                && ApplicationState.Instance.Metadata != null
                && ApplicationState.Instance.Metadata.Cube != null)
            {
                // Union drops duplicates, keeping event table attributes first and then case table
                // attributes not already present.
                var simpleAttributes =
                    ApplicationState.Instance.Metadata.Cube.EventTable.Attributes.Union(ApplicationState.Instance.Metadata.Cube.CaseTable.Attributes);
                VariableComboBox.ItemsSource =
                    new ObservableCollection<SimpleAttribute>(simpleAttributes);

                if (Filter != null)
                {
                    // Set after ItemsSource so the filter's variable can be found in the new list;
                    // it is selected only if an equal item is there.
                    VariableComboBox.SelectedItem = Filter.Variable;
                }
            }
        }
    }
}
