/*
 * Code-behind for a WPF user control with no logic of its own; its constructor only builds the
 * layout from the markup.
 */
using PMCubeExplorer.Metadata;
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.ETL.UI {
    /// <summary>
    /// Interaction logic for SASchemaToMetadataMappingEditor.xaml
    /// </summary>
    public partial class SASchemaToMetadataMappingEditor : UserControl {
        public SASchemaToMetadataMappingEditor() {
            InitializeComponent();
        }
    }
}
