/*
 * A user control for editing a tree of dimensions and their levels, with an editor panel beside
 * the tree. Buttons and menu handlers add dimensions, add new or existing levels, and remove
 * items, working on the objects bound to the tree. A level can hang under more than one parent, so
 * the tree is really a graph: attaching an existing level is checked for cycles, and removal
 * detaches just one parent link. Whatever is selected in the tree decides which single editor the
 * panel shows. Dimensions must be set before any handler runs.
 */
using PMCubeExplorer.Commons;

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PMCubeExplorer.Metadata.UI
{
    /// <summary>
    /// Interaction logic for DimensionControl.xaml
    /// </summary>
    public partial class DimensionControl : UserControl
    {
        private ObservableCollection<Dimension> _Dimensions;

        /// <summary>
        /// Every new level gets this same name, so siblings can share it until the user renames
        /// them in the level editor.
        /// </summary>
        private readonly string NEW_LEVEL_DEFAULT_NAME = "NewDimensionLevel";

        public DimensionControl()
        {
            InitializeComponent();	
        }

        public ObservableCollection<Dimension> Dimensions
        {
            get
            {
                return _Dimensions;
            }
            // Setting the collection rebinds the tree. Later Add and Remove calls on it show up
            // because the collection is observable.
            set
            {
                _Dimensions = value;
                TreeViewDimensions.ItemsSource = Dimensions;
            }
        }

        private void ButtonDimensionsAddClick(object sender, RoutedEventArgs e)
        {
            // Empty text is ignored. Duplicate names are not checked.
            if (!string.IsNullOrEmpty(TextBoxDimensionAdd.Text))
            {
                var newDimension = new Dimension();
                newDimension.Name = TextBoxDimensionAdd.Text;
                Dimensions.Add(newDimension);

                TextBoxDimensionAdd.Text = string.Empty;
                UpdateDimensionEditor(newDimension);
                // The new dimension opens at once in the editor and is shown expanded.
                newDimension.IsExpanded = true;
            }
        }

        private void TreeViewDimensionsAddDimensionLevelClick(object sender, RoutedEventArgs e)
        {
            if (TreeViewDimensions.SelectedItem != null)
            {
                DimensionLevel newLevel = new DimensionLevel();
                newLevel.Name = NEW_LEVEL_DEFAULT_NAME;

                // A new level under a dimension is attached to the dimension's first root level,
                // so that root level must already exist. Under a level, it becomes a direct child
                // and inherits that level's dimension.
                if (TreeViewDimensions.SelectedItem is Dimension)
                {
                    Dimension parentDimension = TreeViewDimensions.SelectedItem as Dimension;
                    parentDimension.RootLevel[0].AddChild(newLevel);
                    newLevel.Dimension = parentDimension;
                    parentDimension.IsExpanded = true;
                }
                else if (TreeViewDimensions.SelectedItem is AbstractDimensionLevel)
                {
                    AbstractDimensionLevel parentLevel = TreeViewDimensions.SelectedItem as AbstractDimensionLevel;
                    parentLevel.AddChild(newLevel);
                    newLevel.Dimension = parentLevel.Dimension;
                    parentLevel.IsExpanded = true;
                }

                newLevel.IsSelected = true;
                UpdateDimensionLevelEditor(newLevel);
            }
        }

        private void UpdateDimensionLevelEditor(DimensionLevel newLevel)
        {
            DimensionTabEditorPanel.Children.Clear();
            DimensionLevelEditorControl dimLevelEditor = new DimensionLevelEditorControl();
            dimLevelEditor.Level = newLevel;
            DimensionTabEditorPanel.Children.Add(dimLevelEditor);
        }

        private void UpdateDimensionEditor(Dimension newDimension)
        {
            DimensionTabEditorPanel.Children.Clear();
            DimensionEditorControl dimEditor = new DimensionEditorControl();
            dimEditor.Dimension = newDimension;
            DimensionTabEditorPanel.Children.Add(dimEditor);
        }

        /// <summary>
        /// Returns true when candidate is the level itself or any ancestor reached through Parents,
        /// which may hold several entries. Example: A is parent of B, and B is parent of C.
        /// IsSameOrAncestor(A, C) checks C, then B, then A, and returns true. Parents that are not
        /// DimensionLevel end that branch.
        /// </summary>
        private static bool IsSameOrAncestor(object candidate, DimensionLevel level)
        {
            if (ReferenceEquals(candidate, level))
            {
                return true;
            }
            foreach (object parent in level.Parents)
            {
                DimensionLevel parentLevel = parent as DimensionLevel;
                if (parentLevel != null && IsSameOrAncestor(candidate, parentLevel))
                {
                    return true;
                }
            }
            return false;
        }

        private void TreeViewDimensionsAddExistingDimensionLevelClick(object sender, RoutedEventArgs e)
        {
            
            if (TreeViewDimensions.SelectedItem != null)
            {

                DimensionLevelSelectionDialog dialog = new DimensionLevelSelectionDialog(Dimensions,false,false);
                dialog.ShowDialog();
                if (dialog.Selection != null)
                {
                    if (TreeViewDimensions.SelectedItem is DimensionLevel)
                    {
                        DimensionLevel parentLevel = TreeViewDimensions.SelectedItem as DimensionLevel;
                        // Putting the chosen level under itself or under one of its own
                        // descendants would make a cycle. So this checks whether the selection is
                        // the target or an ancestor of it.
                        if (parentLevel.Dimension == dialog.Selection.Dimension && IsSameOrAncestor(dialog.Selection, parentLevel))
                        {
                            MessageBox.Show("A dimension level cannot be placed under itself or one of its descendants.");
                        }
                        else if (parentLevel.Dimension == dialog.Selection.Dimension)
                        {
                            parentLevel.AddChild(dialog.Selection as DimensionLevel);
                            parentLevel.IsExpanded = true;
                            dialog.Selection.IsSelected = true;
                            UpdateDimensionLevelEditor(dialog.Selection as DimensionLevel);
                        }
						else
						{
							MessageBox.Show("You cannot reference dimension levels across different dimensions.");
						}
                    }
                    else
					{
						MessageBox.Show("You cannot reference dimension levels across different dimensions.");
					}
                }
            }
        }
        
        private void TreeViewDimensionsRemoveItemClick(object sender, RoutedEventArgs e)
        {
            if (TreeViewDimensions.SelectedItem != null)
            {

                if (TreeViewDimensions.SelectedItem is Dimension)
                {
                    Dimensions.Remove(TreeViewDimensions.SelectedItem as Dimension);
                }
                else if (TreeViewDimensions.SelectedItem is DimensionLevel)
                {
                    // A shared level can have several parents, so the user picks which link to
                    // cut. Only that parent loses the child, and the level stays under any other
                    // parents. Cancelling leaves SelectedItem null, and nothing is removed.
                    DimensionLevel levelToRemove = TreeViewDimensions.SelectedItem as DimensionLevel;
                    ListSelectionDialog dialog = new ListSelectionDialog(levelToRemove.Parents,null);
                    dialog.Title = "Select the parent to remove from";
					dialog.DisplayMemberPathName = "Name";
                    dialog.ShowDialog();
                    if (dialog.SelectedItem != null)
                    {
                        AbstractDimensionLevel parent = dialog.SelectedItem as AbstractDimensionLevel;
                        parent.RemoveChild(levelToRemove);
                    }
                }
            }
        }

        /// <summary>
        /// The panel holds one editor at a time, matched to the selected item's type. It is cleared
        /// when nothing is selected.
        /// </summary>
        private void TreeViewDimensions_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (TreeViewDimensions.SelectedItem != null)
            {
                if (TreeViewDimensions.SelectedItem is Dimension)
                {
                    Dimension newDimension = TreeViewDimensions.SelectedItem as Dimension;
                    UpdateDimensionEditor(newDimension);
                }
                else if (TreeViewDimensions.SelectedItem is DimensionLevel)
                {
                    DimensionLevel newLevel = TreeViewDimensions.SelectedItem as DimensionLevel;
                    UpdateDimensionLevelEditor(newLevel);
                }
            }
            else
            {
                DimensionTabEditorPanel.Children.Clear();
            }
        }

        private void TextBoxDimensionAdd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The add handler can take null event args because it never reads them.
                ButtonDimensionsAddClick(this, null);
            }
        }
    }
}
