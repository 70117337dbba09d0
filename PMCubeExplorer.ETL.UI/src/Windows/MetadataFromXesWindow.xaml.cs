/*
 * Turns an XES event log chosen by the user into a saved metadata XML file. The okay handler reads
 * both file names from the window's file controls. It then runs the import, the metadata
 * extraction and the save inside the busy indicator's work delegate, reporting progress after each
 * step. When that work is finished it closes the window through the application dispatcher.
 */
using PMCubeExplorer.Commons.UI.Controls;
using ProMiNET.Importer;
using System;
using System.Windows;
using System.Windows.Controls;
using FileEventLogImporter;
using PMCubeExplorer.Metadata;
using System.IO;

namespace PMCubeExplorer.ETL.UI.Windows {
    /// <summary>
    /// Interaction logic for MetadataFromXesWindow.xaml
    /// </summary>
    public partial class MetadataFromXesWindow : Window {
        public MetadataFromXesWindow() {
            InitializeComponent();
        }

        private void OkayButton_Click(object sender, RoutedEventArgs e) {
            // Without an XES path the click returns at once and the window stays open; a path to a
            // file that doesn't exist also does nothing.
            if (string.IsNullOrWhiteSpace(XesFilePropertyControl.FileName)) {
                return;
            }
            FileInfo xesFile = new FileInfo(XesFilePropertyControl.FileName);
            // Read here so that the delegate captures a plain string instead of reading the
            // control later.
            string metadataFile = MetadataFilePropertyControl.FileName;

            if (xesFile.Exists) {
                BusyIndicator.Reset(3);
                BusyIndicator.Execute(() => {
                    // import XES file
                    BusyIndicator.ReportProgress("Loading XES file");
                    ImportFactory importFactory = FileImporterFactory.Instance;
                    var log = importFactory.LogImporter.Import(xesFile.DirectoryName, xesFile.Name, null);
                    BusyIndicator.ReportProgress(1);

                    // generate metadata
                    BusyIndicator.ReportProgress("Generating meta data file");
                    XesMetadataExtractor mde = new XesMetadataExtractor();
                    MetadataContainer mc = mde.ExtractMetadata(log);
                    MetadataManager.Instance.SaveToXML(metadataFile, mc);
                    BusyIndicator.ReportProgress(1);

                    // The window is closed through the application dispatcher so that Close runs
                    // on the UI thread that owns the window.
                    Application.Current.Dispatcher.Invoke((Action)delegate {
                        this.Close();
                    });
                });
            }
        }
    }
}
