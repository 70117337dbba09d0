/*
 * Exposes the XES adapter to the plugin host through a MEF export of IPlugin. Each call hands out
 * a new XesReader for the file or a new XesMetadataExtractor, while the staging-area mapping
 * editor is created once on demand and reused. The editor's initializer, XesInitializer, builds
 * the default mapping from the log's global attributes. The plain editor-control and
 * options-control members return null.
 */
using System.IO;
using PMCubeExplorer.ETL.UI.Adapter;
using XesNet.Model;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;
using PMCubeExplorer.ETL.UI;
using System.Windows.Controls;
using log4net;
using System.Windows;
using System.Windows.Threading;
using PMCubeExplorer.ETL.Adapter.XES.Properties;
using PMCubeExplorer.ETL;
using PMCubeExplorer.Database;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ETL.Adapter.XES
{
    [Export(typeof(IPlugin))]
    public class XESAdapterPlugin : IAdapterPlugin
    {
        /// <summary>
        /// Cached editor, created on first access through the explicit interface property and
        /// returned on every later access.
        /// </summary>
        private IDataSourceToStagingAreaMappingEditor _Editor;

        public IDataSourceReader GetReader(string filePath, IDataSourceOptions options)
        {
            return new XesReader(filePath);
        }

        public string Name
        {
            get { return "XES Adapter Plugin"; }
        }

        public string Description
        {
            get { return "This adapter integrates Extensible Event Stream (XES) files to the data warehouse."; }
        }

        public UserControl GetDataSourceToStagingAreaMappingEditorControl()
        {
            return null;
        }

        public string DataSourceFileFilter
        {
            get { return "Extensible Event Stream (*.xes)|*.xes|All files (*.*)|*.*"; }
        }

        IDataSourceToStagingAreaMappingEditor IAdapterPlugin.DataSourceToStagingAreaMappingEditorControl
        {
            get
            {
                if (_Editor == null)
                {
                    // The editor is a UI control, so it is built on the WPF application's
                    // dispatcher thread; Invoke blocks until creation finishes, so _Editor is
                    // already set when it is returned.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _Editor = new SAMappingEditor();
                        _Editor.Initializer = new XesInitializer();
                    });
                }
                return _Editor;
            }
        }

        public IDataSourceOptionsControl DataSourceOptionsControl
        {
            get { return null; }
        }

        public IMetadataExtractor GetMetadataExtractor()
        {
            return new XesMetadataExtractor();
        }
    }
}
