/*
 * A dialog that loads a metadata XML file and turns it into SQL schema statements. It then either
 * writes the statements to a text file or runs them against a chosen database. The constructor
 * fills the settings control with the stored connections and the loaded database plugins, and
 * Window_Loaded offers the same plugins as export targets. The OK handler reads the metadata,
 * picks a branch from the radio buttons, and hands off to ExportScript or ExecuteScript. Both
 * build a SchemaGenerator around a formatter and call GenerateSqlMel; they differ only in where
 * the statements go.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Plugin;
using System.Collections.ObjectModel;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Database;

namespace PMCubeExplorer.ETL.UI.Windows
{
    /// <summary>
    /// Interaction logic for GenerateScriptWindow.xaml
    /// </summary>
    public partial class GenerateScriptWindow
    {
        #region C'tor

        public GenerateScriptWindow()
        {
            InitializeComponent();
            DatabaseSettingsControl.DatabaseSettings = DBService.Instance.ReadConnectionsFromEncryptedXml();
            DatabaseSettingsControl.DatabasePlugins = new ObservableCollection<IDatabasePlugin>(PluginManager.Instance.GetPlugins<IDatabasePlugin>());
        }

        #endregion

        #region event handler
        private void OkayButton_Click(object sender, RoutedEventArgs e)
        {
            // If the metadata file is missing, nothing happens and the dialog stays open. Once the
            // file exists, the window closes even if loading returned null or no branch applied,
            // for example when export is chosen with no target database selected.
            if (File.Exists(metatdataFilePropertyControl.FileName))
            {
                MetadataContainer metadata = MetadataManager.Instance.LoadFromXML(metatdataFilePropertyControl.FileName);
                if (metadata != null)
                {
                    if (ExportScriptRadioButton.IsChecked == true && targetDatabaseSelectionPropertyControl.Value != null)
                    {
                        // The selection is cast to IDatabasePlugin because the items are the
                        // plugins assigned in Window_Loaded. Export needs only the plugin's
                        // formatter and opens no connection.
                        IDatabasePlugin databasePlugin = (IDatabasePlugin)targetDatabaseSelectionPropertyControl.Value;
                        ExportScript(metadata, databasePlugin.Formatter);
                    }
                    else if (ExecuteScriptRadioButton.IsChecked == true)
                    {
                        ExecuteScript(metadata);
                    }
                }
                Close();
            }
        }

        #endregion

        #region private methods
        private void ExportScript(MetadataContainer metadata, DatabaseFormatter formatter)
        {
            SchemaGenerator schemaGenerator = new SchemaGenerator(formatter);
            List<string> statements = schemaGenerator.GenerateSqlMel(metadata);
            StreamWriter writer = null;
            try
            {
                // CreateText overwrites an existing file, and the statements are written one per
                // line in the generator's order. Any I/O error is shown in the exception dialog,
                // while the finally block still closes the writer.
                writer = File.CreateText(outputDirFilePropertyControl.FileName);
                foreach (string statement in statements)
                {
                    writer.WriteLine(statement);
                }
                writer.Flush();
            }
            catch (Exception ex)
            {
                ExceptionDialog.ShowException(ex);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }

            }
        }

        private void ExecuteScript(MetadataContainer metadata)
        {
            try
            {
                IDatabaseSettings dbSettings = DatabaseSettingsControl.SelectedSettings;
                if (dbSettings != null)
                {
                    // The plugin is matched by exact equality of its SettingsType with the runtime
                    // type of the settings, and the first match is taken. If none matches, the
                    // method returns without showing a message.
                    IDatabasePlugin dbPlugin = PluginManager.Instance.GetPlugins<IDatabasePlugin>().FirstOrDefault((plugin => plugin.SettingsType == dbSettings.GetType()));
                    if (dbPlugin != null)
                    {
                        IDBConnectionProvider connection = dbPlugin.BuildConnectionProvider(dbSettings);
                        connection.Connect();
                        SchemaGenerator schemaGenerator = new SchemaGenerator(connection.Formatter);
                        List<string> statements = schemaGenerator.GenerateSqlMel(metadata);
                        BusyIndicator.MaxProgressValue = statements.Count;
                        // Statements run in list order on the one open connection. Each reports
                        // one progress step, which matches MaxProgressValue being set to the
                        // statement count.
                        BusyIndicator.Execute(()=>
                                                  {
                                                      foreach (string statement in statements)
                                                      {
                                                          
                                                          connection.ExecuteSQL(statement);
                                                          BusyIndicator.ReportProgress(1);
                                                      }
                                                      
                                                  },false);
                        

                    }

                }
                else
                {
                    MessageBox.Show("No database connection selected!");
                }

            }
            catch (Exception ex)
            {
                ExceptionDialog.ShowException(ex);
            }
        }


        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            targetDatabaseSelectionPropertyControl.Items = PluginManager.Instance.GetPlugins<IDatabasePlugin>();
        }




    }
}
