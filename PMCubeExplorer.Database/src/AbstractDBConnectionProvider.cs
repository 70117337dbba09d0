/*
 * Wraps an ADO.NET provider behind IDBConnectionProvider. A subclass supplies the concrete
 * adapter, connection and command types and builds the connection string, commands and adapters.
 * This base class runs the shared open, query, execute, schema and insert logic. Connect replaces
 * the one Connection field and Disconnect closes it, and the state checks and schema lookups read
 * it. Every operation except the schema lookups and the bulk insert turns a failure into a
 * DBException with a short message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace PMCubeExplorer.Database
{
    public abstract class AbstractDBConnectionProvider<S, T, U> : IDBConnectionProvider
        where S : DataAdapter
        where T : DbConnection
        where U : DbCommand
    {
        /// <summary>
        /// The connection from the latest Connect call: null until then, and read by the state
        /// check, Disconnect and the schema lookups.
        /// </summary>
        protected T Connection;

        public abstract string Name { get; }

        public abstract T CreateConnection(string conString);
        public abstract S GetAdapter(string sql);
        public abstract U GetCommand(string sql);
        public abstract string CreateConnectionString();
        /// <summary>
        /// Set by a subclass to produce SQL text in the dialect of its database.
        /// </summary>
        public DatabaseFormatter Formatter { get; protected set; }

        /// <summary>
        /// Any connection still open is closed before it is replaced, so repeated calls do not
        /// leave one open. A failure at any step, including building the connection string, comes
        /// back as a DBException.
        /// </summary>
        public void Connect()
        {
            try
            {
                if (IsOpen())
                {
                    Disconnect();
                }
                string conString = CreateConnectionString();
                Connection = CreateConnection(conString);
                Connection.Open();
            }
            catch (Exception e)
            {
                throw new DBException(e, "error while connecting to database");
            }
        }

        public bool IsOpen()
        {
            try
            {
                // False when Connect has never run, since Connection is then null.
                return Connection != null && Connection.State == ConnectionState.Open;
            }
            catch (Exception e)
            {
                throw new DBException(e, "Error while checking database state");
            }
        }

        public void Disconnect()
        {
            try
            {
                // Requires an earlier Connect: with no connection the null reference is caught and
                // rethrown as a DBException.
                Connection.Close();
            }
            catch (Exception e)
            {
                throw new DBException(e, "Error while disconnecting database");
            }
        }

        /// <summary>
        /// The parameters are named as in the SQL text, without the formatter's marker.
        /// </summary>
        public DataTable GetDataTable(string sql, IDictionary<string, object> parameters = null)
        {
            try
            {
                S dataAdapter = GetAdapter(sql);
                if (parameters != null)
                {
                    // With parameters, the adapter must be a DbDataAdapter whose SelectCommand is
                    // set, because each pair is added to that command before Fill runs it.
                    DbCommand cmd = (dataAdapter as DbDataAdapter).SelectCommand;
                    foreach (var pair in parameters)
                    {
                        DbParameter parameter = cmd.CreateParameter();
                        parameter.ParameterName = pair.Key;
                        parameter.Value = pair.Value;
                        cmd.Parameters.Add(parameter);
                    }
                }
                DataSet ds = new DataSet();

                dataAdapter.Fill(ds);
                // Returns only the first table that Fill created, so a batch yielding several
                // result sets gives just its first.
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                throw new DBException(e, "error while querying data from database");
            }
        }

        public DataSet GetDataTables(List<string> sqlCommands)
        {
            try
            {
                DataSet ds = new DataSet();
                // Opens a fresh connection for the batch and closes it once every command has
                // filled the single DataSet that is returned.
                Connect();
                foreach (var sqlCommand in sqlCommands)
                {
                    S dataAdapter = GetAdapter(sqlCommand);
                    dataAdapter.Fill(ds);
                }
                Disconnect();
                return ds;
            }
            catch (Exception e)
            {
                throw new DBException(e, "error while querying data from database");
            }
        }

        public void ProcessLinesOnRead(string sql, IDataLineProcessor processor)
        {
            try
            {
                Connect();
                // Closing the reader closes the connection opened here.
                using (U cmd = GetCommand(sql))
                using (DbDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    while (reader.Read())
                    {
                        // The processor gets the reader positioned on the current row, so it must
                        // take the values it needs before returning, because the next Read moves
                        // on.
                        processor.ProcessLine(reader);
                    }
                }
            }
            catch (Exception e)
            {
                throw new DBException(e, "error while querying data from database");
            }
        }

        public void ExecuteSQL(string sql)
        {
            try
            {
                // Does not call Connect, so the provider must already be connected when the
                // command needs an open connection.
                DbCommand cmd = GetCommand(sql);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new DBException(e, "error while executing sql query");
            }
        }

        public void ExecuteSQL(IEnumerable<string> sql)
        {
            // Runs the statements one by one; the first failure stops the loop, and the statements
            // before it stay executed.
            foreach (var s in sql)
            {
                ExecuteSQL(s);
            }
        }


        public DataTable GetTableNames()
        {
            // Reads the provider's Tables schema collection over the current connection, so
            // Connect must have run; errors here are not wrapped.
            return Connection.GetSchema("Tables");
        }

        public List<string> GetColumnNames(string tableName)
        {
            // Of the four restriction slots for the Columns collection, only slot 2, the table, is
            // set; the null slots leave the other restrictions open.
            var restrictions = new string[4];
            restrictions[2] = tableName;

            var columns = Connection.GetSchema("Columns", restrictions);
            return columns.AsEnumerable().Select(s => s.Field<string>("Column_Name")).ToList();
        }

        public virtual void BulkLoad(string tableName, DataTable data)
        {
            StringBuilder sbCommand = new StringBuilder();
            // The table and column names go into the SQL text as given, without quoting.
            sbCommand.Append("INSERT INTO ").Append(tableName).Append(" (");

            bool first = true;

            foreach (DataColumn dc in data.Columns)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sbCommand.Append(", ");
                }
                sbCommand.Append(dc.ColumnName);
            }

            // The values go in as parameters, so text, dates and empty cells need no quoting.
            sbCommand.Append(") VALUES (");
            // There is one placeholder per column ordinal: columns case_id and activity in table
            // log give INSERT INTO log (case_id, activity) VALUES (@p0, @p1);
            sbCommand.Append(string.Join(", ", data.Columns.Cast<DataColumn>().Select(dc => "@p" + dc.Ordinal)));
            sbCommand.Append(");");
            string insertString = sbCommand.ToString();

            foreach (DataRow dataRow in data.Rows)
            {
                // Each row gets a fresh command, with every cell bound to the placeholder of its
                // column's ordinal. Rows are inserted one statement at a time, and errors pass
                // through unwrapped.
                DbCommand cmd = GetCommand(insertString);
                foreach (DataColumn dc in data.Columns)
                {
                    DbParameter parameter = cmd.CreateParameter();
                    parameter.ParameterName = "@p" + dc.Ordinal;
                    parameter.Value = dataRow[dc];
                    cmd.Parameters.Add(parameter);
                }
                cmd.ExecuteNonQuery();
            }
        }

        public virtual void DropTableIfExits(string tableName)
        {
            // The name goes into the text as is, so events gives DROP TABLE IF EXISTS events; the
            // method is virtual, so a subclass can replace the statement for its dialect.
            ExecuteSQL(string.Format("DROP TABLE IF EXISTS {0};", tableName));
        }
    }
}
