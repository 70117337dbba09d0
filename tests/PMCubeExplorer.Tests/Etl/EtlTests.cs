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
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;
using PMCubeExplorer.Tests.Database;
using PMCubeExplorer.Tests.Metadata;
using Xunit;

namespace PMCubeExplorer.Tests.Etl
{
    /// <summary>
    /// The ETL jobs below their windows: metadata from a XES log (MetadataFromXesWindow), the cube's
    /// DDL (GenerateScriptWindow), staging area to cube (TransformDataWizard) and indexes
    /// (IndexDataCubeWizard), on PostgreSQL and MariaDB.
    /// </summary>
    public class EtlTests
    {
        // Global attributes of each XES kind; trace and event level share concept:name.
        private const string Xes = "<log xmlns=\"http://www.xes-standard.org/\">" +
            "<global scope=\"trace\"><string key=\"concept:name\" value=\"?\"/><int key=\"amount\" value=\"0\"/></global>" +
            "<global scope=\"event\"><string key=\"concept:name\" value=\"?\"/><string key=\"org:resource\" value=\"?\"/>" +
            "<date key=\"time:timestamp\" value=\"1970-01-01T00:00:00.000+00:00\"/><float key=\"cost\" value=\"0\"/>" +
            "<boolean key=\"urgent\" value=\"false\"/></global><classifier name=\"Activity\" keys=\"concept:name\"/></log>";

        private static MetadataContainer ExtractMetadata()
        {
            return new XesMetadataExtractor().ExtractMetadata(EventLogParser.GetCompleteLog(new MemoryStream(Encoding.UTF8.GetBytes(Xes))));
        }

        private static IDBConnectionProvider CreateCube(TestDatabase db, MetadataContainer metadata)
        {
            var provider = db.Connect();
            provider.ExecuteSQL(new SchemaGenerator(provider.Formatter).GenerateSqlMel(metadata));
            return provider;
        }

        [Fact]
        public void ExtractsCubeMetadataFromTheGlobalAttributesOfAXesLog()
        {
            var cube = ExtractMetadata();

            Func<IEnumerable<Dimension>, IEnumerable<string>> describe = dims => dims.Select(d => d.Name + " " + d.Type + " " + d.Root.GetLeafLevel().TableInfo.Name);
            Assert.Equal(new[] { "concept:name System.String dim_c_concept_name", "amount System.Int64 dim_c_amount" }, describe(cube.Cube.CaseDimensions));
            Assert.Equal(new[] { "concept:name System.String dim_e_concept_name", "org:resource System.String dim_e_org_resource",
                "cost System.Double dim_e_cost", "urgent System.Boolean dim_e_urgent" }, describe(cube.Cube.EventDimensions));
            Assert.Equal(new[] { "dim_c_concept_name", "dim_c_amount" }, cube.Cube.FactTable.DimensionAttributes.Select(kvp => kvp.Key));
            Assert.Equal(cube.Cube.EventDimensions.Select(d => d.Root.GetLeafLevel()), cube.Cube.EventTable.DimensionAttributes.Select(kvp => kvp.Value));
            Assert.Equal("fact_table fact_id case_table case_id fact_id event_table event_id case_id", string.Join(" ", cube.Cube.FactTable.Name, cube.Cube.FactTable.Id,
                cube.Cube.CaseTable.Name, cube.Cube.CaseTable.Id, cube.Cube.CaseTable.FactId, cube.Cube.EventTable.Name, cube.Cube.EventTable.Id, cube.Cube.EventTable.CaseId));

            var timestamp = Assert.Single(cube.Cube.EventTable.Attributes);
            Assert.Equal("timetimestamp System.DateTime", timestamp.Name + " " + timestamp.Type);
            Assert.Same(timestamp, cube.Cube.EventTable.OrderingAttribute);
            Assert.Same(timestamp, Assert.Single(cube.Semantics, s => s.Item1 is Timestamp).Item2);
            Assert.Equal(DefaultAggregationFuntions.Min, Assert.Single(cube.Cube.EventTable.AggregationFunctions).Value);
            Assert.Same(cube.Cube.EventDimensions[0], cube.Cube.EventTable.DefaultClassifierAttribute);
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void CubeSchemaOfXesMetadataRunsOnServer(string server)
        {
            var metadata = ExtractMetadata();
            // A coarser level above the resource: its table must come before the resource's.
            var resource = metadata.Cube.EventDimensions[1];
            var resourceLevel = resource.Root.Children[0];
            resource.Root.RemoveChild(resourceLevel);
            MetadataManagerTests.Level(resource, resource.Root, "team").AddChild(resourceLevel);
            resourceLevel.TableInfo.ForeignKeyToParentTable = "team_id";

            using (var db = new TestDatabase(server))
            {
                var provider = CreateCube(db, metadata);

                Func<string, string> columns = table => string.Join(" ", provider.GetDataTable("SELECT * FROM " + table).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Equal("id value description team_id", columns("dim_e_org_resource"));
                Assert.Equal("fact_id dim_c_concept_name dim_c_amount", columns("fact_table"));
                Assert.Equal("case_id fact_id", columns("case_table"));
                Assert.Equal("event_id case_id timetimestamp dim_e_concept_name dim_e_org_resource dim_e_cost dim_e_urgent", columns("event_table"));
                provider.ExecuteSQL("INSERT INTO dim_e_cost (value, description) VALUES (2.5, 'x')");
                provider.ExecuteSQL("INSERT INTO dim_e_urgent (value, description) VALUES (TRUE, 'x')");
                // The foreign keys hold: an event of no case is refused.
                Assert.Throws<DBException>(() => provider.ExecuteSQL("INSERT INTO event_table (case_id) VALUES (1)"));
            }
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void TransformationScriptMovesStagedRowsIntoTheCube(string server)
        {
            var metadata = ExtractMetadata();
            using (var db = new TestDatabase(server))
            {
                var provider = CreateCube(db, metadata);
                var staging = new SATable { Name = "staging" };
                var targets = new Dictionary<string, IAttribute> { { "case_nr", null }, { "trace_name", metadata.Cube.CaseDimensions[0] },
                    { "amount", metadata.Cube.CaseDimensions[1] }, { "activity", metadata.Cube.EventDimensions[0] }, { "resource", metadata.Cube.EventDimensions[1] },
                    { "cost", metadata.Cube.EventDimensions[2] }, { "ts", metadata.Cube.EventTable.Attributes[0] } };
                staging.AddRange(targets.Keys.Select(name => new DatabaseAttribute(name, provider.Formatter.TypeVarchar, false)));
                provider.ExecuteSQL(new SchemaGenerator(provider.Formatter).GenerateSqlStatgingArea(new SASchema { staging }));
                provider.ExecuteSQL("INSERT INTO staging VALUES " +
                    "('1', 'a', '5', 'register', 'ann', '1.5', '2020-01-01T10:00:00.000'), ('1', 'a', '5', 'pay', 'bob', '0.5', '2020-01-01T12:00:00.000'), " +
                    "('2', 'a', '5', 'register', 'ann', '1.5', '2020-01-02T10:00:00.000'), " +
                    "('3', 'b', '7', 'pay', 'ann', '0.5', '2020-01-03T12:00:00.000'), ('3', 'b', '7', 'register', 'carl', '1.5', '2020-01-03T10:00:00.000')");

                // The mapping editor reads the staging area and maps each column.
                var mapping = new StagingAreaToMetadataMapping(StagingAreaManager.Instance.ReadStagingAreaSchema(provider), metadata);
                foreach (var column in mapping.Tables.Single(table => table.StagingAreaTable.Name == "staging").ColumnMappings)
                {
                    var target = targets[column.StagingAreaColumn.Name];
                    column.TargetMetadataAttribute = target == null ? new CaseIdTargetItem() : new StagingAreaToMetadataMappingTargetItem { Attribute = target };
                    column.IsSelected = true;
                }

                provider.Connect();
                var generator = new TransformationScriptGenerator(provider.Formatter);
                string[] tables = { "dim_c_concept_name", "dim_c_amount", "dim_e_concept_name", "dim_e_org_resource", "dim_e_cost", "fact_table", "case_table", "event_table" };
                Func<long[]> transform = () =>
                {
                    provider.ExecuteSQL(generator.GenerateSqlFillDimensions(mapping));
                    provider.ExecuteSQL(generator.GenerateSqlUpdateFactTable(mapping));
                    provider.ExecuteSQL(generator.GenerateSqlUpdateCaseTable(mapping));
                    provider.ExecuteSQL(generator.GenerateSqlUpdateEventTable(mapping));
                    return tables.Select(table => Convert.ToInt64(provider.GetDataTable("SELECT COUNT(*) FROM " + table).Rows[0][0])).ToArray();
                };

                Assert.Equal(new long[] { 2, 2, 2, 3, 2, 2, 3, 5 }, transform());
                var events = provider.GetDataTable("SELECT r.value, c.value FROM event_table e JOIN dim_e_org_resource r ON e.dim_e_org_resource = r.id " +
                    "JOIN dim_e_cost c ON e.dim_e_cost = c.id JOIN case_table k ON e.case_id = k.case_id JOIN fact_table f ON k.fact_id = f.fact_id " +
                    "JOIN dim_c_amount a ON f.dim_c_amount = a.id WHERE a.value = 7 ORDER BY e.timetimestamp");
                Assert.Equal(new[] { "carl 1.5", "ann 0.5" }, events.AsEnumerable().Select(row => row[0] + " " + Convert.ToDouble(row[1])));
                // A second run adds no dimension value, fact or case again.
                Assert.Equal(new long[] { 2, 2, 2, 3, 2, 2, 3 }, transform().Take(7));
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
                var statements = new IndexScriptGenerator().CreateSql(metadata);
                CreateCube(db, metadata).ExecuteSQL(statements);
                Assert.Equal(7, statements.Count);
            }
        }
    }
}
