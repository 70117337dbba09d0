/*
 * Extracts metadata from a data source file and saves it as XML. Leaving the data source page
 * reads the source's schema with the selected adapter plugin and offers its case-id candidates on
 * the next page. Leaving the case-id page has the plugin's extractor build the metadata from that
 * stored schema and the chosen case id. Finishing writes the Metadata property to the path from
 * the target file page. DataSourceSchema links the first two steps, so the schema must be read
 * before CreateMetadata runs.
 */
using System.Linq;
using System.Windows;

using PMCubeExplorer.Metadata;
using Xceed.Wpf.Toolkit;
using PMCubeExplorer.ETL.UI.Wizards.Metadata;
using PMCubeExplorer.Database;
using PMCubeExplorer.ETL.Adapter;
using System.Windows.Controls;
using System.Windows.Markup;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ETL.UI.Wizards
{
    /// <summary>
    /// Defines a wizard to extract metadata from data source files.
    /// </summary>
    public partial class MetadataExtractionWizard : Window
    {
        #region ctor

        /// <summary>
        /// Creates a new instance of <see cref="MetadataExtractionWizard"/>.
        /// </summary>
        public MetadataExtractionWizard()
        {
            InitializeComponent();          
        }
        #endregion

        #region dependency properties

        /// <summary>
        /// Identifies the <see cref="Metadata"/> property.
        /// </summary>
        public static readonly DependencyProperty MetadataProperty =
            DependencyProperty.Register(
                "Metadata",
                typeof(MetadataContainer),
                typeof(MetadataExtractionWizard),
                new PropertyMetadata(null));
        #endregion

        #region properties
        /// <summary>
        /// Gets the extracted metadata.
        /// </summary>
        public MetadataContainer Metadata
        {
            get { return (MetadataContainer)this.GetValue(MetadataProperty); }
            set { this.SetValue(MetadataProperty, value); }
        }
        
        /// <summary>
        /// Gets the schema of the selected data source.
        /// </summary>
        private IDataSourceSchema DataSourceSchema { get; set; }
        #endregion

        private void Wizard_Next(object sender, Xceed.Wpf.Toolkit.Core.CancelRoutedEventArgs e)
        {
            // CurrentPage is still the page being left, so candidates are filled in just before
            // the case-id page is shown, and metadata is built on leaving the case-id page.
            if (this.Wizard.CurrentPage == this.DataSourceSelectionPage)
                this.SetCaseIdCandidates();
            else if (this.Wizard.CurrentPage == this.SelectCaseIdPage)
                CreateMetadata();
        }

        private void SetCaseIdCandidates()
        {
            string filePath = this.dataSourceSelectionControl.DataSourceFilePath;
            IAdapterPlugin plugin = this.adapterSelectionControl.SelectedAdapterPlugin;
            // Options come from the plugin's options control when it has one; otherwise the reader
            // receives null options.
            IDataSourceOptions options = plugin != null && plugin.DataSourceOptionsControl != null ? plugin.DataSourceOptionsControl.Options : null;

            if (plugin != null && !string.IsNullOrEmpty(filePath))
            {
                this.BusyIndicator.Execute(() =>
                    {
                        this.BusyIndicator.ReportProgress("Reading data source schema...");

                        IDataSourceReader reader = plugin.GetReader(filePath, options);
                        this.DataSourceSchema = reader.ReadSchema();
                        var attributes = this.DataSourceSchema.CaseIdCandidates();

                        // The candidates reach the page through the application dispatcher because
                        // the page is a UI element and this code runs inside the busy indicator's
                        // Execute.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            this.SelectCaseIdPage.CaseIdCandidates = attributes;
                        });
                    }, true);
            }
        }

        private void CreateMetadata()
        {
            var plugin = this.adapterSelectionControl.SelectedAdapterPlugin;
            var extractor = plugin.GetMetadataExtractor();
            // Combines the schema stored by SetCaseIdCandidates with the case id picked on the
            // page.
            this.Metadata = extractor.ExtractMetadata(this.DataSourceSchema, this.SelectCaseIdPage.SelectedCaseId);
        }

        private void Wizard_Finish(object sender, RoutedEventArgs e)
        {
            string filePath = TargetFilePage.FilePath;
            // The path and metadata are copied into locals before Execute, so the lambda uses
            // these values rather than reading the page or the dependency property.
            MetadataContainer extractedMetadata = this.Metadata;

            this.BusyIndicator.Execute(() =>
                {
                    this.BusyIndicator.ReportProgress("Writing meta data to file...");
                    MetadataManager.Instance.SaveToXML(filePath, extractedMetadata);
                }, true);
        }

    }
}
