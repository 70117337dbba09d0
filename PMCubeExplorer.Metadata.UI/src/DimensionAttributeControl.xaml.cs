/*
 * Shows and edits the dimension attributes of the current TableInfo, each a pair of attribute name
 * and DimensionLevel. Add and Edit open a DimensionAttributeDialog with the Dimensions collection.
 * Only a confirmed result that has both a name and a level changes the list, while Remove deletes
 * the selected pair directly. TableInfo must be set before any button is used, and Dimensions
 * before Add or Edit, so the dialog has levels to offer.
 */
using PMCubeExplorer.Metadata.UI;
using PMCubeExplorer.Metadata;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace PMCubeExplorer.Metadata.UI
{
    /// <summary>
    /// Interaction logic for DimensionAttributeControl.xaml
    /// </summary>
    public partial class DimensionAttributeControl : UserControl
    {
        private ObservableCollection<Dimension> _Dimensions;
        private IDimensionAttributable _TableInfo;

        public DimensionAttributeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passed unchanged to every dialog for level selection; nothing in this control fills it.
        /// </summary>
        public ObservableCollection<Dimension> Dimensions
        {
            get { return _Dimensions; }
            set { _Dimensions = value; }
        }

        public IDimensionAttributable TableInfo
        {
            get
            {
                return _TableInfo;
            }
            set
            {
                _TableInfo = value;
                // Setting null throws here, because the setter reads DimensionAttributes at once.
                // The list box gets the same collection that the Add and Remove calls below
                // change.
                this.ListBoxFactTableDimensionAttributes.ItemsSource = TableInfo.DimensionAttributes;
            }
        }

        private void ButtonAddDimensionAttribute_Click(object sender, RoutedEventArgs e)
        {
            // A default pair has a null name and a null level, so the dialog opens blank.
            DimensionAttributeDialog dialog = new DimensionAttributeDialog(new KeyValuePair<string, DimensionLevel>(), Dimensions);
            // Only OK, enabled once both fields are set, adds the mapping.
            if (dialog.ShowDialog() == true && !string.IsNullOrEmpty(dialog.AttributeName) && dialog.Level != null)
            {
                TableInfo.DimensionAttributes.Add(new KeyValuePair<string, DimensionLevel>(dialog.AttributeName, dialog.Level));
            }
        }

        private void ButtonRemoveDimensionAttribute_Click(object sender, RoutedEventArgs e)
        {
            if (this.ListBoxFactTableDimensionAttributes.SelectedItem != null)
            {
                // KeyValuePair is a struct, so the selected item is unboxed into a copy, and two
                // pairs are equal when name and level match, not by reference.
                KeyValuePair<string, DimensionLevel> mapping = (KeyValuePair<string, DimensionLevel>)this.ListBoxFactTableDimensionAttributes.SelectedItem;
                TableInfo.DimensionAttributes.Remove(mapping);
            }
        }

        private void ButtonEditDimensionAttribute_Click(object sender, RoutedEventArgs e)
        {
            if (this.ListBoxFactTableDimensionAttributes.SelectedItem != null)
            {
                KeyValuePair<string, DimensionLevel> selection = (KeyValuePair<string, DimensionLevel>)this.ListBoxFactTableDimensionAttributes.SelectedItem;
                DimensionAttributeDialog dialog = new DimensionAttributeDialog(selection, Dimensions);
                if (dialog.ShowDialog() == true && !string.IsNullOrEmpty(dialog.AttributeName) && dialog.Level != null)
                {
                    // Remove then Add moves the edited entry to the end. The dialog opens
                    // prefilled, so OK without changes still re-adds the same pair.
                    TableInfo.DimensionAttributes.Remove(selection);
                    TableInfo.DimensionAttributes.Add(new KeyValuePair<string, DimensionLevel>(dialog.AttributeName, dialog.Level));
                }
            }
        }
    }
}
