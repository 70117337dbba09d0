/*
 * Builds a small process cube in a throwaway PostgreSQL or MariaDB database and checks what the
 * OLAP layer makes of it: loaded level values, per-cell case and event counts, and per-cell event
 * logs under filters, event aggregation and projection. LoadCube writes the metadata to an XML
 * file, reads it back, creates the schema from the read metadata, inserts Rows and fills every
 * level's values through LoadLevels. Cube then lays out a preview cube on two axis levels with
 * every attribute projected, and PreviewCount or OlapQuery repeat the main program's per-cell
 * steps against it. Every test builds a fresh database, so tests share no rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.Database;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.ETL;
using PMCubeExplorer.MainV3.Commands;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;
using PMCubeExplorer.OlapServer;
using PMCubeExplorer.OlapServer.Sql;
using PMCubeExplorer.OlapServer.Visitors;
using PMCubeExplorer.Tests.Database;
using PMCubeExplorer.Tests.Metadata;
using Xunit;

namespace PMCubeExplorer.Tests.Olap
{
    /// <summary>
    /// The OLAP jobs below the main window, on PostgreSQL and MariaDB: load the cube
    /// (MetadataCommands.LoadMetadata), preview count (DataSelectionCommands.PreviewCount) and the OLAP
    /// query (DefaultOlapOperation.Execute). The cube: cities in countries and products in categories
    /// per case, activities in phases per event.
    /// </summary>
    public class OlapTests
    {
        /// <summary>
        /// Each entry is completed to "INSERT INTO " plus the entry and gives no column list, so
        /// its values must follow the column order the schema generator gives each table. Case
        /// table rows are case, fact and priority; fact rows are fact, city and product, so case
        /// 104 is the only case under Paris and the only one in France.
        /// </summary>
        private static readonly string[] Rows =
        {
            "dim_country VALUES (1, 'DE', 'Germany'), (2, 'FR', 'France')",
            "dim_city VALUES (1, 'Berlin', NULL, 1), (2, 'Munich', NULL, 1), (3, 'Paris', NULL, 2)",
            "dim_category VALUES (1, 'Bikes', NULL), (2, 'Parts', NULL)",
            "dim_product VALUES (1, 'Bike', NULL, 1), (2, 'Ebike', NULL, 1), (3, 'Wheel', NULL, 2)",
            "dim_phase VALUES (1, 'Order', NULL), (2, 'Ship', NULL)",
            "dim_activity VALUES (1, 'create', NULL, 1), (2, 'check', NULL, 1), (3, 'ship', NULL, 2), (4, 'deliver', NULL, 2)",
            // Berlin Bike, Munich Wheel, Paris Ebike, Berlin Wheel.
            "fact_table VALUES (1, 1, 1), (2, 2, 3), (3, 3, 2), (4, 1, 3)",
            "case_table VALUES (101, 1, 1), (102, 1, 2), (103, 2, 1), (104, 3, 3), (105, 4, 2)",
            // Events 5 and 6 run against time; event 4 has no resource.
            "event_table VALUES (1, 101, '2024-01-01 08:00:00', 'ann', 10, 1), (2, 101, '2024-01-01 09:00:00', 'bob', 5, 2), " +
            "(3, 101, '2024-01-01 10:00:00', 'carl', 20, 3), (4, 101, '2024-01-01 11:00:00', NULL, 30, 4), " +
            "(5, 102, '2024-01-02 10:30:00', 'carl', 25, 3), (6, 102, '2024-01-02 09:30:00', 'ann', 10, 1), " +
            "(7, 103, '2024-01-03 08:00:00', 'ann', 5, 1), (8, 103, '2024-01-03 09:00:00', 'ann', 5, 2), " +
            "(9, 104, '2024-01-04 08:00:00', 'bob', 10, 1), (10, 104, '2024-01-04 09:00:00', 'carl', 40, 3), " +
            "(11, 104, '2024-01-04 10:00:00', 'dan', 30, 4), (12, 105, '2024-01-05 08:00:00', 'ann', 10, 1), " +
            "(13, 105, '2024-01-05 09:00:00', 'bob', 5, 2), (14, 105, '2024-01-05 10:00:00', 'carl', 20, 3)",
        };

        /// <summary>
        /// Builds a dimension with a root, a coarse level and a leaf level under it, and registers
        /// only the leaf on the given table under the name "dim_" plus the leaf name, which is the
        /// table the rows fill.
        /// </summary>
        private static Dimension Dimension(string name, string coarse, string leaf, IDimensionAttributable table)
        {
            var dimension = new Dimension { Name = name, Type = typeof(string).FullName };
            var level = MetadataManagerTests.Level(dimension, MetadataManagerTests.Level(dimension, dimension.Root, coarse), leaf);
            table.DimensionAttributes.Add(new KeyValuePair<string, DimensionLevel>("dim_" + leaf, level));
            return dimension;
        }

        private static MetadataContainer Metadata()
        {
            var metadata = new MetadataContainer();
            var cube = metadata.Cube;
            cube.FactTable.Name = "fact_table";
            cube.FactTable.Id = cube.CaseTable.FactId = "fact_id";
            cube.CaseTable.Name = "case_table";
            cube.CaseTable.Id = cube.EventTable.CaseId = "case_id";
            cube.CaseTable.Attributes.Add(new SimpleAttribute("priority") { Type = typeof(int).FullName });
            cube.EventTable.Name = "event_table";
            cube.EventTable.Id = "event_id";
            var time = new SimpleAttribute("time_stamp") { Type = typeof(DateTime).FullName };
            var cost = new SimpleAttribute("cost") { Type = typeof(int).FullName };
            cube.EventTable.Attributes.Add(time);
            cube.EventTable.Attributes.Add(new SimpleAttribute("resource") { Type = typeof(string).FullName });
            cube.EventTable.Attributes.Add(cost);
            cube.CaseDimensions.Add(Dimension("Region", "country", "city", cube.FactTable));
            cube.CaseDimensions.Add(Dimension("Product", "category", "product", cube.FactTable));
            cube.EventDimensions.Add(Dimension("Activity", "phase", "activity", cube.EventTable));
            // The time stamp orders events within a case; the last test relies on this when the
            // time stamp itself is not projected.
            cube.EventTable.OrderingAttribute = time;
            // The Activity dimension is the default classifier, which is why the event labels in
            // the traces are activity names.
            cube.EventTable.DefaultClassifierAttribute = cube.EventDimensions[0];
            // Only cost gets Sum; the aggregation test shows the other event attributes taking the
            // default when events are merged.
            cube.EventTable.AggregationFunctions.Add(new KeyValuePair<SimpleAttribute, string>(cost, DefaultAggregationFuntions.Sum));
            // The timestamp format matches the text form of the event_table rows.
            metadata.Semantics.Add(Tuple.Create<IConcept, IAttribute>(new Timestamp { Format = "yyyy-MM-dd HH:mm:ss" }, time));
            return metadata;
        }

        /// <summary>Calls Load for each dimension level, once, as the metadata hands it to a visitor.</summary>
        private class LevelVisitor : AbstractOnePassMetadataVisitor
        {
            /// <summary>
            /// Set by the caller before Accept; called with each DimensionLevel the visitor meets.
            /// </summary>
            public Action<DimensionLevel> Load;

            public override void VisitOnce(AbstractMetadataElement elem)
            {
                // Only DimensionLevel elements are loaded, so dimension roots and other metadata
                // elements are passed over.
                if (elem is DimensionLevel) Load((DimensionLevel)elem);
            }
        }

        /// <summary>
        /// A throwaway database with the cube's tables (SchemaGenerator) and rows; the metadata file is
        /// read and every level loaded.
        /// </summary>
        private static MetadataContainer LoadCube(TestDatabase db, out IDBConnectionProvider provider)
        {
            // The metadata goes through an XML file so that the tests run on the objects
            // LoadFromXML builds, as the main program does, not on the ones Metadata() made.
            var file = Path.GetTempFileName();
            MetadataManager.Instance.SaveToXML(file, Metadata());
            var metadata = MetadataManager.Instance.LoadFromXML(file);
            File.Delete(file);
            provider = db.Connect();
            // The schema comes from the read metadata so table and column names match what the SQL
            // creator will later use.
            provider.ExecuteSQL(new SchemaGenerator(provider.Formatter).GenerateSqlMel(metadata));
            provider.ExecuteSQL(Rows.Select(rows => "INSERT INTO " + rows));
            LoadLevels(provider, metadata);
            return metadata;
        }

        /// <summary>
        /// Every level loaded as LoadMetadata does it. LoadDimensionLevelValuesVisitor names the WPF
        /// progress indicator, so its steps run here: its own SQL (BuildSQL) read through
        /// DimensionLevelValueLineProcessor over ProcessLinesOnRead.
        /// </summary>
        internal static void LoadLevels(IDBConnectionProvider connection, MetadataContainer metadata)
        {
            // BuildSQL is private, so it is fetched by reflection as an instance method.
            var buildSql = typeof(LoadDimensionLevelValuesVisitor).GetMethod("BuildSQL", BindingFlags.NonPublic | BindingFlags.Instance);
            // The visitor is created without running its constructor; this works only as long as
            // BuildSQL needs no field that constructor sets.
            var loader = RuntimeHelpers.GetUninitializedObject(typeof(LoadDimensionLevelValuesVisitor));
            // One connection is opened for all levels and closed after the visit, rather than once
            // per level.
            connection.Connect();
            metadata.Accept(new LevelVisitor
            {
                Load = level =>
                {
                    var processor = new DimensionLevelValueLineProcessor(level);
                    // The level's own SQL is run and each row read is handed to the processor,
                    // which collects the level's values.
                    connection.ProcessLinesOnRead((string)buildSql.Invoke(loader, new object[] { level.TableInfo }), processor);
                    // The collected values replace the level's list; tests later select entries of
                    // this list by index, so their order follows the rows read.
                    level.Values = processor.Values;
                }
            });
            connection.Disconnect();
        }

        /// <summary>A cube as the main program sets it up: every attribute projected, the cells laid out for the axes.</summary>
        internal static PreviewCube Cube(MetadataContainer metadata, AbstractDimensionLevel axisX, AbstractDimensionLevel axisY)
        {
            // UpdateCells at the end needs both axes set first, as it lays the cell grid out from
            // them.
            var cube = new PreviewCube { AxisX = axisX, AxisY = axisY };
            // The projection order is case dimensions, event dimensions, case attributes, event
            // attributes; the per-case and per-event text in the OLAP tests follows this order.
            foreach (IAttribute attribute in metadata.Cube.CaseDimensions.Concat(metadata.Cube.EventDimensions).Cast<IAttribute>()
                .Concat(metadata.Cube.CaseTable.Attributes).Concat(metadata.Cube.EventTable.Attributes))
            {
                // Every pair starts selected; the last test deselects some afterwards to check
                // projection.
                cube.ProjectionMap.Add(new ProjectionPair(attribute, true));
            }
            DataSelectionCommands.UpdateCells(cube);
            return cube;
        }

        /// <summary>
        /// What DefaultOlapOperation.Execute does per cell of its copy of the cube: SQL from SqlCreator3,
        /// rows from the provider, EventLogParser's log in a result cell.
        /// </summary>
        private static ResultCube OlapQuery(IDBConnectionProvider provider, MetadataContainer metadata, PreviewCube previewCube, IClassifier classifier)
        {
            // The query works on a copy of the preview cube, as the operation does, so the result
            // cube's cells are built from that copy.
            var cube = new PreviewCube(previewCube);
            var result = new ResultCube(cube);
            for (int i = 0; i < cube.Cells.GetLength(0); i++)
            {
                for (int j = 0; j < cube.Cells.GetLength(1); j++)
                {
                    // A new SQL creator per cell keeps each cell's parameters and aliases apart;
                    // the aliases passed to the parser are taken from the same creator that wrote
                    // the SQL, so they match the columns of eventData.
                    var sc = new SqlCreator3(metadata, cube, provider.Formatter, classifier);
                    string sql = sc.GetEventLogSqlStatement(cube.Cells[i, j], true);
                    // The classifier's column alias lets the parser find the classifier value
                    // among the returned columns.
                    string classifierAlias = DefaultOlapOperation.GetClassifierAlias(classifier, provider.Formatter, metadata, cube);
                    DataTable eventData = provider.GetDataTable(sql, sc.Parameters);
                    var log = new EventLogParser(metadata, provider.Formatter, classifierAlias).Parse(eventData, sc.CaseAttributeAliases, sc.EventAttributeAliases);
                    // The SQL text is kept in the cell, which is what lets a test look for the
                    // cell's WHERE clause.
                    result.Cells[i, j] = new ResultCell(cube.Cells[i, j]) { EventLog = log, Sql = sql };
                }
            }
            return result;
        }

        private static string Text(object value)
        {
            // Times show only as hours and minutes, so expected text stays short; every other
            // value uses its own ToString.
            return value is DateTime ? ((DateTime)value).ToString("HH:mm") : value.ToString();
        }

        /// <summary>Each case: id, case attribute values, then its events' attribute values in order.</summary>
        private static string[] Describe(EventLog log)
        {
            // Case attributes come before the colon, events follow in log order, each as its
            // attribute values joined by spaces.
            return log.Cases.Select(c => c.Id + " " + string.Join(" ", c.Attributes.Values) + ": " +
                string.Join(", ", c.Events.Select(e => string.Join(" ", e.Attributes.Values.Select(Text))))).ToArray();
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void LoadsTheCubeFromTheMetadataFileWithTheValuesOfEveryLevel(string server)
        {
            using (var db = new TestDatabase(server))
            {
                IDBConnectionProvider provider;
                var metadata = LoadCube(db, out provider);

                var count = new CountDimensionLevelsVisitor();
                metadata.Accept(count);
                // Three dimensions with two levels each give 6; the roots are not counted.
                Assert.Equal(6, count.Count);
                var region = metadata.Cube.CaseDimensions[0];
                Func<AbstractDimensionLevel, string[]> values = level => level.Values.Select(v => v.ID + " " + v.Value + " " + v.Description).ToArray();
                Assert.Equal(new[] { "1 DE Germany", "2 FR France" }, values(region.Root.Children[0]));
                // The leaf level is City; the empty description gives the trailing space in each
                // entry.
                Assert.Equal(new[] { "1 Berlin ", "2 Munich ", "3 Paris " }, values(region.Root.GetLeafLevel()));
                Assert.Equal(new[] { "1 create ", "2 check ", "3 ship ", "4 deliver " }, values(metadata.Cube.EventDimensions[0].Root.GetLeafLevel()));
            }
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void PreviewCountGivesTheCasesAndEventsOfEachCell(string server)
        {
            using (var db = new TestDatabase(server))
            {
                IDBConnectionProvider provider;
                var metadata = LoadCube(db, out provider);
                var cube = Cube(metadata, metadata.Cube.CaseDimensions[0].Root.Children[0], metadata.Cube.CaseDimensions[1].Root.Children[0]);
                // Worked counts: DE and Bikes is fact 1 (Berlin Bike) with cases 101 and 102, 4 +
                // 2 = 6 events; DE and Parts is facts 2 and 4 with cases 103 and 105, 2 + 3 = 5
                // events; FR and Bikes is case 104 with 3 events; no fact is FR and Parts, so both
                // counts are 0.
                Assert.Equal(new[] { "DE, Bikes (cases: 2, events: 6)", "DE, Parts (cases: 2, events: 5)", "FR, Bikes (cases: 1, events: 3)", "FR, Parts (cases: 0, events: 0)" },
                    PreviewCount(provider, metadata, cube));
            }
        }

        /// <summary>What DataSelectionCommands.PreviewCount does per cell: each cell's label with its counts.</summary>
        internal static IEnumerable<string> PreviewCount(IDBConnectionProvider provider, MetadataContainer metadata, PreviewCube cube)
        {
            var classifier = new DimensionAttributeClassifier(metadata.Cube.EventDimensions[0]);
            // Runs one count statement from a fresh creator with that creator's parameters and
            // reads the single value in the first row and column.
            Func<SqlCreator3, Func<SqlCreator3, string>, int> count = (creator, statement) =>
            {
                var table = provider.GetDataTable(statement(creator), creator.Parameters);
                // The count column must have the type the formatter declares for COUNT, so both
                // servers are held to the formatter's claim.
                Assert.Equal(provider.Formatter.CountResultType(), table.Columns[0].DataType);
                // Convert.ToInt32 accepts the 64-bit count type as well as a 32-bit one.
                return Convert.ToInt32(table.Rows[0][0]);
            };
            foreach (PreviewCell cell in cube.Cells)
            {
                cell.PreviewCaseCount = count(new SqlCreator3(metadata, cube, provider.Formatter, classifier), creator => creator.GetNumberOfCasesStatement(cell));
                cell.PreviewEventCount = count(new SqlCreator3(metadata, cube, provider.Formatter, classifier), creator => creator.GetNumberOfEventsStatement(cell));
            }
            // The label plus CountPreview gives the "(cases: n, events: m)" text built from the
            // two counts just set.
            return cube.Cells.Cast<PreviewCell>().Select(c => c.Label + " " + c.CountPreview);
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void OlapQueryGivesTheEventLogOfEachCell(string server)
        {
            using (var db = new TestDatabase(server))
            {
                IDBConnectionProvider provider;
                var metadata = LoadCube(db, out provider);
                var activity = metadata.Cube.EventDimensions[0];
                var result = OlapQuery(provider, metadata, Cube(metadata, metadata.Cube.CaseDimensions[0].Root.GetLeafLevel(), metadata.Cube.CaseDimensions[1].Root),
                    new DimensionAttributeClassifier(activity));

                // City on the X axis and the Product root on Y give three rows of one cell, each
                // labelled with its city and "All".
                Assert.Equal(new[] { "Berlin, All", "Munich, All", "Paris, All" }, result.Cells.Cast<ResultCell>().Select(c => c.Label));
                var berlin = result.Cells[0, 0];
                // Region, Product, priority; Activity, time_stamp, resource, cost, Event ID, Case ID.
                Assert.Equal(new[] {
                    "101 Berlin Bike 1: create 08:00 ann 10 1 101, check 09:00 bob 5 2 101, ship 10:00 carl 20 3 101, deliver 11:00  30 4 101",
                    "102 Berlin Bike 2: create 09:30 ann 10 6 102, ship 10:30 carl 25 5 102",
                    "105 Berlin Wheel 2: create 08:00 ann 10 12 105, check 09:00 bob 5 13 105, ship 10:00 carl 20 14 105" }, Describe(berlin.EventLog));
                // Berlin has facts 1 and 4, so cases 101, 102 and 105, with 4 + 2 + 3 = 9 events.
                Assert.Equal(new[] { 3, 9 }, new[] { berlin.CaseCount, berlin.EventCount });
                Assert.Equal(new[] { "103 Munich Wheel 1: create 08:00 ann 5 7 103, check 09:00 ann 5 8 103" }, Describe(result.Cells[1, 0].EventLog));
                // Paris holds only case 104, with its three events.
                Assert.Equal(new[] { 1, 3 }, new[] { result.Cells[2, 0].CaseCount, result.Cells[2, 0].EventCount });

                // The parsed values keep their types: the time stamp as DateTime and cost as the
                // integer 20 for the third event of case 101.
                var events = berlin.EventLog.Cases[0].Events;
                Assert.IsType<DateTime>(events[0].Attributes[metadata.Cube.EventTable.Attributes[0]]);
                Assert.Equal(20, events[2].Attributes[metadata.Cube.EventTable.Attributes[2]]);
                // The timestamp concept in the log's semantics points at the same attribute object
                // as the loaded metadata.
                Assert.Same(metadata.Cube.EventTable.Attributes[0], berlin.EventLog.Semantics.Single(s => s.Key is Timestamp).Value);
                // Berlin has id 1 in dim_city, so its cell's SQL selects on that id.
                Assert.Contains("WHERE dim_city.id = 1", berlin.Sql);
            }
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void FiltersEventAggregationAndProjectionShapeTheLog(string server)
        {
            using (var db = new TestDatabase(server))
            {
                IDBConnectionProvider provider;
                var metadata = LoadCube(db, out provider);
                var activity = metadata.Cube.EventDimensions[0];
                var phase = activity.Root.Children[0];
                var classifier = new DimensionAttributeClassifier(activity);
                // The log of the one cell (All, All) after setUp changed the cube.
                Func<Action<PreviewCube>, EventLog> query = setUp =>
                {
                    // Both case dimension roots on the axes give one cell covering all five cases,
                    // which each query reads at [0, 0].
                    var cube = Cube(metadata, metadata.Cube.CaseDimensions[0].Root, metadata.Cube.CaseDimensions[1].Root);
                    setUp(cube);
                    return OlapQuery(provider, metadata, cube, classifier).Cells[0, 0].EventLog;
                };
                Func<Action<PreviewCube>, string> traces = setUp =>
                    string.Join("; ", query(setUp).Cases.Select(c => c.Id + ": " + string.Join(" ", c.Events.Select(e => e.GetLabel(classifier)))));

                // With no filter every case is listed, ordered by time, so case 102 shows create
                // before ship although those events are 6 and 5.
                Assert.Equal("101: create check ship deliver; 102: create ship; 103: create check; 104: create ship deliver; 105: create check ship", traces(cube => { }));

                var country = metadata.Cube.CaseDimensions[0].Root.Children[0];
                // Selecting DE, the first country value, makes the dimension filter keep only
                // German cases, dropping 104 in Paris.
                country.Values[0].IsSelected = true;
                Assert.Equal("101: create check ship deliver; 102: create ship; 103: create check; 105: create check ship",
                    traces(cube => cube.Filters.Add(new DimensionFilter { DimensionLevel = country })));

                // Priorities are 1, 2, 1, 3, 2 for cases 101 to 105, so priority of at least 2
                // keeps 102, 104 and 105.
                Assert.Equal("102: create ship; 104: create ship deliver; 105: create check ship", traces(cube => cube.Filters.Add(new SimpleAttributeFilter
                    { Variable = metadata.Cube.CaseTable.Attributes[0], Operator = FilterOperator.GreaterThanOrEqualTo, Value = "2" })));

                // Builds a case filter on an event dimension level comparing to the level's value
                // at the given index.
                Func<FilterKind, DimensionLevel, int, Action<PreviewCube>> caseFilter = (kind, level, value) => cube => cube.Filters.Add(new EventDimensionCaseFilter
                    { Kind = kind, Variable = level, Operator = FilterOperator.EqualTo, Value = level.Values[value] });
                // Leaf value 3 is deliver; only cases 101 and 104 have a deliver event.
                Assert.Equal("101: create check ship deliver; 104: create ship deliver", traces(caseFilter(FilterKind.Exists, activity.Root.GetLeafLevel(), 3)));
                // Phase value 0 is Order; only case 103 has every event (create, check) in that
                // phase.
                Assert.Equal("103: create check", traces(caseFilter(FilterKind.Forall, phase, 0)));

                // Cost sums per case are 65, 35, 10, 80 and 35, so only 101 and 104 exceed 50.
                Assert.Equal("101: create check ship deliver; 104: create ship deliver", traces(cube => cube.Filters.Add(new EventAttributeCaseFilter
                    { Kind = FilterKind.Sum, Variable = metadata.Cube.EventTable.Attributes[2], Operator = FilterOperator.GreaterThan, Value = "50" })));

                // Filter values are parameters of the attribute's type, text as typed; an average may have a fraction.
                Assert.Equal("101: ship; 102: ship; 104: ship; 105: ship", traces(cube => cube.Filters.Add(new SimpleAttributeFilter
                    { Variable = metadata.Cube.EventTable.Attributes[1], Operator = FilterOperator.EqualTo, Value = "carl" })));
                // Average costs are 16.25, 17.5, 5, 26.67 and 11.67, so 16.5 drops 101 but keeps
                // 102; the apostrophe in "bob's" shows the value goes in as a parameter and no
                // resource equals it.
                Assert.Equal("102: create ship; 104: create ship deliver", traces(cube =>
                {
                    cube.Filters.Add(new EventAttributeCaseFilter { Kind = FilterKind.Exists, Variable = metadata.Cube.EventTable.Attributes[1], Operator = FilterOperator.NotEqualTo, Value = "bob's" });
                    cube.Filters.Add(new EventAttributeCaseFilter { Kind = FilterKind.Average, Variable = metadata.Cube.EventTable.Attributes[2], Operator = FilterOperator.GreaterThan, Value = "16.5" });
                }));

                // The events of a case in one phase become one event: costs summed, the rest by the default (MIN).
                Assert.Equal(new[] { "101 Berlin Bike 1: Order 08:00 ann 15 1 101, Ship 10:00 carl 50 3 101",
                    "102 Berlin Bike 2: Order 09:30 ann 10 6 102, Ship 10:30 carl 25 5 102", "103 Munich Wheel 1: Order 08:00 ann 10 7 103" },
                    Describe(query(cube => cube.EventAggregationLevels.Add(phase))).Take(3));

                // Without the product, timestamp and resource the events keep their order in time.
                var left = new IAttribute[] { metadata.Cube.CaseDimensions[1], metadata.Cube.EventTable.Attributes[0], metadata.Cube.EventTable.Attributes[1] };
                // Case 102 is the second entry; with the product, time stamp and resource
                // deselected its events keep the time order, create at 09:30 before ship at 10:30.
                Assert.Equal("102 Berlin 2: create 10 6 102, ship 25 5 102",
                    Describe(query(cube => cube.ProjectionMap.Where(p => left.Contains(p.Attribute)).ToList().ForEach(p => p.IsSelected = false)))[1]);
            }
        }
    }
}
