using Xceed.Wpf.Toolkit;

namespace PMCubeExplorer.ETL.UI.Wizards.Metadata
{
    /// <summary>
    /// The metadata extraction wizard's options page; the extraction takes no options yet.
    /// </summary>
    public partial class MetadataOptionsPage : WizardPage
    {
        public MetadataOptionsPage()
        {
            InitializeComponent();
        }
    }
}
