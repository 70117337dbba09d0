/*
 * Exported through MEF as an IDBConnectionProvider, this class fills the generic base with
 * Oracle's adapter, connection and command types. It builds a TCP connect descriptor from the
 * settings and creates adapters and commands on the base class's Connection. It drops tables with
 * a PL/SQL block that treats a missing table as success.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using PMCubeExplorer.Database;

namespace PMCubeExplorer.Database.Oracle
{
    [Export(typeof(IDBConnectionProvider))]
    class OracleConnectionProvider : AbstractDBConnectionProvider<OracleDataAdapter, OracleConnection, OracleCommand>
    {
        /// <summary>
        /// Gets the settings associated with this connection provider
        /// </summary>
        private OracleSettings Settings { get; set; }

        public override string Name
        {
            get { return "Oracle"; }
        }

        public OracleConnectionProvider(OracleSettings settings)
        {
            this.Settings = settings;
            // The base class uses this formatter when generating SQL, so queries follow Oracle's
            // parameter, alias and type rules.
            this.Formatter = new OracleSqlFormatter();
        }

        /// <summary>
        /// Creates a connection string from the settings
        /// </summary>
        /// <returns>
        /// The connection string to be used in building the OracleConnection object
        /// </returns>
        public override string CreateConnectionString()
        {
            StringBuilder builder = new StringBuilder();

            // For example, with Server "db1", Port "1521" and DatabaseName "ORCL", the data source
            // becomes "(DESCRIPTION = (ADDRESS = (PROTOCOL = TCP)(HOST = db1)(PORT =
            // 1521))(CONNECT_DATA = (SERVICE_NAME = ORCL)))". Each value is appended as it stands,
            // without quoting.
            builder.Append("DATA SOURCE = (DESCRIPTION = (ADDRESS = (PROTOCOL = TCP)(HOST = ").Append(Settings.Server);
            builder.Append(")(PORT = ").Append(Settings.Port);
            builder.Append("))(CONNECT_DATA = (SERVICE_NAME = ").Append(Settings.DatabaseName);
            builder.Append("))); User Id = ").Append(Settings.UserName);
            builder.Append("; Password = ").Append(Settings.Password);
            builder.Append(";");

            return builder.ToString();
        }

        public override global::Oracle.ManagedDataAccess.Client.OracleDataAdapter GetAdapter(string sql)
        {
            // The adapter is tied to whatever the base class's Connection holds at the time of the
            // call.
            return new OracleDataAdapter(sql, Connection);
        }

        public override OracleConnection CreateConnection(string conString)
        {
            return new OracleConnection(conString);
        }

        public override global::Oracle.ManagedDataAccess.Client.OracleCommand GetCommand(string sql)
        {
            return new OracleCommand(sql, Connection);
        }
        public override void DropTableIfExits(string tableName)
        {
            // Single quotes are doubled so the name can sit inside the PL/SQL string literal, and
            // DBMS_ASSERT.QUALIFIED_SQL_NAME checks that it is a valid name before it is spliced
            // into the DROP. Error -942 (table or view does not exist) is swallowed, and any other
            // error is raised again.
            this.ExecuteSQL(String.Format("BEGIN\n" +
                "\tEXECUTE IMMEDIATE 'DROP TABLE ' || DBMS_ASSERT.QUALIFIED_SQL_NAME('{0}');\n" +
                "EXCEPTION\n" +
                "\tWHEN OTHERS THEN\n" +
                "\t\tIF SQLCODE != -942 THEN\n" +
                "\t\t\tRAISE;\n" +
                "\t\tEND IF;\n" +
                "END;", tableName == null ? null : tableName.Replace("'", "''")));
        }
    }
}
