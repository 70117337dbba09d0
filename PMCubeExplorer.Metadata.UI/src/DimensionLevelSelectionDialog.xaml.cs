using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PMCubeExplorer.Metadata.UI
{
    /// <summary>
    /// Represents dialog proposing user the controls for selecting a dimension level from a hierarchy.
    /// </summary>
    public partial class DimensionLevelSelectionDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// This stays false until a tree node that may be chosen is selected.
        /// </summary>
        private bool _IsOkayButtonEnabled;

        /// <summary>
        /// Indicates whether the multidimensional elements can be selected too.
        /// </summary>
        private bool IsAllNodeSelectionAllowed
        {
            get;
            set;
        }

        /// <summary>
        /// Hierarchy of dimension levels where user has to select one.
        /// </summary>
        private ObservableCollection<Dimension> Dimensions
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the user selection.
        /// </summary>
        public AbstractDimensionLevel Selection
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates whether the okay button is enabled or not.
        /// </summary>
        public bool IsOkayButtonEnabled
        {
            get
            {
                return this._IsOkayButtonEnabled;
            }
            set
            {
                this._IsOkayButtonEnabled = value;
                this.OnPropertyChanged("IsOkayButtonEnabled");
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dimensions">Dimensions hierarchy</param>
        /// <param name="isAllNodeSelectionAllowed">Indicates whether the multidimensional elements can be selected too</param>
        /// <param name="expandAll">Indicates whether all nodes are expanded at start</param>
        public DimensionLevelSelectionDialog(ObservableCollection<Dimension> dimensions, bool isAllNodeSelectionAllowed = false, bool expandAll = false)
        {
            InitializeComponent();
            this.Dimensions = dimensions;
            this.IsAllNodeSelectionAllowed = isAllNodeSelectionAllowed;
            this.BindTreeView();
            if (expandAll)
            {
                this.ExpandAllNodes();
            }
            // The stored size is the one written by Window_SizeChanged the last time the dialog
            // was resized.
            this.Width = Properties.Settings.Default.DimensionLevelSelectionDialogWidth;
            this.Height = Properties.Settings.Default.DimensionLevelSelectionDialogHeight;
            this.IsOkayButtonEnabled = false;
            // Only the Select button binds to the dialog. Its IsEnabled follows
            // IsOkayButtonEnabled through PropertyChanged, while the tree items bind to their own
            // metadata elements.
            this.ButtonSelect.DataContext = this;
        }

        #region Methods

        /// <summary>
        /// This method expands all nodes in the dimensions hierarchy.
        /// </summary>
        private void ExpandAllNodes()
        {
            ExpandAllVisitor expander = new ExpandAllVisitor();
            foreach (Dimension dim in this.Dimensions)
            {
                dim.Accept(expander);
            }
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// This method is handled when user clicks the select button of the dialog.
        /// </summary>
        private void ButtonSelect_Click(object sender, RoutedEventArgs e)
        {
            this.SelectItemAndClose();
        }

        /// <summary>
        /// This method closes the dialog by returning the user selection.
        /// </summary>
        private void SelectItemAndClose()
        {
            // When the selected item is not an AbstractDimensionLevel, Selection becomes null.
            this.Selection = this.TreeViewDimensionLevelSelection.SelectedItem as AbstractDimensionLevel;
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Event handler invoked when the user selects a node in the treeview.
        /// </summary>
        private void TreeViewDimensionLevelSelection_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A DimensionLevel node is always accepted. Any other AbstractDimensionLevel is
            // accepted only when IsAllNodeSelectionAllowed is set. Every other node, or no
            // selection, disables Select.
            if (this.TreeViewDimensionLevelSelection.SelectedItem != null)
            {
                if (this.TreeViewDimensionLevelSelection.SelectedItem is DimensionLevel)
                {
                    this.IsOkayButtonEnabled = true;
                }
                else if (this.TreeViewDimensionLevelSelection.SelectedItem is AbstractDimensionLevel && this.IsAllNodeSelectionAllowed)
                {
                    this.IsOkayButtonEnabled = true;
                }
                else
                {
                    this.IsOkayButtonEnabled = false;
                }
            }
            else
            {
                this.IsOkayButtonEnabled = false;
            }
        }

        #endregion Events

        /// <summary>
        /// This method binds the treeview with the dimensions.
        /// </summary>
        private void BindTreeView()
        {
            this.TreeViewDimensionLevelSelection.ItemsSource = this.Dimensions;
        }

        /// <summary>
        /// Selects the given level.
        /// </summary>
        /// <param name="level">Level to be selected</param>
        public void SelectLevel(AbstractDimensionLevel level)
        {
            // Unselect previously selected nodes
            UnselectAllVisitor visitor = new UnselectAllVisitor();
            // The tree selection follows each element's IsSelected through the two-way binding, so
            // clearing it everywhere first leaves the given level as the only selected node. The
            // level must not be null.
            foreach (Dimension dim in this.Dimensions)
            {
                dim.Accept(visitor);
            }
            // Select the new level
            level.IsSelected = true;
        }

        /// <summary>
        /// Event handler invoked when the window is resized.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // This runs on every size change, so each resize step is written to the settings read
            // by the constructor.
            Properties.Settings.Default.DimensionLevelSelectionDialogHeight = this.Height;
            Properties.Settings.Default.DimensionLevelSelectionDialogWidth = this.Width;
            Properties.Settings.Default.Save();
        }

        
        /// <summary>
        /// Event handler invoked when double clicking a treeview item.
        /// If the item is selected, the dialog box is directly accepted and closed.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = sender as TreeViewItem;
            // The double-click also reaches the ancestor items of the clicked node. Only the
            // selected item acts, and it does so only when Select is enabled. Marking the event
            // handled stops the ancestors from handling it again.
            if (item.IsSelected && this.IsOkayButtonEnabled)
            {
                this.SelectItemAndClose();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Event implementation for INotifyPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event if needed.
        /// </summary>
        /// <param name="name">The name of the changed property</param>
        protected void OnPropertyChanged(string name)
        {
            // This is null while nothing has subscribed, for example before the button binding is
            // attached.
            if (null != this.PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
