/*
 * Loads a metadata XML file, fetches the values of every dimension level from the database, builds
 * a label catalog, and publishes the results to ApplicationState. The steps run in order: a
 * visitor counts levels to size the progress bar, a second visitor loads the values while the
 * provider is connected, BuildLabelCatalog collects labels for event dimensions and event-table
 * attributes, and a preview cube is built when there are enough case dimensions. Errors inside the
 * try are shown in an exception dialog and are not rethrown. OpenEditor separately shows the
 * metadata editor in a modal window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.UI;
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.MainV3;
using PMCubeExplorer.Database;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Fluent;

namespace PMCubeExplorer.MainV3.Commands {
    public static class MetadataCommands {

        public static void LoadMetadata(string filename, Database.IDatabaseSettings selectedSettings, ProgressIndicator progressIndicator)
        {
              // The plug-in lookup and the provider construction sit outside the try, so failures
              // here reach the caller and are not shown in the dialog.
              var plugin = Database.ExtensionMethods.GetPluginByType(Commons.Plugin.PluginManager.Instance.GetPlugins<Database.IDatabasePlugin>(),selectedSettings.PluginType);             
              var db     = plugin.BuildConnectionProvider(selectedSettings);

              try
              {
                  // Only String.Empty is checked here; a null name reaches the FileInfo
                  // constructor, which throws an ArgumentNullException that the catch below shows
                  // in the dialog.
                  if (filename != String.Empty)
                  {
                      FileInfo fInfo = new FileInfo(filename);
                      if (fInfo.Exists)
                      {
                          var metadata = MetadataManager.Instance.LoadFromXML(filename);

                          //initialize progress indicator
                          var visitor  = new OlapServer.Visitors.CountDimensionLevelsVisitor();
                          metadata.Accept(visitor);

                          // The maximum is the number of levels plus one step per event dimension
                          // and one per event-table attribute, the latter two reported in
                          // BuildLabelCatalog; for example, 10 levels, 2 event dimensions and 3
                          // attributes give 15.
                          progressIndicator.SetMaxProgressValue(visitor.Count + metadata.Cube.EventDimensions.Count + metadata.Cube.EventTable.Attributes.Count);

                          //fetch all dimension level values from the database
                          db.Connect();
                          var valuesVisitor = new OlapServer.Visitors.LoadDimensionLevelValuesVisitor(db, null, progressIndicator);
                          metadata.Accept(valuesVisitor);
                          db.Disconnect();

                          //build label catalog
                          ApplicationState.Instance.LabelCatalog = BuildLabelCatalog(db, metadata, progressIndicator);

                          // A cube is built only with at least two case dimensions, using the
                          // roots of the first two as X and Y; otherwise ApplicationState.Cube is
                          // left as it was.
                          if (metadata.Cube.CaseDimensions.Count > 1)
                          {
                             var cube = new CubeStructure.PreviewCube();
                             cube.AxisX = metadata.Cube.CaseDimensions[0].Root;
                             cube.AxisY = metadata.Cube.CaseDimensions[1].Root;
                             DataSelectionCommands.UpdateCells(cube,cube.AxisX,cube.AxisY);
                             
                             ApplicationState.Instance.Cube = cube;
                          } 

                          
                          // LabelCatalog and Cube are already assigned above, so an exception
                          // before this point leaves them replaced while the connection fields
                          // keep their old values.
                          ApplicationState.Instance.IsConnected = true;
                          ApplicationState.Instance.SelectedDatabaseConnection = db;
                          ApplicationState.Instance.SelectedDatabaseSettings = selectedSettings;
                          ApplicationState.Instance.Metadata = metadata;
                          
                      }
                      else
                      {
                          Xceed.Wpf.Toolkit.MessageBox.Show("File does not exist: " + filename);
                      }
                  }
                  else
                  {
                      Xceed.Wpf.Toolkit.MessageBox.Show("No meta data file selected");
                  }
              }
              catch (Exception ex)
              {
                  Commons.ExceptionDialog.ShowException(ex);
              }
        }


      private static Dictionary<IAttribute, IEnumerable<string>> BuildLabelCatalog(Database.IDBConnectionProvider provider, MetadataContainer metadata, ProgressIndicator progress) {
        // The catalog is keyed by attribute: each event dimension maps to the values of its leaf
        // level, and each event-table attribute maps to the distinct values of its column; Add
        // throws if a key appears twice.
        var result = new Dictionary<IAttribute, IEnumerable<string>>();
        
        progress.ReportProgress("initializing label catalog...");
        //retrieve the values of all event dimensions
        foreach (var eventDimension in metadata.Cube.EventDimensions) {
          // Select is lazy, so these labels are read from the leaf level's Values whenever the
          // catalog entry is enumerated.
          var labels = eventDimension.Root.GetLeafLevel().Values.Select(item => item.Value);
          result.Add(eventDimension, labels);
          progress.ReportProgress(1);
        }

        //retrieve all simple event attributes
        foreach (var simpleAttribute in metadata.Cube.EventTable.Attributes) {          
          //prepare sql                     
          List<string> values = new List<string>();
          // The attribute name and the table name are placed into the SQL text as they are, and
          // the query returns each distinct value of that column once.
          var sql = string.Format("select distinct {0} from {1}", simpleAttribute.Name, metadata.Cube.EventTable.Name);
          //retrieve data
          DataTable dataTable = provider.GetDataTable(sql);
          foreach (DataRow row in dataTable.Rows) {
            // The column is read by the attribute's name, and a database null becomes an empty
            // string through DBNull.ToString.
            values.Add(row[simpleAttribute.Name].ToString());            
          }
          result.Add(simpleAttribute, values);
          progress.ReportProgress(1);
        }
            
        return result;
      }

      internal static void OpenEditor()
      {
        var control = new MetadataEditorControl();
        var window = new Window() { Width=800,Height=600,Content=control};

        // ShowDialog blocks until the 800 by 600 editor window is closed.
        window.ShowDialog();
      }
    }
}
