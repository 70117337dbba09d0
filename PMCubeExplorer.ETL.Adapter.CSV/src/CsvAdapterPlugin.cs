/*
 * Exposes the CSV adapter to the plug-in host. It builds a new CSVReader for each file and a new
 * metadata extractor on each call. It builds its mapping editor and its options control lazily,
 * once each, and keeps them for its whole lifetime.
 */
using System.ComponentModel.Composition;
using System.Windows;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ETL.UI.Adapter;

namespace PMCubeExplorer.ETL.Adapter.CSV
{
    /// <summary>
    /// The adapter for CSV (delimited text) files, exported through MEF like the XES adapter.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class CsvAdapterPlugin : IAdapterPlugin
    {
        /// <summary>
        /// Both fields stay null until their getter first runs, and from then on they hold the same
        /// control for every later call.
        /// </summary>
        private IDataSourceToStagingAreaMappingEditor _Editor;
        private IDataSourceOptionsControl _OptionsControl;

        public IDataSourceReader GetReader(string filePath, IDataSourceOptions options)
        {
            // The as cast turns options of any other type into null, so CSVReader falls back to
            // its own default options instead of failing here.
            return new CSVReader(filePath, options as CsvOptions);
        }

        public string Name
        {
            get { return "CSV Adapter Plugin"; }
        }

        public string Description
        {
            get { return "This adapter integrates delimited text (CSV) files to the data warehouse."; }
        }

        public string DataSourceFileFilter
        {
            // A file dialog filter is made of label and pattern pairs separated by bars, so the
            // dialog offers .csv files first and then all files.
            get { return "CSV files (*.csv)|*.csv|All files (*.*)|*.*"; }
        }

        /// <summary>
        /// The editor and the options control are WPF controls, created once on the UI dispatcher.
        /// </summary>
        public IDataSourceToStagingAreaMappingEditor DataSourceToStagingAreaMappingEditorControl
        {
            get
            {
                if (_Editor == null)
                {
                    // Invoke blocks until the dispatcher has run the lambda, so _Editor is set
                    // before it is returned, even when the getter is called from another thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _Editor = new SAMappingEditor();
                        _Editor.Initializer = new CsvMappingEditorInitializer();
                    });
                }
                return _Editor;
            }
        }

        public IDataSourceOptionsControl DataSourceOptionsControl
        {
            get
            {
                if (_OptionsControl == null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _OptionsControl = new CsvOptionsControl();
                    });
                }
                return _OptionsControl;
            }
        }

        public IMetadataExtractor GetMetadataExtractor()
        {
            return new CsvMetadataExtractor();
        }
    }
}
