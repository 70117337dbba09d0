using System.Windows.Controls;

namespace PMCubeExplorer.MainV3.Controls.Documents
{
    /// <summary>
    /// The "OLAP Results" document: the cube's cells.
    /// </summary>
    public partial class MetaQueryResultsV3 : UserControl
    {
        public MetaQueryResultsV3()
        {
            InitializeComponent();
        }
    }
}
