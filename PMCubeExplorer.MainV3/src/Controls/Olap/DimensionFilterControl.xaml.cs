/*
 * Edits the dimension filter held in the Filter dependency property. A button picks the filter's
 * level from the cube's case and event dimensions through a modal dialog, and that level's values
 * are listed in FilterListBox for checking. A quick-search box narrows the listed values, Escape
 * clears it, a toggle button checks or unchecks all of them, and each check change makes the
 * application recompute the cube cells.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.Primitives;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.UI;
using PMCubeExplorer.MainV3.Commands;

namespace PMCubeExplorer.MainV3.Controls.Olap
{
    /// <summary>
    /// Interaction logic for DimensionFilterControl.xaml
    /// </summary>
    public partial class DimensionFilterControl : INotifyPropertyChanged
    {
        bool _IsShowSelectAll;
        /// <summary>
        /// True means the next toggle click checks every value; it starts false, and each set
        /// raises PropertyChanged even when the value is unchanged.
        /// </summary>
        public bool IsShowSelectAll
        {
            get
            {
                return _IsShowSelectAll;
            }
            set
            {
                _IsShowSelectAll = value;
                OnPropertyChanged("IsShowSelectAll");
            }
        }

        /// <summary>
        /// Dependency property for filter.
        /// </summary>
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof(DimensionFilter),
            typeof(DimensionFilterControl), new PropertyMetadata(null));
        /// <summary>
        /// Get or set filter.
        /// </summary>
        public DimensionFilter Filter
        {
            get { return (DimensionFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        public DimensionFilterControl()
        {
            InitializeComponent();
        }

        private void QuickSearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Assigning the predicate makes the list view run it again over every item, so each
            // keystroke refreshes the visible values.
            if (Filter.DimensionLevel != null)
            {
                FilterListBox.Items.Filter = FilterPredicate;
            }
        }

        private bool FilterPredicate(object obj) {
            // Items that are not level values are always hidden. Both sides are lowercased, so
            // typing "nor" shows "North", and an empty box shows every value because every string
            // contains the empty string.
            var v = obj as DimensionLevelValue;
            if (v != null) {
                if (v.Value.ToLower().Contains(QuickSearchTextBox.Text.ToLower())) {
                    return true;
                }

                else {
                    return false;
                }
            }
            else {
                return false;
            }
        }

        private void QuickSearchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Clearing the text raises TextChanged, which reapplies the predicate with empty
                // text and so shows every value again.
                QuickSearchTextBox.Text = string.Empty;
            }
        }

        private void SelectDimensionLevelButton_Click(object sender, RoutedEventArgs e)
        {
            // Union yields a dimension found in both lists only once.
            var dimensions = ApplicationState.Instance.Metadata.Cube.CaseDimensions.Union(ApplicationState.Instance.Metadata.Cube.EventDimensions);
            DimensionLevelSelectionDialog dialog = new DimensionLevelSelectionDialog(new ObservableCollection<Dimension>(dimensions), false, true);
            if (Filter.DimensionLevel != null)
            {
                dialog.SelectLevel(Filter.DimensionLevel);
            }
            dialog.ShowDialog();
            // ShowDialog blocks until the dialog closes; a null selection keeps the current level,
            // while a selection that is not a DimensionLevel sets the level to null.
            if (dialog.Selection != null)
            {
                Filter.DimensionLevel = dialog.Selection as DimensionLevel;
            }
        }

        private void SelectAllNoneButton_Click(object sender, RoutedEventArgs e)
        {
            // Trace: with the flag false, every value is unchecked and the flag turns true, so the
            // button then shows the check-all icon; the next click checks every value and turns it
            // false again.
            foreach (DimensionLevelValue y in FilterListBox.Items) { y.IsSelected = IsShowSelectAll; }
            IsShowSelectAll = !IsShowSelectAll;

            if (IsShowSelectAll)
            {
                SelectAllNoneButtonImage.Source = (TryFindResource("CheckAllIcon") as System.Windows.Media.Imaging.BitmapImage);
                SelectAllNoneButton.ToolTip = "Select all";
            }
            else
            {
                SelectAllNoneButtonImage.Source = (TryFindResource("UncheckAllIcon") as System.Windows.Media.Imaging.BitmapImage);
                SelectAllNoneButton.ToolTip = "Select none";
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first keeps a subscriber removed between the check and the call
            // from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void FilterListBox_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Recomputes the application cube's cells after every check or uncheck.
            DataSelectionCommands.UpdateCells(ApplicationState.Instance.Cube);
        }
    }
}
