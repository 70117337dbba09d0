/*
 * Indexes a data cube when the wizard finishes. The chosen connection settings select the matching
 * database plugin, which builds a connection provider. The selected metadata file is then loaded
 * and turned into index SQL statements, which run one after another on that connection inside the
 * busy indicator. The connection is closed whether or not a statement fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using PMCubeExplorer.Metadata;
using Xceed.Wpf.Toolkit;
using PMCubeExplorer.ETL.UI.Wizards.Metadata;
using PMCubeExplorer.Database;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Documents;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ETL.UI.Wizards
{
    /// <summary>
    /// Defines a wizard to index a data cube in a database by means of a metadata file.
    /// </summary>
    public partial class IndexDataCubeWizard : Window
    {
        #region ctor

        /// <summary>
        /// Creates a new instance of <see cref="IndexDataCubeWizard"/>.
        /// </summary>
        public IndexDataCubeWizard()
        {
            InitializeComponent();          
        }
        #endregion

        private void Wizard_Finish(object sender, RoutedEventArgs e)
        {
            // Both a connection and a non-empty metadata path are required; otherwise Finish does
            // no indexing work.
            if (SelectDatabasePage.SelectedDatabaseConnection != null && !string.IsNullOrEmpty(SelectMetadataPage.FilePath))
            {
                IDatabaseSettings dbSettings = SelectDatabasePage.SelectedDatabaseConnection;
                // The plugin is matched by exact equality with the runtime type of the settings
                // object, so a plugin declaring a base settings type does not match.
                IDatabasePlugin plugin = PluginManager.Instance.GetPlugins<IDatabasePlugin>().FirstOrDefault(item => item.SettingsType == dbSettings.GetType());
                IDBConnectionProvider connection = plugin.BuildConnectionProvider(dbSettings);
				string metadataFile = SelectMetadataPage.FilePath;

                this.BusyIndicator.ReportProgress("Indexing data cube...");
                this.BusyIndicator.Execute(() =>
                    {
                        MetadataContainer loadedMetadata = MetadataManager.Instance.LoadFromXML(metadataFile);

                        // The metadata is loaded before the try, so a load failure stops the work
                        // before any connection is opened; Connect sits inside the try so
                        // Disconnect also runs if connecting fails.
                        try
                        {
                            // index modelling database
                            IndexScriptGenerator iSG = new IndexScriptGenerator();

                            List<String> sQLs = iSG.CreateSql(loadedMetadata);
                            connection.Connect();

                            foreach (string sql in sQLs)
                            {
                                connection.ExecuteSQL(sql);
                            }
                        }
                        finally
                        {
                            connection.Disconnect();
                        }
                    }, true);
                
            }            
        }

    }
}
