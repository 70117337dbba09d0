/*
 * Dialog code-behind that shows a collection in a selection list and records whether the user
 * confirmed with the Select button. Callers read SelectedItem or SelectedItems once the dialog has
 * closed.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.Commons
{
    /// <summary>
    /// Interaction logic for ListSelectionDialog.xaml
    /// </summary>
    public partial class ListSelectionDialog
    {
        public ListSelectionDialog(ICollection collection, string displayMemberPath = null)
        {
            InitializeComponent();
            this.SelectionBox.ItemsSource = collection;
            // IsOkay stays false if the window closes any other way, which makes SelectedItem
            // return null.
            IsOkay = false;
            if (displayMemberPath != null)
            {
                SelectionBox.DisplayMemberPath = displayMemberPath;
            }
        }

        private void SelectButton_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close, so the flag is already true when the caller reads it after the
            // window closes.
            IsOkay = true;
            this.Close();
        }

        private void SelectionBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Select is enabled only while an item is selected.
            SelectButton.IsEnabled = SelectionBox.SelectedItem != null;
        }

        /// <summary>
        /// Null unless the user chose Select, so a cancelled choice is never applied.
        /// </summary>
        public object SelectedItem
        {
            get { return IsOkay ? SelectionBox.SelectedItem : null; }
            set { SelectionBox.SelectedItem = value; }
        }

        public IList SelectedItems
        {
            // Unlike SelectedItem, this list is returned whether or not Select was pressed.
            get { return this.SelectionBox.SelectedItems; }
        }

        public SelectionMode SelectionMode
        {
            get { return SelectionBox.SelectionMode; }
            set { SelectionBox.SelectionMode = value; }
        }

        public string DisplayMemberPathName
        {
            get { return this.SelectionBox.DisplayMemberPath; }
            set { this.SelectionBox.DisplayMemberPath = value; }
        }

        public bool IsOkay { get; set; }
    }
}
