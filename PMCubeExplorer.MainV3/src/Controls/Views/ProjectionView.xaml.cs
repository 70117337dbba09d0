/*
 * Builds the projection map whenever ApplicationState reports a change to its Metadata property,
 * and lets the user select or deselect every listed item with one toggle button. The map holds one
 * initially selected ProjectionPair for each case dimension, event dimension, case table attribute
 * and event table attribute, in that order, and is stored on ApplicationState.Cube.
 * IsShowSelectAll holds the value the next click will apply, and the button's icon and tooltip
 * follow it; the view raises PropertyChanged for it so bindings can update.
 */
namespace PMCubeExplorer.MainV3.Controls.Views
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using PMCubeExplorer.CubeStructure;
    using PMCubeExplorer.Metadata;
    using PMCubeExplorer.Commons.UI;

    /// <summary>
    /// Interaction logic for ProjectionView.xaml
    /// </summary>
    public partial class ProjectionView : UserControl, INotifyPropertyChanged
    {
        #region Public properties
        /// <summary>
        /// True means the next click selects every pair. It starts false, so the first click
        /// deselects all, which fits the pairs starting out selected. The setter raises
        /// PropertyChanged even when the value is unchanged.
        /// </summary>
        public bool IsShowSelectAll
        {
            get
            {
                return this._IsShowSelectAll;
            }
            set
            {
                this._IsShowSelectAll = value;
                this.OnPropertyChanged("IsShowSelectAll");
            }
        }
        #endregion
        #region Private attributes
        private bool _IsShowSelectAll;
        #endregion
        #region Events
        /// <summary>
        /// Fires when a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        public ProjectionView()
        {
            // After the XAML is loaded, the view subscribes to ApplicationState changes; the
            // handler acts only when the changed property is Metadata.
            InitializeComponent();

            // register update handler
            ApplicationState.Instance.PropertyChanged += MetadataChangedEventHandler;
        }

        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            UiUtil.ToolBar_Loaded(sender, e);
        }

        private void MetadataChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Metadata")
            {
                // A fresh collection is built each time, so earlier selections are discarded. For
                // example, 2 case dimensions, 3 event dimensions, 4 case attributes and 5 event
                // attributes give 14 pairs, the two case dimensions first.
                var pairs = new System.Collections.ObjectModel.ObservableCollection<ProjectionPair>();

                foreach (Dimension dim in ApplicationState.Instance.Metadata.Cube.CaseDimensions)
                {
                    pairs.Add(new ProjectionPair(dim, true));
                }

                foreach (Dimension dim in ApplicationState.Instance.Metadata.Cube.EventDimensions)
                {
                    pairs.Add(new ProjectionPair(dim, true));
                }

                foreach (SimpleAttribute attr in ApplicationState.Instance.Metadata.Cube.CaseTable.Attributes)
                {
                    pairs.Add(new ProjectionPair(attr, true));
                }

                foreach (SimpleAttribute attr in ApplicationState.Instance.Metadata.Cube.EventTable.Attributes)
                {
                    pairs.Add(new ProjectionPair(attr, true));
                }

                ApplicationState.Instance.Cube.ProjectionMap = pairs;
            }
        }

        private void SelectAllNoneButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the pairs currently held by the list box are changed. Each gets the current
            // flag, and then the flag is flipped: starting from false, all pairs are deselected
            // and the button changes to the CheckAllIcon with the tooltip "Select all".
            foreach (ProjectionPair pair in AttributesListBox.Items)
            {
                pair.IsSelected = IsShowSelectAll;
            }

            IsShowSelectAll = !IsShowSelectAll;

            if (IsShowSelectAll)
            {
                // TryFindResource returns null when the key is missing, and the `as` cast gives
                // null for a non-bitmap resource; either way the image ends up with no source.
                SelectAllNoneButtonImage.Source = TryFindResource("CheckAllIcon") as System.Windows.Media.Imaging.BitmapImage;
                SelectAllNoneButton.ToolTip = "Select all";
            }
            else
            {
                SelectAllNoneButtonImage.Source = TryFindResource("UncheckAllIcon") as System.Windows.Media.Imaging.BitmapImage;
                SelectAllNoneButton.ToolTip = "Select none";
            }
        }

        #region Methods
        /// <summary>
        /// Fires the OnPropertyChanged event for the specified name
        /// </summary>
        /// <param name="name">The name of the property that has been changed</param>
        protected void OnPropertyChanged(string name)
        {
            // The null check skips raising the event when nothing has subscribed.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion
        
    }
}
