/*
 * Contract for handling query results one DbDataReader row at a time.
 */
using System.Data.Common;

namespace PMCubeExplorer.Database
{
    public interface IDataLineProcessor
    {
        void ProcessLine(DbDataReader reader);
    }
}
