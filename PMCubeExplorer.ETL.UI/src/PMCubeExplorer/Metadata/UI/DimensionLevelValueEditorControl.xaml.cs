/*
 * Code-behind for a WPF user control: its constructor builds the layout from the markup, and
 * loading a toolbar is handed to a shared helper.
 */
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Database;
using PMCubeExplorer.Database.Ui;
using PMCubeExplorer.ETL;
using PMCubeExplorer.ETL.UI;
using PMCubeExplorer.Commons.UI;

namespace PMCubeExplorer.Metadata.UI {
    /// <summary>
    /// Interaction logic for DimensionLevelValueEditorControl.xaml
    /// </summary>
    public partial class DimensionLevelValueEditorControl : UserControl {
        /// <summary>
        /// InitializeComponent builds the named elements from the markup and connects the handlers
        /// declared there.
        /// </summary>
        public DimensionLevelValueEditorControl() {
            InitializeComponent();
        }

        private void TreeViewDimensionLevelSelection_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
        }

        #region event triggered actions
        private void ConnectButton_Click(object sender, RoutedEventArgs e) {
        }
        #endregion
        #region UI event handler
        /// <summary>
        /// Passes the same sender and arguments to UiUtil.ToolBar_Loaded, so any toolbar wired to
        /// this handler gets the helper's setup.
        /// </summary>
        private void ToolBar_Loaded(object sender, RoutedEventArgs e) {
            UiUtil.ToolBar_Loaded(sender, e);
        }
        #endregion
    }
}
