/*
 * Declares what callers need from a database: connecting, running statements, reading results as
 * tables or row by row, looking up tables and columns, loading and dropping tables, and the
 * formatter for its SQL dialect.
 */
using System.Collections.Generic;
using System.Data;

namespace PMCubeExplorer.Database
{
    public interface IDBConnectionProvider
    {
        void Connect();
        void Disconnect();
        void ExecuteSQL(string sql);
        void ExecuteSQL(IEnumerable<string> sql);
        DataTable GetDataTable(string sql, IDictionary<string, object> parameters = null);
        string CreateConnectionString();
        string Name { get; }
        void ProcessLinesOnRead(string sql, IDataLineProcessor processor);
        DatabaseFormatter Formatter { get; }

        DataTable GetTableNames();
        List<string> GetColumnNames(string tableName);
        void BulkLoad(string tableName, DataTable data);
        void DropTableIfExits(string tableName);
    }
}
