/*
 * Shows a single PreviewCell in a WPF user control and exposes it through the Cell dependency
 * property so the XAML layout can bind to it.
 */
using PMCubeExplorer.CubeStructure;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PMCubeExplorer.MainV3.Controls.Documents
{
    /// <summary>
    /// Interaction logic for PreviewCellControl.xaml
    /// </summary>
    public partial class PreviewCellControl : UserControl
    {
        /// <summary>
        /// Defaults to null, so the control holds no cell until a caller or binding sets one.
        /// </summary>
        public static readonly DependencyProperty CellProperty =
        DependencyProperty.Register(
            "Cell",
            typeof(PreviewCell),
            typeof(PreviewCellControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Reads and writes go through GetValue and SetValue, so code and bindings share the same
        /// stored value.
        /// </summary>
        public PreviewCell Cell
        {
            get
            {
                return (PreviewCell)GetValue(CellProperty);
            }
            set
            {
                SetValue(CellProperty, value);
            }
        }

        public PreviewCellControl()
        {
            InitializeComponent();
        }

        private void Button_DoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
