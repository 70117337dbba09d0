using System.IO;
using System.Windows;
using System.Windows.Data;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Database;
using PMCubeExplorer.ETL.Adapter;
using PMCubeExplorer.ETL.UI.Adapter;
using Xceed.Wpf.Toolkit;

namespace PMCubeExplorer.ETL.UI.Wizards
{
    /// <summary>
    /// Imports a data source file into a staging area table: choose an adapter, a file and a
    /// database connection, map the columns in the adapter's editor, then the table is created and
    /// filled.
    /// </summary>
    public partial class ImportDataToStagingAreaWizard : Window
    {
        private const int CHUNK_SIZE = 1000;

        private IDataSourceToStagingAreaMappingEditor Editor { get; set; }

        public ImportDataToStagingAreaWizard()
        {
            InitializeComponent();
        }

        private IAdapterPlugin AdapterPlugin
        {
            get { return adapterSelectionControl.SelectedAdapterPlugin; }
        }

        private IDataSourceOptions Options
        {
            get { return AdapterPlugin.DataSourceOptionsControl != null ? AdapterPlugin.DataSourceOptionsControl.Options : null; }
        }

        private IDatabasePlugin GetDatabasePlugin(IDatabaseSettings dbSettings)
        {
            return PluginManager.Instance.GetPlugins<IDatabasePlugin>().GetPluginByType(dbSettings.PluginType);
        }

        /// <summary>
        /// Next fires while CurrentPage is still the page being left: leaving the database page
        /// initialises the adapter's mapping editor, which needs the file and the target formatter.
        /// </summary>
        private void Wizard_Next(object sender, Xceed.Wpf.Toolkit.Core.CancelRoutedEventArgs e)
        {
            if (Wizard.CurrentPage != DatabasePage)
            {
                return;
            }
            string filePath = dataSourceSelectionControl.DataSourceFilePath;
            IDatabaseSettings dbSettings = SelectDatabasePage.SelectedDatabaseConnection;
            if (AdapterPlugin == null || !File.Exists(filePath) || dbSettings == null)
            {
                System.Windows.MessageBox.Show("Please select an adapter, an existing data source file and a database connection.");
                e.Cancel = true;
                return;
            }
            Editor = AdapterPlugin.DataSourceToStagingAreaMappingEditorControl;
            Editor.Init(filePath, Options, GetDatabasePlugin(dbSettings).Formatter);
            MappingPage.Content = Editor;
            MappingPage.SetBinding(WizardPage.CanSelectNextPageProperty, new Binding("IsInputValid") { Source = Editor });
        }

        /// <summary>
        /// The adapter plug-in keeps one mapping editor and one options control for every wizard:
        /// this window's pages let go of them, so that the next wizard can show them.
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            MappingPage.Content = null;
            dataSourceSelectionControl.AdapterPlugin = null;
        }

        private void ProcessingPage_Enter(object sender, RoutedEventArgs e)
        {
            // Every input is read here, on the UI thread; the import runs off it.
            IDataSourceReader reader = AdapterPlugin.GetReader(dataSourceSelectionControl.DataSourceFilePath, Options);
            IDataSourceToStagingAreaMapping mapping = Editor.Mapping;
            IDatabaseSettings dbSettings = SelectDatabasePage.SelectedDatabaseConnection;
            IDBConnectionProvider connection = GetDatabasePlugin(dbSettings).BuildConnectionProvider(dbSettings);

            BusyIndicator.Execute(() =>
            {
                BusyIndicator.ReportProgress("Importing data to the staging area...");
                StagingAreaImporter.Import(reader, mapping, connection, CHUNK_SIZE);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ProcessingControl.ShowResultMessage("Data import completed!");
                    ProcessingPage.CanFinish = true;
                });
            }, true);
        }
    }
}
