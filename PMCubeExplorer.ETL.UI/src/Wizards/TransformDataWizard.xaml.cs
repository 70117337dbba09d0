/*
 * Gathers a metadata file, a database connection and update options across wizard pages, then
 * validates the staging-area-to-metadata mapping and runs the generated fill SQL against the
 * chosen database. Wizard_Next copies the metadata path and connection into the mapping editor
 * page on each step. ProcessingPage_Enter finds the database plugin for the chosen settings and
 * calls ValidateMapping, which gathers the lines returned by the Check methods. Unless the user
 * cancels the warning dialog, it runs the selected scripts under the busy indicator, then shows
 * the result and enables Finish through the dispatcher.
 */
using PMCubeExplorer.Database;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Commons.UI.Dialogs;
using PMCubeExplorer.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PMCubeExplorer.ETL.UI.Wizards
{
    /// <summary>
    /// Wizard for the data transformation.
    /// </summary>
    public partial class TransformDataWizard : Window
    {
        /// <summary>
        /// Creates the wizard.
        /// </summary>
        public TransformDataWizard()
        {
            // Loads the XAML that defines the named pages and controls these handlers read, such
            // as SelectMetadataPage, MappingEditorPage and BusyIndicator.
            InitializeComponent();
        }

        #region Event handling

        /// <summary>
        /// Next fires while CurrentPage is still the page being left: the mapping editor gets the
        /// chosen metadata file and connection before its Enter reads them.
        /// </summary>
        private void Wizard_Next(object sender, Xceed.Wpf.Toolkit.Core.CancelRoutedEventArgs e)
        {
            // The copy runs on every Next, whichever page is being left, so the editor always
            // holds the latest selections rather than those from an earlier pass.
            this.MappingEditorPage.MetadataFilePath = this.SelectMetadataPage.FilePath;
            this.MappingEditorPage.SelectedDatabase = this.SelectDatabasePage.SelectedDatabaseConnection;
        }

        /// <summary>
        /// Processing page entering event. Fill tables in database.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data.</param>
        private void ProcessingPage_Enter(object sender, RoutedEventArgs e)
        {
            StagingAreaToMetadataMapping mapping = this.MappingEditorPage.Mapping;
            IDatabaseSettings dbSettings = this.SelectDatabasePage.SelectedDatabaseConnection;
            // Takes the first registered plugin whose SettingsType equals the exact runtime type
            // of the settings object; a plugin declaring a base type of the settings does not
            // match.
            IDatabasePlugin plugin = PluginManager.Instance.GetPlugins<IDatabasePlugin>().FirstOrDefault(item => item.SettingsType == dbSettings.GetType());
            IDBConnectionProvider connection = plugin.BuildConnectionProvider(dbSettings);
            // The options are read into locals here on the UI thread, so the work lambda below
            // uses plain captured values and does not read page controls.
            bool isUpdateDimensions = this.OptionsPage.IsUpdateDimensions;
            bool isUpdateFactTable = this.OptionsPage.IsUpdateFactTable;
            bool isUpdateCaseTable = this.OptionsPage.IsUpdateCaseTable;
            bool isUpdateEventTable = this.OptionsPage.IsUpdateEventTable;

            // Validation runs on the UI thread before processing starts, so the warning dialog
            // appears before any SQL is executed; cancelling it runs none.
            if (!this.ValidateMapping(mapping, isUpdateDimensions, isUpdateFactTable, isUpdateCaseTable, isUpdateEventTable))
                return;

            // The lambda closes over mapping, connection and the four flags captured above; its
            // final UI update is marshalled through the dispatcher.
            this.BusyIndicator.Execute(() =>
            {
                try
                {
                    // The generator is built around the connection's formatter, so every script it
                    // returns is produced by the formatter of the selected database.
                    DatabaseFormatter formatter = connection.Formatter;
                    TransformationScriptGenerator generator = new TransformationScriptGenerator(formatter);

                    // Connect is inside the try, so the finally block calls Disconnect even when
                    // Connect itself throws.
                    connection.Connect();

                    // Scripts run in a fixed order: dimensions, fact table, case table, event
                    // table. If one throws, the later ones are skipped, the connection is still
                    // closed, and the completion message below is never shown.
                    if (isUpdateDimensions)
                    {
                        this.BusyIndicator.ReportProgress("Filling dimension tables...");
                        connection.ExecuteSQL(generator.GenerateSqlFillDimensions(mapping));
                    }

                    if (isUpdateFactTable)
                    {
                        this.BusyIndicator.ReportProgress("Filling fact table");
                        connection.ExecuteSQL(generator.GenerateSqlUpdateFactTable(mapping));
                    }

                    if (isUpdateCaseTable)
                    {
                        this.BusyIndicator.ReportProgress("Filling case table");
                        connection.ExecuteSQL(generator.GenerateSqlUpdateCaseTable(mapping));
                    }

                    if (isUpdateEventTable)
                    {
                        this.BusyIndicator.ReportProgress("Filling event table");
                        connection.ExecuteSQL(generator.GenerateSqlUpdateEventTable(mapping));
                    }
                }
                finally
                {
                    connection.Disconnect();
                }

                // Reached only when no script threw, so Finish is enabled only after a run with no
                // exception. ProcessingControl and ProcessingPage are touched via the dispatcher
                // because this code does not run on the UI thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.ProcessingControl.ShowResultMessage("Data transformation completed!");
                    this.ProcessingPage.CanFinish = true;
                });
            }, true);

        }
        #endregion
        /// <summary>
        /// Collects the warnings for every selected update. Each selected update adds exactly one
        /// header line and increments ok_counter by one, so the header count equals ok_counter.
        /// False when the user cancels the warnings.
        /// </summary>
        private bool ValidateMapping(StagingAreaToMetadataMapping mapping, bool isUpdateDimensions, bool isUpdateFactTable, bool isUpdateCaseTable, bool isUpdateEventTable) 
        {
            // Headers and real warnings share one list; ok_counter is what separates them in the
            // check further down.
            var warnings = new List<string>();
            int ok_counter = 0;
            // The selected case and event tables are computed once and reused by every check
            // below.
            var caseTables = ETLUtil.GetSelectedTableItemsForCases(mapping);
            var eventTables = ETLUtil.GetSelectedTableItemsForEvents(mapping);

            if(isUpdateDimensions)
            {
                warnings.Add("Validating mapping for dimension tables update...");
                warnings.AddRange(this.CheckForMissingCaseDims(caseTables, mapping.Metadata));
                warnings.AddRange(this.CheckForMissingEventDims(eventTables, mapping.Metadata));
                ok_counter++;
            }
            if(isUpdateFactTable)
            {
                warnings.Add("Validating mapping for fact table update...");
                // The same case-dimension check as for the dimension update, so each missing case
                // dimension can be listed again under this header and under the case-table header.
                warnings.AddRange(this.CheckForMissingCaseDims(caseTables, mapping.Metadata));
                ok_counter++;
            }
            if(isUpdateCaseTable)
            {
                warnings.Add("Validating mapping for case table update...");
                warnings.AddRange(this.CheckForMissingCaseDims(caseTables, mapping.Metadata));
                warnings.AddRange(this.CheckForCaseId(caseTables, mapping.Metadata));
                warnings.AddRange(this.CheckForMissingSimpleCaseAttributes(caseTables, mapping.Metadata));
                ok_counter++;
            }
            if(isUpdateEventTable)
            {
                warnings.Add("Validating mapping for event table update...");
                warnings.AddRange(this.CheckForMissingEventDims(eventTables, mapping.Metadata));
                // The case id check is applied to the event tables too, so each event table
                // without a case id column also gets a warning.
                warnings.AddRange(this.CheckForCaseId(eventTables, mapping.Metadata));
                warnings.AddRange(this.CheckForMissingSimpleEventAttributes(eventTables, mapping.Metadata));
                ok_counter++;
            }

            // Only lines beyond the headers are real warnings. Example: dimensions and fact table
            // selected gives ok_counter 2; one unmapped case dimension is reported under both
            // headers, so Count is 4 and the dialog opens. With no update selected both are 0 and
            // it returns true.
            if(warnings.Count > ok_counter)
            {
                var textListDialog = new TextListDialog(warnings)
                {
                    Title = "Warnings"
                };

                // ShowDialog returns a nullable bool; both false and null count as cancelling.
                if (textListDialog.ShowDialog() != true)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Checks whether all case dimensions are mapped to at least on column
        /// </summary>
        /// <param name="tables"></param>
        /// <param name="metadata"></param>
        /// <returns></returns>
        private List<string> CheckForMissingCaseDims(IEnumerable<StagingAreaToMetadataMappingTableItem> tables, MetadataContainer metadata)
        {
            var warnings = new List<string>();

            // Each table is checked on its own, so a dimension mapped in one table but not in
            // another still produces a warning for the second table; no tables means an empty
            // list.
            foreach (var table in tables)
            {
                var caseDimensions = ETLUtil.GetCaseDimensionMappings(table, metadata);

                // A dimension counts as mapped when some mapping's
                // TargetMetadataAttribute.Attribute compares equal to it. Example: cube dimensions
                // A, B, C with the table mapping only A yields warnings for B and C.
                var missingDims = from dim in metadata.Cube.CaseDimensions
                                  where caseDimensions.Any(item => item.TargetMetadataAttribute.Attribute == dim) == false
                                  select dim;

                foreach (var missingDim in missingDims)
                {
                    // The leading tab indents each warning under the header line ValidateMapping
                    // adds before it.
                    warnings.Add(String.Format("\tNo column of table {0} maps to case dimension {1}", table.StagingAreaTable.Name, missingDim.Name));
                }
            }

            return warnings;
        }
        /// <summary>
        /// Checks whether all event dimensions are mapped to at least on column
        /// </summary>
        /// <param name="tables"></param>
        /// <param name="metadata"></param>
        /// <returns></returns>
        private List<string> CheckForMissingEventDims(IEnumerable<StagingAreaToMetadataMappingTableItem> tables, MetadataContainer metadata)
        {
            var warnings = new List<string>();

            foreach (var table in tables)
            {
                var eventDimensionMappings = ETLUtil.GetEventDimensionMappings(table, metadata);

                // Same test as for case dimensions, but against the cube's event dimensions and
                // the table's event dimension mappings.
                var missingDims = from dim in metadata.Cube.EventDimensions
                                  where eventDimensionMappings.Any(item => item.TargetMetadataAttribute.Attribute == dim) == false
                                  select dim;

                foreach (var missingDim in missingDims)
                {
                    warnings.Add(String.Format("\tNo column of table {0} maps to event dimension {1}", table.StagingAreaTable.Name, missingDim.Name));
                }
            }

            return warnings;
        }
        /// <summary>
        /// Checks whether all simple case attributes are mapped to at least one column.
        /// </summary>
        /// <param name="tables"></param>
        /// <param name="metadata"></param>
        /// <returns></returns>
        private List<string> CheckForMissingSimpleCaseAttributes(IEnumerable<StagingAreaToMetadataMappingTableItem> tables, MetadataContainer metadata)
        {
            var warnings = new List<string>();

            foreach (var table in tables)
            {
                var caseAttributes = ETLUtil.GetSimpleCaseAttributeMappings(table, metadata);

                // Compares against every attribute of the cube's case table, so each unmapped
                // attribute gives one line per table.
                var missingAttributes = from attr in metadata.Cube.CaseTable.Attributes
                                  where caseAttributes.Any(item => item.TargetMetadataAttribute.Attribute == attr) == false
                                  select attr;

                foreach (var missingAttr in missingAttributes)
                {
                    warnings.Add(String.Format("\tNo column of table {0} maps to simple case attribute {1}", table.StagingAreaTable.Name, missingAttr.Name));
                }
            }

            return warnings;
        }
        /// <summary>
        /// Checks whether all simple event attributes are mapped to at least one column.
        /// </summary>
        /// <param name="tables"></param>
        /// <param name="metadata"></param>
        /// <returns></returns>
        private List<string> CheckForMissingSimpleEventAttributes(IEnumerable<StagingAreaToMetadataMappingTableItem> tables, MetadataContainer metadata)
        {
            var warnings = new List<string>();

            foreach (var table in tables)
            {
                var eventAttributeMappings = ETLUtil.GetSimpleEventAttributeMappings(table, metadata);

                // Compares against every attribute of the cube's event table, one line per
                // unmapped attribute per table.
                var missingAttributes = from attr in metadata.Cube.EventTable.Attributes
                                        where eventAttributeMappings.Any(item => item.TargetMetadataAttribute.Attribute == attr) == false
                                        select attr;

                foreach (var missingAttr in missingAttributes)
                {
                    warnings.Add(String.Format("\tNo column of table {0} maps to simple event attribute {1}", table.StagingAreaTable.Name, missingAttr.Name));
                }
            }

            return warnings;
        }
        /// <summary>
        /// Checks whether a column maps to the case id.
        /// </summary>
        /// <param name="tables"></param>
        /// <param name="metadata"></param>
        /// <returns></returns>
        private List<string> CheckForCaseId(IEnumerable<StagingAreaToMetadataMappingTableItem> tables, MetadataContainer metadata)
        {
            var warnings = new List<string>();

            foreach (var table in tables)
            {
                // Yields at most one warning per table, added only when no case id column is
                // found.
                var caseIdColumn = ETLUtil.GetCaseIdColumn(table);

                if(caseIdColumn == null)
                    warnings.Add(String.Format("\tNo column of table {0} maps to the case id", table.StagingAreaTable.Name));
            }

            return warnings;
        }
    }
}
