/*
 * Exports a process model panel to an image file. A save dialog asks for the file name first, then
 * a settings dialog is opened with that name already filled in, and ImageExporter runs only if
 * both dialogs are confirmed. Cancelling either dialog or leaving the name empty ends the command
 * without exporting.
 */
using System;
using PMCubeExplorer.MainV3.Export;
using Microsoft.Win32;
using System.Windows.Controls;

namespace PMCubeExplorer.MainV3.Commands {
  public class ProcessModelCommands {

        public static void ExportProcessModel(Panel modelPanel) {
          SaveFileDialog dialog = new SaveFileDialog();
          dialog.ValidateNames = true;
          dialog.AddExtension = true;
          dialog.InitialDirectory = Properties.Settings.Default.DefaultExportPath;
          dialog.Filter = ImageExporterSettings.GetFilter();
          dialog.FilterIndex = 0;
          dialog.RestoreDirectory = true;
          dialog.OverwritePrompt = true;

          var result = dialog.ShowDialog();
          if (result == true) {
            if (String.IsNullOrEmpty(dialog.FileName) == false) {

              Dialogs.ImageExportSettingsDialog settingsDialog = new Dialogs.ImageExportSettingsDialog();
              // The settings start out with only the chosen file name; any other values come from
              // ImageExporterSettings defaults or from the dialog.
              settingsDialog.Settings = new ImageExporterSettings() { FileName = dialog.FileName };

              var dialogResult = settingsDialog.ShowDialog();
              if (dialogResult == true) {

                ImageExporter.Export(modelPanel, settingsDialog.Settings);                
              }
            }
          }          
        }
    }
}
