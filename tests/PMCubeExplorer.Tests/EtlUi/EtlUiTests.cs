/*
 * Writes temporary CSV files or parses an in-memory XES log, builds the staging mapping through
 * each adapter's initializer, and imports the rows into a staging table of a TestDatabase on both
 * PostgreSQL and MySQL before reading them back. Other tests read a headerless CSV directly, and
 * extract cube metadata from a CSV and an XES source, saving it to XML and loading it again.
 * Temporary files are deleted in finally blocks, and each database is dropped when it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using FileEventLogImporter.Utils;
using PMCubeExplorer.Database;
using PMCubeExplorer.ETL.Adapter;
using PMCubeExplorer.ETL.Adapter.CSV;
using PMCubeExplorer.ETL.Adapter.XES;
using PMCubeExplorer.ETL.UI.Adapter;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Tests.Database;
using XesNet.Model;
using Xunit;

namespace PMCubeExplorer.Tests.EtlUi
{
    /// <summary>
    /// The steps below ImportDataToStagingAreaWizard and MetadataExtractionWizard, through the adapter
    /// plug-ins; the mapping comes from the initializer each plug-in gives its (WPF) editor. The XES
    /// reader's constructor imports through FileEventLogImporter's FileImporterFactory, which cannot load without WPF:
    /// its log is parsed by the EventLogParser that importer calls and put into an unconstructed reader.
    /// </summary>
    public class EtlUiTests
    {
        /// <summary>
        /// The empty line between the cases yields no row, since the import tests expect exactly
        /// three rows. The fourth column, note, is the one the CSV import test deselects.
        /// </summary>
        private const string Csv = "case_nr;activity;resource;note\n1;register;ann;x\n1;pay;bob;y\n\n2;register;carl;z\n";

        /// <summary>
        /// The globals declare concept:name for traces and concept:name and org:resource for
        /// events. The second event of trace 1 has no resource, which shows up as "-" in the
        /// staging rows.
        /// </summary>
        private const string Xes = "<log xmlns=\"http://www.xes-standard.org/\">" +
            "<global scope=\"trace\"><string key=\"concept:name\" value=\"?\"/></global>" +
            "<global scope=\"event\"><string key=\"concept:name\" value=\"?\"/><string key=\"org:resource\" value=\"?\"/></global>" +
            "<trace><string key=\"concept:name\" value=\"1\"/><event><string key=\"concept:name\" value=\"register\"/><string key=\"org:resource\" value=\"ann\"/></event>" +
            "<event><string key=\"concept:name\" value=\"pay\"/></event></trace>" +
            "<trace><string key=\"concept:name\" value=\"2\"/><event><string key=\"concept:name\" value=\"register\"/><string key=\"org:resource\" value=\"carl\"/></event></trace></log>";

        private static string WriteFile(string text)
        {
            // A fresh name in the temp folder, so parallel runs do not collide. The caller deletes
            // the file in its finally block.
            string path = Path.Combine(Path.GetTempPath(), "pmc-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(path, text);
            return path;
        }

        private static IXLog XesLog()
        {
            // The XES text is parsed from UTF-8 bytes in memory, so no file is needed.
            return EventLogParser.GetCompleteLog(new MemoryStream(Encoding.UTF8.GetBytes(Xes)));
        }

        internal static XesReader XesReaderOf(IXLog log)
        {
            // No constructor or field initializer runs here: only the non-public Log property is
            // set, and every other field keeps its default value.
            var reader = (XesReader)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(XesReader));
            typeof(XesReader).GetProperty("Log", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(reader, log);
            return reader;
        }

        /// <summary>The mapping that XesInitializer proposes for the log's global attributes.</summary>
        internal static DataSourceToStagingAreaMapping XesMapping(IXLog log, DatabaseFormatter formatter)
        {
            // The private InitViewModel is called on a fresh initializer with the log's global
            // trace and event attributes and the server's formatter.
            return (DataSourceToStagingAreaMapping)typeof(XesInitializer).GetMethod("InitViewModel", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new XesInitializer(), new object[] { log.GlobalTraceAttributes, log.GlobalEventAttributes, formatter });
        }

        /// <summary>What ImportDataToStagingAreaWizard runs last; gives the staging table's rows.</summary>
        private static string[] ImportAndSelect(TestDatabase db, IDataSourceReader reader, DataSourceToStagingAreaMapping mapping, string orderBy)
        {
            // The fixed table name is what the SELECT below reads.
            mapping.TableName = "staging";
            StagingAreaImporter.Import(reader, mapping, db.Connect(), 2);
            // A second connected provider reads the rows, using the same throwaway database
            // settings.
            DataTable table = db.Connect().GetDataTable("SELECT * FROM staging ORDER BY " + orderBy);
            // Column names are lowercased so that one expected header serves both servers;
            // database nulls print as "-".
            return new[] { string.Join(" ", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName.ToLowerInvariant())) }
                .Concat(table.AsEnumerable().Select(row => string.Join(" ", row.ItemArray.Select(v => v is DBNull ? "-" : v)))).ToArray();
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void CsvFileArrivesInStagingTable(string server)
        {
            string path = WriteFile(Csv);
            try
            {
                using (var db = new TestDatabase(server))
                {
                    var plugin = new CsvAdapterPlugin();
                    var options = new CsvOptions();
                    var mapping = (DataSourceToStagingAreaMapping)new CsvMappingEditorInitializer().InitMapping(path, options, db.Plugin.Formatter);
                    // Items[3] is the fourth column, note.
                    mapping.Items[3].IsSelected = false;

                    // The column that is not selected for import is left out of the staging table.
                    Assert.Equal(new[] { "case_nr activity resource", "1 pay bob", "1 register ann", "2 register carl" },
                        ImportAndSelect(db, plugin.GetReader(path, options), mapping, "case_nr, activity"));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void XesFileArrivesInStagingTable(string server)
        {
            IXLog log = XesLog();
            using (var db = new TestDatabase(server))
            {
                var mapping = XesMapping(log, db.Plugin.Formatter);
                // A staging table of that name from an earlier import is replaced.
                db.Connect().ExecuteSQL("CREATE TABLE staging (old INTEGER)");
                // With this flag the earlier table is dropped; the expected header below has no
                // "old" column.
                mapping.IsDropTableIfExists = true;

                // The XES keys lose their colon in the column names, and pay's missing resource
                // arrives as null.
                Assert.Equal(new[] { "case_conceptname event_conceptname event_orgresource", "1 pay -", "1 register ann", "2 register carl" },
                    ImportAndSelect(db, XesReaderOf(log), mapping, "Case_conceptname, Event_conceptname"));
            }
        }

        [Fact]
        public void CsvWithoutHeaderNamesItsColumnsAndReadsTheFirstLine()
        {
            string path = WriteFile("1,register\n2,pay\n");
            try
            {
                var options = new CsvOptions { HasHeader = false, Delimiter = Delimiter.Comma };
                var reader = new CSVReader(path, options);
                // A default DatabaseFormatter is enough, because this test uses no database.
                var mapping = new CsvMappingEditorInitializer().InitMapping(path, options, new DatabaseFormatter());

                // Without a header, the columns get generated names.
                Assert.Equal(new[] { "Column1", "Column2" }, reader.ReadHeader());
                // Because HasHeader is false, the first line comes back as data too, so both lines
                // are rows.
                Assert.Equal(new[] { "1 register", "2 pay" }, reader.Read(5, mapping).AsEnumerable().Select(row => string.Join(" ", row.ItemArray)));
                Assert.True(reader.IsDone);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MetadataExtractedFromEachSourceIsSavedAndReadBack()
        {
            string csv = WriteFile(Csv);
            // Both sources save their metadata to this one XML file in turn, and each save is read
            // back before the next one is written.
            string file = Path.Combine(Path.GetTempPath(), "pmc-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                var csvAdapter = new CsvAdapterPlugin();
                // The CSV reader gets null options here; the XES reader is the unconstructed one
                // that holds the parsed log.
                var sources = new Dictionary<IAdapterPlugin, IDataSourceReader>
                {
                    { csvAdapter, csvAdapter.GetReader(csv, null) },
                    { new XESAdapterPlugin(), XesReaderOf(XesLog()) }
                };
                var dimensions = new List<string>();
                foreach (var source in sources)
                {
                    // MetadataExtractionWizard: the schema's first case id candidate, then the extractor.
                    IDataSourceSchema schema = source.Value.ReadSchema();
                    // The first case id candidate of the schema is passed to the adapter's
                    // extractor, and the result is written to the file.
                    MetadataManager.Instance.SaveToXML(file, source.Key.GetMetadataExtractor().ExtractMetadata(schema, schema.CaseIdCandidates()[0]));
                    // The cube is loaded back from the file, so the assertions check the saved and
                    // reloaded metadata rather than the extractor's objects.
                    var cube = MetadataManager.Instance.LoadFromXML(file).Cube;

                    dimensions.Add(string.Join(" ", cube.EventTable.DimensionAttributes.Select(kvp => kvp.Key + ":" + kvp.Value.Dimension.Name)));
                    // Both sources yield the same table and key names.
                    Assert.Equal("fact_table case_table fact_id event_table case_id", string.Join(" ", cube.FactTable.Name, cube.CaseTable.Name,
                        cube.CaseTable.FactId, cube.EventTable.Name, cube.EventTable.CaseId));
                }
                // The CSV source gives a dimension for each column except the case id column, and
                // the XES source gives one for each event attribute. The dimension names keep the
                // colon of the XES keys, while the attribute names drop it.
                Assert.Equal(new[] { "dim_e_activity:activity dim_e_resource:resource dim_e_note:note",
                    "dim_e_conceptname:concept:name dim_e_orgresource:org:resource" }, dimensions);
            }
            finally
            {
                File.Delete(csv);
                File.Delete(file);
            }
        }
    }
}
