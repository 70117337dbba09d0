/*
 * Builds a three-trace XES log in memory and drives the ETL classes on it: XesMetadataExtractor
 * turns the log's global attributes into cube metadata, SchemaGenerator's DDL creates that cube on
 * a TestDatabase, StagingAreaImporter copies the log into a staging table, and
 * TransformationScriptGenerator's scripts move the staged rows into the cube. Each database test
 * is a theory that runs once per server key and disposes its TestDatabase at the end. Tests that
 * change the metadata do so before CreateCube, so the DDL reflects the change. In the transfer
 * test the steps run in a fixed order: create the cube, import, map the columns, then transform.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using FileEventLogImporter.Utils;
using PMCubeExplorer.Database;
using PMCubeExplorer.ETL;
using PMCubeExplorer.ETL.StagingArea;
using PMCubeExplorer.ETL.UI.Adapter;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;
using PMCubeExplorer.Tests.Database;
using PMCubeExplorer.Tests.EtlUi;
using PMCubeExplorer.Tests.Metadata;
using PMCubeExplorer.Tests.Olap;
using XesNet.Model;
using Xunit;

namespace PMCubeExplorer.Tests.Etl
{
    /// <summary>
    /// The ETL jobs below their windows: metadata from a XES log (MetadataFromXesWindow), the cube's
    /// DDL (GenerateScriptWindow), the XES file into the staging area (ImportDataToStagingAreaWizard)
    /// and on to the cube (TransformDataWizard) and its preview count, and indexes
    /// (IndexDataCubeWizard), on PostgreSQL and MariaDB.
    /// </summary>
    public class EtlTests
    {
        // Global attributes of each XES kind; trace and event level share concept:name, the trace's
        // being its case id. Three orders of two amounts, timestamps with an offset; order 3 is paid
        // before it is registered in the file, not in time; each payment is urgent.
        private static readonly string Xes = "<log xmlns=\"http://www.xes-standard.org/\">" +
            "<global scope=\"trace\"><string key=\"concept:name\" value=\"?\"/><int key=\"amount\" value=\"0\"/></global>" +
            "<global scope=\"event\"><string key=\"concept:name\" value=\"?\"/><string key=\"org:resource\" value=\"?\"/>" +
            "<date key=\"time:timestamp\" value=\"1970-01-01T00:00:00.000+00:00\"/><float key=\"cost\" value=\"0\"/>" +
            "<boolean key=\"urgent\" value=\"false\"/></global><classifier name=\"Activity\" keys=\"concept:name\"/>" +
            Trace(1, 5, Event("register", "ann", "1T10", "1.5", false), Event("pay", "bob", "1T12", "0.5", true)) + Trace(2, 5, Event("register", "ann", "2T10", "1.5", false)) +
            Trace(3, 7, Event("pay", "ann", "3T12", "0.5", true), Event("register", "carl", "3T10", "1.5", false)) + "</log>";

        /// <summary>
        /// One trace element: its concept:name (the case id) and amount, followed by the given
        /// event elements joined as they are.
        /// </summary>
        private static string Trace(int name, int amount, params string[] events)
        {
            return "<trace><string key=\"concept:name\" value=\"" + name + "\"/><int key=\"amount\" value=\"" + amount + "\"/>" + string.Concat(events) + "</trace>";
        }

        private static string Event(string activity, string resource, string dayAndHour, string cost, bool urgent)
        {
            // dayAndHour is spliced in after the day's leading zero, so "3T12" becomes day 3, hour
            // 12, with offset +01:00. The bool is written as lowercase XES text.
            return "<event><string key=\"concept:name\" value=\"" + activity + "\"/><string key=\"org:resource\" value=\"" + resource +
                "\"/><date key=\"time:timestamp\" value=\"2020-01-0" + dayAndHour + ":00:00.000+01:00\"/><float key=\"cost\" value=\"" + cost +
                "\"/><boolean key=\"urgent\" value=\"" + (urgent ? "true" : "false") + "\"/></event>";
        }

        private static IXLog Log()
        {
            // Parses the XES text again from a fresh stream on each call.
            return EventLogParser.GetCompleteLog(new MemoryStream(Encoding.UTF8.GetBytes(Xes)));
        }

        private static MetadataContainer ExtractMetadata()
        {
            // Called once per test; any edits a test makes apply only to the result of its own
            // call.
            return new XesMetadataExtractor().ExtractMetadata(Log());
        }

        private static IDBConnectionProvider CreateCube(TestDatabase db, MetadataContainer metadata)
        {
            var provider = db.Connect();
            // Runs the cube's DDL first, so every later insert or import in a test finds its
            // tables.
            provider.ExecuteSQL(new SchemaGenerator(provider.Formatter).GenerateSqlMel(metadata));
            return provider;
        }

        [Fact]
        public void ExtractsCubeMetadataFromTheGlobalAttributesOfAXesLog()
        {
            var metadata = ExtractMetadata();

            // Renders each dimension as its name, CLR type name and the table name of its leaf
            // level.
            Func<IEnumerable<Dimension>, IEnumerable<string>> describe = dims => dims.Select(d => d.Name + " " + d.Type + " " + d.Root.GetLeafLevel().TableInfo.Name);
            // The trace-level concept:name is the case id, so amount is the only case dimension.
            // The XES int becomes Int64.
            Assert.Equal(new[] { "amount System.Int64 dim_c_amount" }, describe(metadata.Cube.CaseDimensions));
            // Each event-level global except the timestamp becomes a dimension, in the order the
            // log declares them. The float becomes Double.
            Assert.Equal(new[] { "concept:name System.String dim_e_concept_name", "org:resource System.String dim_e_org_resource",
                "cost System.Double dim_e_cost", "urgent System.Boolean dim_e_urgent" }, describe(metadata.Cube.EventDimensions));
            // The fact table holds one dimension column per case dimension, keyed by that
            // dimension's table name.
            Assert.Equal(new[] { "dim_c_amount" }, metadata.Cube.FactTable.DimensionAttributes.Select(kvp => kvp.Key));
            // The event table references the leaf levels of the event dimensions in the same
            // order.
            Assert.Equal(metadata.Cube.EventDimensions.Select(d => d.Root.GetLeafLevel()), metadata.Cube.EventTable.DimensionAttributes.Select(kvp => kvp.Value));
            Assert.Equal("fact_table fact_id case_table case_id fact_id event_table event_id case_id", string.Join(" ", metadata.Cube.FactTable.Name, metadata.Cube.FactTable.Id,
                metadata.Cube.CaseTable.Name, metadata.Cube.CaseTable.Id, metadata.Cube.CaseTable.FactId, metadata.Cube.EventTable.Name, metadata.Cube.EventTable.Id, metadata.Cube.EventTable.CaseId));

            // The timestamp is the event table's only plain attribute. Its name drops the key's
            // colon: time:timestamp becomes timetimestamp.
            var timestamp = Assert.Single(metadata.Cube.EventTable.Attributes);
            Assert.Equal("timetimestamp System.DateTime", timestamp.Name + " " + timestamp.Type);
            Assert.Same(timestamp, metadata.Cube.EventTable.OrderingAttribute);
            Assert.Same(timestamp, Assert.Single(metadata.Semantics, s => s.Item1 is Timestamp).Item2);
            Assert.Equal(DefaultAggregationFuntions.Min, Assert.Single(metadata.Cube.EventTable.AggregationFunctions).Value);
            // The first event dimension, concept:name, is the key of the log's "Activity"
            // classifier.
            Assert.Same(metadata.Cube.EventDimensions[0], metadata.Cube.EventTable.DefaultClassifierAttribute);
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void CubeSchemaOfXesMetadataRunsOnServer(string server)
        {
            var metadata = ExtractMetadata();
            // A coarser level above the resource: its table must come before the resource's.
            var resource = metadata.Cube.EventDimensions[1];
            // The resource's leaf level is detached from the root and hung under a new team level,
            // linked by team_id.
            var resourceLevel = resource.Root.Children[0];
            resource.Root.RemoveChild(resourceLevel);
            MetadataManagerTests.Level(resource, resource.Root, "team").AddChild(resourceLevel);
            resourceLevel.TableInfo.ForeignKeyToParentTable = "team_id";

            using (var db = new TestDatabase(server))
            {
                var provider = CreateCube(db, metadata);

                Func<string, string> columns = table => string.Join(" ", provider.GetDataTable("SELECT * FROM " + table).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                // The resource table gains the team_id column, which references the team table and
                // so needs that table created first.
                Assert.Equal("id value description team_id", columns("dim_e_org_resource"));
                Assert.Equal("fact_id dim_c_amount", columns("fact_table"));
                Assert.Equal("case_id fact_id", columns("case_table"));
                // Event columns follow the id, the case reference, the timestamp, then the
                // dimensions in metadata order.
                Assert.Equal("event_id case_id timetimestamp dim_e_concept_name dim_e_org_resource dim_e_cost dim_e_urgent", columns("event_table"));
                // These inserts show that the cost and urgent tables accept a double and a boolean
                // on both servers.
                provider.ExecuteSQL("INSERT INTO dim_e_cost (value, description) VALUES (2.5, 'x')");
                provider.ExecuteSQL("INSERT INTO dim_e_urgent (value, description) VALUES (TRUE, 'x')");
                // The foreign keys hold: an event of no case is refused.
                Assert.Throws<DBException>(() => provider.ExecuteSQL("INSERT INTO event_table (case_id) VALUES (1)"));
            }
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void XesFileGoesThroughTheStagingAreaIntoTheCube(string server)
        {
            var metadata = ExtractMetadata();
            var cube = metadata.Cube;
            // A case attribute that no staged column fills: the case rows leave it empty.
            cube.CaseTable.Attributes.Add(new SimpleAttribute("note") { Type = typeof(string).FullName });
            using (var db = new TestDatabase(server))
            {
                var provider = CreateCube(db, metadata);
                // The XES adapter's import (ImportDataToStagingAreaWizard) with the mapping its initializer proposes.
                var staging = EtlUiTests.XesMapping(Log(), provider.Formatter);
                staging.TableName = "staging";
                // Imports the same XES content that the mapping was built from, parsed afresh.
                StagingAreaImporter.Import(EtlUiTests.XesReaderOf(Log()), staging, provider, 2);
                // Keys are the staged column names in lower case. The null target marks the case
                // id column.
                var targets = new Dictionary<string, IAttribute> { { "case_conceptname", null }, { "case_amount", cube.CaseDimensions[0] },
                    { "event_conceptname", cube.EventDimensions[0] }, { "event_orgresource", cube.EventDimensions[1] }, { "event_cost", cube.EventDimensions[2] },
                    { "event_urgent", cube.EventDimensions[3] },
                    { "event_timetimestamp", cube.EventTable.Attributes[0] } };

                // The mapping editor reads the staging area and maps each column.
                var mapping = new StagingAreaToMetadataMapping(StagingAreaManager.Instance.ReadStagingAreaSchema(provider), metadata);
                var table = mapping.Tables.Single(item => item.StagingAreaTable.Name.ToLowerInvariant() == "staging");
                // Only the staged columns listed in targets are mapped. Each name is compared in
                // lower case.
                foreach (var column in table.ColumnMappings.Where(item => targets.ContainsKey(item.StagingAreaColumn.Name.ToLowerInvariant())))
                {
                    var target = targets[column.StagingAreaColumn.Name.ToLowerInvariant()];
                    // Every listed column gets a target, but the case id column starts unselected,
                    // which the check below relies on.
                    column.TargetMetadataAttribute = target == null ? new CaseIdTargetItem() : new StagingAreaToMetadataMappingTargetItem { Attribute = target };
                    column.IsSelected = target != null;
                }
                // While the case id column is not selected, TransformDataWizard.CheckForCaseId finds no
                // case id column for the event table and warns (the wizard is a WPF window).
                Assert.Null(ETLUtil.GetCaseIdColumn(ETLUtil.GetSelectedTableItemsForEvents(mapping).Single()));
                // Selecting the case id column lets the event table's rows find their case.
                table.ColumnMappings.Single(item => item.TargetMetadataAttribute is CaseIdTargetItem).IsSelected = true;

                provider.Connect();
                var generator = new TransformationScriptGenerator(provider.Formatter);
                string[] tables = { "dim_c_amount", "dim_e_concept_name", "dim_e_org_resource", "dim_e_cost", "dim_e_urgent", "fact_table", "case_table", "event_table" };
                Func<long[]> transform = () =>
                {
                    // The scripts run in this order because each table references ids from the
                    // ones before it: event to case and dimensions, case to fact, and fact to
                    // dim_c_amount.
                    provider.ExecuteSQL(generator.GenerateSqlFillDimensions(mapping));
                    provider.ExecuteSQL(generator.GenerateSqlUpdateFactTable(mapping));
                    provider.ExecuteSQL(generator.GenerateSqlUpdateCaseTable(mapping));
                    provider.ExecuteSQL(generator.GenerateSqlUpdateEventTable(mapping));
                    // Returns one row count per name in tables, in that order.
                    return tables.Select(name => Convert.ToInt64(provider.GetDataTable("SELECT COUNT(*) FROM " + name).Rows[0][0])).ToArray();
                };

                // Worked counts: amounts 5 and 7 give 2, activities 2, resources 3, costs 1.5 and
                // 0.5 give 2, urgent true and false give 2. There are 2 facts because traces 1 and
                // 2 share amount 5, plus 3 cases and 5 events.
                Assert.Equal(new long[] { 2, 2, 3, 2, 2, 2, 3, 5 }, transform());
                // Amount 7 belongs only to trace 3. Its events are ordered by timestamp, so the
                // hour-10 register comes before the hour-12 pay, although the file lists pay
                // first.
                var events = provider.GetDataTable("SELECT r.value, c.value, u.value FROM event_table e JOIN dim_e_org_resource r ON e.dim_e_org_resource = r.id " +
                    "JOIN dim_e_cost c ON e.dim_e_cost = c.id JOIN dim_e_urgent u ON e.dim_e_urgent = u.id JOIN case_table k ON e.case_id = k.case_id JOIN fact_table f ON k.fact_id = f.fact_id " +
                    "JOIN dim_c_amount a ON f.dim_c_amount = a.id WHERE a.value = 7 ORDER BY e.timetimestamp");
                Assert.Equal(new[] { "carl 1.5 False", "ann 0.5 True" }, events.AsEnumerable().Select(row => row[0] + " " + Convert.ToDouble(row[1]) + " " + Convert.ToBoolean(row[2])));

                // Preview count of each amount, the cube loaded as the main program loads it.
                OlapTests.LoadLevels(provider, metadata);
                var preview = OlapTests.Cube(metadata, cube.CaseDimensions[0].Root.GetLeafLevel(), cube.EventDimensions[0].Root);
                // Amount 5 covers traces 1 and 2, with 2 + 1 = 3 events. Amount 7 has its single
                // case with 2 events.
                Assert.Equal(new[] { "5, All (cases: 2, events: 3)", "7, All (cases: 1, events: 2)" }, OlapTests.PreviewCount(provider, metadata, preview));

                // A second run adds no dimension value, fact or case again.
                provider.Connect();
                // Only the first seven tables are compared after the second run. The event table's
                // count is not checked.
                Assert.Equal(new long[] { 2, 2, 3, 2, 2, 2, 3 }, transform().Take(7));
            }
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void IndexScriptRunsOnServer(string server)
        {
            var metadata = ExtractMetadata();
            using (var db = new TestDatabase(server))
            {
                // The statements are only generated here. They run after the cube exists, since
                // they refer to its tables.
                var statements = new IndexScriptGenerator().CreateSql(metadata);
                CreateCube(db, metadata).ExecuteSQL(statements);
                // Six statements are expected for this metadata.
                Assert.Equal(6, statements.Count);
            }
        }
    }
}
