/*
 * Builds a SQL Server connection from the injected provider's connection string and prepares a
 * bulk copy into the caller-named table, holding a table lock, firing insert triggers and running
 * the copy in its own transaction.
 */
using PMCubeExplorer.Database;
using System;
using System.Data.SqlClient;

namespace PMCubeExplorer.ETL.Adapter
{
    [Obsolete]
    public class DatabaseLoader
    {
        private IDBConnectionProvider Connection { get; set; }

        private int ChunkSize { get; set; } //Tamaño de bloque

        public DatabaseLoader(IDBConnectionProvider connection)
        {
            Connection = connection;
        }

        private void WriteToDatabase(IDataSourceReader dataSourceReader, string destinationTable)
        {
            var cs = Connection.CreateConnectionString();
            using (SqlConnection scon = new SqlConnection(cs))
            {
                // The external transaction is null because UseInternalTransaction is set, and
                // SqlBulkCopy rejects an external transaction combined with that option.
                SqlBulkCopy sbc = new SqlBulkCopy(scon, (SqlBulkCopyOptions.TableLock | SqlBulkCopyOptions.FireTriggers | SqlBulkCopyOptions.UseInternalTransaction), null);
                sbc.DestinationTableName = destinationTable;
                scon.Open();
                do
                {
                } while (!dataSourceReader.IsDone);
                scon.Close();
            }
        }
    }
}
