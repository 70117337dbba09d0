/*
 * Edits one dimension's name and type by setting it as the data context of the name box and the
 * type combo box. The list of type choices comes from MetadataUtil.SupportedTypes() once, at
 * construction.
 */
using System.Windows.Controls;

namespace PMCubeExplorer.Metadata.UI
{
    /// <summary>
    /// Interaction logic for DimensionEditorControl.xaml
    /// </summary>
    public partial class DimensionEditorControl : UserControl
    {
        private Dimension _Dimension;

        public DimensionEditorControl()
        {
            InitializeComponent();

            this.TypeComboBox.ItemsSource = MetadataUtil.SupportedTypes();
        }

        public Dimension Dimension
        {
            get
            {
                return _Dimension;
            }
            // The XAML bindings of both controls resolve against whatever dimension is assigned
            // here, so edits go straight into that object.
            set
            {
                _Dimension = value;
                TextBoxDimensionName.DataContext = Dimension;
                TypeComboBox.DataContext = Dimension;
            }
        }
    }
}
