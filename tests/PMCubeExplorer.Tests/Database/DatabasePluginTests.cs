/*
 * Tests the database plug-ins. Two theories open a TestDatabase for the "PG" and "MYSQL" servers.
 * The first drives the connection provider through statement batches, DataTable reads, row
 * streaming and a failed login. The second checks the formatter's column types, auto-id syntax and
 * count type on a live table. One fact round-trips the MySQL, Oracle and PostgreSQL plug-ins'
 * settings through DBService's XML serializer. Another checks, without a server, that the Oracle
 * formatter shortens aliases.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using PMCubeExplorer.Database;
using PMCubeExplorer.Database.MySql;
using PMCubeExplorer.Database.Oracle;
using PMCubeExplorer.Database.PostgreSql;
using Xunit;

namespace PMCubeExplorer.Tests.Database
{
    public class DatabasePluginTests
    {
        /// <summary>
        /// ProcessLinesOnRead hands it each row in turn; only column 0 is read, as a string, so the
        /// query must select a text column first.
        /// </summary>
        private class LineCollector : IDataLineProcessor
        {
            public readonly List<string> Values = new List<string>();

            public void ProcessLine(DbDataReader reader)
            {
                Values.Add(reader.GetString(0));
            }
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void PluginProviderRunsSqlReadsTableAndStreamsRows(string server)
        {
            using (var db = new TestDatabase(server))
            {
                var provider = db.Connect();
                // Both statements run as one batch; the multi-row VALUES insert is syntax that
                // both servers accept.
                provider.ExecuteSQL(new[] { "CREATE TABLE t (id INTEGER, name VARCHAR(20))", "INSERT INTO t VALUES (1, 'a'), (2, 'b')" });
                var table = provider.GetDataTable("SELECT id, name FROM t ORDER BY id");
                Assert.Equal(new[] { "a", "b" }, table.AsEnumerable().Select(row => row.Field<string>("name")));
                var lines = new LineCollector();
                provider.ProcessLinesOnRead("SELECT name FROM t ORDER BY id", lines);
                Assert.Equal(new[] { "a", "b" }, lines.Values);
                // ProcessLinesOnRead closes its reader and the connection it opened, so the next query runs.
                Assert.Equal(2, provider.GetDataTable("SELECT id FROM t").Rows.Count);
                provider.Disconnect();

                // The same settings object gets a wrong password and a fresh provider is built.
                // The failure must surface as DBException with this fixed message, not as the
                // driver's own exception.
                db.Settings.Password = "wrong";
                var error = Assert.Throws<DBException>(() => db.Plugin.BuildConnectionProvider(db.Settings).Connect());
                Assert.Equal("error while connecting to database", error.Message);
            }
        }

        /// <summary>
        /// DBService encrypts the XML with DPAPI, which is Windows-only; this runs its serializer.
        /// </summary>
        [Fact]
        public void SettingsOfEachPluginSurviveDBServiceSerialization()
        {
            var plugins = new[] { typeof(MySqlConnectionProviderPlugin), typeof(OracleConnectionProviderPlugin), typeof(PostgreSqlConnectionProviderPlugin) }
                .Select(TestDatabase.PluginOf).ToList();
            // The container holds each plug-in's own settings subclass. Those types are registered
            // first, then the non-public Serializer is read by reflection, so the test exercises
            // DBService's serializer without its encryption.
            DBService.Instance.AddTypesToSerializer(plugins.GetSettingTypes());
            var serializer = (XmlSerializer)typeof(DBService).GetProperty("Serializer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DBService.Instance);
            var container = new DatabaseSettingsContainer();
            foreach (var plugin in plugins)
            {
                var settings = (DefaultDatabaseSettings)Activator.CreateInstance(plugin.SettingsType);
                settings.Name = plugin.Name;
                settings.Server = "db-" + plugin.Name;
                settings.DatabaseName = "cube";
                settings.UserName = "miner";
                // The password's ';', '<' and quote characters must survive XML escaping
                // unchanged.
                settings.Password = "p;w<'";
                container.Add(settings);
            }

            var stream = new MemoryStream();
            serializer.Serialize(stream, container);
            // The stream is rewound, or Deserialize would start reading at its end.
            stream.Position = 0;
            var read = (DatabaseSettingsContainer)serializer.Deserialize(stream);

            // Entries are compared as text (type name, ToString and password), since the read
            // objects are new instances.
            Func<AbstractDatabaseSettings, string> text = s => s.GetType().Name + " " + s + " " + ((DefaultDatabaseSettings)s).Password;
            Assert.Equal(container.Settings.Select(text), read.Settings.Select(text));
            // The lookup name works because each settings Name was set to its plug-in's Name; the
            // read PluginType must lead back to the same PostgreSQL plug-in instance.
            Assert.Same(plugins[2], plugins.GetPluginByType(read.GetConnectionSettingsByName("PostgreSQL").PluginType));
        }

        [Theory]
        [InlineData("PG")]
        [InlineData("MYSQL")]
        public void FormatterColumnAndCountTypesWorkOnServer(string server)
        {
            using (var db = new TestDatabase(server))
            {
                var provider = db.Connect();
                var f = provider.Formatter;
                // The auto id is written either as a type of its own, or as the numeric type plus
                // a constraint, whichever the formatter reports.
                string id = "id " + (f.IsAutoIdImplementedAsType ? f.AutoIdSqlCodeType() : f.TypeNumeric) + " NOT NULL PRIMARY KEY"
                    + (f.IsAutoIdImplementedAsConstraint ? " " + f.AutoIdSqlCodeConstraint() : "");
                // Every type the metadata editor offers (String, Int32, Int64, Double, Boolean, DateTime).
                var types = PMCubeExplorer.Metadata.MetadataUtil.SupportedTypes().Select(f.GetDatabaseType).ToList();
                // Columns are named c0, c1, … by their position in the supported type list.
                var columns = types.Select((type, i) => "c" + i + " " + type);
                // The ETL scripts CAST staged text to these types.
                var values = new[] { "x", "1", "9000000000", "0.5" }.Select((v, i) => "CAST('" + v + "' AS " + types[i] + ")");
                // The child row points at parent id 2, so the foreign key needs both parent
                // inserts and generated ids counting from 1.
                provider.ExecuteSQL(new[]
                {
                    "CREATE TABLE parent (" + id + ", ts " + f.TypeTimeStamp + ")",
                    "CREATE TABLE child (" + id + ", parent_id " + f.TypeNumeric + ", " + string.Join(", ", columns)
                        + ", FOREIGN KEY (parent_id) REFERENCES parent(id))",
                    "INSERT INTO parent (ts) VALUES (CURRENT_TIMESTAMP)",
                    "INSERT INTO parent (ts) VALUES (CURRENT_TIMESTAMP)",
                    "INSERT INTO child (parent_id, c0, c1, c2, c3, c4, c5) VALUES (2, " + string.Join(", ", values) + ", TRUE, CURRENT_TIMESTAMP)"
                });

                var count = provider.GetDataTable("SELECT COUNT(*) FROM parent");
                // Convert.ToInt64 reads the count whatever integer type the server returns, while
                // the previous line pins that type to CountResultType.
                Assert.Equal(f.CountResultType(), count.Columns[0].DataType);
                Assert.Equal(2L, Convert.ToInt64(count.Rows[0][0]));
                provider.Disconnect();
            }
        }

        [Fact]
        public void OracleFormatterCutsAliasesToOraclesIdentifierLength()
        {
            var plugin = TestDatabase.PluginOf(typeof(OracleConnectionProviderPlugin));
            // Default OracleSettings are enough here: only the formatter is used, and no
            // connection is opened.
            var f = plugin.BuildConnectionProvider(new OracleSettings()).Formatter;
            // The expected alias is exactly 30 characters long.
            Assert.Equal("alias___event_table_concept_na", f.FormatAlias("event_table", "concept_name"));
        }
    }
}
